/*
 * Fills a ranking screen. Init loads the stored scores through Ranking.LoadScore into a fixed
 * array. DrawScore then writes each score and its rank sprite into child components and tints the
 * row backgrounds, highlighting the row that matches ScoreManager's NowRanking.
 */
namespace draranor
{
    using UnityEngine;

    public class RankingManager : MonoBehaviour
    {
        #region Variables

        NumberDisplay_Fix[] RankingNumbers;
        SpriteSwitcher[] rankSprites;
        
        [SerializeField]
        Color RankColor;

        [SerializeField]
        Color DefaultColor;

        [SerializeField]
        Transform ScoreFolder;

        [SerializeField]
        Transform RankingsFolder;

        [SerializeField]
        Transform RankFolder;

        /// <summary>
        /// Sized to Ranking.rankNum; DrawScore reads it by position, so the folders may hold no
        /// more score displays or rank sprites than this length.
        /// </summary>
        int[] scores = new int[Ranking.rankNum];


        #endregion

        #region Functions

        public void Init()
        {
            ResetRanking();
            DrawScore();
        }

        void ResetRanking()
        {
            Ranking.LoadScore(scores);
        }

        void DrawScore()
        {
            int i = 0;

            // Fetched again on each call, in hierarchy order, which decides which score lands on
            // which display.
            RankingNumbers = ScoreFolder.gameObject.GetComponentsInChildren<NumberDisplay_Fix>();
            rankSprites = RankFolder.gameObject.GetComponentsInChildren<SpriteSwitcher>();

            foreach (NumberDisplay_Fix numDisp in RankingNumbers)
            {
                numDisp.SetDisp(scores[i]);
                i++;
            }

            i = 0;
            foreach (SpriteSwitcher rank in rankSprites)
            {
                rank.SwitchSprite((int)ScoreManager.instance.GetRank(scores[i]));
                i++;
            }

            for (int j = 0; j < Ranking.rankNum; j++)
            {
                // NowRanking counts from 1: a value of 2 tints the three bg_2 children with
                // RankColor and every other row with DefaultColor, while a value outside
                // 1..rankNum leaves all rows in DefaultColor.
                if (ScoreManager.instance.NowRanking == (j + 1))
                {
                    ScoreFolder.transform.FindChild("bg_"+(j+1)).GetComponent<SpriteRenderer>().color = RankColor;
                    RankFolder.transform.FindChild("bg_" + (j + 1)).GetComponent<SpriteRenderer>().color = RankColor;
                    RankingsFolder.transform.FindChild("bg_"+(j+1)).GetComponent<SpriteRenderer>().color = RankColor;
                }
                else
                {
                    ScoreFolder.transform.FindChild("bg_" + (j + 1)).gameObject.GetComponent<SpriteRenderer>().color = DefaultColor;
                    RankFolder.transform.FindChild("bg_" + (j + 1)).GetComponent<SpriteRenderer>().color = DefaultColor;
                    RankingsFolder.transform.FindChild("bg_" + (j + 1)).GetComponent<SpriteRenderer>().color = DefaultColor; 
                }
            }
        }

        #endregion
    }
}
