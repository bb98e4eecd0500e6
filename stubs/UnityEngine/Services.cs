// Stand-in for Unity's static services (not Unity itself): Time, Input, Application, Screen, Debug,
// LayerMask, Physics2D and Gizmos. Raycasts meet box colliders; input is set by the host.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Time
	{
		public static float timeScale = 1f;
		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		public static float unscaledTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		public static int frameCount { get { return EngineHost.FrameCount; } }

		internal static void Reset()
		{
			timeScale = 1f;
			time = deltaTime = unscaledTime = unscaledDeltaTime = 0f;
		}
		internal static void Advance(float step)
		{
			unscaledDeltaTime = step;
			unscaledTime += step;
			deltaTime = step * timeScale;
			time += deltaTime;
		}
	}

	public static class Input
	{
		static readonly HashSet<int> held = new HashSet<int>();
		/// <summary>The pointer's screen position, set by the host.</summary>
		public static Vector3 mousePosition;

		/// <summary>Presses or releases a mouse button.</summary>
		public static void SetMouseButton(int button, bool pressed)
		{
			if (pressed) held.Add(button);
			else held.Remove(button);
		}
		public static bool GetMouseButton(int button) { return held.Contains(button); }
		internal static void Reset() { held.Clear(); mousePosition = Vector3.zero; }
	}

	public static class Application
	{
		public static string loadedLevelName { get { return SceneManagement.SceneManager.GetActiveScene().name; } }
	}

	public static class Screen
	{
		public static int width = 1280;
		public static int height = 720;
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
	}

	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
	public class GUIStyleState { public Color textColor; }
	public class GUIStyle
	{
		public TextAnchor alignment;
		public int fontSize;
		public GUIStyleState normal = new GUIStyleState();
	}
	/// <summary>Immediate-mode GUI: nothing is drawn.</summary>
	public static class GUI
	{
		public static void Label(Rect position, string text, GUIStyle style) { }
	}

	public static class Gizmos
	{
		public static Color color;
		public static void DrawLine(Vector3 from, Vector3 to) { }
	}

	public struct LayerMask
	{
		static readonly List<string> names = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };
		public int value;
		public static implicit operator int(LayerMask m) { return m.value; }
		public static implicit operator LayerMask(int v) { return new LayerMask { value = v }; }
		/// <summary>Layers are named on first use; the same name always gets the same number.</summary>
		public static int NameToLayer(string layerName)
		{
			int i = names.IndexOf(layerName);
			if (i < 0) { names.Add(layerName); i = names.Count - 1; }
			return i;
		}
	}

	public struct RaycastHit2D
	{
		public Collider2D collider;
		public Vector2 point;
		public float distance;
		public Transform transform { get { return collider == null ? null : collider.transform; } }
		public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
	}

	public static class Physics2D
	{
		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore) { }

		/// <summary>The nearest active box collider, on a layer of the mask, that the ray meets within the distance.</summary>
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
		{
			RaycastHit2D nearest = new RaycastHit2D();
			direction = direction.normalized;
			foreach (GameObject go in EngineHost.Objects)
			{
				if (!go.activeInHierarchy || (layerMask & (1 << go.layer)) == 0) continue;
				foreach (BoxCollider2D box in go.GetComponents<BoxCollider2D>())
				{
					Vector2 centre = go.transform.TransformPoint(box.offset);
					Vector2 size = Vector3.Scale(go.transform.lossyScale, box.size);
					float near = 0f, far = distance;
					if (!box.enabled || !Slab(origin.x, direction.x, centre.x, Math.Abs(size.x) / 2, ref near, ref far)
						|| !Slab(origin.y, direction.y, centre.y, Math.Abs(size.y) / 2, ref near, ref far)) continue;
					if (nearest.collider == null || near < nearest.distance)
						nearest = new RaycastHit2D { collider = box, distance = near, point = origin + direction * near };
				}
			}
			return nearest;
		}

		// Narrows [near, far] to where the ray is within the box along one axis; false when that is empty.
		static bool Slab(float start, float step, float centre, float half, ref float near, ref float far)
		{
			if (step == 0f) return Math.Abs(start - centre) <= half;
			float t1 = (centre - half - start) / step, t2 = (centre + half - start) / step;
			near = Math.Max(near, Math.Min(t1, t2));
			far = Math.Min(far, Math.Max(t1, t2));
			return near <= far;
		}
	}
}
