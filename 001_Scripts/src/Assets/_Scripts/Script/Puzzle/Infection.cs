/*
 * Mixes colors between touching pieces. OnInfectionStart arms the child trigger, which sends
 * OnInfection with the neighboring puzzle, and this piece ORs that neighbor's color bits into its
 * own.
 */
using UnityEngine;
using System;

namespace draranor {
    public class Infection : MonoBehaviour
    {
        #region Field
        InfectionTrigger infectionTrigger;
        Puzzle puzzle;
        #endregion

        #region MonoBehaviour
        void Start()
        {
            infectionTrigger = GetComponentInChildren<InfectionTrigger>();
            puzzle = GetComponent<Puzzle>();
        }

        #endregion

        #region Delegate
        void OnInfectionStart() {
            infectionTrigger.collider2D.enabled = true;
        }

        void OnInfection(Puzzle puzzle) {

            if (puzzle.PuzzleColor == this.puzzle.PuzzleColor) return;
            if (!MonoSingleton<PuzzleManager>.instance.IsActive) return;

            // If the OR equals this piece's color, the neighbor adds nothing new. For example,
            // with light bits, yellow 3 | red 1 = 3, so nothing changes.
            int color = (this.puzzle.PuzzleColor | puzzle.PuzzleColor);
            if (this.puzzle.PuzzleColor == color) return;

            if (this.puzzle.ColorInfection(color, (puzzle.transform.position - this.puzzle.transform.position).normalized)) {
                puzzle.Invisible();
            }

            if (this.puzzle.PuzzleColor == MonoSingleton<PuzzleManager>.instance.ColorBit.WHITE) {
                this.puzzle.InfectionReset();
            }
        }
        #endregion
    }
}
