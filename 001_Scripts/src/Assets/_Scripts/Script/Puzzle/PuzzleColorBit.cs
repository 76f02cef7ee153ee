/*
 * Holds the bit masks for each puzzle color, which SetupType fills for one of two mixing schemes,
 * so mixed colors are ORs of three primary bits.
 */
using UnityEngine;
using System;

namespace draranor {
    [Serializable]
    public struct PuzzleColorBit {
        public int RED;
        public int GREEN;
        public int BLUE;
        public int YELLOW;
        public int MAGENTA;
        public int CYAN;
        public int ORANGE;
        public int WHITE;

        public void SetupType(ColorType type) {

            // Light uses red, green and blue as primaries; otherwise they are red, blue and
            // yellow, so green becomes 2|4 = 6.
            if (type == ColorType.LIGHT) {
                RED     = 0x01;
                GREEN   = 0x02;
                BLUE    = 0x04;
                YELLOW  = RED | GREEN;
                MAGENTA = RED | BLUE;
                CYAN    = GREEN | BLUE;
                WHITE   = RED | GREEN | BLUE;
                // Orange is negative here, and no OR of the positive primaries can equal it.
                ORANGE  = -99999;
            }
            else {
                RED     = 0x01;
                BLUE    = 0x02;
                YELLOW  = 0x04;
                GREEN   = BLUE | YELLOW;
                MAGENTA = RED | BLUE;
                ORANGE  = RED | YELLOW;
                WHITE   = RED | YELLOW | BLUE;
                CYAN    = -99999;
            }
        }
    }
}
