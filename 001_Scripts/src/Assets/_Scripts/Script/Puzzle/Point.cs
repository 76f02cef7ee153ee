/*
 * A serializable, mutable pair of integers marking a position on the board.
 */
using System;

namespace draranor {
    /// <summary>
    /// 盤面上の位置 (x: 列)
    /// </summary>
    [Serializable]
    public class Point {
        public int x;
        public int y;

        public Point(int x, int y) {
            this.x = x;
            this.y = y;
        }
    }
}
