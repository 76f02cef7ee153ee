/*
 * Lets a group of scene objects be frozen and unfrozen together. Each PauseScript registers itself
 * in a shared static list when it starts and removes itself when destroyed. PauseAll and ResumeAll
 * walk that list, and a shared static flag records whether the group is currently paused. Pause
 * saves each child component's enabled or playing state before switching it off, and Resume puts
 * those saved states back.
 */
using UnityEngine;
using System.Collections.Generic;

namespace draranor {
    public class PauseScript : MonoBehaviour
    {
        #region Field
        /// <summary>
        /// Components captured by Pause. These arrays stay null until the first Pause, and Resume
        /// sets them back to null.
        /// </summary>
        private Behaviour[] m_ComponentBeh;
        private Collider[] m_ComponentCol;
        private ParticleSystem[] m_ComponentPat;
        /// <summary>
        /// Saved states, index-aligned with the component arrays. The particle array holds
        /// isPlaying values, not enabled flags.
        /// </summary>
        private bool[] m_EnableBeh;
        private bool[] m_EnableCol;
        private bool[] m_EnablePat;
        #endregion

        #region Static
        /// <summary>
        /// Registry shared by all instances. Objects whose Start has not run yet are not in it, so
        /// PauseAll does not reach them.
        /// </summary>
        static List<PauseScript> m_ObjList = new List<PauseScript>(80);
        static bool m_IsPause = false;
        #endregion

        #region MonoBehaviour
        void Start () {
            m_ObjList.Add(this);
        }

        void OnDestroy() {
            m_ObjList.Remove(this);
        }
        #endregion

        #region Static Add function
        /// <summary>
        /// Pauses every object before setting the flag, because Pause returns early once m_IsPause
        /// is true. A second PauseAll without a ResumeAll in between therefore does nothing.
        /// </summary>
        static public void PauseAll() {
            foreach(PauseScript obj in m_ObjList) {
                obj.Pause();
            }

            m_IsPause = true;
        }

        static public void ResumeAll() {
            foreach (PauseScript obj in m_ObjList) {
                obj.Resume();
            }

            m_IsPause = false;
        }

        static public bool IsPause() {
            return m_IsPause;
        }

        /// <summary>
        /// Empties the registry and clears the flag without resuming anything, so objects that are
        /// still paused stay paused.
        /// </summary>
        static public void Reset() {
            m_ObjList.Clear();
            m_IsPause = false;
        }
        #endregion

        #region Public function
        public void Pause() {
            if (m_IsPause)  return;

            //全ての関連オブジェクトのActiveを消す
            m_ComponentBeh = GetComponentsInChildren<Behaviour>();
            m_ComponentCol = GetComponentsInChildren<Collider>();
            m_ComponentPat = GetComponentsInChildren<ParticleSystem>();

            m_EnableBeh = new bool[m_ComponentBeh.Length];
            for (int count = 0; count < m_ComponentBeh.Length; ++count) {
                m_EnableBeh[count] = m_ComponentBeh[count].enabled;
                m_ComponentBeh[count].enabled = false;
            }
            m_EnableCol = new bool[m_ComponentCol.Length];
            for (int count = 0; count < m_ComponentCol.Length; ++count) {
                m_EnableCol[count] = m_ComponentCol[count].enabled;
                m_ComponentCol[count].enabled = false;
            }
            m_EnablePat = new bool[m_ComponentPat.Length];
            for (int count = 0; count < m_ComponentPat.Length; ++count) {
                m_EnablePat[count] = m_ComponentPat[count].isPlaying;
                m_ComponentPat[count].Pause();
            }
        }

        /// <summary>
        /// The null check makes Resume a no-op for objects that were never paused. This also makes
        /// a second Resume harmless.
        /// </summary>
        public void Resume() {
            if (m_ComponentBeh == null) return;

            for (int count = 0; count < m_ComponentBeh.Length; ++count) {
                m_ComponentBeh[count].enabled = m_EnableBeh[count];
            }
            for (int count = 0; count < m_ComponentCol.Length; ++count) {
                m_ComponentCol[count].enabled = m_EnableCol[count];
            }
            for (int count = 0; count < m_ComponentPat.Length; ++count) {
                // Only particle systems that were playing at pause time are restarted. Systems
                // that were stopped stay stopped.
                if(m_EnablePat[count])
                    m_ComponentPat[count].Play();
            }
            m_ComponentBeh = null;
            m_ComponentCol = null;
            m_ComponentPat = null;
            m_EnableBeh = null;
            m_EnableCol = null;
            m_EnablePat = null;
        }
        #endregion
    }
}
