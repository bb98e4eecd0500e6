// Small working replacement for the CrossPlatformInput package (outside code, written from how src calls
// it): buttons and axes are set by the on-screen controls or the host; a button's down or up state
// lasts one frame.
using System.Collections.Generic;
using UnityEngine;

namespace UnitySampleAssets.CrossPlatformInput
{
	public static class CrossPlatformInputManager
	{
		static readonly HashSet<string> held = new HashSet<string>();
		static readonly Dictionary<string, int> downFrame = new Dictionary<string, int>(), upFrame = new Dictionary<string, int>();
		static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

		// A press made between frames belongs to the next frame; one made during a frame, to that frame.
		static int Frame { get { return Time.frameCount + 1; } }

		public static void SetButtonDown(string name)
		{
			if (held.Add(name)) downFrame[name] = Frame;
		}
		public static void SetButtonUp(string name)
		{
			if (held.Remove(name)) upFrame[name] = Frame;
		}
		public static void SetAxis(string name, float value) { axes[name] = value; }
		public static void SetAxisZero(string name) { axes[name] = 0f; }

		public static bool GetButton(string name) { return held.Contains(name); }
		public static bool GetButtonDown(string name) { int f; return downFrame.TryGetValue(name, out f) && f == Time.frameCount; }
		public static bool GetButtonUp(string name) { int f; return upFrame.TryGetValue(name, out f) && f == Time.frameCount; }
		public static float GetAxis(string name) { float v; return axes.TryGetValue(name, out v) ? v : 0f; }

		/// <summary>Releases every button and axis.</summary>
		public static void Reset()
		{
			held.Clear(); downFrame.Clear(); upFrame.Clear(); axes.Clear();
		}
	}
}
