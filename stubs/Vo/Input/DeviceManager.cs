// Stand-in for the maker's framework Velsazo (not published): DeviceManager, what input devices the player has.
// hasMouse starts from the engine's Input.mousePresent (true here: the example plays with a mouse).
using UnityEngine;

namespace Velsazo
{
    public class DeviceManager
    {
        public static DeviceManager I { get; } = new DeviceManager();

        public bool hasMouse { get; set; } = Input.mousePresent;
    }
}
