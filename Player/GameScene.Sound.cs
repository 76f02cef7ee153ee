// 音の部分: SoundManager (ralvato の BGM と SE、SoundData の名前ごとに一つのプレイヤー)、音の環境 (Android / iOS)、
// PopupWindow、FrameSkipManager。Logo と SoundTest のシーン、フェードのプレハブ (submit/Prefabs/Fade)。
// クリップは無音の置き物 (長さだけ)。BGM は 125 BPM (1 小節 1.92 秒) のイントロ + ループ + 余韻 2 小節。
using System.Collections.Generic;
using UnityEngine;
using draranor;
using ralvato;

namespace Player
{
	static partial class Scenes
	{
		/// <summary>
		/// Four beats at 125 BPM: 4 × 60 / 125 = 1.92 s per bar.
		/// </summary>
		const float Bar = 4 * 60f / 125f;

		// BGM: 名前 -> イントロとループの小節数
		static readonly Dictionary<string, int[]> BgmBars = new Dictionary<string, int[]>
		{
			{ SoundData.BGM.m00_title_electro_intro_loop_sus, new[] { 4, 16 } },
			{ SoundData.BGM.m01_stage_electro_intro_loop_sus, new[] { 8, 32 } },
			{ SoundData.BGM.m01_stage_electro_crush_intro_loop_sus, new[] { 8, 32 } },	// 通常と同じ長さ (同時に鳴らしてクロスフェードする)
		};

		// SE: 名前 -> 秒
		static readonly Dictionary<string, float> SeSeconds = new Dictionary<string, float>
		{
			{ SoundData.SE.foley_prop_program_slide_w_a_01, 0.4f }, { SoundData.SE.foley_prop_program_w_a_01, 0.8f },
			{ SoundData.SE.fx_bad_virus_w_a_01, 0.9f }, { SoundData.SE.fx_bad_virus_w_b_01, 1.2f }, { SoundData.SE.fx_bad_w_b_01, 0.5f },
			{ SoundData.SE.fx_shining_w_h_01, 1.5f }, { SoundData.SE.fx_shining_w_i_01, 1.2f }, { SoundData.SE.fx_shining_w_j_01, 0.7f },
			{ SoundData.SE.fx_shining_w_k_01, 2.5f }, { SoundData.SE.fx_shining_w_l_01, 2f }, { SoundData.SE.fx_shining_w_m_01, 1.5f },
			{ SoundData.SE.ui_touch_cancel_w_h_01, 0.3f }, { SoundData.SE.ui_touch_enter_w_m_01, 0.3f }, { SoundData.SE.ui_telop_gamestart_w_d_01, 2f },
			{ SoundData.SE.voice_female_ai_infection_system_stand_by_w_a_01, 2.4f }, { SoundData.SE.voice_female_ai_link_start_w_a_01, 1.6f },
			{ SoundData.SE.voice_female_ai_signal_lost_w_a_01, 1.8f }, { SoundData.SE.voice_female_ai_warning_w_a_01, 1.4f },
			{ SoundData.SE.fx_good_combo_w_a_01, 1f }, { SoundData.SE.fx_good_rank_in_w_a_01, 1.5f },
		};

		/// <summary>フェード (SceneManager が Instantiate する。暗幕の SpriteRenderer と Fade)。</summary>
		static void SoundPrefabs()
		{
			Build.Prefab("submit/Prefabs/Fade", g =>
			{
				SpriteRenderer r = Build.Add<SpriteRenderer>(g);
				r.sprite = Build.Sprite("fade_black");
				r.color = Color.black;
				// Within its sorting layer this is above every order used in these scene parts,
				// where the highest is 30.
				r.sortingOrder = 1000;
				g.transform.localScale = new Vector3(10, 10, 1);
				Build.Add<submit.Fade>(g, "fadeTime", 0.5f);
			});
		}

		/// <summary>ゲームの音: SoundManager、音の環境、PopupWindow、FrameSkipManager。</summary>
		static void GameSound()
		{
			SoundManagerTree();
			SoundEnv();
			Build.Add<submit.PopupWindow>(Build.Go("PopupWindow"));
			Build.Add<submit.FrameSkipManager>(Build.Go("FrameSkipManager"));
		}

		/// <summary>音の環境。Android のプラグインはこの名前へ送る (AndroidCallbacks)。SoundEnvInterfaceIOS の Awake で残し、後のシーンの複製は消える</summary>
		static void SoundEnv()
		{
			GameObject env = Build.Go(AndroidCallbacks.Target);
			Build.Add<AndroidInterface>(env);
			Build.Add<SoundEnvInterface>(env);
			Build.Add<SoundEnvInterfaceAndroid>(env);
			Build.Add<SoundEnvInterfaceIOS>(env);
		}

		/// <summary>SoundManager (SoundController) の下に BGM (BGMManager) と SE (SEManager、バスグループ Voice, UI, FX)。</summary>
		static GameObject SoundManagerTree()
		{
			GameObject root = Build.Go("SoundManager");
			Build.Add<CheckDuplicationSelf>(root, "DestorySelf", true);	// 再読み込みでは前からの (DontDestroyOnLoad) を残す
			Build.Add<SoundController>(root, "masterVolume", 1f);
			Build.Add<SoundManager>(root);

			GameObject bgm = Build.Go("BGM", root);
			Build.Add<BGMManager>(bgm, "NameSpaceStr", "draranor", "BGMVolume", 1f);
			foreach (var pair in BgmBars)
			{
				// For the title track, 4 intro bars are 7.68 s and 16 loop bars are 30.72 s. With
				// the 2-bar tail the clip is 22 bars, 42.24 s.
				float intro = pair.Value[0] * Bar, loop = pair.Value[1] * Bar;
				BGMPlayer p = SoundPlayerOf<BGMPlayer>(bgm, pair.Key, intro + loop + 2 * Bar, true);
				// This must be set before the SubSetting below, which takes its Volume from
				// DefaultVolume.
				p.DefaultVolume = pair.Key == SoundData.BGM.m00_title_electro_intro_loop_sus ? 1f : 0.7f;
				// Sample counts assume 44100 Hz and are truncated by the cast. The title's 7.68 s
				// intro gives about 338,688 samples.
				p.LoopSet = new SoundPlayer.LoopSetting { IsLoop = true, IntroSamples = (int)(intro * 44100), LoopSamples = (int)(loop * 44100) };
				p.SubSetList.Add(new SoundPlayer.SubSetting { FadeInSec = 2f, FadeOutSec = 2f, Volume = p.DefaultVolume });	// id 0: ゆっくりフェード
			}

			GameObject se = Build.Go("SE", root);
			Build.Add<SEManager>(se, "NameSpaceStr", "draranor", "SEVolume", 1f);
			var groups = new Dictionary<string, GameObject>();
			foreach (string group in new[] { "Voice", "UI", "FX" })
				Build.Add<SoundGroup>(groups[group] = Build.Go(group, se), "BassVolume", 1f);
			var players = new Dictionary<string, SEPlayer>();	// Build.Find ではなく (再読み込みでは前の SoundManager も同じ名前)
			foreach (var pair in SeSeconds)
			{
				// Grouping goes by name prefix: anything that does not start with voice or ui,
				// foley included, goes to FX.
				string group = pair.Key.StartsWith("voice") ? "Voice" : pair.Key.StartsWith("ui") ? "UI" : "FX";
				SEPlayer p = players[pair.Key] = SoundPlayerOf<SEPlayer>(groups[group], pair.Key, pair.Value, false);
				if (group == "Voice") p.FadeOutSec = 0.3f;	// StopByOrder で短くフェードアウト
			}
			// These are equal-tempered major-scale steps: 2^(2/12) ≈ 1.12, 2^(4/12) ≈ 1.26,
			// 2^(5/12) ≈ 1.33, 2^(7/12) ≈ 1.5, 2^(9/12) ≈ 1.68, 2^(11/12) ≈ 1.89.
			foreach (float pitch in new[] { 1f, 1.12f, 1.26f, 1.33f, 1.5f, 1.68f, 1.89f })	// なぞった数 1～7 (id 0～6) で音階が上がる
				players[SoundData.SE.foley_prop_program_slide_w_a_01].SubSetList.Add(new SoundPlayer.SubSetting { Pitch = pitch });
			SEPlayer combo = players[SoundData.SE.fx_good_combo_w_a_01];
			combo.RandomSet.IsRandom = true;	// 三つの高さから続けて同じにならないように
			// Each step is about one semitone (2^(1/12) ≈ 1.06), giving ids 0 to 2 in list order.
			foreach (float pitch in new[] { 0.94f, 1f, 1.06f })
				combo.SubSetList.Add(new SoundPlayer.SubSetting { Pitch = pitch });
			players[SoundData.SE.fx_bad_w_b_01].IsPlayOneShot = true;	// 点滅の警告音は重ねて鳴らす
			// 一度に多くの六角形が鳴らす音は並列 (Awake で複製)
			Build.SetAll(players[SoundData.SE.fx_shining_w_j_01], "ParallelAttenuate", new[] { 1f, 0.7f, 0.5f, 0.3f }, "IntervalSec", 0.05f, "Single", false);
			Build.SetAll(players[SoundData.SE.fx_bad_virus_w_a_01], "ParallelAttenuate", new[] { 1f, 0.6f }, "IntervalSec", 0.05f, "LaterFeadOutSec", 0.2f);
			return root;
		}

		/// <summary>クリップ (無音、seconds 秒) を持つ AudioSource とプレイヤー。</summary>
		static T SoundPlayerOf<T>(GameObject parent, string name, float seconds, bool loop) where T : SoundPlayer
		{
			GameObject g = Build.Go(name, parent);
			AudioSource a = Build.Add<AudioSource>(g, "playOnAwake", false, "loop", loop);
			// The silent clip supplies only a length, so the BGM loop points set above must fall
			// inside this many seconds.
			a.clip = AudioClip.Create(name, seconds);
			a.volume = 0f;
			return Build.Add<T>(g);
		}

		/// <summary>ロゴ二つ (タップで飛ばす) の後、draranor_Game へ。</summary>
		static void Logo()
		{
			Cameras();
			SpriteRenderer logo = Build.Image("LogoManager", null, 0, 0, "logo_fennefen");
			Build.Add<submit.LogoManager>(logo.gameObject, "fennefenSprite", Build.Sprite("logo_fennefen"), "briverexSprite", Build.Sprite("logo_briverex"),
				"nextSceneName", "draranor_Game", "dispTime", 1f, "fadeoutTime", 0.5f);
			// 残るもの (SoundManager と音の環境) は起動のここで作る。ゲームのシーンの同じものは複製として消える
			SoundManagerTree();
			SoundEnv();
			// ランチャーのもの: ゲームのシーンでは PauseManager が SoundEnvInterface へ送る (二重に送ると iOS で BGM のミュートが残る)
			Build.Add<submit.sub_OnAppPause>(Build.Go("OnAppPause"));
		}

		/// <summary>音の単体テストの画面 (OnGUI のボタン)。</summary>
		static void SoundTest()
		{
			Cameras();
			SoundManagerTree();
			Build.Add<UnitTest>(Build.Go("UnitTest"), "BGM", SoundData.BGM.m01_stage_electro_intro_loop_sus, "SE", SoundData.SE.voice_female_ai_link_start_w_a_01);
		}
	}
}
