/*
 * Keeps a rolling list of recent messages and shows them, one per line, in the Text component on
 * the same object.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class DebugUI : MonoBehaviour
{
	/// <summary>
	/// Set in Awake, so Log writes to whichever instance woke last.
	/// </summary>
	static DebugUI current;
	private Text text;
	private List<string> logs;

	public int count = 1;

	void Awake()
	{
		current = this;
		text = GetComponent<Text>();
		logs = new List<string>();
	}


	public static void Log(object obj)
	{
		// Trimmed before adding, so the text keeps count lines.
		if (current.logs.Count >= current.count)
		{
			current.logs.RemoveAt(0);
		}

		current.logs.Add(obj.ToString());

		string text = string.Empty;
		foreach (string s in current.logs)
		{
			text += s + "\n";
		}
		current.text.text = text;
	}
}
