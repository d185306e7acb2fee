using System;
using UnityEngine;

/// <summary>
/// The start: `mono host/bin/Debug/net48/Host.exe [--data folder] [--phone android|iphone]`,
/// then one command a line on standard input (help lists them).
/// </summary>
public static class Program
{
	public static int Main(string[] args)
	{
		for (int i = 0; i + 1 < args.Length; i++) {
			if (args[i] == "--data") Application.SetPersistentDataPath(args[i + 1]);
			if (args[i] == "--phone") Application.platform = args[i + 1] == "android" ? RuntimePlatform.Android : RuntimePlatform.IPhonePlayer;
		}
		GameHost host = new GameHost(Console.Out);
		host.Start();
		Console.WriteLine("Ready; type help for the commands.");
		string line;
		while ((line = Console.ReadLine()) != null) {
			if (!host.Run(line)) break;
		}
		return 0;
	}
}
