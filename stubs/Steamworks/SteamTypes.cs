// Stand-in for Steamworks.NET's CSteamID and SteamAPICall_t: handles passed along; no member is read.
namespace Steamworks
{
    public struct CSteamID
    {
    }

    public struct SteamAPICall_t
    {
    }
}
