using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>
/// Runs the game as example/ builds it, each test in a fresh save folder with the game's statics set
/// back as at a new start.
/// </summary>
public abstract class Play : IDisposable
{
	protected readonly string dir = Path.Combine (Path.GetTempPath (), "games-test-" + Guid.NewGuid ());

	protected Play () => Restart ();

	public void Dispose ()
	{
		if (Directory.Exists (dir)) Directory.Delete (dir, true);
	}

	// The game's statics as at a new start.
	private static readonly Dictionary<FieldInfo, object> initial = typeof (GameProgress).Assembly.GetTypes ()
		.Where (type => !type.IsGenericTypeDefinition)
		.SelectMany (type => type.GetFields (BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
		.Where (field => !field.IsLiteral && !field.IsInitOnly)
		.ToDictionary (field => field, field => field.GetValue (null));

	/// <summary>A new run of the program on the same save folder.</summary>
	protected void Restart ()
	{
		foreach (var (field, value) in initial) field.SetValue (null, value);
		EngineHost.Reset (dir);
		Scenes.Register ();
	}

	protected static void Open (string scene)
	{
		SceneManager.LoadScene (scene);
		Frames (1);
	}

	protected static void Frames (int count, float deltaTime = 0.1f)
	{
		for (int i = 0; i < count; i++) EngineHost.Frame (deltaTime);
	}

	protected static void Tap ()
	{
		EngineHost.PressMouse (new Vector3 (540, 960, 0));
		Frames (1, 0.2f);
	}

	protected static void Click (string name, int n = 1)
	{
		Object.FindObjectsOfType<Button> ().Where (b => b.name == name).ElementAt (n - 1).onClick.Invoke ();
		Frames (1);
	}

	protected static bool Shows (string name) => Object.FindObjectsOfType<Button> ().Any (b => b.name == name);
	protected static string Screen => string.Join ("\n", Object.FindObjectsOfType<Text> ().Select (t => t.text));
	protected static bool Sounds (string clip) => Object.FindObjectsOfType<AudioSource> ().Any (s => s.clip.name == clip && s.isPlaying);

	protected static string Saved ()
	{
		GameProgress.SaveToDisk ();
		return PlayerPrefs.GetString ("GameProgress");
	}

	protected static void SignIn () => GooglePlayServices.Authenticate (null);

	/// <summary>A cloud copy from that many hours ago, then a new run: a newer local copy is pushed up at the splash.</summary>
	protected void CloudCopyFrom (int hours)
	{
		SignIn ();
		GameProgress.lastDay = DateTime.UtcNow.AddHours (hours);
		GameProgress.SaveToCloud ();
		Restart ();
	}

	/// <summary>The splash, until it opens Gameplay.</summary>
	protected static void StartUp ()
	{
		Open ("Splash");
		Frames (30);
		Assert.Equal (1, SceneManager.GetActiveScene ().buildIndex);
	}
}
