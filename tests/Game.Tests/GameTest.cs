// Runs the game through the host's scenes and frame loop, one test at a time (the engine is one per
// process), with PlayerPrefs in a file of the test's own.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
	protected readonly List<string> output = new List<string>();

	protected GameTest()
	{
		PlayerPrefs.FilePath = Path.Combine(Path.GetTempPath(), "archery-test-" + Guid.NewGuid() + ".txt");
		Host.Out = output.Add;
	}

	protected static void Frames(int n) { Host.Frames(n); }

	// Holds a button down for one frame, then lets it go.
	protected static void Press(string button)
	{
		Input.SetButton(button, true);
		Host.Frames(1);
		Input.SetButton(button, false);
		Host.Frames(1);
	}

	protected static void PressKey(string key)
	{
		Input.SetKey(key, true);
		Host.Frames(1);
		Input.SetKey(key, false);
		Host.Frames(1);
	}

	protected static T Find<T>(string name) where T : Component
	{
		return (T)GameObject.Find(name).GetComponent(typeof(T));
	}

	public void Dispose()
	{
		Engine.Reset();
		File.Delete(PlayerPrefs.FilePath);
	}
}
