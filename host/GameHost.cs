using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The start: does what the Unity player does. It registers the scenes, runs frames at a fixed
/// step of simulated time and passes the player's commands (wait, tap, touch, show, save, pause, quit)
/// to the scripts.
/// </summary>
public class GameHost
{
	public const float FrameStep = 0.02f;

	public bool Quitted { get; private set; }

	public GameHost(Action<string> log)
	{
		EngineHost.Log = log;
		EngineHost.Reset();
		Scenes.Register();
		EngineHost.LoadScene("Logo");
		Step();
	}

	public void Step()
	{
		EngineHost.Step(FrameStep);
		if (EngineHost.QuitRequested)
			Quitted = true;
	}

	public void Wait(float seconds)
	{
		for (float t = 0f; t < seconds - FrameStep / 2 && !Quitted; t += FrameStep)
			Step();
	}

	/// <summary>Runs one command line; returns false once the game has quit.</summary>
	public bool Run(string line)
	{
		line = line.Trim();
		if (line.Length == 0 || line.StartsWith("#"))
			return !Quitted;
		string[] words = line.Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
		// As the Unity player does, a handler's exception or a bad target is logged and play goes on.
		try
		{
			Command(words, line);
		}
		catch (TargetInvocationException e)
		{
			Debug.LogException(e.InnerException ?? e);
		}
		catch (Exception e)
		{
			Debug.LogException(e);
		}
		return !Quitted;
	}

	void Command(string[] words, string line)
	{
		switch (words[0])
		{
			case "wait":
				Wait(float.Parse(words[1], CultureInfo.InvariantCulture));
				break;
			case "tap":
				Tap(words[1], words.Length > 2 ? words[2] : null);
				Step();
				break;
			case "touch":
				EngineHost.SetTouch(Camera.main.WorldToScreenPoint(Find(words[1]).transform.position));
				Step();
				break;
			case "show":
				Show(Find(words[1]));
				break;
			case "save":
				EngineHost.Log(SaveData.data.ToString());
				break;
			case "pause":
				EngineHost.Pause(true);
				EngineHost.Pause(false);
				Step();
				break;
			case "quit":
				EngineHost.Quit();
				Quitted = true;
				break;
			default:
				EngineHost.Log("unknown command: " + line);
				break;
		}
	}

	/// <summary>Every component of the named type, active or not, in creation order.</summary>
	public static List<Component> All(string typeName)
	{
		return UnityEngine.Object.FindObjectsOfType(typeof(Component), true).Cast<Component>()
			.Where(c => c.GetType().Name == typeName).ToList();
	}

	/// <summary>Finds "Type" or "Type#n" (n counts from 0).</summary>
	public static Component Find(string target)
	{
		string[] parts = target.Split('#');
		List<Component> found = All(parts[0]);
		int n = parts.Length > 1 ? int.Parse(parts[1]) : 0;
		if (n >= found.Count)
			throw new ArgumentException("no " + target + " in the scene");
		return found[n];
	}

	void Tap(string target, string arg)
	{
		int dot = target.LastIndexOf('.');
		Component c = Find(target.Substring(0, dot));
		string name = target.Substring(dot + 1);
		MethodInfo m = c.GetType().GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance)
			.Where(x => x.Name == name && x.GetParameters().Length == (arg == null ? 0 : 1)).FirstOrDefault();
		if (m == null)
			throw new ArgumentException("no method " + target);
		object[] args = arg == null ? new object[0] : new[] { Convert(arg, m.GetParameters()[0].ParameterType) };
		// An input field holds the typed text when it calls its handler.
		if (args.Length == 1 && args[0] is string typed)
			foreach (FieldInfo f in c.GetType().GetFields().Where(f => f.FieldType == typeof(InputField)))
				((InputField)f.GetValue(c)).text = typed;
		m.Invoke(c, args);
	}

	static object Convert(string arg, Type type)
	{
		if (type.IsEnum)
			return Enum.Parse(type, arg, true);
		if (type == typeof(string))
			return arg;
		return System.Convert.ChangeType(arg, type, CultureInfo.InvariantCulture);
	}

	void Show(Component c)
	{
		var lines = new List<string>();
		lines.Add("[show] " + c.GetType().Name + " " + c.gameObject.name + (c.gameObject.activeInHierarchy ? " (active)" : " (inactive)"));
		foreach (Text t in c.GetComponentsInChildren<Text>(true))
			lines.Add("  " + t.gameObject.name + (t.gameObject.activeInHierarchy ? "" : " (inactive)") + ": " + t.text);
		foreach (Transform child in c.transform)
			lines.Add("  " + child.gameObject.name + (child.gameObject.activeSelf ? " on" : " off"));
		EngineHost.Log(string.Join("\n", lines));
	}
}
