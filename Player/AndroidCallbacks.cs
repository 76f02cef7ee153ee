// Android の Java プラグインの代役: 端末のできごと (ヘッドホンの抜き差し、音量ボタン) を、プラグインが
// UnitySendMessage でするように、音の環境のオブジェクトのコールバック (SoundEnvInterfaceAndroid) へ送る。
using System;
using UnityEngine;

namespace Player
{
	static class AndroidCallbacks
	{
		/// <summary>プラグインが送る先 (AndroidInterface と SoundEnvInterfaceAndroid を持つオブジェクト)。</summary>
		public const string Target = "SoundEnvInterface";

		/// <summary>what: "headphones in", "headphones out", "volume"。</summary>
		public static void Send(string what)
		{
			string method = what == "headphones in" ? "OnHeadPhonePluggedIn"
				: what == "headphones out" ? "OnHeadPhonePluggedOut"
				: what == "volume" ? "OnVolumeButtonPressed"
				: throw new ArgumentException("no Android callback for " + what);
			GameObject g = GameObject.Find(Target);
			if (g == null) throw new ArgumentException("no object " + Target + " in the scene");
			Console.WriteLine("[android] UnitySendMessage(" + Target + ", " + method + ")");
			g.SendMessage(method, "");
		}
	}
}
