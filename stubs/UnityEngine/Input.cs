/*
 * Stand-in for the Unity engine (not rebuilt): input that the host or a test sets for each step,
 * and the console.
 */
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode { A, D, S, W }

    public static class Input
    {
        public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        public static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        public static readonly HashSet<KeyCode> keysUp = new HashSet<KeyCode>();
        public static readonly HashSet<int> buttonsHeld = new HashSet<int>();

        public static float GetAxis(string axisName) => axes.GetValueOrDefault(axisName);
        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
        public static bool GetKeyUp(KeyCode key) => keysUp.Contains(key);
        public static bool GetMouseButton(int button) => buttonsHeld.Contains(button);
    }

    public static class Handheld
    {
        /// <summary>
        /// Only writes "vibrate" to the console, where Unity vibrates the handheld device.
        /// </summary>
        public static void Vibrate() => Debug.Log("vibrate");
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }
}
