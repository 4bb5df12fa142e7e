// Stand-in for Unity's Standard Assets (not the real package): the cross-platform input that the on-screen
// sticks and buttons feed (here the host sets it), the first-person controller and the camera wall clip.
using System.Collections.Generic;
using UnityEngine;

namespace UnityStandardAssets.CrossPlatformInput
{
    public static class CrossPlatformInputManager
    {
        static Dictionary<string, float> axes = new Dictionary<string, float>();
        static Dictionary<string, int> buttons = new Dictionary<string, int>();
        public static float GetAxis(string name) { float v; return axes.TryGetValue(name, out v) ? v : 0; }
        public static bool GetButton(string name) { return buttons.ContainsKey(name); }
        public static bool GetButtonDown(string name) { int f; return buttons.TryGetValue(name, out f) && f == Time.frameCount; }
        public static void SetAxis(string name, float value) { axes[name] = value; }
        /// <summary>Pressed from the next frame on; "down" for that frame only.</summary>
        public static void SetButtonDown(string name) { buttons[name] = Time.frameCount; }
        public static void SetButtonUp(string name) { buttons.Remove(name); }
        public static void Reset() { axes.Clear(); buttons.Clear(); }
    }
}

namespace UnityStandardAssets.Characters.FirstPerson
{
    public class FirstPersonController : MonoBehaviour { }
}

namespace UnityStandardAssets.Cameras
{
    public class ProtectCameraFromWallClip : MonoBehaviour { }
}
