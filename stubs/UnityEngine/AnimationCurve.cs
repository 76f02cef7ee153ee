// Part of the stand-in for the Unity engine (not Unity itself): AnimationCurve, Keyframe and WrapMode.
// Evaluate interpolates linearly between keys (no tangents).
using System;

namespace UnityEngine
{
	public enum WrapMode
	{
		Default = 0,
		Once = 1,
		Clamp = 1,
		Loop = 2,
		PingPong = 4,
		ClampForever = 8
	}

	public struct Keyframe
	{
		public float time;
		public float value;

		public Keyframe(float time, float value)
		{
			this.time = time;
			this.value = value;
		}
	}

	public class AnimationCurve
	{
		Keyframe[] points;

		// Before the first key and after the last: Loop and PingPong repeat the keys' time range, the others hold the end value.
		public WrapMode preWrapMode;
		public WrapMode postWrapMode;

		public AnimationCurve(params Keyframe[] keys)
		{
			this.keys = keys;
		}

		// A copy, sorted by time.
		public Keyframe[] keys
		{
			get { return (Keyframe[])points.Clone(); }
			set
			{
				points = value == null ? new Keyframe[0] : (Keyframe[])value.Clone();
				Array.Sort(points, (p, q) => p.time.CompareTo(q.time));
			}
		}

		public int length { get { return points.Length; } }

		public float Evaluate(float t)
		{
			if (points.Length == 0)
			{
				return 0f;
			}
			float start = points[0].time;
			float end = points[points.Length - 1].time;
			float span = end - start;
			if (span > 0f && (t < start || t > end))
			{
				t = Wrap(t < start ? preWrapMode : postWrapMode, t, start, span);
			}
			if (t <= start)
			{
				return points[0].value;
			}
			for (int i = 1; i < points.Length; i++)
			{
				Keyframe p = points[i - 1];
				Keyframe q = points[i];
				if (t <= q.time)
				{
					float gap = q.time - p.time;
					return gap > 0f ? p.value + (q.value - p.value) * (t - p.time) / gap : q.value;
				}
			}
			return points[points.Length - 1].value;
		}

		static float Wrap(WrapMode mode, float t, float start, float span)
		{
			float u = (t - start) % span;
			if (u < 0f)
			{
				u += span;
			}
			if (mode == WrapMode.Loop)
			{
				return start + u;
			}
			if (mode == WrapMode.PingPong)
			{
				float n = (float)Math.Floor((t - start) / span);
				return ((int)n % 2 == 0) ? start + u : start + span - u;
			}
			return t;
		}
	}
}
