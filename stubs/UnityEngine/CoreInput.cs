// Stand-in for Unity's UnityEngine.Input and KeyCode: there is no device; the host or a test feeds
// keys and the mouse with the Set* methods, and "down"/"up" last until the end of the frame.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode { None = 0, Escape = 27 }

    public static class Input
    {
        static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        static readonly HashSet<int> buttonsHeld = new HashSet<int>(), buttonsUp = new HashSet<int>();

        public static Vector3 mousePosition { get; set; }

        public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
        public static bool GetMouseButtonUp(int button) { return buttonsUp.Contains(button); }

        // Host side: a key pressed this frame; a mouse button pressed or released at a position.
        public static void SetKeyDown(KeyCode key) { keysDown.Add(key); }

        public static void SetMouseButton(int button, bool pressed, Vector3 position)
        {
            mousePosition = position;
            if (pressed) buttonsHeld.Add(button);
            else if (buttonsHeld.Remove(button)) buttonsUp.Add(button);
        }

        internal static void EndFrame() { keysDown.Clear(); buttonsUp.Clear(); }

        internal static void Clear() { EndFrame(); buttonsHeld.Clear(); mousePosition = Vector3.zero; }
    }
}
