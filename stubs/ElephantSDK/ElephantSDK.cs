// Stand-in for the ElephantSDK namespace, which two chopper scripts import but take nothing from.
namespace ElephantSDK
{
    internal static class ElephantSDKNamespace
    {
    }
}
