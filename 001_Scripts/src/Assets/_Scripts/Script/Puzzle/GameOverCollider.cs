/*
 * Sends OnGameOver to each object entering this 2D trigger, for its scripts to handle.
 */
using UnityEngine;

namespace draranor {
    public class GameOverCollider : MonoBehaviour
    {
        #region Field
        #endregion

        #region MonoBehaviour
        void OnTriggerEnter2D(Collider2D col) {
            col.gameObject.SendMessage("OnGameOver");
        }
        #endregion
    }
}
