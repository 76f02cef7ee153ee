/*
 * Controls background music. At Awake it indexes the BGMPlayer and SoundGroup objects below it by
 * GameObject name and makes itself their master. Public calls take a track name, look it up
 * through OutIntroLoop and forward to that player, often after a Setting call; an unknown name
 * logs an error and does nothing or returns null or false. Fades run as coroutines on this
 * component. A context menu prepares child objects in the editor.
 */
using UnityEngine;
using System.Collections.Generic;



namespace ralvato{
	public class BGMController : SoundObject
	{
		public string NameSpaceStr;

		[Tooltip("BGM消音")]
		public bool Mute;
		bool SystemMute;

		[Range(0.0F, 1.0F)]
		[SerializeField,Tooltip("BGM全体音量")]
		float BGMVolume = 1.0f;

		public override float MasterVolume
		{
			get{
				// Either mute flag forces 0. Otherwise the local volume scales the parent
				// controller's volume, e.g. 0.5 × 0.8 = 0.4. The setter only changes the local
				// part, clamped to 0–1, and leaves both mute flags alone.
				return (this.Mute || SystemMute) ? 0.0f : this.BGMVolume * master.MasterVolume;
			}
			set{
				this.BGMVolume = Mathf.Clamp(value, 0.0f, 1.0f);
			}
		}

		protected Dictionary<string, BGMPlayer> BGMTable = new Dictionary<string, BGMPlayer>();
		protected Dictionary<string, SoundGroup> BassGroupTable = new Dictionary<string, SoundGroup>();
		
		// ----------

		[ContextMenu("AddComponentInChildren")]
		protected void AddComponentInChildren()
		{
	        foreach (Transform child in transform)
	        {
	            SetComponent(child);
	        }
		}

		/// <summary>
		/// Recursive. A child with an AudioSource is a track: it is silenced, kept from playing on
		/// awake, given a BGMPlayer and, if it has no clip, loaded from
		/// Assets/&lt;NameSpaceStr&gt;/Sounds/BGM/&lt;object name&gt;.wav. A child without one
		/// becomes a SoundGroup (volume 1 when newly added), and its own children are handled the
		/// same way.
		/// </summary>
		protected void SetComponent(Transform bgmobj)
		{
            AudioSource audiosource = bgmobj.gameObject.GetComponent<AudioSource>();
            if (audiosource != null)
            {
                audiosource.volume = 0;
                audiosource.playOnAwake = false;

				BGMPlayer bgmplaer = bgmobj.gameObject.GetComponent<BGMPlayer>();
				if(bgmplaer == null) {
					// コンポーネントを追加する
					bgmobj.gameObject.AddComponent<BGMPlayer>();
				}

				// ファイルをセット
				if(audiosource.clip == null){
					audiosource.clip = Resources.LoadAssetAtPath<AudioClip>("Assets/" + NameSpaceStr + "/Sounds/BGM/" + bgmobj.name + ".wav");
				}
            }
            else
            {
				SoundGroup soundgroup = bgmobj.gameObject.GetComponent<SoundGroup>();
				if(soundgroup == null){
					soundgroup = bgmobj.gameObject.AddComponent<SoundGroup>();
					soundgroup.SetVolume(1);
				}

		        foreach (Transform child in bgmobj.transform)
		        {
		            SetComponent(child);
		        }
		    }
		}

		// ------

		public void SetSystemMute(bool m){
			// A second mute flag beside Mute, set from outside (SoundEnvInterface uses it); either
			// flag zeroes MasterVolume.
			SystemMute = m;
		}

		public bool GetSystemMute(){
			return SystemMute;
		}

		// ----------

		public BGMPlayer GetBGMPlayer(string name){
			BGMPlayer bgm = null;
			if(this.OutIntroLoop(name, ref bgm)) {
				return bgm;
			}
			return null;
		}

		public void Play(string name)
		{
			BGMPlayer bgm = null;
			if(this.OutIntroLoop(name, ref bgm)) {
				bgm.Setting();
				bgm.PlayByOrder();
			}
		}

		public void Play(string name, int subid)
		{
			BGMPlayer bgm = null;
			if(this.OutIntroLoop(name, ref bgm)) {
				bgm.Setting(subid);
				bgm.PlayByOrder();
			}
		}

		public void Pause(string name)
		{
			BGMPlayer bgm = null;
			if(this.OutIntroLoop(name, ref bgm)) {
				bgm.Pause();
			}
		}

		public void PauseAll()
		{
			foreach (var bgm in BGMTable.Values)
			{
				bgm.Pause();
			}
		}

		public void Stop(string name)
		{
			BGMPlayer bgm = null;
			if(this.OutIntroLoop(name, ref bgm)) {
				bgm.Setting();
				bgm.StopByOrder();
			}
		}

		public void Stop(string name, int subid)
		{
			BGMPlayer bgm = null;
			if(this.OutIntroLoop(name, ref bgm)) {
				bgm.Setting(subid);
				bgm.StopByOrder();
			}
		}

		/// <summary>
		/// Calls Stop on every player directly, unlike Stop(name), which goes through Setting and
		/// StopByOrder.
		/// </summary>
		public void StopAll()
		{
			foreach (var bgm in BGMTable.Values)
			{
				bgm.Stop();
			}
		}
        
		/// <summary>
		/// subid defaults to -1 and is always passed to Setting(subid), while Play(name) calls the
		/// parameterless Setting.
		/// </summary>
		public void FadeIn(string name, int subid = -1)
		{
			BGMPlayer bgm = null;
			if(this.OutIntroLoop(name, ref bgm)) {
                bgm.Setting(subid);
				StartCoroutine(bgm.FadeIn());
			}
		}
		
		public void FadeOut(string name, int subid = -1)
		{
			BGMPlayer bgm = null;
			if(this.OutIntroLoop(name, ref bgm)) {
                bgm.Setting(subid);
				StartCoroutine(bgm.FadeOut());
			}
		}
        
		public void SetVolume(string name, float volume)
		{
			BGMPlayer bgm = null;
			if(this.OutIntroLoop(name, ref bgm)) {
				bgm.SetVolume(volume);
			}
		}
        
		public void ResetVolume(string name)
		{
			BGMPlayer bgm = null;
			if(this.OutIntroLoop(name, ref bgm)) {
				bgm.ResetVolume();
			}
		}
		
        public bool IsPlaying(string name)
		{
			BGMPlayer bgm = null;
			if(this.OutIntroLoop(name, ref bgm)) {
				return bgm.IsPlaying();
			}
			return false;
		}
        
        public bool IsPause(string name)
		{
			BGMPlayer bgm = null;
			if(this.OutIntroLoop(name, ref bgm)) {
				return bgm.IsPause();
			}
			return false;
		}
        
        public bool IsStop(string name)
		{
			BGMPlayer bgm = null;
			if(this.OutIntroLoop(name, ref bgm)) {
				return bgm.IsStop();
			}
			return false;
		}

		// ------------------------------------

		void Awake()
		{
			master = GetComponentInParent<SoundController>();

		    foreach(var bgm in base.GetComponentsInChildren<BGMPlayer>()) {
				bgm.master = this;
				// Keyed by GameObject name, so among same-named players only the last one found
				// remains, and names given to the public calls must match these.
				BGMTable[bgm.name] = bgm;
			}

		    foreach(var bass in base.GetComponentsInChildren<SoundGroup>()) {
				bass.master = this;
				bass.Setup();
				BassGroupTable[bass.name] = bass;
			}
		}

		// ------------------------------------

		protected bool OutIntroLoop(string name, ref BGMPlayer refBgm)
		{
			if (!BGMTable.ContainsKey(name)) {
				Debug.LogError("There is NO sound file [" + name + "] !");
				return false;
			}
			
			refBgm = BGMTable[name];
			return true;
		}
	}
}
