// The player: what the Unity player does for the game, and no more. It sets the data folder (the
// build output's Resources) and the persistent folder (~/.game-client, or --data DIR), creates the
// start object "Main" with the game's MainEntry, and runs frames at about 30 a second. Between
// frames it takes commands from standard input, one a line:
//   tree [path]                 the active hierarchy (with texts, inputs, toggles, buttons; ActorRoot's children at (x, y))
//   click <path>                tap the object at the hierarchy path, e.g. UIRoot/LoginPanel/ModeUI/BtnShop
//   type <path> <text>          enter text into an InputField
//   toggle <path> on|off        set a Toggle by clicking it
//   select <path> <index>       choose a Dropdown option
//   drag <path> <dx> <dy>       drag from the object by (dx, dy) pixels, held about 0.2 s (0 0 holds a button)
//   gui <label>                 press an OnGUI button
//   send <object> <method> <text>   a native message (as Android's UnitySendMessage)
//   wait <seconds>              let the game run that long before the next command
//   quit                        stop (end of input stops too, once the commands before it have run)
// A path with spaces may be given in double quotes.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Threading;
using UnityEngine;

public static class Program
{
	public static int Main(string[] args)
	{
		string persistent = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".game-client");
		for (int i = 0; i + 1 < args.Length; i++) if (args[i] == "--data") persistent = Path.GetFullPath(args[i + 1]);
		EngineHost.Reset(Path.Combine(AppContext.BaseDirectory, "Resources"), persistent);
		bool quit = false;
		Application.quitting += () => quit = true;

		var input = new BlockingCollection<string>();
		var reader = new Thread(() =>
		{
			string line;
			while ((line = Console.In.ReadLine()) != null) input.Add(line);
			input.CompleteAdding();
		}) { IsBackground = true };
		reader.Start();

		new GameObject("Main").AddComponent<MainEntry>();

		const double frame = 1 / 30.0;
		var clock = Stopwatch.StartNew();
		double last = 0, waitUntil = 0;
		while (!quit)
		{
			double now = clock.Elapsed.TotalSeconds;
			EngineHost.Tick((float)Math.Min(now - last, 0.25));
			last = now;
			while (!quit && clock.Elapsed.TotalSeconds >= waitUntil && input.TryTake(out var line))
			{
				Console.Out.Flush();
				double wait = Run(line, ref quit);
				if (wait > 0) waitUntil = clock.Elapsed.TotalSeconds + wait;
			}
			if (input.IsCompleted && clock.Elapsed.TotalSeconds >= waitUntil) quit = true;
			double sleep = last + frame - clock.Elapsed.TotalSeconds;
			if (sleep > 0) Thread.Sleep(TimeSpan.FromSeconds(sleep));
		}
		Console.Out.Flush();
		return 0;
	}

	// Runs one command; returns the seconds to wait before the next one.
	static double Run(string line, ref bool quit)
	{
		var a = Split(line);
		if (a.Count == 0) return 0;
		string cmd = a[0].ToLowerInvariant();
		string Rest(int from) => string.Join(" ", a.GetRange(from, Math.Max(0, a.Count - from)));
		try
		{
			switch (cmd)
			{
				case "tree": Console.Write(EngineHost.Tree(a.Count > 1 ? Rest(1) : null)); break;
				case "click": Say(EngineHost.Click(Rest(1)), "clicked", "nothing there takes a click"); break;
				case "type": Say(EngineHost.Type(a[1], Rest(2)), "typed", "the field takes no input"); break;
				case "toggle": Say(EngineHost.Toggle(Middle(a, 1), a[a.Count - 1] == "on"), "toggled", "the toggle did not change"); break;
				case "select": Say(EngineHost.Select(Middle(a, 1), int.Parse(a[a.Count - 1])), "selected", "no such option, or not selectable"); break;
				case "drag":
					Say(EngineHost.Drag(Middle(a, 2), float.Parse(a[a.Count - 2], CultureInfo.InvariantCulture), float.Parse(a[a.Count - 1], CultureInfo.InvariantCulture)), "dragged", "nothing there takes a drag");
					break;
				case "gui": EngineHost.Gui(Rest(1)); return 1 / 30.0;	// the press takes the next frame's OnGUI pass
				case "send": Say(EngineHost.Send(a[1], a[2], Rest(3)), "sent", "not sent"); break;
				case "wait": return double.Parse(a[1], CultureInfo.InvariantCulture);
				case "quit": case "exit": quit = true; break;
				default: Console.WriteLine("unknown command: " + cmd + " (tree, click, type, toggle, select, drag, gui, send, wait, quit)"); break;
			}
		}
		catch (Exception e) when (e is ArgumentException || e is FormatException || e is IndexOutOfRangeException)
		{
			Console.WriteLine("error: " + e.Message);
		}
		return 0;
	}

	static string Middle(List<string> a, int dropLast) => string.Join(" ", a.GetRange(1, Math.Max(0, a.Count - 1 - dropLast)));
	static void Say(bool ok, string yes, string no) => Console.WriteLine(ok ? yes : no);

	// Words split on spaces; "double quotes" keep a word with spaces together.
	static List<string> Split(string line)
	{
		var list = new List<string>();
		var cur = new System.Text.StringBuilder();
		bool quoted = false, any = false;
		foreach (char c in line.Trim())
		{
			if (c == '"') { quoted = !quoted; any = true; }
			else if (char.IsWhiteSpace(c) && !quoted) { if (any) list.Add(cur.ToString()); cur.Clear(); any = false; }
			else { cur.Append(c); any = true; }
		}
		if (any) list.Add(cur.ToString());
		return list;
	}
}
