// Player のコマンド: 端末と OS のすること (指、アプリの切り替え、音の環境) と、見るためのコマンド。
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using draranor;

namespace Player
{
	public class Commands
	{
		/// <summary>
		/// Invariant culture, so an argument like 0.5 parses the same whatever the machine's
		/// locale.
		/// </summary>
		static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

		/// <summary>一行のコマンドを行う。知らないコマンドは知らせて飛ばす。</summary>
		public void Run(string line)
		{
			// Everything from the first # onward is a comment; a blank or comment-only line
			// returns before anything is echoed.
			int hash = line.IndexOf('#');
			if (hash >= 0) line = line.Substring(0, hash);
			// Null separators split on whitespace, and empty entries are dropped, so repeated
			// spaces or tabs are harmless.
			string[] a = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
			if (a.Length == 0) return;
			Console.WriteLine("> " + string.Join(" ", a));
			try
			{
				Do(a);
			}
			catch (Exception e) when (e is ArgumentException || e is FormatException || e is IndexOutOfRangeException)
			{
				Console.WriteLine("?? " + e.Message);
			}
		}

		void Do(string[] a)
		{
			switch (a[0])
			{
				case "wait": Host.Run(float.Parse(a[1], Inv)); break;
				case "tap": Touch(ScreenOf(Active(a[1]))); break;
				// Command y counts from the top, screen y from the bottom. For example, click 100
				// 50 on a 1136-high screen touches (100, 1086).
				case "click": Touch(new Vector2(float.Parse(a[1], Inv), Screen.height - float.Parse(a[2], Inv))); break;
				// Each argument is a hex index turned into its screen point; drag 0 1 2 passes
				// through three hexes in that order.
				case "drag": Drag(a.Skip(1).Select(s => ScreenOf(Hex(int.Parse(s)))).ToArray()); break;
				case "hold": Drag(a.Skip(1).Select(s => ScreenOf(Hex(int.Parse(s)))).ToArray(), false); break;
				case "swipe": Swipe(Active(a[1]), a[2]); break;
				case "cancel": Input.CancelTouch(); Host.Step(); break;
				case "pause": Host.Broadcast("OnApplicationPause", true); Host.Step(); break;
				case "resume": Host.Broadcast("OnApplicationPause", false); Host.Step(); break;
				case "answer": AndroidCallbacks.Send("SetResult", a[1]); Host.Step(); break;
				case "headphones": Headphones(a[1] == "in"); break;
				case "volume": Volume(float.Parse(a[1], Inv)); break;
				case "music": Music(a[1] == "on"); break;
				case "show": Console.Write(View.Show()); break;
				case "board": Console.Write(View.Board()); break;
				case "inspect": Console.Write(View.Inspect(Active(a[1]))); break;
				default: Console.WriteLine("?? unknown command: " + a[0]); break;
			}
		}

		static GameObject Active(string name)
		{
			GameObject g = GameObject.Find(name);
			if (g == null) throw new ArgumentException("no active object named " + name);
			return g;
		}

		/// <summary>
		/// An index outside View.Puzzles(), or no list at all, becomes an ArgumentException that
		/// Run reports.
		/// </summary>
		static GameObject Hex(int index)
		{
			Puzzle[] puzzles = View.Puzzles();
			if (puzzles == null || index < 0 || index >= puzzles.Length) throw new ArgumentException("no hex " + index);
			return puzzles[index].gameObject;
		}

		/// <summary>そのもの (の当たり) が映っているカメラでの画面座標 (at があれば、そのカメラでの at の画面座標)。</summary>
		public static Vector2 ScreenOf(GameObject g, Vector3? at = null)
		{
			Collider2D col = g.GetComponent<Collider2D>();
			// The collider's bounds centre is preferred over the transform position, so the point
			// falls inside the hit area.
			Vector3 world = col != null ? (Vector3)col.bounds.center : g.transform.position;
			// The first camera whose screen rectangle holds the point is used, and at, if given,
			// is projected through that same camera.
			foreach (Camera cam in UnityEngine.Object.FindObjectsOfType<Camera>())
			{
				Vector3 s = cam.WorldToScreenPoint(world);
				if (s.x >= 0 && s.x <= Screen.width && s.y >= 0 && s.y <= Screen.height) return cam.WorldToScreenPoint(at ?? world);
			}
			throw new ArgumentException(g.name + " is on no camera");
		}

		/// <summary>指を置き、2 フレーム後に離す。</summary>
		public static void Touch(Vector2 p)
		{
			Input.SetPointer(p, true);
			Host.Step();
			Host.Step();
			Input.SetPointer(p, false);
			Host.Step();
		}

		/// <summary>一つ目に指を置き、順に動かして (間も通って)、離す (up が false なら置いたまま: 後の drag、tap、cancel がそこから続く)。</summary>
		public static void Drag(Vector2[] points, bool up = true)
		{
			Input.SetPointer(points[0], true);
			Host.Step();
			Host.Step();
			for (int i = 1; i < points.Length; i++)
			{
				// Each segment takes six interpolated steps plus one still step. Lerp at k/6 ends
				// exactly on the next point, so moving between two hexes costs seven Steps.
				for (int k = 1; k <= 6; k++)
				{
					Input.SetPointer(Vector2.Lerp(points[i - 1], points[i], k / 6f), true);
					Host.Step();
				}
				Host.Step();
			}
			if (!up) return;
			Input.SetPointer(points[points.Length - 1], false);
			Host.Step();
		}

		/// <summary>当たりの幅の八割を横切る (縮めて描かれた窓でも指は当たりの中で離れる)。</summary>
		static void Swipe(GameObject g, string dir)
		{
			// Only left or right are accepted; anything else throws, and Run reports it.
			float dx = dir == "left" ? -1 : dir == "right" ? 1 : throw new ArgumentException("left or right");
			Collider2D col = g.GetComponent<Collider2D>() ?? throw new ArgumentException(g.name + " has no area to swipe");
			Bounds b = col.bounds;
			// Half of 80 percent of the width. For a 200-wide collider, a right swipe runs from
			// centre-80 to centre+80, and a left swipe runs the other way.
			Vector3 half = new Vector3(dx * 0.4f * b.size.x, 0, 0);
			Vector2 p = ScreenOf(g, b.center - half), q = ScreenOf(g, b.center + half);
			Input.SetPointer(p, true);
			Host.Step();
			for (int k = 1; k <= 8; k++)
			{
				Input.SetPointer(Vector2.Lerp(p, q, k / 8f), true);
				Host.Step();
			}
			Input.SetPointer(q, false);
			Host.Step();
		}

		static bool IOS { get { return Application.platform == RuntimePlatform.IPhonePlayer; } }

		static void Headphones(bool plugged)
		{
			// On iOS the state goes through NativeStandIn; elsewhere the same event arrives as an
			// Android plugin message.
			if (IOS) NativeStandIn.SetHeadphones(plugged);
			else AndroidCallbacks.Send(plugged ? "OnHeadPhonePluggedIn" : "OnHeadPhonePluggedOut");
			Host.Step();
		}

		static void Volume(float v)
		{
			if (IOS) NativeStandIn.SetVolume(v);
			else AndroidCallbacks.Send("OnVolumeButtonPressed");
			Host.Step();
		}

		static void Music(bool on)
		{
			if (IOS) NativeStandIn.SetMusicPlaying(on);
			else Console.WriteLine("?? other music is watched on iOS only");
			Host.Step();
		}
	}
}
