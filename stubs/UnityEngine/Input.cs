// Unity エンジンの代役 (stand-in): 時間、入力 (マウスとタッチ)、OnGUI のボタン。ホストが指の状態を入れる。
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime { get; private set; }
		public static float time { get; private set; }

		internal static void BeginFrame(float dt)
		{
			if (Host.FrameCount > 0) time += dt;
			deltaTime = dt;
		}
		internal static void Reset() { time = 0; deltaTime = 0; }
	}

	public enum TouchPhase
	{
		Began,
		Moved,
		Stationary,
		Ended,
		Canceled,
	}

	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public TouchPhase phase;
	}

	public static class Input
	{
		static bool held, wasHeld, cancel;
		static Vector3 pos;
		static bool moved;

		public static Vector3 mousePosition { get { return pos; } }
		/// <summary>
		/// Button 0 only; Unity reports the other mouse buttons too.
		/// </summary>
		public static bool GetMouseButton(int button) { return button == 0 && held; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && held && !wasHeld; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && !held && wasHeld; }
		/// <summary>
		/// Only Fire1, as a left click; Unity reads button names from its input settings.
		/// </summary>
		public static bool GetButtonDown(string name) { return name == "Fire1" && GetMouseButtonDown(0); }

		public static Touch[] touches
		{
			get
			{
				if (!held && !wasHeld && !cancel) return new Touch[0];
				TouchPhase phase = cancel ? TouchPhase.Canceled : !wasHeld ? TouchPhase.Began : !held ? TouchPhase.Ended : moved ? TouchPhase.Moved : TouchPhase.Stationary;
				// One touch at most, finger 0 at the pointer; Unity reports each finger.
				return new[] { new Touch { fingerId = 0, position = pos, phase = phase } };
			}
		}
		public static int touchCount { get { return touches.Length; } }

		// ---- ホスト側 ----
		static bool nextHeld, nextCancel;
		static Vector3 nextPos;

		/// <summary>指 (マウス) を画面座標 (左下が原点) に置く。held で押している。次のフレームから見える。</summary>
		public static void SetPointer(Vector2 screen, bool down)
		{
			nextPos = screen;
			nextHeld = down;
		}
		/// <summary>OS がタッチを取り消す。次のフレームで Canceled、指は離れたことになる (Up は来ない)。</summary>
		public static void CancelTouch() { nextCancel = true; }

		internal static void BeginFrame()
		{
			moved = nextPos != pos;
			pos = nextPos;
			cancel = nextCancel;
			if (cancel) { nextHeld = false; wasHeld = false; }
			held = nextHeld;
			nextCancel = false;
		}
		internal static void EndFrame() { wasHeld = held; }
		internal static void Reset() { held = wasHeld = cancel = nextHeld = nextCancel = false; pos = nextPos = Vector3.zero; }
	}

	public static class GUI
	{
		static bool released;
		static Vector2 at;

		internal static void BeginFrame()
		{
			released = Input.GetMouseButtonUp(0);
			at = new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
		}

		/// <summary>マウスがこの矩形 (GUI 座標、y は下向き) の中で離されたフレームに true。</summary>
		public static bool Button(Rect rect, string text)
		{
			// Draws nothing and ignores text here.
			return released && rect.Contains(at);
		}
	}
}
