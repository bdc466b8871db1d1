using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>A fresh engine with its own save folder for each test; the game starts as the player starts it.</summary>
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

	/// <summary>Starts the boot scene, which loads the game scene, and runs until the title is up.</summary>
	protected static void StartGame()
	{
		Scenes.Register();
		Host.Start(Scenes.Boot);
		Host.Run(1f);
	}

	/// <summary>The test begins behind the licence check: RoadController's start-up stops there (this engine is never
	/// genuine), so the test does the rest of it itself, the tunnel pool and the first theme's pools.</summary>
	protected static void FinishRoadStartup()
	{
		RoadController road = RoadController.GetInstance();
		typeof(RoadController).GetMethod("initTunnels", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(road, null);
		road.roadThemes[road.roadThemesIndex].createPools(false);
		Host.Run(0.2f);
	}

	/// <summary>A host command, as a player types it.</summary>
	protected static string Do(string command)
	{
		return Program.Command(command);
	}
}
