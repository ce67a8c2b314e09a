using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Base of the tests: a fresh engine and its own PlayerPrefs folder for each test.</summary>
public abstract class GameTest : IDisposable
{
	protected readonly string dataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));

	protected GameTest()
	{
		Directory.CreateDirectory(dataPath);
		EngineHost.Reset(dataPath);
	}

	public void Dispose()
	{
		EngineHost.Reset(dataPath);
		try { Directory.Delete(dataPath, true); } catch (IOException) { }
	}
}
