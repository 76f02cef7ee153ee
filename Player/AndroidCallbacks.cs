// Android の Java プラグインの代役: プラグインが UnitySendMessage でするように、音の環境のオブジェクト
// (AndroidInterface と SoundEnvInterfaceAndroid を持つ) のメソッドを呼ぶ (レビューの答え、ヘッドホン、音量ボタン)。
using System;
using UnityEngine;

namespace Player
{
	static class AndroidCallbacks
	{
		/// <summary>プラグインが送る先の名前。</summary>
		public const string Target = "SoundEnvInterface";

		public static void Send(string method, string value = "")
		{
			GameObject g = GameObject.Find(Target);
			if (g == null) throw new ArgumentException("no object " + Target + " in the scene");
			Console.WriteLine("[android] UnitySendMessage(" + Target + ", " + method + ", " + value + ")");
			g.SendMessage(method, value);
		}
	}
}
