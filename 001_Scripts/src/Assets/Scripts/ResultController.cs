/*
 * Fills the result screen from ScoreManager: it shows the score, toggles the new-record text and
 * popup, and sets the rank sprite. At rank S or above it also sets and saves the extra release
 * flag. The other two methods forward to RankEffect.
 */
namespace draranor
{ 
    using UnityEngine;

    public class ResultController : MonoBehaviour
    {

        public NumberDisplay_Fix ScoreDisplay;
        public GameObject NewRecoadText;
        public SpriteSwitcher Rank_Font;

        public RankEffect Rank_Effect;
        

        public RESULTRANK nowRank;

        public void InitResult(bool isDebug = false,RESULTRANK rank = RESULTRANK.D)
        {
            int nowScore = ScoreManager.instance.GetScore();
            if (isDebug)
            {
                // In debug mode the shown score is replaced by the score for the given rank, and
                // the rank below is computed from that score.
                nowScore = ScoreManager.instance.GetRankScore(rank);
            }
            ScoreDisplay.SetDisp(nowScore);


            if (ScoreManager.instance.IsNewRecoad)
            {
                NewRecoadText.SetActive(true);
                //Pop Up Window 
                submit.PopupWindow.Instance.DisplayPopupWindowHighScore();
            }
            else
            {
                NewRecoadText.SetActive(false);
            }
            nowRank = ScoreManager.instance.GetRank(nowScore);
            Rank_Font.SwitchSprite((int)nowRank);

            // Compares enum values, so S and every rank declared after it pass.
            if (nowRank >= RESULTRANK.S)
            {
                GameManager.instance.SetExtraRelese(true);
                GameManager.instance.SaveExtraRelese();
            }

        }

        public void PlayRankEffect(RESULTRANK rank)
        {
            Rank_Effect.PlayRankEffect(rank);
        }

        public void ResetRankEffect()
        {
            Rank_Effect.InitOver();
        }
    }
}
