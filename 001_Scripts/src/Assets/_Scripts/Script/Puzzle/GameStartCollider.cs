/*
 * Counterpart trigger that sends OnGameStart to each object entering it.
 */
using UnityEngine;

namespace draranor {
    public class GameStartCollider : MonoBehaviour
    {
        void OnTriggerEnter2D(Collider2D col) {
            col.gameObject.SendMessage("OnGameStart");
        }
    }
}
