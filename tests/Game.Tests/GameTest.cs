using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs the game through the host's scenes, with the data folder and PlayerPrefs in a temp folder
/// and the server stand-in started in-process on a free loopback port.
/// </summary>
public abstract class GameTest : IDisposable
{
	protected readonly string DataDir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
	protected readonly List<string> Log = new List<string>();
	protected readonly GameServerHost Server = GameServerHost.Start();
	protected GameHost Host;

	protected GameTest()
	{
		Directory.CreateDirectory(DataDir);
		Environment.SetEnvironmentVariable("GAME_DATA_DIR", DataDir);
		Environment.SetEnvironmentVariable("GAME_SERVER_URL", Server.Url);
	}

	/// <summary>Starts the game (scene Logo, then MainView after a few seconds).</summary>
	protected void Start(float seconds = 8f)
	{
		Log.Clear();
		Host = new GameHost(line => Log.Add(line));
		Host.Wait(seconds);
	}

	protected void Run(params string[] commands)
	{
		foreach (string c in commands)
			Host.Run(c);
	}

	/// <summary>The Text that a scene component holds in the named field.</summary>
	protected static UnityEngine.UI.Text Label(string target, string field)
	{
		Component c = GameHost.Find(target);
		return (UnityEngine.UI.Text)c.GetType().GetField(field).GetValue(c);
	}

	protected bool Logged(string text)
	{
		return Log.Any(l => l.Contains(text));
	}

	public virtual void Dispose()
	{
		Server.Dispose();
		try { Directory.Delete(DataDir, true); } catch (IOException) { }
	}
}
