// Starts the licence server stand-in: dotnet run --project stubs/LicenceServer -- [port, default 8089]
using System;
using System.Threading;

public static class Program
{
    public static void Main(string[] args)
    {
        int port = args.Length > 0 ? int.Parse(args[0]) : 8089;
        LicenceServerStandIn server = new LicenceServerStandIn();
        server.Start(port);
        Console.WriteLine("Licence server stand-in on 127.0.0.1:" + server.Port + ", refusing every serial");
        Thread.Sleep(Timeout.Infinite);
    }
}
