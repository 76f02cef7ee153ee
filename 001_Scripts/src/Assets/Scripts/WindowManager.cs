/*
 * Keeps a stack of GUI windows: launching a window sends the active one to the back and pushes it.
 * Each WindowCloseComplete call pops the top stacked window and can make it current again.
 * OpenWindowNum counts launches minus completed closes, and IsWindowOpen turns false only when
 * that count reaches zero with nothing stacked. Every window object needs a GUI_Window component,
 * since each path calls into it.
 */
namespace draranor
{ 
    using UnityEngine;
    using System.Collections;
    using System.Collections.Generic;

    public class WindowManager : MonoSingleton<WindowManager>
    {
        #region Variables

        public GameObject Pause;
        public GameObject Option;
        public GameObject Ranking;
        public GameObject Result;
        public GameObject Title;
        public GameObject Game;
        public GameObject Help;
        public GameObject RetryDialog;
        public GameObject TitleDialog;

        /// <summary>
        /// Opened at Start; when it is RESULT, every later RESULT launch also takes the debug path
        /// using SetRank.
        /// </summary>
        public eSCENES Init;

        public RESULTRANK SetRank;

        GameObject currentWindow;

        /// <summary>
        /// Holds windows that were active when another window was launched, with the most recent on
        /// top.
        /// </summary>
        Stack<GameObject> backWindowStack = new Stack<GameObject>();


        public bool IsWindowOpen;
        
        [HideInInspector]
        public int OpenWindowNum;


        #endregion

        #region Functions

        void Start()
        {
            LaunchWindow(Init);
        }

        public void LaunchWindow(eSCENES target)
        {
            IsWindowOpen = true;
            // An inactive current window is not pushed, so closing the new window will not return
            // to it.
            if (currentWindow != null && currentWindow.activeSelf)
            {
                currentWindow.GetComponent<GUI_Window>().BackWindow();
                backWindowStack.Push(currentWindow);
            }

            switch (target)
            {
                case eSCENES.PAUSE:
                    currentWindow = Pause;
                    currentWindow.SetActive(true);
                    break;
                case eSCENES.RESULT:
                    currentWindow = Result;
                    currentWindow.SetActive(true);
                    if (Init == eSCENES.RESULT)
                    {
                        currentWindow.GetComponentInChildren<ResultController>().InitResult(true, SetRank);
                    }
                    else
                    {
                        currentWindow.GetComponentInChildren<ResultController>().InitResult();
                    }
                    
                   
                    break;
                case eSCENES.OPTION:
                    currentWindow = Option;
                    currentWindow.SetActive(true);
                    break;
                case eSCENES.RANKING:
                    currentWindow = Ranking;
                    currentWindow.SetActive(true);
                    currentWindow.GetComponentInChildren<RankingManager>().Init();
                    break;
                case eSCENES.TITLE:
                    currentWindow = Title;
                    currentWindow.SetActive(true);
                    break;
                case eSCENES.GAME:
                    currentWindow = Game;
                    currentWindow.SetActive(true);
                    break;
                case eSCENES.HELP:
                    currentWindow = Help;
                    currentWindow.SetActive(true);
                    break;
                case eSCENES.RETRYDIALOG:
                    currentWindow = RetryDialog;
                    currentWindow.SetActive(true);
                    break;
                case eSCENES.TITLEDIALOG:
                    currentWindow = TitleDialog;
                    currentWindow.SetActive(true);
                    break;
                // For an unlisted value, currentWindow keeps its previous window, and the count
                // and DispWindow below then apply to that window.
                default:
                    Debug.Log("Not Exist Scene!!!");
                    break;

            }
            // Each launch adds one, and WindowCloseComplete subtracts one; only a return to zero
            // there clears IsWindowOpen.
            OpenWindowNum++;

            currentWindow.GetComponent<GUI_Window>().DispWindow();
        }

        public void CloseWindow()
        {
            // The stack and OpenWindowNum are left unchanged here.
            currentWindow.GetComponent<GUI_Window>().CloseWindow();
        }

        public void CloseWindowAll()
        {
            currentWindow.GetComponent<GUI_Window>().CloseWindow();
            GameObject nextWindow = null;
            // Empties the whole stack: each popped window that is still active is made current on
            // its GUI_Window and then closed, and inactive ones are dropped. With an empty stack
            // the body does nothing and the loop ends at once.
            do
            {
                if (backWindowStack.Count != 0)
                {
                    nextWindow = backWindowStack.Pop();
                    if (nextWindow.activeSelf)
                    {
                        nextWindow.GetComponent<GUI_Window>().CurrentWindow();
                        nextWindow.GetComponent<GUI_Window>().CloseWindow();
                    }
                }
            } while (backWindowStack.Count != 0);
           
        }

        public void WindowCloseComplete()
        {
            OpenWindowNum--;
            // Example: Title is launched (count 1), then Option (Title pushed, count 2). Option's
            // close-complete gives count 1 and pops Title, which becomes current if it is active
            // and IsActivate. Title's close-complete then gives count 0 with an empty stack, so
            // IsWindowOpen turns false.
            if (backWindowStack.Count != 0)
            {
                GameObject nextWindow = backWindowStack.Pop();
                if (nextWindow.activeSelf)
                {
                    nextWindow.GetComponent<GUI_Window>().CurrentWindow();
                    // The popped window leaves the stack either way; if IsActivate is false,
                    // currentWindow keeps pointing at the window that just closed.
                    if (nextWindow.GetComponent<GUI_Window>().IsActivate)
                    {
                        currentWindow = nextWindow;
                        nextWindow = null;
                    }
                }

            }else if (OpenWindowNum == 0)
            {
                IsWindowOpen = false;
                currentWindow = null;
            }
        }

        #endregion

    }
}
