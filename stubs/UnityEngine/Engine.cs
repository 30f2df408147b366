// Stand-in for the Unity engine: the player loop, scenes, and EngineHost, the controls that the host
// program (example/ or a test) uses in place of the Unity player. See README.md.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
	internal static class Engine
	{
		internal class SceneData
		{
			public string name;
			public int buildIndex = -1;
			public Action build;
		}

		internal static List<GameObject> objects = new List<GameObject> ();
		internal static List<Object> pendingDestroy = new List<Object> ();
		internal static List<SceneData> scenes = new List<SceneData> ();
		internal static List<SceneData> runtimeScenes = new List<SceneData> ();
		internal static SceneData activeScene = new SceneData { name = "Untitled" }, building, pendingScene;

		// Awake, then OnApplicationPause(false) as Unity sends it to every object as it starts.
		internal static void AwakeTree (GameObject go)
		{
			if (building != null || !go.activeInHierarchy) return;
			foreach (MonoBehaviour behaviour in go.Components<MonoBehaviour> ()) {
				if (behaviour.awoken || !go.activeInHierarchy) continue;
				behaviour.awoken = true;
				behaviour.SendMessage ("Awake");
				behaviour.SendMessage ("OnApplicationPause", false);
			}
			foreach (Transform child in go.transform.children.ToArray ()) AwakeTree (child.gameObject);
		}

		internal static void MoveToScene (GameObject go, SceneData scene)
		{
			go.scene = scene;
			foreach (Transform child in go.transform.children) MoveToScene (child.gameObject, scene);
		}

		internal static void Send (string message, params object[] args)
		{
			foreach (GameObject go in objects.ToArray ())
				foreach (MonoBehaviour behaviour in go.Components<MonoBehaviour> ())
					if (behaviour.awoken) behaviour.SendMessage (message, args);
		}

		internal static void LoadScene (SceneData scene)
		{
			pendingScene = scene ?? throw new ArgumentException ("Scene is not in the build");
		}

		private static void SwitchScene ()
		{
			SceneData scene = pendingScene;
			pendingScene = null;
			foreach (GameObject go in objects.ToArray ())
				if (!runtimeScenes.Contains (go.scene)) Kill (go);
			activeScene = building = scene;
			try {
				scene.build ();
			} finally {
				building = null;
			}
			foreach (GameObject go in objects.ToArray ())
				if (go.scene == scene && go.transform.parent is null) AwakeTree (go);
		}

		private static void Kill (Object obj)
		{
			obj.destroyed = true;
			if (obj is GameObject go) {
				objects.Remove (go);
				go.transform.parent?.children.Remove (go.transform);
				foreach (Component c in go.components) c.destroyed = true;
				foreach (Transform child in go.transform.children.ToArray ()) Kill (child.gameObject);
			} else if (obj is Component c) {
				c.gameObject.components.Remove (c);
			}
		}

		internal static void Frame (float deltaTime)
		{
			Time.deltaTime = deltaTime;
			if (pendingScene != null) SwitchScene ();
			List<MonoBehaviour> running = new List<MonoBehaviour> ();
			foreach (GameObject go in objects.ToArray ())
				running.AddRange (go.Components<MonoBehaviour> ());
			// Start runs before a behaviour's first Update.
			foreach (MonoBehaviour b in running)
				if (Runs (b) && !b.started) {
					b.started = true;
					b.SendMessage ("Start");
				}
			foreach (MonoBehaviour b in running)
				if (Runs (b) && b.started) b.SendMessage ("Update");
			Input.Clear ();
			while (pendingDestroy.Count > 0) {
				Object[] dead = pendingDestroy.ToArray ();
				pendingDestroy.Clear ();
				foreach (Object obj in dead) Kill (obj);
			}
		}

		private static bool Runs (MonoBehaviour b) => b.awoken && b.enabled && !b.destroyed && b.gameObject.activeInHierarchy;

		internal static T Instantiate<T> (T original) where T : Object
		{
			GameObject source = original as GameObject ?? (original as Component).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object> ();
			GameObject copy = Copy (source, map);
			// Fields that point inside the copied tree point into the copy.
			foreach (Object obj in map.Values)
				if (obj is MonoBehaviour component)
					for (Type type = component.GetType (); type != typeof (MonoBehaviour); type = type.BaseType)
						foreach (FieldInfo field in type.GetFields (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
							field.SetValue (component, Remap (field.GetValue (component), map));
			AwakeTree (copy);
			return (T) map[original];
		}

		private static GameObject Copy (GameObject source, Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject (source.name) { tag = source.tag, active = false };
			map[source] = copy;
			map[source.transform] = copy.transform;
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localScale = source.transform.localScale;
			foreach (Component c in source.Components<Component> ()) {
				if (c is Transform) continue;
				Component clone = (Component) c.MemberwiseCloneForCopy ();
				if (clone is MonoBehaviour b) b.awoken = b.started = false;
				map[c] = copy.Attach (clone);
			}
			foreach (Transform child in source.transform.children)
				Copy (child.gameObject, map).transform.SetParent (copy.transform);
			copy.active = source.activeSelf;
			return copy;
		}

		private static object Remap (object value, Dictionary<Object, Object> map)
		{
			if (value is Object obj && map.TryGetValue (obj, out Object mapped)) return mapped;
			if (value is Object[] array) {
				Array copy = (Array) array.Clone ();
				for (int i = 0; i < array.Length; i++) copy.SetValue (Remap (array[i], map), i);
				return copy;
			}
			if (value is UnityEvent e) return e.Copy (target => (Object) Remap (target, map));
			return value;
		}
	}

	/// <summary>
	/// Not Unity's: the controls a host program uses in place of the Unity player.
	/// </summary>
	public static class EngineHost
	{
		/// <summary>Registers a scene; build indexes follow the order of registration.</summary>
		public static void AddScene (string name, Action build)
		{
			Engine.scenes.Add (new Engine.SceneData { name = name, buildIndex = Engine.scenes.Count, build = build });
		}

		/// <summary>Takes a built object out of its scene as a prefab: it never wakes or runs, and Instantiate copies it.</summary>
		public static GameObject Prefab (GameObject go)
		{
			Engine.objects.Remove (go);
			foreach (Transform child in go.transform.children) Prefab (child.gameObject);
			return go;
		}

		/// <summary>Runs one frame: a pending scene change, Start, Update, then the frame's Destroy calls.</summary>
		public static void Frame (float deltaTime) => Engine.Frame (deltaTime);

		/// <summary>Presses the mouse at a screen position for the next frame.</summary>
		public static void PressMouse (Vector3 position)
		{
			Input.mouseDown = true;
			Input.mousePosition = position;
		}

		/// <summary>Releases a key in the next frame.</summary>
		public static void ReleaseKey (KeyCode key) => Input.keysUp.Add (key);

		public static void Pause () => Engine.Send ("OnApplicationPause", true);
		public static void Resume () => Engine.Send ("OnApplicationPause", false);
		public static bool quit => Application.quit;

		/// <summary>Ends every object and scene, and keeps saves under dataPath from now on.</summary>
		public static void Reset (string dataPath)
		{
			Engine.objects.Clear ();
			Engine.pendingDestroy.Clear ();
			Engine.scenes.Clear ();
			Engine.runtimeScenes.Clear ();
			Engine.activeScene = new Engine.SceneData { name = "Untitled" };
			Engine.pendingScene = Engine.building = null;
			Input.Clear ();
			Application.quit = false;
			Application.persistentDataPath = dataPath;
			PlayerPrefs.loadedFrom = null;
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		internal Engine.SceneData data;
		public string name => data.name;
		public int buildIndex => data.buildIndex;
		public bool IsValid () => data != null;
	}

	public static class SceneManager
	{
		// The change happens at the start of the next frame.
		public static void LoadScene (string name) => Engine.LoadScene (Engine.scenes.Find (s => s.name == name));
		public static void LoadScene (int buildIndex) => Engine.LoadScene (buildIndex < Engine.scenes.Count ? Engine.scenes[buildIndex] : null);
		public static Scene GetActiveScene () => new Scene { data = Engine.activeScene };
		public static Scene GetSceneByName (string name) => new Scene { data = Engine.runtimeScenes.Find (s => s.name == name) ?? (Engine.activeScene.name == name ? Engine.activeScene : null) };

		/// <summary>A scene made at run time; what is moved into it lives on across scene changes.</summary>
		public static Scene CreateScene (string name)
		{
			Engine.SceneData scene = new Engine.SceneData { name = name };
			Engine.runtimeScenes.Add (scene);
			return new Scene { data = scene };
		}

		public static void MoveGameObjectToScene (GameObject go, Scene scene) => Engine.MoveToScene (go, scene.data);
	}
}
