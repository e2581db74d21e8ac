/*
 * Value type for a column and row position, compared by both coordinates through Equals and the ==
 * and != operators.
 */
using System;

namespace MisaRia.Games.Library
{
    public struct BlockVector2
    {
        public int Col;
        public int Row;

        public BlockVector2(int col, int row)
        {
            Col = col;
            Row = row;
        }

        public static bool operator ==(BlockVector2 a, BlockVector2 b)
        {
            return a.Equals(b);
        }

        public static bool operator !=(BlockVector2 a, BlockVector2 b)
        {
            return !a.Equals(b);
        }

        public override bool Equals(object obj)
        {
            bool result = false;
            if (obj is BlockVector2)
            {
                BlockVector2 vector = (BlockVector2) obj;
                result = vector.Col == Col && vector.Row == Row;
            }
            return result;
        }

        public override int GetHashCode()
        {
            // Equal positions give equal hashes. Distinct ones can share a hash: (2,3) and (3,2)
            // both give 6, and any position with a 0 coordinate gives 0.
            return Col*Row;
        }
    }
}
