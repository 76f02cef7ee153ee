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
			SpriteRenderer r = B.Image(name, parent, x, y, "InfectTriangle", 3);
			r.transform.localRotation = Quaternion.Euler(0, 0, angle);
			B.Add<InfectVertices>(r.gameObject, "id", id);
			return r.gameObject;
		}

		static void PuzzlePrefabs()
		{
			GameObject triangle = B.Prefab(TrianglePath, g =>
			{
				B.Add<SpriteRenderer>(g).sprite = B.Sprite("InfectTriangle");
				B.Add<InfectVertices>(g);
			});

			GameObject puzzle = B.Prefab(PuzzlePath, g =>
			{
				SpriteRenderer sp = B.Add<SpriteRenderer>(g);
				sp.sprite = B.Sprite("hex_blank");
				B.Add<CircleCollider2D>(g).radius = 45f;

				SpriteRenderer inFrame = B.Image("InFrame", g, 0, 0, "hex_frame", 4);
				SpriteRenderer outFrame = B.Image("OutFrame", g, 0, 0, "hex_outframe", 7);
				outFrame.enabled = false;

				// 隣へ感染を伝える当たり (OnInfectionStart で 0.5 秒だけ有効、普段は切っておく)
				GameObject trigger = B.Go("InfectionTrigger", g);
				CircleCollider2D tc = B.Add<CircleCollider2D>(trigger);
				tc.isTrigger = true;
				tc.radius = 60f;
				tc.enabled = false;
				B.Add<InfectionTrigger>(trigger);

				// 色が変わる演出: 前の色と次の色の絵、その上を三角形が id の順に消えて (黒なら現れて) いく。
				// 三角形はプレハブに並べてある: InfectTriangle.Start は非アクティブの間は走らず、
				// EffectInfection.InitArray は最初の Init で一度だけ数えるので、並べ済みでないと数えられない。
				GameObject manager = B.Go("InfectManager", g);
				GameObject first = B.Image("FirstSprite", manager, 0, 0, "hex_blank", 1).gameObject;
				GameObject next = B.Image("NextSprite", manager, 0, 0, "hex_blank", 2).gameObject;
				GameObject effect = B.Go("EffectInfection", manager);
				EffectInfection infect = B.Add<EffectInfection>(effect, "deleteRandTime", new Vector2(0f, 0.08f), "colorInfectTime", 0.08f, "triangleArray", new GameObject[0]);	// シリアライズされた配列は空 (null ではない)
				for (int half = 0; half < 2; half++)
				{
					// 上の三角 (頂点が上) と下の三角 (180 度回したもの)、それぞれ 2 段 (1 + 3 個)
					GameObject rows = B.Go(half == 0 ? "TriangleUp" : "TriangleDown", effect);
					B.Add<InfectTriangle>(rows, "triangle", triangle, "triangleHeight", 0);
					float sign = half == 0 ? 1 : -1;
					for (int j = 0; j < 2; j++)
						for (int i = 0; i < 2 * j + 1; i++)
						{
							float x = (i - j) * 24f;
							float y = sign * (36f - j * 24f);
							bool down = (i % 2 != 0) != (half == 1);
							PzTriangle("Triangle", rows, x, y, down ? 180 : 0, half == 0 ? j : 3 - j);
						}
				}
				InfectManager im = B.Add<InfectManager>(manager, "firstSprite", first, "nextSprite", next, "infect", infect);
				manager.SetActive(false);

				B.Add<Puzzle>(g, "spRenderer", sp, "effectInfect", im,
					"inFrameRenderer", inFrame, "outFrameRenderer", outFrame,
					"maxScaleTime", 0.3f, "scaleCurve", B.Curve(0, 1, 0.1f, 1.2f, 0.3f, 1),
					"visibleTime", 0.25f, "disableTime", 0.25f,
					"blinkCurve", B.Curve(0, 1, 0.25f, 0.3f, 0.5f, 1), "outFrameBlinkCurve", B.Curve(0, 1, 0.25f, 0.2f, 0.5f, 1));
				B.Add<Infection>(g);
			});
			// パラメータ (その PuzzlePrefab はこのプレハブなので、登録の後で読む)
			B.Set(puzzle.GetComponent<Puzzle>(), "param", Resources.Load(PuzzleParamPath) as PuzzleParameter);
		}

		/// <summary>広がる円の当たり (GameStartCollider / GameOverCollider)。PuzzleManager が原点に置き、半径を 500 / 1000 まで広げる。普段は遠くで切っておく。</summary>
		static CircleCollider2D PzWave<T>(string name) where T : Component
		{
			GameObject g = B.Go(name, null, 10000, 0, 0);
			CircleCollider2D c = B.Add<CircleCollider2D>(g);
			c.isTrigger = true;
			c.radius = 0;
			c.enabled = false;
			B.Add<T>(g);
			return c;
		}

		static void GamePuzzle()
		{
			// 盤面: 六角形は PuzzleManager.Start で作られ、この子になる (PauseScript で一緒に止まる)
			GameObject board = B.Go("PuzzleManager");
			GameObject drag = B.Go("DragParticle", board, 0, 0, -1);
			ParticleSystem dragEffect = B.Add<ParticleSystem>(drag);
			dragEffect.enableEmission = false;
			dragEffect.Play();
			B.Add<Renderer>(drag).sortingOrder = 8;	// ParticleSystemRenderer の代わり
			B.Add<PuzzleManager>(board, "blinkSoundInterval", 0.6f, "dragEffect", dragEffect,
				"colorType", ColorType.COLOR, "mixType", MixType.GRADATION,
				"gameStartCollider", PzWave<GameStartCollider>("GameStartCollider"),
				"gameOverCollider", PzWave<GameOverCollider>("GameOverCollider"), "feverTarget", 1);
			B.Add<PauseScript>(board);

			// スコア (数字は GameGUIController の Score の下、無ければ画面の上に: 後で)
			ScoreManager score = B.Add<ScoreManager>(B.Go("ScoreManager"), "ScoreAnimTimeCurve", B.Curve(0, 0, 1, 1), "ScoreAnimTime", 0.5f);

			// ノルマのゲージ: 盤面の左上の外、上の帯の下 (メインカメラ)。レーザーはここへ飛び、EraseEffect が広がる
			GameObject gauge = B.Go("FeverGuage", null, -230f, 360f, 0);
			SpriteRenderer hex = B.Image("FeverHexsa", gauge, 0, 0, "hex_blank", 10);
			SpriteRenderer limit = B.Image("Limit", gauge, -20f, 0, "hex_blank", 12);
			B.Add<NumberDisplay_Fix>(limit.gameObject, "DigitPrefab", Resources.Load("draranor/Prefabs/Digit") as GameObject, "Rank", 2, "Margin", 0.4f);
			SpriteRenderer erase = B.Image("EraseEffect", gauge, 0, 0, "hex_blank", 13);
			erase.enabled = false;
			erase.sharedMaterial = new Material(Shader.Find("FeverGuageErase"));
			SpriteRenderer frame = B.Image("Frame", erase.gameObject, 0, 0, "hex_frame", 14);
			frame.enabled = false;
			EraseEffect eraseEffect = B.Add<EraseEffect>(erase.gameObject, "frame", frame, "alphaCurve", B.Curve(0, 1, 0.5f, 0),
				"scaleCurve", B.Curve(0, 1, 0.5f, 1.8f), "alphaRange", 1f, "scaleRange", 1f);
			FeverGuage feverGuage = B.Add<FeverGuage>(gauge, "feverSprite", B.Sprite("fever_guage"), "Eraseeffect", eraseEffect,
				"limitDisplay", limit.GetComponent<NumberDisplay_Fix>(), "FeverHexsa", hex);
			foreach (SpriteRenderer r in gauge.GetComponentsInChildren<SpriteRenderer>(true)) r.sortingLayerName = "GUI_1";
			B.Add<PauseScript>(gauge);

			B.Later(() =>
			{
				B.Set(B.Find<GameManager>("GameManager"), "FeverGaugeContoroller", feverGuage);

				// スコアの数字: GameGUIController の Score にあればそれ、無ければ作る
				GameGUIController gui = Host.AllObjects.Select(o => o.GetComponent<GameGUIController>()).FirstOrDefault(c => c != null);
				GameObject panel = gui == null ? null : B.Get<GameObject>(gui, "Score");
				NumberDisplay_Fix display = panel == null ? null : panel.GetComponentsInChildren<NumberDisplay_Fix>(true).FirstOrDefault();
				if (display == null)
				{
					SpriteRenderer r = B.Image("ScoreDisplay", panel ?? FxBox("ScoreBox", null, -60f, 450f), 0, 0, "hex_blank", 20);	// 無ければ 1 単位 1 ピクセルの画面の上に、100 倍の入れ物で
					display = B.Add<NumberDisplay_Fix>(r.gameObject, "DigitPrefab", Resources.Load("draranor/Prefabs/Digit") as GameObject, "Rank", 8, "Margin", panel == null ? 40f : 0.4f);
				}
				score.ScoreDisplay = display;
			});
		}
	}
}
