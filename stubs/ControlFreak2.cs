// Stand-in for the asset-store input packages ControlFreak2 and CnControls: CF2Input reads the engine
// stand-in's key presses; the other namespaces are only named by `using`.
using UnityEngine;

namespace ControlFreak2
{
    public static class CF2Input
    {
        public static bool GetKeyDown(KeyCode key) { return Engine.KeyDown(key); }
    }
}

namespace ControlFreak2.Demos { }

namespace CnControls { }
