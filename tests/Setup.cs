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
		FreshStatics();
	}

	static System.Collections.Generic.Dictionary<FieldInfo, object> _initialStatics;

	/// <summary>The game's static state as a new process has it: each test is a fresh start of the program.</summary>
	static void FreshStatics()
	{
		if (_initialStatics == null)
		{
			_initialStatics = new System.Collections.Generic.Dictionary<FieldInfo, object>();
			foreach (Type t in typeof(GameController).Assembly.GetTypes())
			{
				if (t.ContainsGenericParameters) continue;
				System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(t.TypeHandle);
				foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsLiteral && !f.IsInitOnly) _initialStatics[f] = f.GetValue(null);
			}
		}
		foreach (var p in _initialStatics) p.Key.SetValue(null, Fresh(p.Value));
	}

	/// <summary>A new empty log or collection where the program starts with one; any other value as it starts.</summary>
	static object Fresh(object initial)
	{
		bool empty = initial is System.Text.StringBuilder ? ((System.Text.StringBuilder)initial).Length == 0
			: initial is System.Collections.ICollection && !(initial is Array) && ((System.Collections.ICollection)initial).Count == 0;
		return empty && initial.GetType().GetConstructor(Type.EmptyTypes) != null ? Activator.CreateInstance(initial.GetType()) : initial;
	}

	public void Dispose()
	{
		Host.Reset();
		if (Directory.Exists(Host.dataPath)) Directory.Delete(Host.dataPath, true);
	}

	/// <summary>Starts the boot scene, which loads the game scene, and runs until the title is up and the sign-in has
	/// answered; today's stamp is collected unless the test saved a time for the next one.</summary>
	protected static void StartGame()
	{
		if (PlayerData.nextCollectStampTime == "") PlayerData.nextCollectStampTime = TimeManager.GetTargetDateTime(86400).ToString();
		Scenes.Register();
		Host.Start(Scenes.Boot);
		Host.Run(1.5f);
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

	/// <summary>The text of the label of that name (or path).</summary>
	protected static string Label(string name) { return GameObject.Find(name).GetComponent<UILabel>().text; }

	/// <summary>Whether an object of that name (or path) is active.</summary>
	protected static bool Shown(string name) { return GameObject.Find(name) != null; }

	/// <summary>Runs the steps with the engine's log written to a string, and returns the log.</summary>
	protected static string Logged(Action steps)
	{
		var log = new StringWriter();
		TextWriter old = Debug.output;
		Debug.output = log;
		try { steps(); }
		finally { Debug.output = old; }
		return log.ToString();
	}
}
