// Stand-in for the licence server: a plain HTTP server on 127.0.0.1 that refuses every serial.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

public class LicenceServerStandIn
{
    // 2 is WbSerialServerResponse.InvalidSerial; no request is ever answered otherwise.
    public const string Answer = "{\"code\":2,\"hash\":\"\"}";

    private TcpListener listener;

    /// <summary>The port listened on (the one chosen by the system when Start was given 0).</summary>
    public int Port { get; private set; }

    public void Start(int port)
    {
        listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        Port = ((IPEndPoint)listener.LocalEndpoint).Port;
        Task.Run(AcceptLoop);
    }

    public void Stop()
    {
        listener.Stop();
    }

    private async Task AcceptLoop()
    {
        while (true)
        {
            TcpClient client;
            try
            {
                client = await listener.AcceptTcpClientAsync();
            }
            catch (Exception)
            {
                return; // stopped
            }
            _ = Task.Run(() => Serve(client));
        }
    }

    // Reads one request (origin-form or proxy-form request line, headers, Content-Length body) and answers it.
    private static async Task Serve(TcpClient client)
    {
        using (client)
        {
            try
            {
                NetworkStream stream = client.GetStream();
                int contentLength = 0;
                string line;
                while ((line = await ReadLine(stream)) != null && line != "")
                {
                    if (line.StartsWith("Content-Length:", StringComparison.OrdinalIgnoreCase))
                    {
                        contentLength = int.Parse(line.Substring("Content-Length:".Length).Trim());
                    }
                }
                byte[] body = new byte[contentLength];
                int read = 0;
                while (read < contentLength)
                {
                    int n = await stream.ReadAsync(body, read, contentLength - read);
                    if (n == 0) break;
                    read += n;
                }
                byte[] answer = Encoding.UTF8.GetBytes(Answer);
                string head = "HTTP/1.1 200 OK\r\nContent-Type: application/json\r\nContent-Length: " + answer.Length + "\r\nConnection: close\r\n\r\n";
                byte[] headBytes = Encoding.ASCII.GetBytes(head);
                await stream.WriteAsync(headBytes, 0, headBytes.Length);
                await stream.WriteAsync(answer, 0, answer.Length);
            }
            catch (IOException)
            {
            }
        }
    }

    // One header line without its CR LF; null when the connection ends first.
    private static async Task<string> ReadLine(NetworkStream stream)
    {
        StringBuilder line = new StringBuilder();
        byte[] one = new byte[1];
        while (true)
        {
            if (await stream.ReadAsync(one, 0, 1) == 0)
            {
                return null;
            }
            if (one[0] == '\n')
            {
                return line.ToString().TrimEnd('\r');
            }
            line.Append((char)one[0]);
        }
    }
}
