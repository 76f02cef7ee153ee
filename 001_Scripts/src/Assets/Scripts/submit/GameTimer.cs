/*
 * Adds frame time, multiplied by a caller's scale, to leftTime until it reaches limitTime, and
 * reports from each Update call whether the limit was reached under the chosen TYPE. Update reads
 * Time.deltaTime, so it is meant to be called once per frame. timeRate is the progress leftTime /
 * limitTime, from 0 to 1. Reset, SetFullTime, SetLeftTime and SetTimeRate each set leftTime and
 * timeRate together so the two stay consistent.
 */
using UnityEngine;


namespace submit
{
	[System.Serializable]
	public class GameTimer 
	{	
		//	進行度タイプ
		public enum TYPE
		{
			//	通常
			NORMAL,
			//	上限に達したら終了
			ONE_SHOT,
			//	上限に達したら0に戻る
			LOOP,
			//	上限に達したら上限値を引く
			LOOP_SMOOTH,
			//	往復
			LOOP_PINGPONG,
		}

		//	最大時間
		public float limitTime;
		//	残りの時間
		public float leftTime;
		//	進行タイプ
		public TYPE type;

		//	一度だけ終了したかどうか
		private bool mIsEndOneShot = false;
		//	上限に達したかどうか
		private bool mIsTimeUp = false;
		private bool mIsPingPongUp = true;

		//	進行度
		public float timeRate { get; private set; }
		public float timeInverseRate { get{ return 1.0f - timeRate; } }

		public float elapsedTime
		{
			get
			{
				return leftTime;
			}
		}

		public GameTimer()
		{
		}

		public GameTimer( float _limitTime )
		{
			limitTime = _limitTime;
		}

		public GameTimer( float _limitTime, TYPE _type )
		{
			limitTime = _limitTime;
			type = _type;
		}

		public bool Update()
		{
			return Update( 1.0f );
		}	
		
		//	更新
		public bool Update( float scale)
		{	
			//	制限時間が0のとき
			if( limitTime == 0.0f )
			{
				// With a zero limit, ONE_SHOT returns true only on the first call after
				// construction or Reset. Every other type returns true on every call.
				if( type == TYPE.ONE_SHOT )
				{
					//一度だけ終了
					if( mIsEndOneShot == false )
					{
						mIsEndOneShot = true;
						return true;
					}
					return false;
				}
				else
				{
					//進行度を常に1にする
					timeRate = 1.0f;
					return true;
				}
			}		

			//	タイマー更新
			if (!mIsPingPongUp && type == TYPE.LOOP_PINGPONG)
			{
				leftTime -= Time.deltaTime * scale; 
			}
			else
			{
				leftTime += Time.deltaTime * scale;
			}

			//	タイプ別処理
			switch ( type )
			{
				case TYPE.NORMAL:
				{
					//	制限時間を超えていたら制限時間に
					leftTime = Mathf.Min( leftTime, limitTime );
					//	進行度更新
					timeRate = leftTime / limitTime;
					//	上限に達していたら
					mIsTimeUp = timeRate >= 1.0f;
				}
				break;

				case TYPE.ONE_SHOT:
				{
					//	制限時間を超えていたら制限時間に
					leftTime = Mathf.Min( leftTime, limitTime );
					//	進行度更新
					timeRate = leftTime / limitTime;
					//	上限に達していたら
					mIsTimeUp = timeRate >= 1.0f;

					// ONE_SHOT returns true only on the frame the limit is first reached. Later
					// frames stay clamped at the limit but return false until Reset clears
					// mIsEndOneShot.
					if( mIsTimeUp && mIsEndOneShot == false )
					{
						mIsEndOneShot = true;
						mIsTimeUp = true;
					}
					else
					{
						mIsTimeUp = false;
					}
				}
				break;

				case TYPE.LOOP:
				{
					//	制限時間を超えていたら制限時間に
					leftTime = Mathf.Min( leftTime, limitTime );
					//	進行度更新
					timeRate = leftTime / limitTime;
					//	上限に達していたら0
					mIsTimeUp = timeRate >= 1.0f;
					// LOOP drops any overshoot and restarts from exactly 0.
					if( mIsTimeUp ){ leftTime = 0.0f; }
				}
				break;

				// LOOP_SMOOTH keeps the overshoot: with a limit of 1.0, a leftTime of 1.03 becomes
				// 0.03, so the rate is 0.03 and no time is lost.
				case TYPE.LOOP_SMOOTH:
				{
					//	制限時間を超えているか
					mIsTimeUp = leftTime >= limitTime;
					//	上限に達していたら引く
					if( mIsTimeUp ){ leftTime -= limitTime; }
					//	進行度更新
					timeRate = leftTime / limitTime;
				}
				break;
			}
			
			//	制限時間を超えていたか
			return mIsTimeUp;	
		}
		
		//	リセット
		public void Reset()
		{
			leftTime = 0.0f;
			timeRate = 0.0f;
			mIsEndOneShot = false;
		}
		
		//	制限時間
		public void SetFullTime()
		{
			leftTime = limitTime;
			timeRate = 1.0f;
		}
		
		//	残り時間の設定
		public void SetLeftTime( float time )
		{
			leftTime = time;
			timeRate = leftTime / limitTime;
		}

		//	時間比の設定
		public void SetTimeRate( float rate )
		{
			timeRate = rate;
			leftTime = limitTime * rate;
		}
		
		//	時間をオーバーしているか？
		public bool IsTimeUp()
		{
			// The check is recomputed from timeRate, so it also reflects values set through
			// SetLeftTime or SetTimeRate.
			mIsTimeUp = timeRate >= 1.0f;
			return mIsTimeUp;
		}
	}
}
