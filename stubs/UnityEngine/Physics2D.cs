// Unity エンジンの代役 (stand-in): 2D の当たり判定。円と箱 (回転は見ない)、点・線との判定と OnTriggerEnter2D。
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;
	}

	public class Collider2D : Behaviour
	{
		public bool isTrigger;
		public Vector2 offset;

		public Collider2D() { Physics2D.all.Add(this); }

		internal bool Live { get { return !destroyed && owner != null && !owner.isAsset && enabled && owner.activeInHierarchy; } }
		internal Vector2 Center
		{
			get
			{
				// Rotation is ignored here for offsets and shapes, so boxes stay axis-aligned;
				// Unity rotates them with the transform.
				Vector3 s = transform.lossyScale;
				return (Vector2)transform.position + new Vector2(offset.x * s.x, offset.y * s.y);
			}
		}
		internal virtual bool Contains(Vector2 p) { return false; }
		/// <summary>点 p から最も近い、この形の上の点。</summary>
		internal virtual Vector2 Closest(Vector2 p) { return Center; }
		internal virtual float Reach { get { return 0; } }
		/// <summary>世界座標での形の幅と高さの半分 (円は半径)。</summary>
		internal virtual Vector2 Extents { get { return new Vector2(Reach, Reach); } }

		public Bounds bounds
		{
			get { Vector2 e = Extents; return new Bounds(Center, new Vector3(e.x * 2, e.y * 2, 0)); }
		}
	}

	public class CircleCollider2D : Collider2D
	{
		public float radius = 0.5f;

		internal float WorldRadius
		{
			get { Vector3 s = transform.lossyScale; return radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y)); }
		}
		internal override float Reach { get { return WorldRadius; } }
		internal override bool Contains(Vector2 p) { return (p - Center).magnitude <= WorldRadius; }
		internal override Vector2 Closest(Vector2 p)
		{
			Vector2 d = p - Center;
			float m = d.magnitude;
			return m <= WorldRadius ? p : Center + d * (WorldRadius / m);
		}
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2(1, 1);

		internal Vector2 Half
		{
			get { Vector3 s = transform.lossyScale; return new Vector2(Math.Abs(size.x * s.x) / 2, Math.Abs(size.y * s.y) / 2); }
		}
		internal override float Reach { get { return Half.magnitude; } }
		internal override Vector2 Extents { get { return Half; } }
		internal override bool Contains(Vector2 p)
		{
			Vector2 c = Center, h = Half;
			return Math.Abs(p.x - c.x) <= h.x && Math.Abs(p.y - c.y) <= h.y;
		}
		internal override Vector2 Closest(Vector2 p)
		{
			Vector2 c = Center, h = Half;
			return new Vector2(Mathf.Clamp(p.x, c.x - h.x, c.x + h.x), Mathf.Clamp(p.y, c.y - h.y, c.y + h.y));
		}
	}

	public struct RaycastHit2D
	{
		public Collider2D collider;
		public Vector2 point;
		public Transform transform { get { return collider == null ? null : collider.transform; } }
		public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
	}

	public static class Physics2D
	{
		internal static readonly List<Collider2D> all = new List<Collider2D>();
		static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

		internal static void Reset()
		{
			all.Clear();
			touching.Clear();
		}

		static Collider2D[] Live()
		{
			all.RemoveAll(c => c.destroyed);
			return all.Where(c => c.Live).ToArray();
		}

		/// <summary>点を含むコライダー (中心の近い順)。</summary>
		public static Collider2D[] OverlapPointAll(Vector2 point)
		{
			return Live().Where(c => c.Contains(point)).OrderBy(c => (c.Center - point).magnitude).ToArray();
		}
		public static Collider2D OverlapPoint(Vector2 point) { return OverlapPointAll(point).FirstOrDefault(); }

		public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction)
		{
			// Direction is ignored: only colliders containing the origin are hit, unlike Unity,
			// which casts along the ray.
			return OverlapPointAll(origin).Select(c => new RaycastHit2D { collider = c, point = origin }).ToArray();
		}

		/// <summary>線分 a-b に触れるコライダー (a に近い順)。</summary>
		public static RaycastHit2D[] LinecastAll(Vector2 a, Vector2 b)
		{
			var hits = new List<KeyValuePair<float, RaycastHit2D>>();
			foreach (Collider2D c in Live())
			{
				// 線分上で形に最も近い点を、細かく刻んで探す
				float best = -1;
				// Sampled in 1/64 steps: thin shapes can be missed and the point is approximate,
				// unlike Unity's exact cast.
				for (int i = 0; i <= 64 && best < 0; i++)
				{
					Vector2 p = Vector2.Lerp(a, b, i / 64f);
					if (c.Contains(p)) best = i / 64f;
				}
				if (best >= 0)
					hits.Add(new KeyValuePair<float, RaycastHit2D>(best, new RaycastHit2D { collider = c, point = Vector2.Lerp(a, b, best) }));
			}
			return hits.OrderBy(h => h.Key).Select(h => h.Value).ToArray();
		}

		static bool Overlap(Collider2D a, Collider2D b)
		{
			if ((a.Center - b.Center).magnitude > a.Reach + b.Reach) return false;
			if (a is CircleCollider2D ca) return (b.Closest(ca.Center) - ca.Center).magnitude <= ca.WorldRadius;
			if (b is CircleCollider2D cb) return (a.Closest(cb.Center) - cb.Center).magnitude <= cb.WorldRadius;
			BoxCollider2D ba = (BoxCollider2D)a, bb = (BoxCollider2D)b;
			Vector2 d = ba.Center - bb.Center, h = ba.Half + bb.Half;
			return Math.Abs(d.x) <= h.x && Math.Abs(d.y) <= h.y;
		}

		/// <summary>重なり始めた組 (片方が isTrigger) の両方に OnTriggerEnter2D を送る。</summary>
		internal static void SendTriggers()
		{
			// Sends enter only; Unity also sends Stay and Exit, and needs a Rigidbody2D on one
			// side.
			Collider2D[] live = Live();
			var now = new HashSet<(Collider2D, Collider2D)>();
			var entered = new List<(Collider2D, Collider2D)>();
			foreach (Collider2D t in live.Where(c => c.isTrigger))
				foreach (Collider2D o in live)
				{
					if (o == t || (o.isTrigger && o.GetHashCode() < t.GetHashCode())) continue;
					if (!Overlap(t, o)) continue;
					var pair = (t, o);
					now.Add(pair);
					if (!touching.Contains(pair)) entered.Add(pair);
				}
			touching = now;
			foreach (var (a, b) in entered)
			{
				Send(a, b);
				Send(b, a);
			}
		}

		static void Send(Collider2D to, Collider2D other)
		{
			if (!to.Live || !other.Live) return;
			foreach (MonoBehaviour mb in to.gameObject.GetComponents<MonoBehaviour>())
				if (mb.enabled) Host.Call(mb, "OnTriggerEnter2D", other);
		}
	}
}
