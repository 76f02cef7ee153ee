/*
 * Child trigger of a Puzzle that, while its collider is enabled, tells each other object it
 * touches to run OnInfection with the parent puzzle. It switches itself off after half a second.
 */
using UnityEngine;

namespace draranor {
    public class InfectionTrigger : MonoBehaviour
    {
        #region Field 
        Puzzle puzzle;
        float time;
        #endregion
        // Use this for initialization
        #region MonoBehaviour
        void Awake () {
            puzzle = gameObject.transform.parent.GetComponent<Puzzle>();
        }
        
        // Update is called once per frame
        void Update ()
        {
            if (collider2D.enabled) {
                time += Time.deltaTime;

                // Time accumulates only while enabled and resets at shutoff, so each arming lasts
                // about 0.5 seconds.
                if (time >= 0.5f) {
                    collider2D.enabled = false;
                    time = 0;
                }
            }
        }

        void OnTriggerEnter2D(Collider2D col) {
            if (puzzle == null) {
                Debug.LogError("InfectionTrigger puzzle is null",this);
                return;
            }
            if (puzzle.gameObject.Equals(col.gameObject))
                return;
            col.gameObject.SendMessage("OnInfection", puzzle);
        }
        #endregion
    }
}
