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

	/// <summary>The number CommonMethods.DspNumNGUI shows under root: the last character of each shown digit sprite.</summary>
	protected static string Shown(Transform root)
	{
		string s = "";
		foreach (Transform t in root)
			if (t.gameObject.activeSelf)
			{
				string n = t.GetComponent<UISprite>().spriteName;
				s += n[n.Length - 1];
			}
		return s;
	}

	public void Dispose()
	{
		EngineHost.Reset(dataPath);
		try { Directory.Delete(dataPath, true); } catch (IOException) { }
	}
}
