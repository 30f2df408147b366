// Stand-in for the Unity engine: maths, time, input, application, saving, and the parts that would draw
// or sound. Those hold what they are given and draw and sound nothing. See README.md.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine.Audio;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;
		public Vector2 (float x, float y) { this.x = x; this.y = y; }
		public static Vector2 zero => new Vector2 (0, 0);
		public static Vector2 one => new Vector2 (1, 1);
		public static implicit operator Vector3 (Vector2 v) => new Vector3 (v.x, v.y, 0);
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 operator + (Vector3 a, Vector3 b) => new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator - (Vector3 a, Vector3 b) => new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z);
		public static implicit operator Vector2 (Vector3 v) => new Vector2 (v.x, v.y);
		public override string ToString () => $"({x}, {y}, {z})";
	}

	public struct Rect
	{
		public float x, y, width, height;
		public Rect (float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
	}

	public static class Mathf
	{
		public static float Clamp (float value, float min, float max) => value < min ? min : value > max ? max : value;
	}

	public static class Random
	{
		/// <summary>
		/// Range below never returns max, because NextDouble stays below 1, while Unity's float
		/// Range includes max.
		/// </summary>
		private static readonly System.Random random = new System.Random ();
		/// <summary>A float from min to max.</summary>
		public static float Range (float min, float max) => min + (float) random.NextDouble () * (max - min);
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }
	}

	public enum KeyCode { Escape }
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public TouchPhase phase;
	}

	public static class Input
	{
		internal static bool mouseDown;
		internal static List<KeyCode> keysUp = new List<KeyCode> ();
		public static Vector3 mousePosition { get; internal set; }
		// The host has a mouse and no touch screen.
		public static int touchCount => 0;
		public static Touch[] touches => new Touch[0];
		public static bool GetMouseButtonDown (int button) => button == 0 && mouseDown;
		public static bool GetKeyUp (KeyCode key) => keysUp.Contains (key);

		internal static void Clear ()
		{
			mouseDown = false;
			keysUp.Clear ();
		}
	}

	public static class Screen
	{
		/// <summary>
		/// A fixed portrait size, where Unity reports the real display.
		/// </summary>
		public static int width => 1080;
		public static int height => 1920;
	}

	public static class Application
	{
		internal static bool quit;
		public static string persistentDataPath { get; internal set; } =
			Path.Combine (Environment.GetFolderPath (Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "Games");

		/// <summary>
		/// Sends OnApplicationQuit only once and does not end the process, unlike Unity.
		/// </summary>
		public static void Quit ()
		{
			if (quit) return;
			quit = true;
			Engine.Send ("OnApplicationQuit");
		}
	}

	public static class Debug
	{
		public static void Log (object message) => Console.Error.WriteLine ("[log] " + message);
	}

	/// <summary>Kept in one file under Application.persistentDataPath, written on every change.</summary>
	public static class PlayerPrefs
	{
		private static Dictionary<string, JsonElement> values;
		internal static string loadedFrom;
		private static string file => Path.Combine (Application.persistentDataPath, "PlayerPrefs.json");

		private static Dictionary<string, JsonElement> Values ()
		{
			if (loadedFrom != file) {
				loadedFrom = file;
				values = File.Exists (file) ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>> (File.ReadAllText (file)) : new Dictionary<string, JsonElement> ();
			}
			return values;
		}

		private static void Set (string key, JsonElement value)
		{
			Values ()[key] = value;
			Directory.CreateDirectory (Application.persistentDataPath);
			File.WriteAllText (file, JsonSerializer.Serialize (values));
		}

		public static int GetInt (string key, int defaultValue = 0) => Values ().TryGetValue (key, out JsonElement v) ? v.GetInt32 () : defaultValue;
		public static void SetInt (string key, int value) => Set (key, JsonSerializer.SerializeToElement (value));
		public static string GetString (string key, string defaultValue = "") => Values ().TryGetValue (key, out JsonElement v) ? v.GetString () : defaultValue;
		public static void SetString (string key, string value) => Set (key, JsonSerializer.SerializeToElement (value));
	}

	[AttributeUsage (AttributeTargets.Field)]
	public class HeaderAttribute : Attribute
	{
		public HeaderAttribute (string header) { }
	}

	[AttributeUsage (AttributeTargets.Class)]
	public class ExecuteInEditMode : Attribute { }

	public class Camera : Behaviour
	{
		public float orthographicSize = 5;
		public float aspect => (float) Screen.width / Screen.height;
		public static Camera main => GameObject.FindWithTag ("MainCamera")?.GetComponent<Camera> ();

		// An orthographic camera centred on its object.
		public Vector3 ScreenToWorldPoint (Vector3 p) => transform.position +
			new Vector3 ((p.x / Screen.width * 2 - 1) * aspect * orthographicSize, (p.y / Screen.height * 2 - 1) * orthographicSize, 0);
	}

	public class Material : Object { }

	public class Texture2D : Object
	{
		public int width, height;
		public Texture2D (int width, int height) { this.width = width; this.height = height; }
		/// <summary>
		/// Copies nothing into the texture, where Unity reads the screen's pixels into it.
		/// </summary>
		public void ReadPixels (Rect source, int destX, int destY) { }
		public void Apply () { }
		// Nothing is drawn, so there is no picture to encode.
		public byte[] EncodeToPNG () => new byte[0];
	}

	public class Sprite : Object
	{
		public Texture2D texture { get; private set; }
		public static Sprite Create (Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture };
	}

	public class Renderer : Component
	{
		public Material material;
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
	}

	public struct AnimatorStateInfo
	{
		public float length;
	}

	public class Animator : Behaviour
	{
		/// <summary>The last trigger set.</summary>
		public string trigger;
		public float stateLength = 1;
		public void SetTrigger (string name) => trigger = name;
		/// <summary>
		/// Ignores layer and gives stateLength, 1 by default, rather than the length of the state
		/// that is playing.
		/// </summary>
		public AnimatorStateInfo GetCurrentAnimatorStateInfo (int layer) => new AnimatorStateInfo { length = stateLength };
	}

	public class AudioClip : Object
	{
		public float length { get; private set; }
		public static AudioClip Create (string name, int lengthSamples, int channels, int frequency, bool stream) =>
			new AudioClip { name = name, length = (float) lengthSamples / frequency };
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public AudioMixerGroup outputAudioMixerGroup;
		/// <summary>
		/// Stays true after Play until Stop, while Unity's turns false when a non-looping clip
		/// ends; no sound is made.
		/// </summary>
		public bool isPlaying { get; private set; }
		public void Play () => isPlaying = true;
		public void Stop () => isPlaying = false;
	}

	public static class Social
	{
		public static ISocialPlatform Active { get; set; }
		public static void ReportProgress (string achievementID, double progress, Action<bool> callback) => Active.ReportProgress (achievementID, progress, callback);
	}
}

namespace UnityEngine.SocialPlatforms
{
	public interface ISocialPlatform
	{
		void ReportProgress (string achievementID, double progress, Action<bool> callback);
	}
}

namespace UnityEngine.Audio
{
	public class AudioMixerGroup : Object { }

	public class AudioMixer : Object
	{
		private readonly AudioMixerGroup[] groups;

		public AudioMixer (string name, params string[] groupNames)
		{
			this.name = name;
			groups = Array.ConvertAll (groupNames, group => new AudioMixerGroup { name = group });
		}

		public AudioMixerGroup[] FindMatchingGroups (string subPath) => Array.FindAll (groups, group => group.name.StartsWith (subPath));
	}
}
