// Unity エンジンの代役 (stand-in): 描画まわり。何も描かず、状態 (表示、スプライト、色、並び順) だけを持つ。
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Sprite : Object
	{
		/// <summary>
		/// Always 1.28 units square; in Unity a sprite's bounds come from its texture rect and
		/// pixels per unit.
		/// </summary>
		public Bounds bounds = new Bounds(Vector3.zero, new Vector3(1.28f, 1.28f, 0));

		/// <summary>空の仮の絵 (placeholder)。</summary>
		public Sprite(string name) { this.name = name; }
	}

	/// <summary>シェーダー: 名前だけ (何も描かない)。</summary>
	public class Shader : Object
	{
		Shader(string name) { this.name = name; }
		/// <summary>
		/// Unknown names still give a shader; Unity returns null.
		/// </summary>
		public static Shader Find(string name) { return new Shader(name); }
	}

	public class Material : Object
	{
		public Color color = Color.white;
		readonly Dictionary<string, float> floats = new Dictionary<string, float>();

		internal Material(string name) { this.name = name; }	// 名前で読まれる素材 (Resources)
		public Material(Shader shader) : this(shader.name) { }
		public Material(Material source)
		{
			name = source.name;
			color = source.color;
			floats = new Dictionary<string, float>(source.floats);
		}
		public void SetFloat(string property, float value) { floats[property] = value; }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public int sortingOrder;
		public int sortingLayerID;
		Material shared;
		Material own;

		public string sortingLayerName
		{
			get { return SortingLayers.Name(sortingLayerID); }
			set { sortingLayerID = SortingLayers.Id(value); }
		}
		public Material sharedMaterial { get { return shared; } set { shared = value; own = null; } }
		public Material material
		{
			get
			{
				if (own == null && shared != null) own = shared = new Material(shared);
				return shared;
			}
			set { sharedMaterial = value; }
		}
	}

	static class SortingLayers
	{
		static readonly List<string> names = new List<string> { "Default" };
		internal static int Id(string name)
		{
			if (!names.Contains(name)) names.Add(name);
			return names.IndexOf(name);
		}
		internal static string Name(int id) { return id >= 0 && id < names.Count ? names[id] : "Default"; }
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class GUIText : Behaviour
	{
		public string text = "";
		public Vector2 pixelOffset;
		public int fontSize;
		public Color color = Color.white;
	}

	public class ParticleSystem : Component
	{
		public struct Particle
		{
			public Color color;
			public float size;
			public Vector3 position;
		}

		public bool enableEmission = true;
		public Color startColor = Color.white;
		public float startSize = 1f;
		public int maxParticles = 20;
		bool playing;
		bool paused;
		List<Particle> particles = new List<Particle>();

		public bool isPlaying { get { return playing && !paused; } }
		public bool isPaused { get { return paused; } }
		// 子のパーティクルも一緒に (withChildren)
		void Each(System.Action<ParticleSystem> act)
		{
			foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>(true)) act(p);
		}
		public void Play() { Each(p => { p.playing = true; p.paused = false; }); }
		public void Stop() { Each(p => { p.playing = false; p.paused = false; p.particles.Clear(); }); }
		public void Pause() { Each(p => { if (p.playing) p.paused = true; }); }
		public void Clear() { Each(p => p.particles.Clear()); }

		// 放出中なら maxParticles まで、今の startColor と startSize で生まれる
		void Emit()
		{
			// Fills up to maxParticles at once; Unity emits gradually at the emission rate.
			if (!playing || paused || !enableEmission) return;
			while (particles.Count < maxParticles)
				particles.Add(new Particle { color = startColor, size = startSize, position = transform.position });
		}

		public int particleCount { get { Emit(); return particles.Count; } }
		public int GetParticles(Particle[] buffer)
		{
			Emit();
			int n = System.Math.Min(buffer.Length, particles.Count);
			particles.CopyTo(0, buffer, 0, n);
			return n;
		}
		public void SetParticles(Particle[] buffer, int size) { particles = buffer.Take(size).ToList(); }
	}

	public class Animator : Behaviour
	{
		/// <summary>状態が始まってから送るアニメーションイベント (秒, 名前)。ホストが変えられる (クリップのように)。</summary>
		public float[] eventTimes = { 0f, 1f };
		public string[] eventNames = { "AnimStart", "AnimEnd" };
		readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
		bool running;
		int startFrame;
		float stateTime;
		int nextEvent;
		static readonly List<Animator> all = new List<Animator>();

		public Animator() { all.Add(this); }

		/// <summary>
		/// The name is ignored; Unity follows the controller's transitions for that trigger.
		/// </summary>
		public void SetTrigger(string name) { PlayState(); }
		public void SetBool(string name, bool value)
		{
			if (bools.TryGetValue(name, out bool old) && old == value) return;
			bools[name] = value;
			PlayState();
		}

		void PlayState()
		{
			running = true;
			startFrame = Host.FrameCount;
			stateTime = -1f;
			nextEvent = 0;
		}

		internal static void TickAll(float dt)
		{
			all.RemoveAll(a => a.destroyed);
			foreach (Animator a in all.ToArray())
			{
				if (!a.running || a.startFrame == Host.FrameCount || a.owner == null || a.owner.isAsset || !a.enabled || !a.owner.activeInHierarchy) continue;
				a.stateTime = a.stateTime < 0 ? 0 : a.stateTime + dt;
				while (a.running && a.nextEvent < a.eventNames.Length && a.stateTime >= a.eventTimes[a.nextEvent] - 1e-5f && a.owner.activeInHierarchy)
				{
					string ev = a.eventNames[a.nextEvent++];
					if (a.nextEvent == a.eventNames.Length) a.running = false;
					foreach (MonoBehaviour mb in a.owner.GetComponents<MonoBehaviour>()) Host.Call(mb, ev);
				}
			}
		}
	}
}
