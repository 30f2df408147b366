using System;
using System.Diagnostics;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The start: plays Unity's part. Builds the scenes, runs the frames and turns typed lines into input:
/// tap, click NAME [N], wait SECONDS, back, pause, resume, quit. After each line it prints the screen.
/// </summary>
public static class Program
{
	// Each line is followed by this much play, so a tap's buyer arrives before the screen is printed.
	private const double step = 0.6;

	public static void Main ()
	{
		Scenes.Register ();
		SceneManager.LoadScene (0);
		string line;
		while (!EngineHost.quit && (line = Console.ReadLine ()) != null) {
			string[] words = line.Trim ().Split (' ', StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0) continue;
			switch (words [0]) {
			case "tap":
				EngineHost.PressMouse (new Vector3 (Screen.width / 2, Screen.height / 2, 0));
				Play (step);
				break;
			case "click":
				Click (words);
				Play (step);
				break;
			case "wait":
				Play (double.Parse (words [1], System.Globalization.CultureInfo.InvariantCulture));
				break;
			case "back":
				EngineHost.ReleaseKey (KeyCode.Escape);
				Play (step);
				break;
			case "pause":
				EngineHost.Pause ();
				break;
			case "resume":
				EngineHost.Resume ();
				Play (step);
				break;
			case "quit":
				Application.Quit ();
				break;
			default:
				Console.WriteLine ("Lines: tap, click NAME [N], wait SECONDS, back, pause, resume, quit");
				break;
			}
			PrintScreen ();
		}
		Application.Quit ();
	}

	// Frames in real time, since the game reads the clock.
	private static void Play (double seconds)
	{
		Stopwatch clock = Stopwatch.StartNew ();
		double last = 0;
		do {
			Thread.Sleep (33);
			double now = clock.Elapsed.TotalSeconds;
			EngineHost.Frame ((float) (now - last));
			last = now;
		} while (last < seconds && !EngineHost.quit);
	}

	// The Nth active button of that name (the first when N is left out).
	private static void Click (string[] words)
	{
		int n = 1;
		bool numbered = words.Length > 2 && int.TryParse (words [words.Length - 1], out n);
		string name = string.Join (" ", words, 1, words.Length - (numbered ? 2 : 1));
		Button[] found = Array.FindAll (UnityEngine.Object.FindObjectsOfType<Button> (), b => b.name == name);
		if (!numbered) n = 1;
		if (n < 1 || n > found.Length) Console.WriteLine ("No active button " + name + " " + n);
		else found [n - 1].onClick.Invoke ();
	}

	private static void PrintScreen ()
	{
		Console.WriteLine ("----");
		foreach (Text text in UnityEngine.Object.FindObjectsOfType<Text> ())
			if (text.text != string.Empty) Console.WriteLine (text.text);
		Console.WriteLine ("Buttons: " + string.Join (", ", Array.ConvertAll (UnityEngine.Object.FindObjectsOfType<Button> (), b => b.name)));
	}
}
