// シーンを名前で登録する。Unity のシーンファイルの代わりに、コードで組み立てる。
using UnityEngine;

namespace Player
{
	static partial class Scenes
	{
		public const float GuiX = 20000f;
		static bool prefabsBuilt;

		public static void Register()
		{
			// Prefabs are built only once; every call registers the scene builders again.
			if (!prefabsBuilt)
			{
				Prefabs();
				prefabsBuilt = true;
			}
			Host.RegisterScene("Logo", () => { Logo(); Build.RunLater(); });
			Host.RegisterScene("draranor_Game", () => { Game(); Build.RunLater(); });
			Host.RegisterScene("SoundTest", () => { SoundTest(); Build.RunLater(); });
		}

		/// <summary>プレハブ (resources に登録): パズルの六角形、数字 (draranor/Prefabs/Digit)、エフェクト、submit/Prefabs/Fade。</summary>
		static void Prefabs()
		{
			PuzzlePrefabs();
			EffectPrefabs();
			WindowPrefabs();
			SoundPrefabs();
		}

		/// <summary>画面は 640 x 1136。盤面はメインカメラ (原点、元のゲームのとおり 1 単位 1 ピクセル)、
		/// GUI は GUI カメラ (x = 20000、1 単位 100 ピクセル) で、盤面の当たりと重ならない。</summary>
		static void Cameras()
		{
			GameObject main = Build.Go("Main Camera", null, 0, 0, -10);
			main.tag = "MainCamera";
			// Half the 1136-pixel screen height, so one unit is one pixel.
			Build.Add<Camera>(main).orthographicSize = 568f;
			GameObject gui = Build.Go("GUI Camera", null, GuiX, 0, -10);
			// 568 / 100, so one unit is 100 pixels.
			Build.Add<Camera>(gui).orthographicSize = 5.68f;
		}

		static void Game()
		{
			Cameras();
			// GameManager は PuzzleManager より先に (Start で色の種類を決め、PuzzleManager.Start が読む)
			// bgmMasterVol: ポーズ明けと GoTitle が戻す BGM の音量
			Build.Add<draranor.GameManager>(Build.Go("GameManager"), "bgmMasterVol", 1f);
			GameSound();
			GamePuzzle();
			GameEffects();
			GameWindows();
		}
	}
}
