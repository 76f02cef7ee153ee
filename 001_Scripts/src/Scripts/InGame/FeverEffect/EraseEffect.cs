/*
 * Plays one pooled erase effect. While it is active, each frame reads the scale and alpha curves
 * at the elapsed time and applies them to this sprite and its frame. When alpha falls to zero it
 * hides both and frees itself for reuse. Reset restarts it at a position with a sprite chosen by
 * puzzle color.
 */
using UnityEngine;

namespace draranor
{
	public class EraseEffect : MonoBehaviour {
		private SpriteRenderer spRenderer;
		[SerializeField] private SpriteRenderer frame;

		[SerializeField] private bool isActive;
		[SerializeField] private AnimationCurve alphaCurve;
		[SerializeField] private AnimationCurve scaleCurve;
		private float curveTime;
		public float alphaRange;

		private float scale = 1f;
		public float scaleRange = 1f;

		#region プロパティ

		/// <summary>
		/// アクティブ状態かどうか
		/// </summary>
		public bool IsActive
		{
			get { return isActive; }
		}
		#endregion

		void Start () {
			// spRenderer is assigned only here, so Reset and DeleteEffect need Start to have run.
			spRenderer = GetComponent<SpriteRenderer>();
			// Writes to the shared material, so every renderer using that material gets this
			// color.
			spRenderer.sharedMaterial.color = new Color(5f, 5f, 5f, 1f);
		}
		
		void Update () {
			if (!isActive)
			{
				return;
			}

			curveTime += Time.deltaTime;
			scale = scaleCurve.Evaluate(curveTime) * scaleRange;
			transform.localScale = new Vector3(scale, scale, scale);
			float alpha = alphaCurve.Evaluate(curveTime) * alphaRange;
			Color tmpColor = Color.white;
			tmpColor.a = alpha;
			spRenderer.color = tmpColor;
			frame.color = tmpColor;
			// Clearing isActive is what lets EraseEffectManager.Create hand this slot out again.
			if (tmpColor.a <= 0f)
			{
				spRenderer.enabled = false;
				frame.enabled = false;
				isActive = false;
			}
		}

		/// <summary>
		/// Effectリセット
		/// </summary>
		/// <param name="pos"></param>
		/// <param name="puzzleColor"></param>
		public void Reset(Vector3 pos, int puzzleColor)
		{
			curveTime = 0;
			spRenderer.enabled = true;
			frame.enabled = true;
			this.transform.localPosition = pos;
			isActive = true;
			scale = 1f;
			spRenderer.sprite =
				MonoSingleton<PuzzleManager>.instance.GetSprite(puzzleColor);
		}

		public void SetLayer(string layer)
		{
			GetComponent<SpriteRenderer>().sortingLayerName = layer;
			transform.GetChild(0).gameObject.GetComponent<SpriteRenderer>().sortingLayerName = layer;
		}

		public void DeleteEffect()
		{
			spRenderer.enabled = false;
			frame.enabled = false;
		}
	}
}
