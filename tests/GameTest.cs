// Each test starts the game anew: a clean engine, the game's statics as at start, and an empty
// folder for the saved files. Tests run one at a time, as the engine is one per process.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
	static readonly List<KeyValuePair<FieldInfo, object>> initialStatics = Snapshot();
	protected readonly string dataPath;

	protected GameTest()
	{
		Restart();
		dataPath = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
		System.Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", dataPath);
		TitleScene.freeEdition = true;
		Scenes.Register();
	}

	public void Dispose()
	{
		Host.Reset();
		if (Directory.Exists(dataPath)) Directory.Delete(dataPath, true);
	}

	/// <summary>A new start of the program over the same saved files: a clean engine, the game's statics as at start.</summary>
	protected static void Restart()
	{
		Host.Reset();
		foreach (KeyValuePair<FieldInfo, object> pair in initialStatics) pair.Key.SetValue(null, pair.Value);
	}

	// The writable statics of the game's own types, as they are before any test runs.
	static List<KeyValuePair<FieldInfo, object>> Snapshot()
	{
		List<KeyValuePair<FieldInfo, object>> list = new List<KeyValuePair<FieldInfo, object>>();
		foreach (Type type in typeof(TitleController).Assembly.GetTypes())
		{
			if (type.IsGenericTypeDefinition) continue;
			foreach (FieldInfo f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				if (f.IsInitOnly || f.IsLiteral) continue;
				list.Add(new KeyValuePair<FieldInfo, object>(f, f.GetValue(null)));
			}
		}
		return list;
	}

	/// <summary>Starts the program at the scene, as the player does, and lets it settle.</summary>
	protected static void Start(string scene)
	{
		Scenes.Start(scene);
		Host.Wait(2f);
	}

	/// <summary>Quits and starts the program again at the scene, with the files saved so far.</summary>
	protected static void Restart(string scene)
	{
		Restart();
		Start(scene);
	}

	/// <summary>The text of the label at the path.</summary>
	protected static string Text(string path)
	{
		return GameObject.Find(path).GetComponent<UILabel>().text;
	}

	/// <summary>A tap on the active object at the path, then a second of play.</summary>
	protected static void Tap(string path)
	{
		Assert.Null(Scenes.Tap(path));
		Host.Wait(1f);
	}

	/// <summary>Plays until the scene is loaded and the scene change has faded in.</summary>
	protected static void WaitForScene(string scene)
	{
		SceneChange sceneChange = SceneChange.GetGlobalThisComponent();
		Assert.True(Host.RunUntil(() => Application.loadedLevelName == scene && !Application.isLoadingLevel && !sceneChange.isActive, 10f), "scene " + scene + " did not load; now " + Application.loadedLevelName);
	}
}
