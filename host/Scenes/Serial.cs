// Scene "Serial": the licence gate, the game's first scene.
using UnityEngine;

namespace Host
{
    public static partial class Scenes
    {
        static void BuildSerial()
        {
            WbSerial serial = Kit.Obj("WbSerial").AddComponent<WbSerial>();
            serial.nextSceneName = "Boot";
            serial.phoneIcon = Kit.Tex("phoneIcon", 64);
            serial.netIcon = Kit.Tex("netIcon", 64);
        }
    }
}
