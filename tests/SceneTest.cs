using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts on a fresh scene built by the start, with empty preferences.
/// </summary>
public abstract class SceneTest : IDisposable
{
	protected readonly string prefsPath = Path.Combine(Path.GetTempPath(), "strawberry-test-" + Guid.NewGuid() + ".prefs");

	protected SceneTest()
	{
		Environment.SetEnvironmentVariable("PLAYERPREFS_PATH", prefsPath);
		Start();
	}

	/// <summary>
	/// Builds the scene again over the same preferences, as a restart of the start does.
	/// </summary>
	protected void Start()
	{
		Host.Reset();
		Host.ThrowExceptions = true;
		Scene.Build();
		Host.Step();
	}

	protected static void Run(params string[] events)
	{
		foreach (string line in events)
		{
			Program.Execute(line);
		}
	}

	protected static T Find<T>(string path) where T : Component
	{
		return GameObject.Find(path).GetComponent<T>();
	}

	public void Dispose()
	{
		File.Delete(prefsPath);
	}
}
