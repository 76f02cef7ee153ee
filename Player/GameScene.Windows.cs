// draranor_Game のウィンドウとゲーム中の GUI: WindowManager と九つのウィンドウ (タイトル、オプション、ランキング、ヘルプ、
// ポーズ、リザルト、ゲーム、リトライとタイトルの確認ダイアログ)、その中身とボタン、GameGUIController、PauseManager、CopyRight。
// 全て GUI カメラ (x = GuiX) の下。ボタンは GUICamera でタップを受ける。ゲーム中のもの (スコア、ポーズ、ヘルプ) は画面の上 1.5 単位。
using System;
using System.Reflection;
using UnityEngine;
using draranor;

namespace Player
{
	static partial class Scenes
	{
		const float WnX = GuiX;	// GUI カメラの x
		static Camera wnCam;
		static GameObject wnDigit;

		/// <summary>ウィンドウが作るプレハブ: 数字 (draranor/Prefabs/Digit) だけで、エフェクトのパートが作る。</summary>
		static void WindowPrefabs()
		{
		}

		/// <summary>
		/// The curve covers 90% of the move in the first 60% of the time, then eases into the last
		/// 10%.
		/// </summary>
		static AnimationCurve WnEase() { return new AnimationCurve(new Keyframe(0, 0), new Keyframe(0.6f, 0.9f), new Keyframe(1, 1)); }

		/// <summary>GUI_Button で押すボタン (絵、箱の当たり、script、GUI_Button)。</summary>
		static T WnButton<T>(string name, GameObject parent, float x, float y, float w, float h, params object[] fields) where T : Component
		{
			T c = Build.Button<T>(name, parent, x, y, w, h, fields);
			// wnCam is read at call time, so GameWindows must assign it before the first button is
			// made.
			Build.Add<draranor.GUI_Button>(c.gameObject, "GUICamera", wnCam);
			return c;
		}

		static void WnCancel(Component button)
		{
			// This only works on buttons made by WnButton; any other component has no GUI_Button
			// to set.
			Build.Set(button.GetComponent<draranor.GUI_Button>(), "playingSE", draranor.GUI_Button.UISound.UI_CANCEL);
		}

		/// <summary>桁の決まった数字 (NumberDisplay_Fix、数字は Start で作られる)。</summary>
		static NumberDisplay_Fix WnNumber(string name, GameObject parent, float x, float y, int digits, float margin)
		{
			SpriteRenderer r = Build.Image(name, parent, x, y, "number_base", 5);
			return Build.Add<NumberDisplay_Fix>(r.gameObject, "DigitPrefab", wnDigit, "Rank", digits, "Margin", margin);
		}

		static SpriteSwitcher WnSwitcher(string name, GameObject parent, float x, float y, params string[] sprites)
		{
			// The first sprite is shown until the switcher changes it, so sprites must not be
			// empty.
			SpriteRenderer r = Build.Image(name, parent, x, y, sprites[0], 5);
			return Build.Add<SpriteSwitcher>(r.gameObject, "sprites", Array.ConvertAll(sprites, Build.Sprite));
		}

		/// <summary>
		/// Ranks run from lowest to highest. The ranking rows and the result's rank share this
		/// order.
		/// </summary>
		static readonly string[] WnRanks = { "rank_D", "rank_C", "rank_B", "rank_A", "rank_S", "rank_SS", "rank_SSS" };

		/// <summary>ウィンドウの根: 暗幕 (WindowMask) と、動く板 Window を子に持つ。</summary>
		static GameObject WnWindow(string name, bool active, float wx, float wy, out GameObject mask)
		{
			GameObject root = Build.Go(name, null, WnX, 0);
			root.SetActive(active);
			SpriteRenderer m = Build.Image("Mask", root, 0, 0, "window_mask", 1);
			m.color = new Color(0, 0, 0, 0.6f);
			mask = m.gameObject;
			GameObject window = Build.Go("Window", root, wx, wy);
			// The background is named after the window, e.g. Pause gives Pause_bg.
			Build.Image("WindowBg", window, 0, 0, name + "_bg", 2);
			return root;
		}

		// ---- 中身 (タイトルのスライダー、ポーズ、単独のウィンドウで同じものを使う。高さ ±3.8 に収まる) ----

		/// <summary>オプション: BGM と SE の ON/OFF、落ちる色の設定四つ、クレジット。</summary>
		static OptionControler WnOption(GameObject parent, float y, float scale, bool title)
		{
			GameObject root = Build.Go("Content_Option", parent, 0, y);
			root.transform.localScale = new Vector3(scale, scale, 1);
			// The content is built inactive. A single window turns its content on itself, while
			// the tabbed windows leave the choice to their controllers.
			root.SetActive(false);
			GameObject page = Build.Go("Page_Settings", root);
			page.SetActive(false);
			OptionControler opt = Build.Add<OptionControler>(root);
			Build.Image("Label_BGM", page, -2.0f, 2.8f);
			Build.Image("Label_SE", page, -2.0f, 2.0f);
			GameObject bgmOn = WnButton<Btn_BGMToggle>("Btn_BGMToggle_On", page, 0.4f, 2.8f, 1.4f, 0.6f, "opt", opt, "Mute", false).gameObject;
			GameObject bgmOff = WnButton<Btn_BGMToggle>("Btn_BGMToggle_Off", page, 1.9f, 2.8f, 1.4f, 0.6f, "opt", opt, "Mute", true).gameObject;
			GameObject seOn = WnButton<Btn_SEToggle>("Btn_SEToggle_On", page, 0.4f, 2.0f, 1.4f, 0.6f, "opt", opt, "Mute", false).gameObject;
			GameObject seOff = WnButton<Btn_SEToggle>("Btn_SEToggle_Off", page, 1.9f, 2.0f, 1.4f, 0.6f, "opt", opt, "Mute", true).gameObject;
			Build.Image("Label_Drop", page, -2.0f, 1.1f);
			GameObject[] drops = new GameObject[4];
			string[] names = { "MixColor", "GradationColor", "MixLight", "GradationLight" };
			// The buttons form a 2 × 2 grid. Rows follow colour type (COLOR at 0.4, LIGHT at -0.4)
			// and columns follow mix type (MIXED left, GRADATION right). names must keep the same
			// i order.
			for (int i = 0; i < 4; i++)
				drops[i] = WnButton<Btn_ChangeDropSettings>("Btn_ChangeDropSettings_" + names[i], page, i % 2 == 0 ? -1.3f : 1.3f, i < 2 ? 0.4f : -0.4f, 2.4f, 0.6f,
					"SetColorType", i < 2 ? ColorType.COLOR : ColorType.LIGHT, "SetMixType", i % 2 == 0 ? MixType.MIXED : MixType.GRADATION, "IsTitle", title).gameObject;
			// The flip starts over drops[0], the top-left MixColor button.
			GameObject flip = Build.Image("SelectFlip", page, -1.3f, 0.4f, "select_flip", 6).gameObject;
			// クレジット: CreditText が Min_Height から Max_Height へ流れ、また下から
			GameObject credit = Build.Go("Credit", page, 0, -2.3f);
			// The text starts at -0.8, the Min_Height it scrolls up from.
			SpriteRenderer text = Build.Image("CreditText", credit, 0, -0.8f, "credit_text", 5);
			sub_CreditController creditObj = Build.Add<sub_CreditController>(credit, "Max_Height", 0.8f, "Min_Height", -0.8f, "MoveSpeed", 0.25f, "CreditText", text.gameObject);
			Build.SetAll(opt, "Pages", new[] { page }, "pageNum", 1, "OnColor", Color.white, "OffColor", new Color(0.4f, 0.4f, 0.4f, 1f),
				"Btn_BGM_On", bgmOn, "Btn_BGM_Off", bgmOff, "Btn_SE_On", seOn, "Btn_SE_Off", seOff,
				"Btn_MixColor", drops[0], "Btn_GradationColor", drops[1], "Btn_MixLight", drops[2], "Btn_GradationLight", drops[3],
				"SelectFlip", flip, "creditObj", creditObj);
			return opt;
		}

		/// <summary>ランキング: 十行 (順位の背景、スコア、ランクの文字)。フォルダごとに bg_1..bg_10 (RankingManager が色を変える)。</summary>
		static RankingManager WnRanking(GameObject parent, float y)
		{
			GameObject root = Build.Go("Content_Ranking", parent, 0, y);
			root.SetActive(false);
			GameObject rankings = Build.Go("RankingsFolder", root);
			GameObject scores = Build.Go("ScoreFolder", root);
			GameObject ranks = Build.Go("RankFolder", root);
			for (int i = 1; i <= Ranking.rankNum; i++)
			{
				// Row 1 sits at 3.15 and each next row 0.7 lower, so row 10 lands at -3.15, inside
				// the ±3.8 content height.
				float ry = 3.15f - 0.7f * (i - 1);
				Build.Image("Place_" + i, rankings, -2.4f, ry, "ranking_place_" + i, 5);
				WnNumber("Score_" + i, scores, -1.3f, ry, 8, 0.25f);
				WnSwitcher("Rank_" + i, ranks, 2.3f, ry, WnRanks);
			}
			// Row backgrounds use order 3, behind the content at 5. Their x matches each folder's
			// column, except scores, whose background is centred at 0.
			foreach (GameObject folder in new[] { rankings, scores, ranks })
				for (int i = 1; i <= Ranking.rankNum; i++)
					Build.Image("bg_" + i, folder, folder == rankings ? -2.4f : folder == scores ? 0 : 2.3f, 3.15f - 0.7f * (i - 1), "ranking_row", 3);
			return Build.Add<RankingManager>(root, "RankColor", new Color(1f, 0.8f, 0.2f, 1f), "DefaultColor", Color.white,
				"ScoreFolder", scores.transform, "RankingsFolder", rankings.transform, "RankFolder", ranks.transform);
		}

		/// <summary>ヘルプ: 三ページ (六角形の絵は色の設定四通り)、次と前のボタン、左右のスワイプ。</summary>
		static HelpController WnHelp(GameObject parent, float y, float scale)
		{
			GameObject root = Build.Go("Content_Help", parent, 0, y);
			root.transform.localScale = new Vector3(scale, scale, 1);
			root.SetActive(false);
			GameObject pages = Build.Go("Pages", root, 0, 0.3f);
			GameObject[] page = new GameObject[3];
			for (int p = 0; p < page.Length; p++)
			{
				page[p] = Build.Image("Page_" + (p + 1), pages, 0, 0, "help_page_" + (p + 1), 4).gameObject;
				page[p].SetActive(false);
				for (int k = 0; k < 3; k++)
				{
					// Each hex gets four sprites in switcher order, e.g. help1_hex0_mix_light,
					// help1_hex0_gradation_light, help1_hex0_mix_color,
					// help1_hex0_gradation_color.
					string hex = "help" + (p + 1) + "_hex" + k + "_";
					WnSwitcher("HelpHex_" + k, page[p], -1.2f + 1.2f * k, 1.2f, hex + "mix_light", hex + "gradation_light", hex + "mix_color", hex + "gradation_color");
				}
			}
			HelpController help = Build.Add<HelpController>(root, "pageObject", pages, "Pages", page, "pageNum", page.Length);
			GameObject swipe = Build.Go("HelpSwipe", root, 0, 0.3f);
			// It shares the centre (y 0.3) with Pages, so the swipe area covers the page images.
			Build.Add<BoxCollider2D>(swipe).size = new Vector2(5.6f, 5.0f);
			Build.Add<GUI_Swipe>(swipe, "GUICamera", wnCam, "WideThreshold", 0.5f, "HeightThreshold", 0.5f);
			Build.Add<PageSwipe>(swipe, "target", root);
			// The enum type comes from Btn_ChangePage's non-public field type. Value 1 marks Back,
			// while Next keeps the field's default. If that field is renamed, GetField returns
			// null and this line throws.
			object back = Enum.ToObject(typeof(Btn_ChangePage).GetField("type", BindingFlags.Instance | BindingFlags.NonPublic).FieldType, 1);
			WnButton<Btn_ChangePage>("Btn_ChangePage_Back", root, -2.2f, -3.1f, 1.2f, 0.6f, "type", back, "target", root);
			WnButton<Btn_ChangePage>("Btn_ChangePage_Next", root, 2.2f, -3.1f, 1.2f, 0.6f, "target", root);
			return help;
		}

		// ---- シーン ----

		static void GameWindows()
		{
			// These must come first, because WnButton and WnNumber read wnCam and wnDigit.
			wnCam = Build.Find<Camera>("GUI Camera");
			wnDigit = Resources.Load("draranor/Prefabs/Digit") as GameObject;
			GameObject mask;

			// ゲーム中の GUI: 上の帯にパネル (タイトルと結果の間) かスコア (ゲーム中: 数字とヘルプ、ポーズのボタン)
			GameObject gui = Build.Go("GameGUI", null, WnX, 0);
			GameObject panel = Build.Image("Panel", gui, 0, 4.95f, "panel_top", 5).gameObject;
			GameObject score = Build.Go("Score", gui, 0, 4.95f);
			score.SetActive(false);
			Build.Image("ScoreLabel", score, -1.3f, 0.25f, "score_label", 5);
			WnNumber("ScoreDisplay", score, -1.3f, -0.15f, 8, 0.25f);
			GameObject tap = Build.Image("TapToStart", gui, 0, -3.9f, "tap_to_start", 6).gameObject;
			Animator[] anims = new Animator[2];
			string[] telops = { "StartAnim", "EndAnim" };
			for (int i = 0; i < 2; i++)
			{
				GameObject a = Build.Image(telops[i], gui, 0, 0.5f, i == 0 ? "telop_gamestart" : "telop_gameover", 30).gameObject;
				a.SetActive(false);
				anims[i] = Build.Add<Animator>(a);
				Build.Add<AnimationCallBack>(a, "CallTarget", gui, "endMessage", "AnimEnd", "startMessage", "Init");
			}
			GameGUIController cont = Build.Add<GameGUIController>(gui);
			GameObject copyRight = Build.Image("CopyRight", null, WnX, -5.45f, "copyright", 5).gameObject;

			// ポーズのウィンドウ (GUI_Window_Game: Awake で自分を隠すので最初はアクティブ)。右の外から入る
			GameObject pause = WnWindow("Pause", true, 6.5f, -0.4f, out mask);
			GameObject pwin = pause.transform.Find("Window").gameObject;
			GameObject pcs = Build.Go("PauseContents", pwin);
			Btn_ChangeContents tabHelp = WnButton<Btn_ChangeContents>("Btn_ChangeContents_Help", pcs, -1.45f, 3.4f, 2.7f, 0.6f, "content", ePAUSECONTENTS.HELP);
			Btn_ChangeContents tabOption = WnButton<Btn_ChangeContents>("Btn_ChangeContents_Option", pcs, 1.45f, 3.4f, 2.7f, 0.6f, "content", ePAUSECONTENTS.OPTION);
			GameObject selHelp = Build.Image("Select_Help", pcs, -1.45f, 3.4f, "tab_select", 6).gameObject;
			GameObject selOption = Build.Image("Select_Option", pcs, 1.45f, 3.4f, "tab_select", 6).gameObject;
			selOption.SetActive(false);
			HelpController pHelp = WnHelp(pcs, -0.05f, 0.8f);
			// Help starts shown to match selHelp, the visible tab; the option content stays
			// inactive, like selOption.
			pHelp.gameObject.SetActive(true);
			OptionControler pOpt = WnOption(pcs, -0.05f, 0.8f, false);
			WnButton<Btn_Restart>("Btn_Restart", pcs, -1.45f, -3.55f, 2.7f, 0.6f);
			WnButton<BtnTitle>("BtnTitle", pcs, 1.45f, -3.55f, 2.7f, 0.6f);
			// The arrays are index-matched: 0 pairs the help content with selHelp, and 1 pairs the
			// option content with selOption.
			PauseContetsController pcc = Build.Add<PauseContetsController>(pcs, "PauseContents", new[] { pHelp.gameObject, pOpt.gameObject },
				"MenuButton", new[] { selHelp, selOption }, "opt", pOpt);
			tabHelp.PCC = tabOption.PCC = pcc;
			GameObject blur = Build.Go("BlurController");
			GUI_Window_Game pauseWindow = Build.Add<GUI_Window_Game>(pause, "MaskFadeTime", 0.2f, "WindowMask", mask, "TargetScene", pwin,
				"Window", pwin, "GameGUIController", cont, "BlurController", Build.Add<TextureRender>(blur), "mainCam", Build.Find<Camera>("Main Camera"),
				"movetime", 0.3f, "movePosition", new Vector3(0, -0.4f, 0), "moveTimeCurve", WnEase(), "pausecont", pcc, "opt", pOpt);

			// ゲーム中のボタン: ポーズとヘルプ (ヘルプはポーズのウィンドウをヘルプのページで開く)。ロックはポーズのボタンの当たり
			SpriteSwitcher help = WnSwitcher("Btn_Help", score, 1.9f, 0, "btn_help", "btn_help_on");
			Build.Add<BoxCollider2D>(help.gameObject).size = new Vector2(0.8f, 0.8f);
			Build.Add<Btn_Help>(help.gameObject, "slide", pauseWindow, "cont", cont);
			Build.Add<Btn_ChangeContents>(help.gameObject, "content", ePAUSECONTENTS.HELP, "PCC", pcc);
			Build.Add<draranor.GUI_Button>(help.gameObject, "GUICamera", wnCam);
			SpriteSwitcher pauseBtn = WnSwitcher("Btn_Pause", score, 2.8f, 0, "btn_pause", "btn_pause_on");
			BoxCollider2D pauseCol = Build.Add<BoxCollider2D>(pauseBtn.gameObject);
			pauseCol.size = new Vector2(0.8f, 0.8f);
			Btn_Pause btnPause = Build.Add<Btn_Pause>(pauseBtn.gameObject, "cont", cont, "slide", pauseWindow);
			Build.Add<draranor.GUI_Button>(pauseBtn.gameObject, "GUICamera", wnCam);
			Build.SetAll(cont, "Panel", panel, "Score", score, "Pause", pauseBtn.gameObject, "Help", help.gameObject, "button", pauseCol,
				"tapToStart", tap, "startAnim", anims[0], "endAnim", anims[1]);
			Build.Add<PauseManager>(Build.Go("PauseManager"), "PauseButton", btnPause, "window", pauseWindow);

			// タイトル: ロゴ、スタート、エクストラの切り替え、下にスライダーを開く三つのボタン。スライダーは下の外から入る
			GameObject title = WnWindow("Title", true, 0, -12f, out mask);
			GameObject slider = title.transform.Find("Window").gameObject;
			slider.name = "Slider";
			// The title keeps its mask fully transparent, while the other windows darken to alpha
			// 0.6.
			mask.GetComponent<SpriteRenderer>().color = new Color(0, 0, 0, 0);
			GameObject scene = Build.Go("TitleScene", title);
			Build.Image("Logo", scene, 0, 2.6f, "logo_inhex", 3);
			WnButton<Btn_Start>("Btn_Start", scene, 0, -3.9f, 5f, 0.9f);
			WnButton<Btn_SwitchExtra>("Btn_SwitchExtra", scene, 2.5f, 4.95f, 1f, 0.7f);
			GameObject contents = Build.Go("TitleContents", slider);
			OptionControler tOpt = WnOption(contents, 0, 1, true);
			RankingManager tRank = WnRanking(contents, 0);
			HelpController tHelp = WnHelp(contents, 0, 1);
			GUI_Window_Title titleWindow = Build.Add<GUI_Window_Title>(title, "MaskFadeTime", 0.2f, "WindowMask", mask, "TargetScene", scene,
				"Slider", slider, "movetime", 0.35f, "movePosition", new Vector3(0, 0.6f, 0), "moveTimeCurve", WnEase());
			string[] menus = { "Option", "Ranking", "Help" };
			GameObject[] menu = new GameObject[3];
			// Buttons sit at x -2.1, 0 and 2.1. i is both the eTITLECONTENTS value and the index
			// into TitleContents, so menus and that array must keep the order Option, Ranking,
			// Help.
			for (int i = 0; i < 3; i++)
				menu[i] = WnButton<Btn_SliderOpen>("Btn_SliderOpen_" + menus[i], scene, -2.1f + 2.1f * i, -5.0f, 1.9f, 0.9f,
					"Target", titleWindow, "content", (eTITLECONTENTS)i).gameObject;
			Btn_SliderClose close = WnButton<Btn_SliderClose>("Btn_SliderClose", slider, 2.7f, 3.5f, 0.6f, 0.6f, "Target", titleWindow);
			WnCancel(close);
			Build.Set(titleWindow, "TitleCont", Build.Add<TitleContetsController>(contents, "TitleContents", new[] { tOpt.gameObject, tRank.gameObject, tHelp.gameObject },
				"MenuButton", menu, "DefaultColor", new Color(0.5f, 0.5f, 0.5f, 1f), "closebutton", close.gameObject));

			// オプション、ランキング、ヘルプの単独のウィンドウ (スライダー。ランキングはリザルトから開く)
			GameObject[] single = new GameObject[3];
			for (int i = 0; i < 3; i++)
			{
				single[i] = WnWindow(menus[i], false, 0, -12f, out mask);
				GameObject win = single[i].transform.Find("Window").gameObject;
				// The content builders leave their roots inactive, so a single window shows its
				// one content here.
				Component c = i == 0 ? (Component)WnOption(win, 0, 1, true) : i == 1 ? WnRanking(win, 0) : (Component)WnHelp(win, 0, 1);
				c.gameObject.SetActive(true);
				GUI_Window_Slider w = Build.Add<GUI_Window_Slider>(single[i], "MaskFadeTime", 0.2f, "WindowMask", mask, "TargetScene", win,
					"Window", win, "movetime", 0.35f, "movePosition", new Vector3(0, 0.6f, 0), "moveTimeCurve", WnEase());
				WnCancel(WnButton<Btn_SliderClose>("Btn_SliderClose_" + menus[i], win, 2.7f, 3.5f, 0.6f, 0.6f, "Target", w));
			}

			// リザルト: スコア、新記録、ランク (RankEffect)、リトライ、タイトル、ツイート、ランキング
			GameObject result = WnWindow("Result", false, 0, -12f, out mask);
			GameObject rwin = result.transform.Find("Window").gameObject;
			GameObject rcs = Build.Go("ResultContents", rwin);
			NumberDisplay_Fix rScore = WnNumber("ResultScore", rcs, -1.75f, 1.8f, 8, 0.5f);
			GameObject newRecord = Build.Image("NewRecord", rcs, 0, 2.7f, "new_record", 6).gameObject;
			SpriteSwitcher rankFont = WnSwitcher("Rank", rcs, 0, 0, WnRanks);
			rankFont.GetComponent<SpriteRenderer>().sharedMaterial = new Material(Shader.Find("RankEffect"));
			GameObject kira = Build.Go("Kirakira", rankFont.gameObject);
			ParticleSystem kirakira = Build.Add<ParticleSystem>(kira);
			Build.Add<Renderer>(kira).sortingOrder = 8;	// ParticleSystemRenderer の代わり
			RankEffect rankEffect = Build.Add<RankEffect>(rankFont.gameObject, "kirarinCurve", new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1)),
				"kirarinTime", 0.8f, "kirarinSpeed", 2f, "apearScaleCurve", new AnimationCurve(new Keyframe(0, 3), new Keyframe(1, 1)),
				"apearAlphaCurve", new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1)), "apearTime", 0.4f, "apearSpeed", 1f, "kirakira", kirakira);
			WnButton<Btn_Restart_True>("Btn_Restart_True_Result", rcs, -1.45f, -2.2f, 2.7f, 0.7f);
			WnButton<Btn_Title_True>("Btn_Title_True_Result", rcs, 1.45f, -2.2f, 2.7f, 0.7f);
			// This button takes taps through ColliderAction with the GUI camera instead of through
			// GUI_Button.
			Build.Add<ColliderAction>(Build.Button<submit.TwitterButton>("TwitterButton", rcs, -1.45f, -3.1f, 2.7f, 0.7f).gameObject, "GUICamera", wnCam);
			Btn_CreateWidow toRanking = WnButton<Btn_CreateWidow>("Btn_CreateWidow_Ranking", rcs, 1.45f, -3.1f, 2.7f, 0.7f, "createwindow", eSCENES.RANKING);
			ResultController rc = Build.Add<ResultController>(rcs, "ScoreDisplay", rScore, "NewRecoadText", newRecord, "Rank_Font", rankFont, "Rank_Effect", rankEffect);
			Build.Add<GUI_Window_Result>(result, "MaskFadeTime", 0.2f, "WindowMask", mask, "TargetScene", rcs, "Cont", rc,
				"Window", rwin, "movetime", 0.5f, "movePosition", new Vector3(0, -0.2f, 0), "moveTimeCurve", WnEase());

			// 確認ダイアログ二つ (GUI_Window_Menu: Start で隠れる。Window の Animator の IsOpen、終わりでボタンが出る)
			GameObject[] dialogs = new GameObject[2];
			for (int i = 0; i < 2; i++)
			{
				// The dialog must start active, because an inactive object never runs Start and
				// the dialog would then never hide itself.
				dialogs[i] = WnWindow(i == 0 ? "RetryDialog" : "TitleDialog", true, 0, 0.2f, out mask);
				GameObject win = dialogs[i].transform.Find("Window").gameObject;
				Build.Add<Animator>(win);
				Build.Add<AnimationCallBack>(win, "CallTarget", dialogs[i], "endMessage", "AnimEnd", "startMessage", "AnimStart");
				GameObject buttons = Build.Go("Buttons", win);
				if (i == 0) WnButton<Btn_Restart_True>("Btn_Restart_True", buttons, -1.2f, -0.6f, 2f, 0.7f);
				else WnButton<Btn_Title_True>("Btn_Title_True", buttons, -1.2f, -0.6f, 2f, 0.7f);
				WnCancel(WnButton<Btn_DialogClose>("Btn_DialogClose", buttons, 1.2f, -0.6f, 2f, 0.7f));
				Build.Add<GUI_Window_Menu>(dialogs[i], "MaskFadeTime", 0.2f, "WindowMask", mask, "TargetScene", buttons, "Window", win, "Pausecont", pcc);
			}

			// ゲームの固定ウィンドウ (開くものは無いが、WindowManager が持つ)
			GameObject game = Build.Go("GameWindow", null, WnX, 0);
			game.SetActive(false);
			Build.Add<GUI_Window_Fix>(game, "WindowMask", Build.Image("Mask", game, 0, 0, "window_mask", 1).gameObject, "TargetScene", gui);

			// single follows menus: 0 is Option, 1 is Ranking, 2 is Help.
			WindowManager wm = Build.Add<WindowManager>(Build.Go("WindowManager"), "Title", title, "Option", single[0], "Ranking", single[1], "Help", single[2],
				"Pause", pause, "Result", result, "Game", game, "RetryDialog", dialogs[0], "TitleDialog", dialogs[1], "Init", eSCENES.TITLE);
			// This is set only after the WindowManager exists, since it could not be passed when
			// the button was made.
			toRanking.windowmanager = wm;

			GameManager gm = Build.Find<GameManager>("GameManager");
			gm.UIController = cont;
			gm.CopyRight = copyRight;
		}
	}
}
