// draranor_Game の盤面: 六角形のプレハブ (draranor/Prefabs/Puzzle) と感染エフェクトの三角形、PuzzleManager (ドラッグの粒子、
// 開始とゲームオーバーの波)、ScoreManager とスコアの数字、FeverGuage (ノルマの色と数)、ポーズで止めるもの。
// 盤面の大きさと位置は PuzzleParameter.json (offset, interval, height, width)。元のゲームのとおり 1 単位 1 ピクセル (メインカメラの orthographicSize 568)、六角形の段は 96。
using System.Linq;
using UnityEngine;
using draranor;

namespace Player
{
	static partial class Scenes
	{
		const string PuzzlePath = "draranor/Prefabs/Puzzle";
		const string TrianglePath = "draranor/Prefabs/InfectTriangle";
		const string PuzzleParamPath = "draranor/Parameters/PuzzleParameter";

		/// <summary>感染エフェクトの三角形一つ (InfectVertices は id の順に色を変える)。</summary>
		static GameObject PzTriangle(string name, GameObject parent, float x, float y, float angle, int id)
		{
			// Order 3 puts each triangle above FirstSprite (1) and NextSprite (2) and below the
			// hex frame (4), so the triangles cover the colour change but never the frame.
			SpriteRenderer r = Build.Image(name, parent, x, y, "InfectTriangle", 3);
			r.transform.localRotation = Quaternion.Euler(0, 0, angle);
			Build.Add<InfectVertices>(r.gameObject, "id", id);
			return r.gameObject;
		}

		static void PuzzlePrefabs()
		{
			GameObject triangle = Build.Prefab(TrianglePath, g =>
			{
				Build.Add<SpriteRenderer>(g).sprite = Build.Sprite("InfectTriangle");
				Build.Add<InfectVertices>(g);
			});

			GameObject puzzle = Build.Prefab(PuzzlePath, g =>
			{
				SpriteRenderer sp = Build.Add<SpriteRenderer>(g);
				sp.sprite = Build.Sprite("hex_blank");
				// At the row step of 96, two of these 45 colliders stay apart (45 + 45 = 90 < 96),
				// while the 60 infection trigger below reaches a neighbour's collider (60 + 45 =
				// 105 > 96).
				Build.Add<CircleCollider2D>(g).radius = 45f;

				SpriteRenderer inFrame = Build.Image("InFrame", g, 0, 0, "hex_frame", 4);
				SpriteRenderer outFrame = Build.Image("OutFrame", g, 0, 0, "hex_outframe", 7);
				outFrame.enabled = false;

				// 隣へ感染を伝える当たり (OnInfectionStart で 0.5 秒だけ有効、普段は切っておく)
				GameObject trigger = Build.Go("InfectionTrigger", g);
				CircleCollider2D tc = Build.Add<CircleCollider2D>(trigger);
				tc.isTrigger = true;
				tc.radius = 60f;
				tc.enabled = false;
				Build.Add<InfectionTrigger>(trigger);

				// 色が変わる演出: 前の色と次の色の絵、その上を三角形が id の順に消えて (黒なら現れて) いく。
				// 三角形はプレハブに並べてある: InfectTriangle.Start は非アクティブの間は走らず、
				// EffectInfection.InitArray は最初の Init で一度だけ数えるので、並べ済みでないと数えられない。
				GameObject manager = Build.Go("InfectManager", g);
				GameObject first = Build.Image("FirstSprite", manager, 0, 0, "hex_blank", 1).gameObject;
				GameObject next = Build.Image("NextSprite", manager, 0, 0, "hex_blank", 2).gameObject;
				GameObject effect = Build.Go("EffectInfection", manager);
				EffectInfection infect = Build.Add<EffectInfection>(effect, "deleteRandTime", new Vector2(0f, 0.08f), "colorInfectTime", 0.08f, "triangleArray", new GameObject[0]);	// シリアライズされた配列は空 (null ではない)
				for (int half = 0; half < 2; half++)
				{
					// 上の三角 (頂点が上) と下の三角 (180 度回したもの)、それぞれ 2 段 (1 + 3 個)
					GameObject rows = Build.Go(half == 0 ? "TriangleUp" : "TriangleDown", effect);
					Build.Add<InfectTriangle>(rows, "triangle", triangle, "triangleHeight", 0);
					float sign = half == 0 ? 1 : -1;
					for (int j = 0; j < 2; j++)
						for (int i = 0; i < 2 * j + 1; i++)
						{
							// Rows are centred on x 0: j = 0 gives 0, and j = 1 gives -24, 0, 24.
							// The tip triangle sits at y ±36 and the wider row at ±12.
							float x = (i - j) * 24f;
							float y = sign * (36f - j * 24f);
							// Triangles alternate within a row. In the lower half the pattern is
							// flipped, so there the tip points down and the outer pair of the wide
							// row is turned 180.
							bool down = (i % 2 != 0) != (half == 1);
							// ids run from top to bottom: top tip 0, upper row 1, lower row 2,
							// bottom tip 3. The lower half counts down as 3 - j.
							PzTriangle("Triangle", rows, x, y, down ? 180 : 0, half == 0 ? j : 3 - j);
						}
				}
				InfectManager im = Build.Add<InfectManager>(manager, "firstSprite", first, "nextSprite", next, "infect", infect);
				manager.SetActive(false);

				// scaleCurve peaks at 1.2 at 0.1 s and ends at 0.3 s, matching maxScaleTime. Both
				// blink curves dip at 0.25 and end at 0.5, which is visibleTime + disableTime.
				Build.Add<Puzzle>(g, "spRenderer", sp, "effectInfect", im,
					"inFrameRenderer", inFrame, "outFrameRenderer", outFrame,
					"maxScaleTime", 0.3f, "scaleCurve", Build.Curve(0, 1, 0.1f, 1.2f, 0.3f, 1),
					"visibleTime", 0.25f, "disableTime", 0.25f,
					"blinkCurve", Build.Curve(0, 1, 0.25f, 0.3f, 0.5f, 1), "outFrameBlinkCurve", Build.Curve(0, 1, 0.25f, 0.2f, 0.5f, 1));
				Build.Add<Infection>(g);
			});
			// パラメータ (その PuzzlePrefab はこのプレハブなので、登録の後で読む)
			Build.Set(puzzle.GetComponent<Puzzle>(), "param", Resources.Load(PuzzleParamPath) as PuzzleParameter);
		}

		/// <summary>広がる円の当たり (GameStartCollider / GameOverCollider)。PuzzleManager が原点に置き、半径を 500 / 1000 まで広げる。普段は遠くで切っておく。</summary>
		static CircleCollider2D PzWave<T>(string name) where T : Component
		{
			GameObject g = Build.Go(name, null, 10000, 0, 0);
			CircleCollider2D c = Build.Add<CircleCollider2D>(g);
			c.isTrigger = true;
			c.radius = 0;
			c.enabled = false;
			Build.Add<T>(g);
			return c;
		}

		static void GamePuzzle()
		{
			// 盤面: 六角形は PuzzleManager.Start で作られ、この子になる (PauseScript で一緒に止まる)
			GameObject board = Build.Go("PuzzleManager");
			GameObject drag = Build.Go("DragParticle", board, 0, 0, -1);
			ParticleSystem dragEffect = Build.Add<ParticleSystem>(drag);
			// Playing with emission off keeps the system running but empty, so switching emission
			// on is enough to show the drag trail.
			dragEffect.enableEmission = false;
			dragEffect.Play();
			Build.Add<Renderer>(drag).sortingOrder = 8;	// ParticleSystemRenderer の代わり
			Build.Add<PuzzleManager>(board, "blinkSoundInterval", 0.6f, "dragEffect", dragEffect,
				"colorType", ColorType.COLOR, "mixType", MixType.GRADATION,
				"gameStartCollider", PzWave<GameStartCollider>("GameStartCollider"),
				"gameOverCollider", PzWave<GameOverCollider>("GameOverCollider"), "feverTarget", 1);
			Build.Add<PauseScript>(board);

			// スコア (数字は GameGUIController の Score の下、無ければ画面の上に: 後で)
			ScoreManager score = Build.Add<ScoreManager>(Build.Go("ScoreManager"), "ScoreAnimTimeCurve", Build.Curve(0, 0, 1, 1), "ScoreAnimTime", 0.5f);

			// ノルマのゲージ: 盤面の左上の外、上の帯の下 (メインカメラ)。レーザーはここへ飛び、EraseEffect が広がる
			GameObject gauge = Build.Go("FeverGuage", null, -230f, 360f, 0);
			SpriteRenderer hex = Build.Image("FeverHexsa", gauge, 0, 0, "hex_blank", 10);
			SpriteRenderer limit = Build.Image("Limit", gauge, -20f, 0, "hex_blank", 12);
			Build.Add<NumberDisplay_Fix>(limit.gameObject, "DigitPrefab", Resources.Load("draranor/Prefabs/Digit") as GameObject, "Rank", 2, "Margin", 0.4f);
			SpriteRenderer erase = Build.Image("EraseEffect", gauge, 0, 0, "hex_blank", 13);
			erase.enabled = false;
			erase.sharedMaterial = new Material(Shader.Find("FeverGuageErase"));
			SpriteRenderer frame = Build.Image("Frame", erase.gameObject, 0, 0, "hex_frame", 14);
			frame.enabled = false;
			EraseEffect eraseEffect = Build.Add<EraseEffect>(erase.gameObject, "frame", frame, "alphaCurve", Build.Curve(0, 1, 0.5f, 0),
				"scaleCurve", Build.Curve(0, 1, 0.5f, 1.8f), "alphaRange", 1f, "scaleRange", 1f);
			FeverGuage feverGuage = Build.Add<FeverGuage>(gauge, "feverSprite", Build.Sprite("fever_guage"), "Eraseeffect", eraseEffect,
				"limitDisplay", limit.GetComponent<NumberDisplay_Fix>(), "FeverHexsa", hex);
			// This runs after the last renderer of the gauge is added, so all four, including the
			// disabled EraseEffect and Frame, get the GUI_1 layer.
			foreach (SpriteRenderer r in gauge.GetComponentsInChildren<SpriteRenderer>(true)) r.sortingLayerName = "GUI_1";
			Build.Add<PauseScript>(gauge);

			// Deferred because GameGUIController is added by GameWindows, and this lookup has to
			// see it whichever part of the scene is built first.
			Build.Later(() =>
			{
				Build.Set(Build.Find<GameManager>("GameManager"), "FeverGaugeContoroller", feverGuage);

				// スコアの数字: GameGUIController の Score にあればそれ、無ければ作る
				GameGUIController gui = Host.AllObjects.Select(o => o.GetComponent<GameGUIController>()).FirstOrDefault(c => c != null);
				GameObject panel = gui == null ? null : Build.Get<GameObject>(gui, "Score");
				// The true flag is needed: GameWindows leaves Score inactive, and a display under
				// it would otherwise be missed.
				NumberDisplay_Fix display = panel == null ? null : panel.GetComponentsInChildren<NumberDisplay_Fix>(true).FirstOrDefault();
				if (display == null)
				{
					SpriteRenderer r = Build.Image("ScoreDisplay", panel ?? FxBox("ScoreBox", null, -60f, 450f), 0, 0, "hex_blank", 20);	// 無ければ 1 単位 1 ピクセルの画面の上に、100 倍の入れ物で
					// Eight digits, as in the window part's score. Margin 40 is the panel's 0.4
					// times 100, the scale of the fallback box.
					display = Build.Add<NumberDisplay_Fix>(r.gameObject, "DigitPrefab", Resources.Load("draranor/Prefabs/Digit") as GameObject, "Rank", 8, "Margin", panel == null ? 40f : 0.4f);
				}
				score.ScoreDisplay = display;
			});
		}
	}
}
