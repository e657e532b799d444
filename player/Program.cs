using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The start: does the host's part of Unity. It builds the scenes, loads "init", steps the frames and
/// reads one typed action a line from standard input (see README).
/// </summary>
public static class Program
{
	public static void Main(string[] args)
	{
		string save = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "archery");
		Engine.Reset(save);
		Engine.SceneBuilder = Scenes.Build;
		Engine.LoadFirstScene("init");
		Engine.RunSeconds(0.5f);
		string line;
		while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
		{
			if (!Run(line.Trim(), Console.Out))
				break;
		}
	}

	/// <summary>
	/// Carries out one action, then steps a frame; false on quit.
	/// </summary>
	public static bool Run(string line, TextWriter output)
	{
		string[] words = line.Split(new char[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0)
			return true;
		string arg = words.Length > 1 ? words[1].Trim() : "";
		switch (words[0])
		{
			case "click":
				if (!ClickNamed(arg))
					output.WriteLine("no active button named " + arg);
				break;
			case "tap":
				Engine.PointerDown(Screen.width / 2, Screen.height / 2);
				Engine.PointerUp(Screen.width / 2, Screen.height / 2);
				break;
			case "down":
			case "up":
				string[] xy = arg.Split(' ');
				float x = float.Parse(xy[0], CultureInfo.InvariantCulture), y = float.Parse(xy[1], CultureInfo.InvariantCulture);
				if (words[0] == "down")
					Engine.PointerDown(x, y);
				else
					Engine.PointerUp(x, y);
				break;
			case "back":
				Engine.Back();
				break;
			case "wait":
				Engine.RunSeconds(float.Parse(arg, CultureInfo.InvariantCulture));
				break;
			case "show":
				Show(output);
				break;
			case "quit":
				return false;
			default:
				output.WriteLine("unknown action: " + words[0]);
				break;
		}
		Engine.Frame();
		return !Engine.QuitRequested;
	}

	static bool ClickNamed(string name)
	{
		// The one drawn on top: the last root and the last sibling first.
		List<GameObject> roots = Engine.Roots();
		roots.Reverse();
		foreach (GameObject root in roots)
		{
			GameObject go = Find(root.transform, name);
			if (go != null && Engine.Click(go))
				return true;
		}
		return false;
	}

	static GameObject Find(Transform t, string name)
	{
		if (!t.gameObject.activeSelf)
			return null;
		if (t.name == name && (t.GetComponent<Button>() != null || t.GetComponent<Toggle>() != null))
			return t.gameObject;
		for (int i = t.childCount - 1; i >= 0; i--)
		{
			GameObject found = Find(t.GetChild(i), name);
			if (found != null)
				return found;
		}
		return null;
	}

	/// <summary>
	/// The stand-in for a screen: the scene's name and every active Text and Button in hierarchy order.
	/// </summary>
	public static void Show(TextWriter output)
	{
		output.WriteLine("scene: " + Engine.ActiveSceneName);
		foreach (GameObject root in Engine.Roots())
			Show(root.transform, output);
	}

	static void Show(Transform t, TextWriter output)
	{
		if (!t.gameObject.activeSelf)
			return;
		Text text = t.GetComponent<Text>();
		if (text != null && text.text != "")
			output.WriteLine("  " + t.name + ": " + text.text);
		Button button = t.GetComponent<Button>();
		if (button != null && button.interactable)
			output.WriteLine("  [" + t.name + "]");
		Toggle toggle = t.GetComponent<Toggle>();
		if (toggle != null && toggle.interactable)
			output.WriteLine("  [" + t.name + (toggle.isOn ? " on]" : " off]"));
		for (int i = 0; i < t.childCount; i++)
			Show(t.GetChild(i), output);
	}
}
