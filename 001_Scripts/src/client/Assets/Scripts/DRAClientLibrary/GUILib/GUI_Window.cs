/*
 * Base class for windows. It fades a mask sprite, and it moves the scene behind a window backward
 * or forward in sorting order. Awake caches the mask renderer and its inspector colour. MaskFadeIn
 * and MaskFadeOut run the MaskFade coroutine from the current colour, and subclasses pass a
 * callback to run when the fade ends. BackWindow and CurrentWindow are inverse adjustments to
 * TargetScene's colliders and sorting orders, read against WindowManager.OpenWindowNum.
 */
using System.Collections;
using UnityEngine;

namespace draranor
{
	/// <summary>
	/// UIに使われるウィンドウの基底クラス
	/// </summary>
	public class GUI_Window : MonoBehaviour
	{
		public float MaskFadeTime;
		protected SpriteRenderer maskRenderer;
		protected Color defaultColor;

		[SerializeField]
		protected GameObject WindowMask;

		[SerializeField]
		protected GameObject TargetScene;
		/// <summary>
		/// Set by subclasses when they open or close; readable through IsActivate.
		/// </summary>
		protected bool isActive;
		public bool IsActivate { get { return isActive; } }

		protected Color Invisible = new Color(1f, 1f, 1f, 0f);

		/// <summary>
		/// 初期化
		/// </summary>
		void Awake()
		{
			maskRenderer = WindowMask.GetComponent<SpriteRenderer>();
			// The mask's colour at Awake is the target of every fade-in.
			defaultColor = maskRenderer.color;
		}

		/// <summary>
		/// スタート
		/// </summary>
		protected virtual void Start()
		{ }

		/// <summary>
		/// ウィンドウ表示
		/// </summary>
		public virtual void DispWindow()
		{
		}

		/// <summary>
		/// ウィンドウ閉じる
		/// </summary>
		public virtual void CloseWindow()
		{ }

		/// <summary>
		/// マスクフェードイン
		/// </summary>
		/// <param name="maskfadetime">フェードする時間</param>
		/// <param name="callback">終了時callback</param>
		protected void MaskFadeIn(float maskfadetime, SimpleCallback callback)
		{
			Color fromColor = maskRenderer.color;
			Color toColor = defaultColor;

			StartCoroutine(MaskFade(maskfadetime, fromColor, toColor, callback));
		}

		/// <summary>
		/// マスクフェードアウト
		/// </summary>
		/// <param name="maskfadetime">フェードする時間</param>
		/// <param name="callback">終了時callback</param>
		protected void MaskFadeOut(float maskfadetime, SimpleCallback callback)
		{
			Color fromColor = maskRenderer.color;
			Color toColor = fromColor;
			// Keeps the RGB of the current colour and fades only alpha to zero.
			toColor.a = 0f;
			StartCoroutine(MaskFade(maskfadetime, fromColor, toColor, callback));
		}

		/// <summary>
		/// Color範囲でロープして徐々にフェード
		/// </summary>
		/// <param name="maskfadetime">フェードする時間</param>
		/// <param name="fromColor">ロープ始まりカラー</param>
		/// <param name="toColor">ロープ終わりのカラー</param>
		/// <param name="callback">終了時callback</param>
		/// <returns></returns>
		private IEnumerator MaskFade(float maskfadetime, Color fromColor, Color toColor, SimpleCallback callback)
		{
			float timer = 0f;
			// Lerps by timer / maskfadetime: with 0.5 seconds, the mask is halfway after 0.25.
			// When the time is zero or less, the loop is skipped, and the final colour and
			// callback apply before StartCoroutine returns.
			while (timer < maskfadetime)
			{
				timer += Time.deltaTime;
				maskRenderer.color = Color.Lerp(fromColor, toColor, timer / maskfadetime);
				// Advances once per rendered frame.
				yield return new WaitForEndOfFrame();
			}

			//誤差吸収用代入
			maskRenderer.color = toColor;
			if (callback != null)
			{
				callback();
			}
		}

		/// <summary>
		/// ウィンドウ裏にある物
		/// </summary>
		public void BackWindow()
		{
			//コライダーのオフ
			Collider2D[] Colliders = TargetScene.GetComponentsInChildren<Collider2D>();
			//レンダラーのオフ
			SpriteRenderer[] renderers = TargetScene.GetComponentsInChildren<SpriteRenderer>();
			//パーティクルレイヤーオフ
			ParticleLayerSetter[] particles = GetComponentsInChildren<ParticleLayerSetter>();

			//同じ階層のウィンドウのマスク
			SpriteRenderer currentmask = WindowMask.GetComponent<SpriteRenderer>();

			//コライダーのオフ
			foreach (Collider2D collider in Colliders)
			{
				// Disables input on everything under TargetScene while another window is on top.
				collider.enabled = false;
			}

			//レンダラーの書き変え
			foreach (SpriteRenderer renderer in renderers)
			{
				// Lowers each renderer by 2 + OpenWindowNum. CurrentWindow adds the same amount
				// back, so the two cancel only if OpenWindowNum is unchanged between the calls.
				renderer.sortingOrder = renderer.sortingOrder - 2 - MonoSingleton<WindowManager>.instance.OpenWindowNum;
			}

			//パーティクルレイヤーの書き変え
			foreach (ParticleLayerSetter particle in particles)
			{
				// Particles are gathered from this window's own children, not from TargetScene.
				particle.setLayerOrder(particle.renderer.sortingOrder - 2 - MonoSingleton<WindowManager>.instance.OpenWindowNum);
			}

			//このウィンドウのレンダラー
			currentmask.sortingOrder = currentmask.sortingOrder -3 - MonoSingleton<WindowManager>.instance.OpenWindowNum;

		}

		/// <summary>
		/// このウィンドウ
		/// </summary>
		public void CurrentWindow()
		{
			//コライダーのオン
			Collider2D[] Colliders = TargetScene.GetComponentsInChildren<Collider2D>();
			//レンダラーのオン
			SpriteRenderer[] renderers = TargetScene.GetComponentsInChildren<SpriteRenderer>();
			//パーティクルレイヤーオフ
			ParticleLayerSetter[] particles = GetComponentsInChildren<ParticleLayerSetter>();

			//同じ階層のウィンドウのマスク
			SpriteRenderer currentmask = WindowMask.GetComponent<SpriteRenderer>();

			//コライダーのオン
			foreach (Collider2D collider in Colliders)
			{
				collider.enabled = true;
			}

			//レンダラーの書き変え
			foreach (SpriteRenderer renderer in renderers)
			{
				// Mirror of BackWindow: colliders back on, and each sorting order raised by 2 +
				// OpenWindowNum, or 3 for the mask.
				renderer.sortingOrder = renderer.sortingOrder + 2 + MonoSingleton<WindowManager>.instance.OpenWindowNum;
			}

			//パーティクルレイヤーの書き変え
			foreach (ParticleLayerSetter particle in particles)
			{
				particle.setLayerOrder(particle.renderer.sortingOrder + 2 + MonoSingleton<WindowManager>.instance.OpenWindowNum);
			}


			//このウィンドウの描画
			currentmask.sortingOrder = currentmask.sortingOrder + 3 + MonoSingleton<WindowManager>.instance.OpenWindowNum;


		}
	}

}
