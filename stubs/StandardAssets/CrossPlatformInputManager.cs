// This file stands in for Unity Standard Assets' cross-platform input: hands on to UnityEngine.Input.
using UnityEngine;

namespace UnityStandardAssets.CrossPlatformInput
{
    public static class CrossPlatformInputManager
    {
        public static bool GetButtonDown(string name)
        {
            return Input.GetButtonDown(name);
        }

        public static float GetAxis(string name)
        {
            return Input.GetAxis(name);
        }
    }
}
