// draranor_Game のエフェクト: 数字のプレハブ (draranor/Prefabs/Digit)、エフェクトのプレハブ、エフェクトのマネージャ
// (スコア・チェイン・コンボ・ボーナス、消去、フィーバーのレーザー、全消し、レベルアップの波と背景カメラ、タイピング、ノルマ、タッチ、ドラッグ、帯)。
// 盤面のエフェクトは盤面と同じ 1 単位 1 ピクセル。数字の絵は GUI と同じ 1 単位 100 ピクセルなので、数字と文字は 100 倍した入れ物に置く。
using System.Linq;
using UnityEngine;
using draranor;

namespace Player
{
	static partial class Scenes
	{
		/// <summary>
		/// Used both to register prefabs with Build.Prefab and to fetch them with Resources.Load,
		/// so the two paths must match.
		/// </summary>
		const string FxPath = "draranor/Prefabs/";

		/// <summary>パーティクル (ParticleSystem とその Renderer、ParticleLayerSetter)。</summary>
		static ParticleSystem FxParticle(string name, GameObject parent, float x, float y, string layer, int order)
		{
			GameObject g = Build.Go(name, parent, x, y);
			ParticleSystem p = Build.Add<ParticleSystem>(g);
			Build.Add<Renderer>(g).sortingLayerName = layer;	// ParticleSystemRenderer の代わり
			Build.Add<ParticleLayerSetter>(g, "layerName", layer, "orderInLayer", order);
			return p;
		}

		/// <summary>ピクセル単位の盤面に 1 単位 100 ピクセルの絵を置く入れ物。</summary>
		static GameObject FxBox(string name, GameObject parent, float x, float y, float z = 0)
		{
			GameObject g = Build.Go(name, parent, x, y, z);
			// With scale 100, a child offset of 0.45 lands 45 pixels away on the pixel-unit board.
			g.transform.localScale = new Vector3(100, 100, 1);
			return g;
		}

		/// <summary>数字を表示する NumberDisplay (子は数字だけなので、ラベルは兄弟に置く)。</summary>
		static NumberDisplay FxNumber(string name, GameObject parent, float x, float y, Color color)
		{
			GameObject g = Build.Go(name, parent, x, y);
			SpriteRenderer r = Build.Add<SpriteRenderer>(g);
			r.sortingLayerName = "GUI_1";
			r.sortingOrder = 20;
			r.color = color;
			// Numbers draw on GUI_1 at order 20, above the erase effect's orders 5 and 6.
			return Build.Add<NumberDisplay>(g, "DigitPrefab", Resources.Load<GameObject>(FxPath + "Digit"), "anchor", NumberDisplay.ANCHOR.CENTER, "Margin", 0.02f);
		}

		static void EffectPrefabs()
		{
			// 数字: 0-9、コロン (10)、ドット (11)
			Sprite[] font = new Sprite[12];
			for (int i = 0; i < font.Length; i++)
			{
				font[i] = Build.Sprite(i < 10 ? "digit_" + i : i == 10 ? "digit_colon" : "digit_dot");
				// All twelve glyphs get the same 0.44 by 0.6 bounds, so they report an identical
				// size.
				font[i].bounds = new Bounds(Vector3.zero, new Vector3(0.44f, 0.6f, 0));
			}
			Build.Prefab(FxPath + "Digit", g =>
			{
				Build.Add<SpriteRenderer>(g).sprite = font[0];
				Build.Add<Digit>(g, "NumberFont", font);
			});

			// ComboEffectManager のもの: スコア、コンボ数、コンボボーナス (ScoreEffect)、チェイン、ノルマボーナスと全消しボーナス (NormaBonusEffect)
			ScoreEffectPrefab("ScoreEffect", null, 0f, new Color(1f, 1f, 1f, 1f));
			ScoreEffectPrefab("ComboEffect", "ComboText", 45f, new Color(1f, 0.9f, 0.3f, 1f));
			ScoreEffectPrefab("ComboBonusEffect", "BonusText", -45f, new Color(0.4f, 1f, 0.6f, 1f));
			Build.Prefab(FxPath + "ChainEffect", g =>
			{
				// Lifts the chain number 70 pixels above the point it is placed at.
				GameObject body = FxBox("ChainBody", g, 0, 70f);
				NumberDisplay chain = FxNumber("Chain", body, 0, 0, Color.white);
				Build.Image("ChainText", body, 0, 0.4f, null, 20).sortingLayerName = "GUI_1";
				Build.Add<ChainEffect>(g, "chainDisplay", chain);
			});
			// The norma and all-clear bonuses likewise sit 160 pixels apart, at y 80 and -80.
			NormaBonusEffectPrefab("NormaBonusEffect", "NormaBonusText", 80f);
			NormaBonusEffectPrefab("AllEreseBonusEffect", "AllEreseBonusText", -80f);

			// EraseEffectManager のもの: 消えた六角形が広がって消える (FeverGuage の Eraseeffect にも使える)
			Build.Prefab(FxPath + "EraseEffect", g =>
			{
				SpriteRenderer r = Build.Add<SpriteRenderer>(g);
				// Both renderers start disabled, so a fresh instance draws nothing.
				r.enabled = false;
				r.sharedMaterial = new Material(Shader.Find("EraseEffect"));
				r.sortingLayerName = "GUI_1";
				r.sortingOrder = 5;
				SpriteRenderer frame = Build.Image("Frame", g, 0, 0, "EraseEffectFrame", 6);
				frame.enabled = false;
				frame.sortingLayerName = "GUI_1";
				// Curves are time/value pairs: by time 0.4, alpha falls from 1 to 0 and scale
				// grows from 1 to 1.8.
				Build.Add<EraseEffect>(g, "frame", frame, "alphaCurve", Build.Curve(0, 1, 0.4f, 0), "scaleCurve", Build.Curve(0, 1, 0.4f, 1.8f),
					"alphaRange", 1f, "scaleRange", 1f);
			});

			// FeverEffectManager のもの: ノルマの六角形からゲージへ飛ぶレーザー (ピクセル単位の曲線)
			Build.Prefab(FxPath + "LaserBeam", g =>
			{
				Build.Add<ParticleSystem>(g);
				Build.Add<Renderer>(g).sortingLayerName = "GUI_1";
				Build.Add<ParticleLayerSetter>(g, "layerName", "GUI_1", "orderInLayer", 10);
				Build.Add<FeverEffectHermitian>(g, "time", 0.6f, "speed", 150f);
			});
		}

		/// <summary>数字が浮かんで消える ScoreEffect のプレハブ。label は数字の横の文字 (兄弟)。y と動きはピクセル。</summary>
		static void ScoreEffectPrefab(string name, string label, float y, Color color)
		{
			Build.Prefab(FxPath + name, g =>
			{
				GameObject score = FxBox("Score", g, 0, y);
				// Alpha 0 here; moveNumColor carries the colour that is actually seen.
				NumberDisplay number = FxNumber("Number", score, 0, 0, new Color(color.r, color.g, color.b, 0f));
				// The label sits 1.1 units, which is 110 pixels, left of the number inside the
				// scaled box.
				if (label != null) Build.Image(label, score, -1.1f, 0, null, 20).sortingLayerName = "GUI_1";
				// Over 0.8 seconds the colour curve goes 0 to 1 by 0.2, holds until 0.7, then
				// returns to 0 at 1.
				Build.Add<ScoreEffect>(g, "scoreObject", score.transform, "scoreDisplay", number, "scoreDisplayRend", number.GetComponent<SpriteRenderer>(),
					"moveTimeCurve", Build.Curve(0, 0, 1, 1), "moveColorTimeCurve", Build.Curve(0, 0, 0.2f, 1, 0.7f, 1, 1, 0),
					"movetime", 0.8f, "movePosition", new Vector3(0, 60f, 0), "defaultPosition", new Vector3(0, y, 0), "moveNumColor", color);
			});
		}

		/// <summary>ノルマの色の文字と数字が浮かぶ NormaBonusEffect のプレハブ。</summary>
		static void NormaBonusEffectPrefab(string name, string text, float y)
		{
			Build.Prefab(FxPath + name, g =>
			{
				GameObject bonus = FxBox("Bonus", g, 0, y);
				SpriteRenderer t = Build.Image(text, bonus, 0, 0.45f, null, 20);
				t.sortingLayerName = "GUI_1";
				NumberDisplay number = FxNumber("Number", bonus, 0, -0.2f, Color.white);
				// TextRend and textColor are parallel one-element arrays pairing the text sprite
				// with white.
				Build.Add<NormaBonusEffect>(g, "NormaBonusObject", bonus.transform, "NormaBonusDisplay", number, "TextRend", new[] { t },
					"moveTimeCurve", Build.Curve(0, 0, 1, 1), "moveColorTimeCurve", Build.Curve(0, 0, 0.2f, 1, 0.8f, 1, 1, 0),
					"movetime", 1.2f, "movePosition", new Vector3(0, 50f, 0), "textColor", new[] { Color.white });
			});
		}

		static void GameEffects()
		{
			GameObject main = Build.Find("Main Camera");
			GameObject gui = Build.Find("GUI Camera");

			// 盤面のエフェクト: メインカメラの下、ワールドの原点 (六角形の位置をそのまま localPosition にする)
			GameObject combo = Build.Go("ComboEffectManager", main, 0, 0, 10);
			// Ten slots per pool, so at most ten of each kind of pop-up at once.
			Build.Add<ComboEffectManager>(combo, "MaxEffect", 10,
				"ScoreEffectPrefab", Resources.Load<GameObject>(FxPath + "ScoreEffect"),
				"ChainEffectPrefab", Resources.Load<GameObject>(FxPath + "ChainEffect"),
				"ComboEffectPrefab", Resources.Load<GameObject>(FxPath + "ComboEffect"),
				"ComboBonusEffectPrefab", Resources.Load<GameObject>(FxPath + "ComboBonusEffect"),
				"NormaBonusEffectPrefab", Resources.Load<GameObject>(FxPath + "NormaBonusEffect"),
				"AllEreseBonusEffectPrefab", Resources.Load<GameObject>(FxPath + "AllEreseBonusEffect"));
			Build.Add<PauseScript>(combo);

			GameObject erase = Build.Go("EraseEffectManager", main, 0, 0, 10);
			// Sixty erase slots, against ten per ComboEffectManager pool.
			Build.Add<EraseEffectManager>(erase, "MaxEffect", 60, "EraseEffectPrefab", Resources.Load<GameObject>(FxPath + "EraseEffect"));
			Build.Add<PauseScript>(erase);

			// フィーバー: レーザーは x - 1000 を飛ぶ (Laser Camera が盤面と同じ画面に映す)
			GameObject laserCamera = Build.Go("Laser Camera", null, -1000, 0, -10);
			// orthographicSize 568 is half the view height, so this camera spans 1136 units from
			// top to bottom; Back Camera uses the same size.
			Build.Add<Camera>(laserCamera).orthographicSize = 568f;
			GameObject fever = Build.Go("FeverEffectManager", main, 0, 0, 10);
			ParticleSystem feverParticle = FxParticle("FeverParticle", fever, 0, 0, "GUI_1", 10);
			// The sub particle is a child of the fever particle and one sorting order above it.
			FxParticle("FeverParticleSub", feverParticle.gameObject, 0, 0, "GUI_1", 11);
			GameObject feverErase = FxParticle("FeverEraseEffect", fever, 0, 0, "GUI_1", 12).gameObject;
			FeverEffectManager fem = Build.Add<FeverEffectManager>(fever, "laserBeam", Resources.Load<GameObject>(FxPath + "LaserBeam"),
				"feverObject", feverParticle.gameObject, "feverEraseEffect", feverErase);
			Build.Add<PauseScript>(fever);

			GameObject allDelete = Build.Go("AllDeleteEffectManager", main, 0, 0, 10);
			FxParticle("AllDeleteRing", allDelete, 0, 0, "GUI_1", 13);
			FxParticle("AllDeleteSpark", allDelete, 0, 0, "GUI_1", 14);
			Build.Add<AllDeleteEffectManager>(allDelete);

			// ノルマ達成の六角形 (二つ目は waitTime 後)。NormaEffect は Start で自分を隠すので、最初はアクティブに置く
			GameObject norma = FxBox("NormaEffectManager", main, 0, 0, 10);
			GameObject[] normaAnims = new GameObject[2];
			for (int i = 0; i < normaAnims.Length; i++)
			{
				// Orders 15 and 16 keep the second hex drawn above the first.
				SpriteRenderer r = Build.Image("NormaEffect" + (i + 1), norma, 0, 0, "NormaEffect", 15 + i);
				r.sortingLayerName = "GUI_1";
				normaAnims[i] = r.gameObject;
			}
			// Each NormaEffect points to the next through nextAnim, and the last gets null, so the
			// chain stops after two.
			for (int i = 0; i < normaAnims.Length; i++)
				Build.Add<NormaEffect>(normaAnims[i], "state", eNormaEffectState.Wait, "nextAnim", i + 1 < normaAnims.Length ? normaAnims[i + 1] : null,
					"animCurveScale", Build.Curve(0, 0, 0.3f, 1, 0.8f, 1.2f), "animCurveRotation", Build.Curve(0, 0, 0.8f, 1),
					"firstColor", Color.white, "lastColor", new Color(1f, 1f, 1f, 0f), "animTime", 0.8f);
			Build.Add<NormaEffectManager>(norma, "animArray", normaAnims, "waitTime", 0.15f);

			// 背景: Back Camera (背景色が LevelUpEffectBackColor) とレベルアップの波、タイピングの文字
			GameObject back = Build.Go("Back Camera", null, -3000, 0, -10);
			Camera backCamera = Build.Add<Camera>(back);
			backCamera.orthographicSize = 568f;
			backCamera.backgroundColor = new Color(0.02f, 0.04f, 0.08f, 1f);
			LevelUpEffectBackColor backColor = Build.Add<LevelUpEffectBackColor>(back, "lastColor", new Color(0.3f, 0.25f, 0.05f, 1f),
				"ExtraClor", new Color(0.3f, 0.02f, 0.05f, 1f), "animTime", 1.5f, "exTime", 1f, "state", eBackColorState.Wait,
				"animCurve", Build.Curve(0, 0, 0.3f, 1, 1, 0), "exAnimCurve", Build.Curve(0, 0, 1, 1));

			// LevelUpEffectManager の子は全て LevelUpEffect (下から上へ順に波が伝わる)
			GameObject levelUp = FxBox("LevelUpEffectManager", back, 0, 0, 10);
			GameObject[] waves = new GameObject[6];
			for (int i = 0; i < waves.Length; i++)
			{
				// Six waves stacked 1.88 units (188 pixels) apart from y -4.7; the top one is at
				// -4.7 + 5 × 1.88 = 4.7, symmetric about the centre.
				SpriteRenderer r = Build.Image("LevelUpWave" + i, levelUp, 0, -4.7f + i * 1.88f, "LevelUpWave", -10);
				r.color = new Color(0.1f, 0.15f, 0.2f, 1f);
				waves[i] = r.gameObject;
			}
			// Each wave's nextAnimation is the wave above it; the top wave gets an empty array, so
			// propagation ends there.
			for (int i = 0; i < waves.Length; i++)
				Build.Add<LevelUpEffect>(waves[i], "nextAnimation", i + 1 < waves.Length ? new[] { waves[i + 1] } : new GameObject[0],
					"state", eBackGroundState.Wait, "nextAnimationTime", 0.12f, "animTime", 0.8f, "animCurve", Build.Curve(0, 0, 0.3f, 1, 1, 0),
					"levelUpAnimTime", 1.5f);
			ParticleSystem levelUpParticle = FxParticle("LevelUpParticle", back, 0, 0, "GUI_1", 0);
			// Local z 10 places the particle 10 units along Back Camera's default viewing
			// direction.
			levelUpParticle.transform.localPosition = new Vector3(0, 0, 10);
			Build.Add<LevelUpEffectManager>(levelUp, "firstAnimation", new[] { waves[0] }, "levelUpColor", new Color(1f, 0.85f, 0.3f, 1f),
				"normalColor", new Color(0.2f, 0.5f, 0.9f, 1f), "loopTime", 4f, "effect", levelUpParticle.gameObject, "typingCamera", back);
			Build.Add<PauseScript>(levelUp);

			GameObject typing = Build.Go("TypingEffectManager", back, 0, 0, 10);
			GameObject[] lines = new GameObject[2];
			for (int i = 0; i < lines.Length; i++)
			{
				lines[i] = Build.Go("TypingEffect" + (i + 1), typing);
				GUIText text = Build.Add<GUIText>(lines[i]);
				text.color = new Color(0.3f, 0.8f, 1f, 1f);
				Build.Add<TypingEffect>(lines[i], "guit", text, "minAlpha", 0.2f, "speedAlpha", 0.8f, "speedYDefault", 20f, "speedYInGame", 60f);
			}
			Build.Add<TypingEffectManager>(typing, "effectArray", lines);

			// 指のエフェクト: GUI カメラで画面の点をワールドに
			Camera guiCamera = gui.GetComponent<Camera>();
			GameObject touch = Build.Go("TouchEffect", gui, 0, 0, 10);
			ParticleSystem touchParticle = FxParticle("TouchParticle", touch, 0, 0, "GUI", 50);
			// offsetZ 10 matches the local z given to the drag particle below, both measured from
			// the GUI camera.
			Build.Add<TouchEffect>(touch, "guiCamera", guiCamera, "touchEffect", touchParticle.gameObject, "offsetZ", 10f);
			ParticleSystem dragParticle = FxParticle("DragEffect", gui, 0, 0, "GUI", 49);
			dragParticle.transform.localPosition = new Vector3(0, 0, 10);
			Build.Add<DragEffect>(dragParticle.gameObject, "guiCamera", guiCamera, "dragEffect", dragParticle.gameObject, "dragSys", dragParticle,
				"offsetZ", 10f, "waitTime", 0.05f);

			// 画面の上下の帯 (ピクセル単位のカメラ、どこにも重ならない所に)
			GameObject bandCamera = Build.Go("Band Camera", null, 5000, 0, -10);
			Build.Add<Camera>(bandCamera);
			Build.Add<BandCamera>(bandCamera);
			GameObject band = Build.Go("Band", bandCamera, 0, 0, 10);
			Build.Add<Band>(band);
			// The bands sit 1120 pixels above and below the band camera's centre.
			Build.Image("BandTop", band, 0, 1120, "Band", 100);
			Build.Image("BandBottom", band, 0, -1120, "Band", 100);

			// The lookups of GameManager and the fever gauge run in the Build.Later callback, not
			// at this point in scene building.
			Build.Later(() =>
			{
				// 背景色の演出 (Btn_SwitchExtra が GameManager.ScrollCont を使う)
				GameManager gm = Build.Find<GameManager>("GameManager");
				gm.ScrollCont = backColor;

				// レーザーの行き先: フィーバーゲージ (それを映すカメラでの画面位置を、盤面のカメラの座標に)
				FeverGuage guage = gm.FeverGaugeContoroller != null ? gm.FeverGaugeContoroller
					: Host.AllObjects.Select(o => o.GetComponent<FeverGuage>()).FirstOrDefault(c => c != null);
				if (guage == null) return;
				fem.guage = guage.gameObject;
				Camera mainCamera = main.GetComponent<Camera>();
				Vector3 p = guage.transform.position;
				// The gauge may be drawn by either camera, so the first whose screen contains it
				// is used, defaulting to main. Its screen point is then mapped back through the
				// main camera, and z is set to -1 for the laser.
				Camera seen = new[] { mainCamera, guiCamera }.FirstOrDefault(c => FxSees(c, p)) ?? mainCamera;
				Vector3 w = mainCamera.ScreenToWorldPoint(seen.WorldToScreenPoint(p));
				fem.lastPosition = new Vector3(w.x, w.y, -1);
			});
		}

		/// <summary>
		/// Only x and y are tested, inclusively, against the screen rectangle; a point exactly on
		/// the edge counts as seen.
		/// </summary>
		static bool FxSees(Camera c, Vector3 world)
		{
			Vector3 s = c.WorldToScreenPoint(world);
			return s.x >= 0 && s.x <= Screen.width && s.y >= 0 && s.y <= Screen.height;
		}
	}
}
