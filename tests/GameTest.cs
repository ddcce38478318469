using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test is a fresh launch of the game: the scripts' and the engine stand-in's static state
// goes back to what it was before anything ran.
public abstract class GameTest : IDisposable
{
	static readonly List<(FieldInfo field, object value)> initial = Snapshot();
	protected readonly string prefsFile = Path.GetTempFileName();
	protected GameServer server;

	protected GameTest()
	{
		Relaunch();
	}

	protected void Relaunch()
	{
		foreach (var (field, value) in initial)
		{
			if (value is IList list) list.Clear();
			if (value is IDictionary dictionary) dictionary.Clear();
			if (!field.IsInitOnly) field.SetValue(null, value);
		}
		Layouts.Register();
		Environment.SetEnvironmentVariable("PLAYERPREFS", prefsFile);
		Environment.SetEnvironmentVariable("LANG", "en_US.UTF-8");
		if (server == null) Environment.SetEnvironmentVariable("GAME_SERVER", "http://127.0.0.1:9");
	}

	// The game server stand-in on a free port of this machine, with the given data file.
	protected void StartServer(string data)
	{
		var probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		string dataFile = Path.GetTempFileName();
		File.WriteAllText(dataFile, data);
		server = new GameServer(port, dataFile);
		Environment.SetEnvironmentVariable("GAME_SERVER", "http://127.0.0.1:" + port);
	}

	public virtual void Dispose()
	{
		if (server != null) server.Stop();
		File.Delete(prefsFile);
	}

	static List<(FieldInfo, object)> Snapshot()
	{
		var list = new List<(FieldInfo, object)>();
		foreach (var type in typeof(SaveData).Assembly.GetTypes())
			if (!type.ContainsGenericParameters)
				foreach (var field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!field.IsLiteral) list.Add((field, field.GetValue(null)));
		return list;
	}

	// Save data written before the launch: fields of SaveData.Data and of StageStarsData, as JSON.
	protected void Saved(string data, string stars = "")
	{
		File.WriteAllText(prefsFile, "SaveData_DragonJewels={\"deviceId\":\"" + SystemInfo.deviceUniqueIdentifier + "\"," + data + "}\n"
			+ "StageStarsData={" + stars + "}\n");
	}

	protected static string Stars(int count)
	{
		return "[" + string.Join(",", System.Linq.Enumerable.Repeat(3, count)) + "]";
	}

	// Starts a scene as the program does, with the kept Main object's flags set as in the inspector.
	protected static void Start(string scene, Action<MainManager> flags)
	{
		var build = Player.scenes[scene];
		Player.scenes[scene] = () =>
		{
			build();
			flags((MainManager)UnityEngine.Object.FindObjectOfType(typeof(MainManager)));
		};
		Program.Start(scene);
	}

	protected static string Text(string name)
	{
		return GameObject.Find(name).GetComponent<UILabel>().text;
	}

	protected static string SpriteName(string name)
	{
		return GameObject.Find(name).GetComponent<UISprite>().spriteName;
	}
}
