// Stand-in for the Unity engine (UnityEngine, the 4.x API): time, input, screen, resources, saved
// preferences, application, GUI buttons and ray casts, with only the members that the game's
// scripts and the host call. The host sets the input before each frame. Written for this project.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Time
	{
		public static float timeScale = 1;

		public static float deltaTime { get { return Engine.FrameTime * timeScale; } }
	}

	public static class Screen
	{
		public static int width { get { return 800; } }

		public static int height { get { return 600; } }
	}

	/// <summary>The host sets these fields; the one-frame ones (down, up, scroll, typed text) are cleared after each frame.</summary>
	public static class Input
	{
		public static readonly HashSet<KeyCode> keys = new HashSet<KeyCode> (), keysDown = new HashSet<KeyCode> ();
		public static readonly bool[] buttons = new bool[3], buttonsDown = new bool[3], buttonsUp = new bool[3];
		public static float scrollWheel;
		public static Vector3 mousePosition;
		public static string inputString = string.Empty;

		public static bool GetKey (KeyCode key) { return keys.Contains (key); }

		public static bool GetKeyDown (KeyCode key) { return keysDown.Contains (key); }

		public static bool GetMouseButton (int button) { return buttons[button]; }

		public static bool GetMouseButtonDown (int button) { return buttonsDown[button]; }

		public static bool GetMouseButtonUp (int button) { return buttonsUp[button]; }

		public static float GetAxis (string axisName) { return axisName == "Mouse ScrollWheel" ? scrollWheel : 0; }

		internal static void EndFrame ()
		{
			keysDown.Clear ();
			Array.Clear (buttonsDown, 0, 3);
			Array.Clear (buttonsUp, 0, 3);
			scrollWheel = 0;
			inputString = string.Empty;
		}
	}

	public static class Resources
	{
		/// <summary>Assets/Resources/&lt;path&gt;.txt under the working directory as a TextAsset, or null.</summary>
		public static Object Load (string path)
		{
			string file = Path.Combine ("Assets", "Resources", path + ".txt");
			return File.Exists (file) ? new TextAsset { name = Path.GetFileName (path), text = File.ReadAllText (file) } : null;
		}
	}

	/// <summary>Kept in a file in the working directory, so progress survives a restart.</summary>
	public static class PlayerPrefs
	{
		const string FileName = "PlayerPrefs.txt";

		static Dictionary<string, int> Read ()
		{
			return File.Exists (FileName) ? File.ReadAllLines (FileName).Select (l => l.Split ('\t')).ToDictionary (p => p[0], p => int.Parse (p[1])) : new Dictionary<string, int> ();
		}

		public static int GetInt (string key)
		{
			int value;
			return Read ().TryGetValue (key, out value) ? value : 0;
		}

		public static void SetInt (string key, int value)
		{
			var prefs = Read ();
			prefs[key] = value;
			File.WriteAllLines (FileName, prefs.Select (p => p.Key + "\t" + p.Value));
		}

		public static void DeleteAll () { File.Delete (FileName); }
	}

	public static class Application
	{
		public static int loadedLevel { get; internal set; }

		public static string dataPath { get { return Path.Combine (Directory.GetCurrentDirectory (), "Assets"); } }

		/// <summary>Takes effect at the end of the frame.</summary>
		public static void LoadLevel (int index) { Engine.pendingLevel = index; }

		public static void Quit () { Engine.quit = true; }
	}

	public static class Debug
	{
		public static void Log (object message) { Console.WriteLine (message); }
	}

	public static class GUI
	{
		/// <summary>True in the frame the left button goes down inside the rect; GUI y counts from the top.</summary>
		public static bool Button (Rect position, string text)
		{
			return Input.buttonsDown[0] && position.Contains (new Vector2 (Input.mousePosition.x, Screen.height - Input.mousePosition.y));
		}
	}

	public static class Physics
	{
		/// <summary>The nearest box ahead of an enabled collider in the mask, leaving out boxes that hold the origin.</summary>
		public static bool Raycast (Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = -1)
		{
			hitInfo = new RaycastHit ();
			Vector3 dir = direction.normalized;
			foreach (Collider collider in Engine.Colliders ().Where (c => (layerMask & (1 << c.gameObject.layer)) != 0)) {
				Vector3 centre = collider.transform.position, half = Engine.Half (collider);
				float near = 0, far = float.PositiveInfinity;
				bool inside = true;
				for (int axis = 0; axis < 3; axis++) {
					float low = centre[axis] - half[axis] - origin[axis], high = centre[axis] + half[axis] - origin[axis];
					inside &= low < 0 && high > 0;
					if (dir[axis] == 0) {
						if (low > 0 || high < 0)
							far = -1;
					} else {
						float t1 = low / dir[axis], t2 = high / dir[axis];
						near = Math.Max (near, Math.Min (t1, t2));
						far = Math.Min (far, Math.Max (t1, t2));
					}
				}
				if (!inside && near <= far && far > 0 && near <= maxDistance && (hitInfo.collider is null || near < hitInfo.distance))
					hitInfo = new RaycastHit { distance = near, collider = collider };
			}
			return !(hitInfo.collider is null);
		}
	}
}
