// Stands in for the Unity player, the host that runs the game: it loads the scene named on the
// command line (default Title), prints each scene's name as it loads and takes typed commands.
using System;
using System.Linq;
using UnityEngine;

public static class Program
{
	static bool loaded;

	public static void Main(string[] args)
	{
		Layouts.Register();
		Start(args.Length > 0 ? args[0] : "Title");
		string line;
		while (!Player.quit && (line = Console.ReadLine()) != null) Run(line);
		if (!Player.quit) Application.Quit();
	}

	public static void Start(string scene)
	{
		Player.sceneLoaded = name =>
		{
			Console.WriteLine("scene: " + name);
			loaded = true;
		};
		Player.Load(scene);
		Settle();
	}

	// One typed command: click NAME [N], tap, wait SECONDS, show, quit.
	public static void Run(string line)
	{
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		string command = words.Length > 0 ? words[0] : string.Empty;
		if (command == "click" && words.Length > 1)
		{
			var target = Player.Active().Where(go => go.name == words[1]).Skip(words.Length > 2 ? int.Parse(words[2]) - 1 : 0).FirstOrDefault();
			if (target == null)
			{
				Console.WriteLine("no active object named " + words[1]);
				return;
			}
			var collider = target.GetComponent<BoxCollider>();
			if (collider != null && !collider.enabled)
			{
				Console.WriteLine(words[1] + " takes no taps now");
				return;
			}
			target.SendMessage("OnClick");
			Tap();
		}
		else if (command == "tap") Tap();
		else if (command == "wait" && words.Length > 1)
			for (int i = 0; i < double.Parse(words[1]) * 60; i++) Player.Frame();
		else if (command == "show") Show();
		else if (command == "quit") Application.Quit();
		else Console.WriteLine("commands: click NAME [N], tap, wait SECONDS, show, quit");
		Settle();
	}

	static void Tap()
	{
		Player.mouseButtonUp = true;
		Player.Frame();
		Player.mouseButtonUp = false;
	}

	// A newly loaded scene runs one frame, so that its Start has run.
	static void Settle()
	{
		while (loaded && !Player.quit)
		{
			loaded = false;
			Player.Frame();
		}
	}

	// The renderer's stand-in: each active object with a label or a sprite.
	static void Show()
	{
		foreach (var go in Player.Active())
		{
			var label = go.GetComponent<UILabel>();
			var sprite = go.GetComponent<UISprite>();
			string name = go.transform.parent != null ? go.transform.parent.name + "/" + go.name : go.name;
			if (label != null) Console.WriteLine(name + ": \"" + label.text + "\"");
			else if (sprite != null) Console.WriteLine(name + ": [" + sprite.spriteName + "]");
		}
	}
}
