/*
 * Shows one of pageNum page objects at a time and steps through them with wrap-around; Init shows
 * the starting page, and ChangePage hides the previous page before showing the next, so Pages
 * needs at least pageNum entries.
 */
namespace draranor
{ 
    using UnityEngine;

    public class PageController : MonoBehaviour
    {
        [SerializeField]
        protected GameObject[] Pages;

        protected int nowPage;

        protected GameObject CurrentPage;

        [SerializeField]
        protected int pageNum = 3;

        void Start()
        {
            Init();
        }

        protected virtual void Init()
        {
            if (nowPage < pageNum)
            {
                Pages[nowPage].SetActive(true);
                CurrentPage = Pages[nowPage];
            }
        }

        public virtual void PageUP()
        {
            nowPage++;
            nowPage = nowPage % pageNum;
            ChangePage(nowPage);
        }

        public virtual void PageDown()
        {
            // Adding pageNum - 1 steps back one without a negative remainder: with 3 pages, 0
            // becomes 2 % 3 = 2, and 1 becomes 3 % 3 = 0.
            nowPage += pageNum - 1;
            nowPage = nowPage % pageNum;
            ChangePage(nowPage);
        }

        public void ChangePage(int page)
        {
            if (CurrentPage != null)
            {
                CurrentPage.SetActive(false);
            }
            CurrentPage = Pages[page];
            CurrentPage.SetActive(true);
        }
    }
}
