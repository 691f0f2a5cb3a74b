// Stand-in for Rewired's Utils namespaces, which the game's IFlightPedalsTemplate imports but takes nothing from.
namespace Rewired.Utils
{
    internal static class UtilsNamespace
    {
    }
}

namespace Rewired.Utils.Classes.Utility
{
    internal static class UtilityNamespace
    {
    }
}
