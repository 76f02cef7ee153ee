// Part of the stand-in for the Unity engine (not Unity itself): AnimationCurve, Keyframe and WrapMode.
// Evaluate interpolates linearly between keys (no tangents).
using System;

namespace UnityEngine
{
	public enum WrapMode
	{
		Default,
		Loop,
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

		// Before the first key and after the last: Loop repeats the keys' time range, Default holds the end value.
		public WrapMode preWrapMode;
		public WrapMode postWrapMode;

		// キーは時間の順に並べて持つ
		public AnimationCurve(params Keyframe[] keys)
		{
			points = (Keyframe[])keys.Clone();
			Array.Sort(points, (p, q) => p.time.CompareTo(q.time));
		}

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
			return t;
		}
	}
}
