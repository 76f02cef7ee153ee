/*
 * Flags each frame whether more than a quarter second passed since the previous Update, so other
 * code can detect a hitch through the singleton's isFrameSkip field.
 */
using System;

using UnityEngine;

namespace submit{
	public class FrameSkipManager : MonoBehaviour{

	    // staticなメンバ変数（クラス変数） ⇒　シングルトンする変数
	    private static FrameSkipManager mInstance;

	    // privateなメンバ変数（インスタンス変数）
	    private float oldTime;
	    
	    [NonSerialized]
	    public bool
	    	isFrameSkip;

		private float safeTime = 0.25f;

	    /// <summary>
	    /// シングルトンなFrameSkipManager
	    /// </summary>
	    public static FrameSkipManager Instance {
	        // The scene is searched only while the cache is null, and OnDestroy clears the cache
	        // so a destroyed instance isn't returned.
	        get {
				// インスタンスが無い場合
				if( mInstance == null ){
					// シーン中からFrameSkipManagerを探して
	                mInstance = GameObject.FindObjectOfType<FrameSkipManager>();
				}

	            return mInstance;
	        }
	    }

	    void OnDestroy() {
	        mInstance = null;
	    }

	    void Awake() {
	        // Seeding here keeps the first Update from measuring against zero.
	        this.oldTime = Time.time;
	    }

	    // Update is called once per frame
	    void Update () {

	        // 前フレームとの経過時間を算出
	        float deltaTime = Time.time - this.oldTime;

			// For example, Updates at 1.00 and 1.30 give 0.30 > 0.25, so the flag is true for that
			// frame only.
			if( deltaTime > this.safeTime ){
	            this.isFrameSkip = true;
	        }else{
	            this.isFrameSkip = false;
	        }

	        this.oldTime = Time.time;
		}
	}
}
