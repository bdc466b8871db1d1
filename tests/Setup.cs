using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>A fresh engine with its own save folder for each test.</summary>
public abstract class GameTest : IDisposable
{
	protected GameTest()
	{
		Host.dataPath = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
		Host.Reset();
	}

	public void Dispose()
	{
		Host.Reset();
		if (Directory.Exists(Host.dataPath)) Directory.Delete(Host.dataPath, true);
	}
}
