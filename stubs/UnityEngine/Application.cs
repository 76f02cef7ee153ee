// Unity エンジンの代役 (stand-in): Application (シーン切り替え、URL、機種)、AsyncOperation、Debug。
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Application
	{
		/// <summary>
		/// Only stored; the frame pace comes from the dt given to Host.Step, not from this value.
		/// </summary>
		public static int targetFrameRate = -1;
		/// <summary>ホストが決める (Player は Android、--ios で IPhonePlayer)。</summary>
		public static RuntimePlatform platform = RuntimePlatform.Android;

		/// <summary>次のフレームの初めにシーンを読み込む。</summary>
		public static void LoadLevel(string name) { Host.RequestScene(name); }

		public static AsyncOperation LoadLevelAsync(string name) { return new AsyncOperation(name); }

		/// <summary>
		/// Prints the URL instead of opening it as Unity does.
		/// </summary>
		public static void OpenURL(string url) { Console.WriteLine("[url] " + url); }
	}

	public class AsyncOperation : YieldInstruction
	{
		static readonly List<AsyncOperation> waiting = new List<AsyncOperation>();
		readonly string scene;

		internal AsyncOperation(string scene)
		{
			this.scene = scene;
			waiting.Add(this);
		}

		/// <summary>false の間は読み込みを止めておく。true になった次のフレームでシーンが変わる。</summary>
		public bool allowSceneActivation { get; set; } = true;
		public bool isDone { get; private set; }

		internal static void Poll()
		{
			foreach (AsyncOperation op in waiting.ToArray())
			{
				if (!op.allowSceneActivation) continue;
				waiting.Remove(op);
				Host.LoadScene(op.scene);
				op.isDone = true;
			}
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine("[log] " + message); }
		public static void LogError(object message) { Console.WriteLine("[error] " + message); }
		public static void LogError(object message, Object context) { LogError(message); }
		public static void LogException(Exception e) { Console.WriteLine("[exception] " + e); }
	}
}
