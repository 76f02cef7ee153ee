// INHEX の Player: Unity の役をする。シーンを作り、1/60 秒のフレームを回し、
// 標準入力のコマンドをタッチや OS のできごとにして、ゲームのしたことを表示する。
using System;
using System.IO;
using UnityEngine;

namespace Player
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			string prefs = null, scene = "Logo";
			bool ios = false;
			// An unknown argument, or --prefs or --scene with no value after it, prints the usage
			// and returns 2 before any engine setup.
			for (int i = 0; i < args.Length; i++)
			{
				if (args[i] == "--ios") ios = true;
				else if (args[i] == "--prefs" && i + 1 < args.Length) prefs = args[++i];
				else if (args[i] == "--scene" && i + 1 < args.Length) scene = args[++i];
				else { Console.Error.WriteLine("usage: Player [--ios] [--prefs FILE] [--scene NAME]"); return 2; }
			}
			// Start also steps one frame, so the first scene's Awake, OnEnable and Start have run
			// before the first command line is read.
			Start(scene, ios, prefs);
			Commands commands = new Commands();
			string line;
			while ((line = Console.ReadLine()) != null) commands.Run(line);
			return 0;
		}

		/// <summary>エンジンを最初の状態にして、シーン scene から始める (テストも同じ道を通る)。</summary>
		public static void Start(string scene, bool ios, string prefs)
		{
			Host.Reset();
			NativeStandIn.Register(typeof(draranor.GameManager).Assembly);
			Application.platform = ios ? RuntimePlatform.IPhonePlayer : RuntimePlatform.Android;
			PlayerPrefs.Path = prefs;
			Resources.Root = Path.Combine(AppContext.BaseDirectory, "Resources");
			// Must come before LoadScene, which logs an error and builds nothing for a name that
			// isn't registered.
			Scenes.Register();
			Host.LoadScene(scene);
			Host.Step();
		}
	}
}
