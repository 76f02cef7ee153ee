/*
 * Singleton that keeps the current score, animates the displayed number toward it, and records
 * results through Ranking. AddScore starts or restarts a timed animation that Update advances each
 * frame along a curve. SaveScore flags a new record against the high score cached at Start or
 * ResetScore. GetRank and GetRankScore map between scores and rank letters using thresholds from a
 * RankParameter asset loaded in Awake.
 */
namespace draranor
{
    using UnityEngine;

    public class ScoreManager : MonoSingleton<ScoreManager>
    {
        /// <summary>
        /// The true total; during an animation the display lags behind it.
        /// </summary>
        public int score = 0;

        [SerializeField]
        AnimationCurve ScoreAnimTimeCurve;

        [SerializeField]
        float ScoreAnimTime;

        float ScoreAnimtimer = 0f;

        public NumberDisplay_Fix ScoreDisplay;

        bool IsScoreAnim = false;

        public bool IsNewRecoad;

        /// <summary>
        /// Snapshot of the best score before this play, so SaveScore compares against the previous
        /// record.
        /// </summary>
        int HighScore;

        /// <summary>
        /// Starting value of the current animation; it becomes score when the animation ends.
        /// </summary>
        int oldScore;

        public int NowRanking;

        public RankParameter RankParam;

        void Awake()
        {
            RankParam = Resources.Load("draranor/Parameters/RankParameter") as RankParameter;
        }

        void Start()
        {
            HighScore = Ranking.GetHighScore();
        }

        public int GetScore()
        {
            return score;
        }

        public void AddScore(int add)
        {
            if (IsScoreAnim) oldScore = ScoreDisplay.DispNum;   // 表示中の数から数え直す
            score += add;
            IsScoreAnim = true;
            // Resetting the timer restarts the animation from oldScore toward the new total.
            ScoreAnimtimer = 0f;
            NowRanking = Ranking.GetRank(score);
        }

        public void ResetScore()
        {
            IsNewRecoad = false;
            score = 0;
            oldScore = 0;
            HighScore = GetHighScore();
            ScoreDisplay.SetDisp(score);
        }

        public void SetScore(int set)
        {
            score = oldScore = set;
            ScoreDisplay.SetDisp(score);
        }

        public void SaveScore()
        {
            // This is a strict comparison, so equalling the previous best does not count as a new
            // record.
            if (score > HighScore)
            {
                IsNewRecoad = true;
            }
            Ranking.SetScore(score);
        }

        public int GetHighScore()
        {
           return Ranking.GetHighScore();
        }

        public RESULTRANK GetRank(int score)
        {
            RESULTRANK rank = RESULTRANK.D;

            // Thresholds are read as ascending lower bounds. Example: with CRank 1000 and BRank
            // 2000, a score of 1500 gives C, and anything under CRank gives D.
            if (score < RankParam.CRank)
            {
                rank = RESULTRANK.D;
            }
            else if(score>=RankParam.CRank && score<RankParam.BRank)
            {
                rank = RESULTRANK.C;
            }
            else if (score >= RankParam.BRank && score < RankParam.ARank)
            {
                rank = RESULTRANK.B;
            }
            else if (score >= RankParam.ARank && score < RankParam.SRank)
            {
                rank = RESULTRANK.A;
            }
            else if (score >= RankParam.SRank && score < RankParam.SSRank)
            {
                rank = RESULTRANK.S;
            }
            else if (score >= RankParam.SSRank && score < RankParam.SSSRank)
            {
                rank = RESULTRANK.SS;
            }
            else if (score >= RankParam.SSSRank)
            {
                rank = RESULTRANK.SSS;
            }

            return rank;
        }

        /// <summary>
        /// Returns the lower-bound score for a rank, or 0 for a value not listed.
        /// </summary>
        public int GetRankScore(RESULTRANK rank)
        {
            int score = 0;

            switch (rank)
            {
                case RESULTRANK.D:
                    score = RankParam.DRank;
                    break;
                case RESULTRANK.C:
                    score = RankParam.CRank;
                    break;
                case RESULTRANK.B:
                    score = RankParam.BRank;
                    break;
                case RESULTRANK.A:
                    score = RankParam.ARank;
                    break;
                case RESULTRANK.S:
                    score = RankParam.SRank;
                    break;
                case RESULTRANK.SS:
                    score = RankParam.SSRank ;
                    break;
                case RESULTRANK.SSS:
                    score = RankParam.SSSRank;
                    break;
            }

            return score;
        }

        void Update()
        {
            if (IsScoreAnim)
            {
                ScoreAnimation();
            }
        }

        void ScoreAnimation()
        {

            // Example: with oldScore 100, score 300 and the curve at 0.5, the display shows 200,
            // truncated to an int. Once the timer passes ScoreAnimTime, the display snaps to the
            // exact score and the animation stops.
            if (ScoreAnimtimer < ScoreAnimTime)
            {
                int scoreAdd = score - oldScore;
                float nowScore = oldScore + scoreAdd * ScoreAnimTimeCurve.Evaluate(ScoreAnimtimer / ScoreAnimTime);
                ScoreDisplay.SetDisp((int)nowScore);
                ScoreAnimtimer += Time.deltaTime;
            }
            else
            {
                ScoreAnimtimer = 0;
                ScoreDisplay.SetDisp(score);
                oldScore = score;
                IsScoreAnim = false;
            }
        }
    }
}
