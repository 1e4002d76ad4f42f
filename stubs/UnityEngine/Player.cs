// A plain stand-in for the Unity engine: the player's services (preferences, JSON, quitting, logging,
// coroutine waits and inspector attributes).
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        /// <summary>
        /// Kept in memory for this process only, unlike Unity, which saves preferences between
        /// runs.
        /// </summary>
        static readonly Dictionary<string, float> floats = new Dictionary<string, float>();

        public static float GetFloat(string key) => floats.TryGetValue(key, out float value) ? value : 0;

        public static void SetFloat(string key, float value) => floats[key] = value;
    }

    public static class JsonUtility
    {
        public static string ToJson(object obj) => JsonConvert.SerializeObject(obj);
    }

    public static class Application
    {
        public static event Action quitting;

        // Only marks the player as quit, through the quitting event.
        public static void Quit() => quitting?.Invoke();
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);

        public static void LogError(object message) => Console.Error.WriteLine(message);

        /// <summary>
        /// Draws nothing, unlike Unity, which shows the line in the Scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end, Color color = default) { }

        public static void DrawRay(Vector3 start, Vector3 dir, Color color = default) { }
    }

    public sealed class WaitForEndOfFrame
    {
    }

    public sealed class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    public sealed class HideInInspector : Attribute
    {
    }

    public sealed class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName) { }
    }
}
