/*
 * Wraps the global PauseScript pause state with a lock flag and its own isPause copy. When the
 * application goes to the background while unlocked and idle, it taps the pause button as if the
 * player had pressed it.
 */
using UnityEngine;

namespace draranor {
    public class PauseManager : MonoSingleton<PauseManager>
    {
        #region Field
        public Btn_Pause PauseButton;
        public GUI_Window_Game window;

        private bool isPause;
        private SoundEnvInterface mSEI;

        /// <summary>
        /// Starts locked, so Pause and the background auto-pause do nothing until UnLock is called.
        /// </summary>
        bool isLock = true;
        #endregion

        #region MonoBehaviour
        void Awake () {
            mSEI = FindObjectOfType<SoundEnvInterface>();
        }
        #endregion

        #region Public
        public bool GetPause() {
            return isPause;
        }

        public bool Pause() {
            // Returns false without pausing while locked, so callers can tell whether the pause
            // took effect.
            if (isLock) return false;

            PauseScript.PauseAll();
            isPause = true;

            return true;
        }

        public void Resume() {
            PauseScript.ResumeAll();
            isPause = false;
        }

        public void Toggle()
        {
            // Reads PauseScript's own state rather than isPause; while locked and unpaused, the
            // Pause call here does nothing.
            if(PauseScript.IsPause())
            {
                Resume();
            }
            else
            {
                Pause();
            }
        }

        public void Reset() {
            PauseScript.Reset();
            isPause = false;
        }

        public void Lock() {
            isLock = true;
        }

        public void UnLock() {
            isLock = false;
        }
        #endregion

        #region Delegate function
        public void OuterApplicationPause(bool pause) {
            OnApplicationPause(pause);
        }
        void OnApplicationPause(bool pauseStatus) {
            
            // The sound interface hears every pause and resume, before any of the checks below.
            if (mSEI){
                mSEI.OnApplicationPauseAdd(pauseStatus);
            }
            if (pauseStatus) {
                // Auto-pause is skipped if already paused, locked, without a button, while the UI
                // is starting, or with the button disabled.
                if (isPause)  return;
                if (isLock )  return;
                if (PauseButton == null )  return;
                if (MonoSingleton<GameManager>.instance.UIController.StartingNow) return;
                if (PauseButton.enabled == false) return;

                window.SetMoveZero();
                // Pauses through the button's tap rather than Pause, so the tap's own handling
                // runs too.
                PauseButton.OnTap();
            }
            else {
            }
        }
        #endregion
    }
}
