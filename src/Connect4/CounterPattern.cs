/*
 * Describes board shapes as lists of integer (x, y) cell offsets around an anchor at (0,0), and
 * every named pattern here lists (0,0) among its player cells. A pattern pairs cells that must
 * hold one player's counters with cells that must be empty, plus a third offset list that only
 * pattern6 and pattern19 fill. The line factories, the DoubleEnd getters and the numbered getters
 * all build a fresh instance on every call. Two static arrays collect chosen patterns into tables
 * built once, when the type is initialised. Reversed returns a fresh pattern built from copies of
 * the three arrays.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Connect4 
{
    /// <summary>
    /// Holds only data and builders; no member here reads a board.
    /// </summary>
    public class CounterPattern
    {
        /// <summary>
        /// Left at 0 by every builder here, Reversed included.
        /// </summary>
        public int playerNumber;

        /// <summary>
        /// Defaults to (0,0), and no builder here changes it.
        /// </summary>
        public Vector2Int patternStartSpace = Vector2Int.zero;
        /// <summary>
        /// Cells that must hold the player's counters, as (x, y) offsets. The field is null until a
        /// builder sets it, and every builder here does. Reversed needs it set, because
        /// Array.ConvertAll throws on a null array.
        /// </summary>
        public Vector2Int[] matchPlayerSpaces;
        /// <summary>
        /// Offsets that must be empty. Like matchPlayerSpaces it has no initial array, so a pattern
        /// made with a bare new CounterPattern() leaves it null.
        /// </summary>
        public Vector2Int[] mustBeEmptySpaces;
        /// <summary>
        /// The only offset list given an initial empty array. Patterns that never set it, such as
        /// the line factories and several numbered ones, still hand Reversed a non-null array.
        /// </summary>
        public Vector2Int[] mustBeEmptySpaceOverSpaces = new Vector2Int[0];


        /// <summary>
        /// Builds a mirror image across the anchor's column. Each array is copied, cell by cell, into
        /// a new one so the source pattern's arrays and cells are not shared. playerNumber and
        /// patternStartSpace are left at their defaults on the result.
        /// </summary>
        public CounterPattern Reversed { 
            get {
                CounterPattern pattern = new CounterPattern();
                pattern.matchPlayerSpaces = System.Array.ConvertAll(matchPlayerSpaces, s => new Vector2Int(s.x, s.y));
                foreach(var space in pattern.matchPlayerSpaces)
                {
                    space.x = -space.x;
                }

                pattern.mustBeEmptySpaces = System.Array.ConvertAll(mustBeEmptySpaces, s => new Vector2Int(s.x, s.y));
                foreach(var space in pattern.mustBeEmptySpaces)
                {
                    space.x = -space.x;
                }

                pattern.mustBeEmptySpaceOverSpaces = System.Array.ConvertAll(mustBeEmptySpaceOverSpaces, s => new Vector2Int(s.x, s.y));
                foreach(var space in pattern.mustBeEmptySpaceOverSpaces)
                {
                    space.x = -space.x;
                }

                return pattern;
            }
        }

        /// <summary>
        /// Lays count cells along x from the anchor: count 4 gives (0,0),(1,0),(2,0),(3,0). Count 0
        /// yields an empty array, and a negative count throws OverflowException at the array
        /// allocation. The empty-cell list is set to an empty array so that no list on the result
        /// is null.
        /// </summary>
        public static CounterPattern Horizontal(int count)
        {
            CounterPattern output = new CounterPattern();
            output.matchPlayerSpaces = new Vector2Int[count];
            for(int i = 0; i < count; i++)
            {
                output.matchPlayerSpaces[i] = new Vector2Int(i, 0);
            }
            output.mustBeEmptySpaces = new Vector2Int[0];

            return output;
        }

        /// <summary>
        /// Same as Horizontal but stepping y: count 3 gives (0,0),(0,1),(0,2).
        /// </summary>
        public static CounterPattern Vertical(int count)
        {
            CounterPattern output = new CounterPattern();
            output.matchPlayerSpaces = new Vector2Int[count];
            for(int i = 0; i < count; i++)
            {
                output.matchPlayerSpaces[i] = new Vector2Int(0, i);
            }
            output.mustBeEmptySpaces = new Vector2Int[0];

            return output;
        }

        /// <summary>
        /// Builds a rising diagonal, meaning x and y grow together: count 3 gives
        /// (0,0),(1,1),(2,2).
        /// </summary>
        public static CounterPattern DiagonalUp(int count)
        {
            CounterPattern output = new CounterPattern();
            output.matchPlayerSpaces = new Vector2Int[count];
            for(int i = 0; i < count; i++)
            {
                output.matchPlayerSpaces[i] = new Vector2Int(i, i);
            }
            output.mustBeEmptySpaces = new Vector2Int[0];

            return output;
        }

        /// <summary>
        /// Builds a falling diagonal, meaning y drops as x grows: count 3 gives
        /// (0,0),(1,-1),(2,-2).
        /// </summary>
        public static CounterPattern DiagonalDown(int count)
        {
            CounterPattern output = new CounterPattern();
            output.matchPlayerSpaces = new Vector2Int[count];
            for(int i = 0; i < count; i++)
            {
                output.matchPlayerSpaces[i] = new Vector2Int(i, -i);
            }
            output.mustBeEmptySpaces = new Vector2Int[0];

            return output;
        }

        /// <summary>
        /// Three cells (0,0),(1,0),(2,0), with both cells just past the ends, (-1,0) and (3,0),
        /// required empty. The factory's empty array is replaced rather than changed, and each read
        /// builds a new pattern, so nothing is shared between reads.
        /// </summary>
        public static CounterPattern DoubleEndHorizontal
        {
            get
            {
                CounterPattern output = Horizontal(3);
                output.mustBeEmptySpaces = new Vector2Int[]{
                    new Vector2Int(-1, 0),
                    new Vector2Int(3, 0)
                };
                return output;
            }
        }

        /// <summary>
        /// Rising diagonal (0,0),(1,1),(2,2), with (-1,-1) and (3,3) required empty; each lies one
        /// step beyond an end along the same diagonal.
        /// </summary>
        public static CounterPattern DoubleEndDiagonalUp
        {
            get
            {
                CounterPattern output = DiagonalUp(3);
                output.mustBeEmptySpaces = new Vector2Int[]{
                    new Vector2Int(-1, -1),
                    new Vector2Int(3, 3)
                };
                return output;
            }
        }

        /// <summary>
        /// Falling diagonal (0,0),(1,-1),(2,-2), with (-1,1) and (3,-3) beyond its ends required
        /// empty.
        /// </summary>
        public static CounterPattern DoubleEndDiagonalDown
        {
            get
            {
                CounterPattern output = DiagonalDown(3);
                output.mustBeEmptySpaces = new Vector2Int[]{
                    new Vector2Int(-1, 1),
                    new Vector2Int(3, -3)
                };
                return output;
            }
        }

        /// <summary>
        /// A column (0,0),(0,1),(0,2) whose last cell also starts the row (0,2),(1,2),(2,2). (3,2)
        /// is the one cell that would make that row four long, and it must be empty.
        /// </summary>
        public static CounterPattern pattern1
        {
            get
            {
                return new CounterPattern()
                {
                    matchPlayerSpaces = new Vector2Int[]{
                        new Vector2Int(0, 0),
                        new Vector2Int(0, 1),
                        new Vector2Int(0, 2),
                        new Vector2Int(1, 2),
                        new Vector2Int(2, 2)
                    },
                    mustBeEmptySpaces = new Vector2Int[]{
                        new Vector2Int(3, 2)
                    }
                };
            }
        }

        /// <summary>
        /// Row y=0 holds (-3,0),(-2,0),(0,0) and requires the gap (-1,0) empty, so the span (-3,0)
        /// to (0,0) lacks only that cell. Row y=1 holds the three cells (-4,1) to (-2,1), and
        /// (0,1), one step in +y from the anchor, must also be empty.
        /// </summary>
        public static CounterPattern pattern3
        {
            get {
                return new CounterPattern(){
                    matchPlayerSpaces = new Vector2Int[]{ 
                        new Vector2Int(0, 0),
                        new Vector2Int(-2, 0),
                        new Vector2Int(-3, 0),
                        new Vector2Int(-2, 1),
                        new Vector2Int(-3, 1),
                        new Vector2Int(-4, 1)
                    },
                    mustBeEmptySpaces = new Vector2Int[]{ 
                        new Vector2Int(-1, 0),
                        new Vector2Int(0, 1)
                    }
                };
            }
        }

        /// <summary>
        /// A column of three runs from (0,-2) to the anchor, with (0,1) required empty; that cell
        /// would make the column four long. Separately, (1,1),(2,0),(3,-1) form a falling diagonal
        /// of three.
        /// </summary>
        public static CounterPattern pattern4
        {
            get {
                return new CounterPattern(){
                    matchPlayerSpaces = new Vector2Int[]{ 
                        new Vector2Int(0, 0),
                        new Vector2Int(0, -1),
                        new Vector2Int(0, -2),
                        new Vector2Int(1, 1),
                        new Vector2Int(2, 0),
                        new Vector2Int(3, -1)
                    },
                    mustBeEmptySpaces = new Vector2Int[]{ 
                        new Vector2Int(0, 1)
                    }
                };
            }
        }

        /// <summary>
        /// Two lines are each one cell short of four. (0,1) is the only cell missing from the
        /// falling diagonal (-1,2),(0,1),(1,0),(2,-1), and (2,0) is the only one missing from the
        /// row (-1,0) to (2,0). Both must be empty.
        /// </summary>
        public static CounterPattern pattern5
        {
            get {
                return new CounterPattern(){
                    matchPlayerSpaces = new Vector2Int[]{ 
                        new Vector2Int(0, 0),
                        new Vector2Int(-1, 0),
                        new Vector2Int(1, 0),
                        new Vector2Int(-1, 2),
                        new Vector2Int(2, -1)
                    },
                    mustBeEmptySpaces = new Vector2Int[]{ 
                        new Vector2Int(0, 1),
                        new Vector2Int(2, 0)
                    }
                };
            }
        }

        /// <summary>
        /// (-2,0) is the gap in the row (-3,0) to (0,0). (-2,1), one step in +y from it, is the gap
        /// in the falling diagonal (-3,2),(-2,1),(-1,0),(0,-1). The first is listed as
        /// must-be-empty, the second in the third offset list.
        /// </summary>
        public static CounterPattern pattern6
        {
            get {
                return new CounterPattern(){
                    matchPlayerSpaces = new Vector2Int[]{ 
                        new Vector2Int(0, 0),
                        new Vector2Int(-1, 0),
                        new Vector2Int(-3, 0),
                        new Vector2Int(0, -1),
                        new Vector2Int(-3, 2)
                    },
                    mustBeEmptySpaces = new Vector2Int[]{ 
                        new Vector2Int(-2, 0)
                    },
                    mustBeEmptySpaceOverSpaces = new Vector2Int[]{ 
                        new Vector2Int(-2, 1)
                    }
                };
            }
        }

        /// <summary>
        /// Two cells each complete a line of four, and both must be empty. (0,1) ends the column
        /// (0,-2) to (0,1), and (-3,-3) extends the rising diagonal (-2,-2),(-1,-1),(0,0) at its
        /// low end.
        /// </summary>
        public static CounterPattern pattern7
        {
            get {
                return new CounterPattern(){
                    matchPlayerSpaces = new Vector2Int[]{ 
                        new Vector2Int(0, 0),
                        new Vector2Int(0, -1),
                        new Vector2Int(0, -2),
                        new Vector2Int(-1, -1),
                        new Vector2Int(-2, -2)
                    },
                    mustBeEmptySpaces = new Vector2Int[]{ 
                        new Vector2Int(-3, -3),
                        new Vector2Int(0, 1)
                    }
                };
            }
        }

        /// <summary>
        /// (2,0) completes the row (-1,0) to (2,0), and (0,1) fills the gap in the row
        /// (-2,1),(-1,1),(0,1),(1,1). Both must be empty.
        /// </summary>
        public static CounterPattern pattern11
        {
            get {
                return new CounterPattern(){
                    matchPlayerSpaces = new Vector2Int[]{ 
                        new Vector2Int(0, 0),
                        new Vector2Int(-1, 0),
                        new Vector2Int(1, 0),
                        new Vector2Int(-1, 1),
                        new Vector2Int(-2, 1),
                        new Vector2Int(1, 1)
                    },
                    mustBeEmptySpaces = new Vector2Int[]{ 
                        new Vector2Int(0, 1),
                        new Vector2Int(2, 0)
                    }
                };
            }
        }

        /// <summary>
        /// The same cells as pattern11 with every x negated. The lower row now completes at (-2,0),
        /// and (0,1) fills the gap in the row (-1,1) to (2,1).
        /// </summary>
        public static CounterPattern pattern12
        {
            get {
                return new CounterPattern(){
                    matchPlayerSpaces = new Vector2Int[]{ 
                        new Vector2Int(0, 0),
                        new Vector2Int(-1, 0),
                        new Vector2Int(1, 0),
                        new Vector2Int(-1, 1),
                        new Vector2Int(1, 1),
                        new Vector2Int(2, 1)
                    },
                    mustBeEmptySpaces = new Vector2Int[]{
                        new Vector2Int(0, 1),
                        new Vector2Int(-2, 0)
                    }
                };
            }
        }

        /// <summary>
        /// (0,1) ends the column (0,-2) to (0,1), and (1,-1) fills the gap in the falling diagonal
        /// (-1,1),(0,0),(1,-1),(2,-2). Both must be empty.
        /// </summary>
        public static CounterPattern pattern13
        {
            get {
                return new CounterPattern(){
                    matchPlayerSpaces = new Vector2Int[]{ 
                        new Vector2Int(0, 0),
                        new Vector2Int(0, -1),
                        new Vector2Int(0, -2),
                        new Vector2Int(-1, 1),
                        new Vector2Int(2, -2)
                    },
                    mustBeEmptySpaces = new Vector2Int[]{
                        new Vector2Int(0, 1),
                        new Vector2Int(1, -1)
                    }
                };
            }
        }

        /// <summary>
        /// pattern13 with x negated. The column is unchanged, and the diagonal becomes the rising
        /// one (-2,-2),(-1,-1),(0,0),(1,1), with its gap at (-1,-1).
        /// </summary>
        public static CounterPattern pattern14
        {
            get {
                return new CounterPattern(){
                    matchPlayerSpaces = new Vector2Int[]{ 
                        new Vector2Int(0, 0),
                        new Vector2Int(0, -1),
                        new Vector2Int(0, -2),
                        new Vector2Int(1, 1),
                        new Vector2Int(-2, -2)
                    },
                    mustBeEmptySpaces = new Vector2Int[]{
                        new Vector2Int(0, 1),
                        new Vector2Int(-1, -1)
                    }
                };
            }
        }
        /// <summary>
        /// 15a to 15c share the column (0,-2) to (0,0) and the falling diagonal
        /// (-2,2),(-1,1),(0,0),(1,-1). Each holds three of the diagonal's cells and requires a
        /// different non-anchor cell empty, here (1,-1). (0,1) appears in none of the 15 lists.
        /// </summary>
        public static CounterPattern pattern15a
        {
            get {
                return new CounterPattern(){
                    matchPlayerSpaces = new Vector2Int[]{ 
                        new Vector2Int(-2, 2),
                        new Vector2Int(-1, 1),
                        new Vector2Int(0, -2),
                        new Vector2Int(0, -1),
                        new Vector2Int(0, 0),
                    },
                    mustBeEmptySpaces = new Vector2Int[]{ 
                        new Vector2Int(1, -1)
                    },
                    mustBeEmptySpaceOverSpaces = new Vector2Int[]{ }
                };
            }
        }
        /// <summary>
        /// Diagonal gap at (-1,1), the cell next to the anchor on the falling diagonal.
        /// </summary>
        public static CounterPattern pattern15b
        {
            get {
                return new CounterPattern(){
                    matchPlayerSpaces = new Vector2Int[]{ 
                        new Vector2Int(-2, 2),
                        new Vector2Int(0, -2),
                        new Vector2Int(0, -1),
                        new Vector2Int(0, 0),
                        new Vector2Int(1, -1),
                    },
                    mustBeEmptySpaces = new Vector2Int[]{ 
                        new Vector2Int(-1, 1)
                    },
                    mustBeEmptySpaceOverSpaces = new Vector2Int[]{ }
                };
            }
        }
        /// <summary>
        /// Diagonal gap at (-2,2), the far end of the falling diagonal.
        /// </summary>
        public static CounterPattern pattern15c
        {
            get {
                return new CounterPattern(){
                    matchPlayerSpaces = new Vector2Int[]{ 
                        new Vector2Int(-1, 1),
                        new Vector2Int(0, -2),
                        new Vector2Int(0, -1),
                        new Vector2Int(0, 0),
                        new Vector2Int(1, -1),
                    },
                    mustBeEmptySpaces = new Vector2Int[]{ 
                        new Vector2Int(-2, 2)
                    },
                    mustBeEmptySpaceOverSpaces = new Vector2Int[]{ }
                };
            }
        }
        /// <summary>
        /// 15d to 15f are the x-negated forms of 15a to 15c. They keep the same column with the
        /// rising diagonal (-1,-1),(0,0),(1,1),(2,2), and here the gap is (-1,-1), the mirror of
        /// 15a.
        /// </summary>
        public static CounterPattern pattern15d
        {
            get {
                return new CounterPattern(){
                    matchPlayerSpaces = new Vector2Int[]{ 
                        new Vector2Int(0, -2),
                        new Vector2Int(0, -1),
                        new Vector2Int(0, 0),
                        new Vector2Int(1, 1),
                        new Vector2Int(2, 2),
                    },
                    mustBeEmptySpaces = new Vector2Int[]{ 
                        new Vector2Int(-1, -1)
                    },
                    mustBeEmptySpaceOverSpaces = new Vector2Int[]{ }
                };
            }
        }
        /// <summary>
        /// Gap at (2,2); this is 15c with x negated.
        /// </summary>
        public static CounterPattern pattern15e
        {
            get {
                return new CounterPattern(){
                    matchPlayerSpaces = new Vector2Int[]{ 
                        new Vector2Int(-1, -1),
                        new Vector2Int(0, -2),
                        new Vector2Int(0, -1),
                        new Vector2Int(0, 0),
                        new Vector2Int(1, 1),
                    },
                    mustBeEmptySpaces = new Vector2Int[]{ 
                        new Vector2Int(2, 2)
                    },
                    mustBeEmptySpaceOverSpaces = new Vector2Int[]{ }
                };
            }
        }
        /// <summary>
        /// Gap at (1,1); this is 15b with x negated.
        /// </summary>
        public static CounterPattern pattern15f
        {
            get {
                return new CounterPattern(){
                    matchPlayerSpaces = new Vector2Int[]{ 
                        new Vector2Int(-1, -1),
                        new Vector2Int(0, -2),
                        new Vector2Int(0, -1),
                        new Vector2Int(0, 0),
                        new Vector2Int(2, 2),
                    },
                    mustBeEmptySpaces = new Vector2Int[]{ 
                        new Vector2Int(1, 1)
                    },
                    mustBeEmptySpaceOverSpaces = new Vector2Int[]{ }
                };
            }
        }
        /// <summary>
        /// Two diagonals pass through the adjacent row cells (-1,0) and (0,0). (0,1) completes the
        /// rising diagonal (-3,-2),(-2,-1),(-1,0),(0,1), and (-1,1) completes the falling diagonal
        /// (-1,1),(0,0),(1,-1),(2,-2). Both must be empty.
        /// </summary>
        public static CounterPattern pattern16a
        {
            get {
                return new CounterPattern(){
                    matchPlayerSpaces = new Vector2Int[]{ 
                        new Vector2Int(-3, -2),
                        new Vector2Int(-2, -1),
                        new Vector2Int(-1, 0),
                        new Vector2Int(0, 0),
                        new Vector2Int(1, -1),
                        new Vector2Int(2, -2),
                    },
                    mustBeEmptySpaces = new Vector2Int[]{ 
                        new Vector2Int(-1, 1),
                        new Vector2Int(0, 1)
                    },
                    mustBeEmptySpaceOverSpaces = new Vector2Int[]{ }
                };
            }
        }
        /// <summary>
        /// The cells of 16a shifted one step in +x, so the anchor sits on the other cell of the
        /// adjacent pair. 16a's (-1,0) becomes (0,0) here, and the empty cells move to (0,1) and
        /// (1,1).
        /// </summary>
        public static CounterPattern pattern16b
        {
            get {
                return new CounterPattern(){
                    matchPlayerSpaces = new Vector2Int[]{ 
                        new Vector2Int(-2, -2),
                        new Vector2Int(-1, -1),
                        new Vector2Int(0, 0),
                        new Vector2Int(1, 0),
                        new Vector2Int(2, -1),
                        new Vector2Int(3, -2),
                    },
                    mustBeEmptySpaces = new Vector2Int[]{ 
                        new Vector2Int(0, 1),
                        new Vector2Int(1, 1)
                    },
                    mustBeEmptySpaceOverSpaces = new Vector2Int[]{ }
                };
            }
        }
        /// <summary>
        /// (1,1) is the gap in the rising diagonal (0,0),(1,1),(2,2),(3,3). (2,1),(3,0),(4,-1) form
        /// a separate falling diagonal of three.
        /// </summary>
        public static CounterPattern pattern17a
        {
            get {
                return new CounterPattern(){
                    matchPlayerSpaces = new Vector2Int[]{ 
                        new Vector2Int(0, 0),
                        new Vector2Int(2, 1),
                        new Vector2Int(2, 2),
                        new Vector2Int(3, 0),
                        new Vector2Int(3, 3),
                        new Vector2Int(4, -1),
                    },
                    mustBeEmptySpaces = new Vector2Int[]{
                        new Vector2Int(1, 1)
                    },
                    mustBeEmptySpaceOverSpaces = new Vector2Int[]{ }
                };
            }
        }
        /// <summary>
        /// 17a with x negated. The gap is at (-1,1), in the falling diagonal from (-3,3) to (0,0).
        /// </summary>
        public static CounterPattern pattern17b
        {
            get {
                return new CounterPattern(){
                    matchPlayerSpaces = new Vector2Int[]{ 
                        new Vector2Int(-4, -1),
                        new Vector2Int(-3, 0),
                        new Vector2Int(-3, 3),
                        new Vector2Int(-2, 1),
                        new Vector2Int(-2, 2),
                        new Vector2Int(0, 0),

                    },
                    mustBeEmptySpaces = new Vector2Int[]{
                        new Vector2Int(-1, 1)
                    },
                    mustBeEmptySpaceOverSpaces = new Vector2Int[]{ }
                };
            }
        }
        /// <summary>
        /// (-3,3) is the open far end of the falling diagonal (-3,3),(-2,2),(-1,1),(0,0).
        /// (-3,1),(-2,1),(-1,1) add a row of three through its (-1,1) cell, and (-1,0) sits beside
        /// the anchor.
        /// </summary>
        public static CounterPattern pattern18a
        {
            get {
                return new CounterPattern(){
                    matchPlayerSpaces = new Vector2Int[]{ 
                        new Vector2Int(-3, 1),
                        new Vector2Int(-2, 1),
                        new Vector2Int(-2, 2),
                        new Vector2Int(-1, 0),
                        new Vector2Int(-1, 1),
                        new Vector2Int(0, 0),
                    },
                    mustBeEmptySpaces = new Vector2Int[]{ 
                        new Vector2Int(-3, 3)
                    },
                    mustBeEmptySpaceOverSpaces = new Vector2Int[]{ }
                };
            }
        }
        /// <summary>
        /// The cells of 18a shifted by (3,-3), with the roles at the diagonal's ends swapped. The
        /// shifted empty end (0,0) is now the anchor, and the shifted 18a anchor, (3,-3), must be
        /// empty.
        /// </summary>
        public static CounterPattern pattern18b
        {
            get {
                return new CounterPattern(){
                    matchPlayerSpaces = new Vector2Int[]{ 
                        new Vector2Int(0, -2),
                        new Vector2Int(0, 0),
                        new Vector2Int(1, -2),
                        new Vector2Int(1, -1),
                        new Vector2Int(2, -3),
                        new Vector2Int(2, -2),
                    },
                    mustBeEmptySpaces = new Vector2Int[]{ 
                        new Vector2Int(3, -3)
                    },
                    mustBeEmptySpaceOverSpaces = new Vector2Int[]{ }
                };
            }
        }
        /// <summary>
        /// 18a with (-3,0) in place of (-1,0). The diagonal and its empty end (-3,3) are the same.
        /// </summary>
        public static CounterPattern pattern18c
        {
            get {
                return new CounterPattern(){
                    matchPlayerSpaces = new Vector2Int[]{ 
                        new Vector2Int(-3, 0),
                        new Vector2Int(-3, 1),
                        new Vector2Int(-2, 1),
                        new Vector2Int(-2, 2),
                        new Vector2Int(-1, 1),
                        new Vector2Int(0, 0),
                    },
                    mustBeEmptySpaces = new Vector2Int[]{ 
                        new Vector2Int(-3, 3)
                    },
                    mustBeEmptySpaceOverSpaces = new Vector2Int[]{ }
                };
            }
        }
        /// <summary>
        /// Relates to 18c as 18b does to 18a: the cells are shifted by (3,-3), and the anchor and
        /// the diagonal's empty end are exchanged.
        /// </summary>
        public static CounterPattern pattern18d
        {
            get {
                return new CounterPattern(){
                    matchPlayerSpaces = new Vector2Int[]{ 
                        new Vector2Int(0, -3),
                        new Vector2Int(0, -2),
                        new Vector2Int(0, 0),
                        new Vector2Int(1, -2),
                        new Vector2Int(1, -1),
                        new Vector2Int(2, -2),
                    },
                    mustBeEmptySpaces = new Vector2Int[]{ 
                        new Vector2Int(3, -3)
                    },
                    mustBeEmptySpaceOverSpaces = new Vector2Int[]{ }
                };
            }
        }

        /// <summary>
        /// (3,3) completes the rising diagonal (0,0),(1,1),(2,2),(3,3), and (0,1) completes the
        /// falling diagonal (0,1),(1,0),(2,-1),(3,-2); both must be empty. (-1,-1), at the rising
        /// diagonal's other end, goes in the third list.
        /// </summary>
        public static CounterPattern pattern19
        {
            get {
                return new CounterPattern(){
                    matchPlayerSpaces = new Vector2Int[]{ 
                        new Vector2Int(0, 0),
                        new Vector2Int(1, 0),
                        new Vector2Int(1, 1),
                        new Vector2Int(2, -1),
                        new Vector2Int(2, 2),
                        new Vector2Int(3, -2),
                    },
                    mustBeEmptySpaces = new Vector2Int[]{ 
                        new Vector2Int(0, 1),
                        new Vector2Int(3, 3)
                    },
                    mustBeEmptySpaceOverSpaces = new Vector2Int[]{ 
                        new Vector2Int(-1, -1)
                    }
                };
            }
        }

        /// <summary>
        /// Both empty-cell lists are empty, so only the six player cells are given. The row
        /// (1,2),(2,2),(3,2) and the rising diagonal (1,2),(2,3),(3,4) share (1,2).
        /// </summary>
        public static CounterPattern pattern20
        {
            get {
                return new CounterPattern(){
                    matchPlayerSpaces = new Vector2Int[]{ 
                        new Vector2Int(0, 0),
                        new Vector2Int(1, 2),
                        new Vector2Int(2, 2),
                        new Vector2Int(2, 3),
                        new Vector2Int(3, 2),
                        new Vector2Int(3, 4),
                    },
                    mustBeEmptySpaces = new Vector2Int[]{ },
                    mustBeEmptySpaceOverSpaces = new Vector2Int[]{ }
                };
            }
        }
        /// <summary>
        /// No empty cells are required. The seven player cells are the anchor plus two diagonals of
        /// three starting at x=1: the rising (1,2),(2,3),(3,4) and the falling (1,1),(2,0),(3,-1).
        /// </summary>
        public static CounterPattern pattern21
        {
            get {
                return new CounterPattern(){
                    matchPlayerSpaces = new Vector2Int[]{ 
                        new Vector2Int(0, 0),
                        new Vector2Int(1, 1),
                        new Vector2Int(1, 2),
                        new Vector2Int(2, 0),
                        new Vector2Int(2, 3),
                        new Vector2Int(3, -1),
                        new Vector2Int(3, 4),
                    },
                    mustBeEmptySpaces = new Vector2Int[]{ },
                    mustBeEmptySpaceOverSpaces = new Vector2Int[]{ }
                };
            }
        }
        /// <summary>
        /// (1,1) is the gap in the rising diagonal (0,0) to (3,3). The row (2,2),(3,2),(4,2)
        /// crosses that diagonal at (2,2), and (3,3) lies one step in +y from the row's middle.
        /// </summary>
        public static CounterPattern pattern22a
        {
            get {
                return new CounterPattern(){
                    matchPlayerSpaces = new Vector2Int[]{ 
                        new Vector2Int(0, 0),
                        new Vector2Int(2, 2),
                        new Vector2Int(3, 2),
                        new Vector2Int(3, 3),
                        new Vector2Int(4, 2),
                    },
                    mustBeEmptySpaces = new Vector2Int[]{ 
                        new Vector2Int(1, 1)
                    },
                    mustBeEmptySpaceOverSpaces = new Vector2Int[]{ }
                };
            }
        }
        /// <summary>
        /// (-2,-2) is the gap in the rising diagonal (-3,-3) to (0,0). The column (-1,-3) to
        /// (-1,-1) and the row (-1,-1),(0,-1),(1,-1) meet at (-1,-1), which lies on that diagonal.
        /// </summary>
        public static CounterPattern pattern22b
        {
            get {
                return new CounterPattern(){
                    matchPlayerSpaces = new Vector2Int[]{ 
                        new Vector2Int(-3, -3),
                        new Vector2Int(-1, -3),
                        new Vector2Int(-1, -2),
                        new Vector2Int(-1, -1),
                        new Vector2Int(0, -1),
                        new Vector2Int(0, 0),
                        new Vector2Int(1, -1),
                    },
                    mustBeEmptySpaces = new Vector2Int[]{ 
                        new Vector2Int(-2, -2)
                    },
                    mustBeEmptySpaceOverSpaces = new Vector2Int[]{ }
                };
            }
        }
        /// <summary>
        /// (2,2) completes the rising diagonal (-1,-1),(0,0),(1,1),(2,2). The column (1,-1) to
        /// (1,1) and the row (1,1),(2,1),(3,1) meet at (1,1).
        /// </summary>
        public static CounterPattern pattern22c
        {
            get {
                return new CounterPattern(){
                    matchPlayerSpaces = new Vector2Int[]{ 
                        new Vector2Int(-1, -1),
                        new Vector2Int(0, 0),
                        new Vector2Int(1, -1),
                        new Vector2Int(1, 0),
                        new Vector2Int(1, 1),
                        new Vector2Int(2, 1),
                        new Vector2Int(3, 1),
                    },
                    mustBeEmptySpaces = new Vector2Int[]{ 
                        new Vector2Int(2, 2)
                    },
                    mustBeEmptySpaceOverSpaces = new Vector2Int[]{ }
                };
            }
        }
        /// <summary>
        /// (2,0) is the gap in the row (0,0) to (3,0). The row (3,1),(4,1),(5,1) at y=1 starts at
        /// the x of (3,0).
        /// </summary>
        public static CounterPattern pattern23a
        {
            get {
                return new CounterPattern(){
                    matchPlayerSpaces = new Vector2Int[]{ 
                        new Vector2Int(0, 0),
                        new Vector2Int(1, 0),
                        new Vector2Int(3, 0),
                        new Vector2Int(3, 1),
                        new Vector2Int(4, 1),
                        new Vector2Int(5, 1),
                    },
                    mustBeEmptySpaces = new Vector2Int[]{ 
                        new Vector2Int(2, 0)
                    },
                    mustBeEmptySpaceOverSpaces = new Vector2Int[]{ }
                };
            }
        }
        /// <summary>
        /// The cells of 23a shifted by (-2,0), with the anchor and the gap exchanged. The shifted
        /// gap (0,0) is now the anchor, and the shifted anchor (-2,0) must be empty.
        /// </summary>
        public static CounterPattern pattern23b
        {
            get {
                return new CounterPattern(){
                    matchPlayerSpaces = new Vector2Int[]{ 
                        new Vector2Int(-1, 0),
                        new Vector2Int(0, 0),
                        new Vector2Int(1, 0),
                        new Vector2Int(1, 1),
                        new Vector2Int(2, 1),
                        new Vector2Int(3, 1),
                    },
                    mustBeEmptySpaces = new Vector2Int[]{ 
                        new Vector2Int(-2, 0)
                    },
                    mustBeEmptySpaceOverSpaces = new Vector2Int[]{ }
                };
            }
        }

        /// <summary>
        /// (-2,0) completes the row (-2,0) to (1,0) at its low-x end. (-2,-2),(-1,-1),(0,0) add a
        /// rising diagonal of three ending at the anchor.
        /// </summary>
        public static CounterPattern pattern24a
        {
            get {
                return new CounterPattern(){
                    matchPlayerSpaces = new Vector2Int[]{ 
                        new Vector2Int(-2, -2),
                        new Vector2Int(-1, -1),
                        new Vector2Int(-1, 0),
                        new Vector2Int(0, 0),
                        new Vector2Int(1, 0),
                    },
                    mustBeEmptySpaces = new Vector2Int[]{ 
                        new Vector2Int(-2, 0)
                    },
                    mustBeEmptySpaceOverSpaces = new Vector2Int[]{ }
                };
            }
        }
        /// <summary>
        /// Same cells and anchor as 24a, but (-2,0) is now held and the row's gap moves to (-1,0).
        /// </summary>
        public static CounterPattern pattern24b
        {
            get {
                return new CounterPattern(){
                    matchPlayerSpaces = new Vector2Int[]{ 
                        new Vector2Int(-2, -2),
                        new Vector2Int(-2, 0),
                        new Vector2Int(-1, -1),
                        new Vector2Int(0, 0),
                        new Vector2Int(1, 0),
                    },
                    mustBeEmptySpaces = new Vector2Int[]{ 
                        new Vector2Int(-1, 0)
                    },
                    mustBeEmptySpaceOverSpaces = new Vector2Int[]{ }
                };
            }
        }
        /// <summary>
        /// (-1,-1) is the gap in the rising diagonal (-3,-3) to (0,0). Row y=0 holds
        /// (-3,0),(-2,0),(0,0), and (-1,0) appears in no list.
        /// </summary>
        public static CounterPattern pattern25
        {
            get {
                return new CounterPattern(){
                    matchPlayerSpaces = new Vector2Int[]{ 
                        new Vector2Int(-3, -3),
                        new Vector2Int(-3, 0),
                        new Vector2Int(-2, -2),
                        new Vector2Int(-2, 0),
                        new Vector2Int(0, 0),
                    },
                    mustBeEmptySpaces = new Vector2Int[]{ 
                        new Vector2Int(-1, -1)
                    },
                    mustBeEmptySpaceOverSpaces = new Vector2Int[]{ }
                };
            }
        }
        /// <summary>
        /// No empty cells are required. The pattern holds a falling diagonal (1,0),(2,-1),(3,-2), a
        /// row (1,2),(2,2),(3,2), and the anchor next to (1,0).
        /// </summary>
        public static CounterPattern pattern26
        {
            get {
                return new CounterPattern(){
                    matchPlayerSpaces = new Vector2Int[]{ 
                        new Vector2Int(0, 0),
                        new Vector2Int(1, 0),
                        new Vector2Int(1, 2),
                        new Vector2Int(2, -1),
                        new Vector2Int(2, 2),
                        new Vector2Int(3, -2),
                        new Vector2Int(3, 2),
                    },
                    mustBeEmptySpaces = new Vector2Int[]{ },
                    mustBeEmptySpaceOverSpaces = new Vector2Int[]{ }
                };
            }
        }

        /// <summary>
        /// 1a to 1d are one shape, a rising diagonal of three plus a pair in one column, anchored
        /// at different cells. Here the anchor is the +y cell of the pair (0,-1),(0,0), and the
        /// diagonal runs (-3,0),(-2,1),(-1,2). No cell needs to be empty.
        /// </summary>
        public static CounterPattern preDouble1a
        {
            get {
                return new CounterPattern(){
                    matchPlayerSpaces = new Vector2Int[]{ 
                        new Vector2Int(-3, 0),
                        new Vector2Int(-2, 1),
                        new Vector2Int(-1, 2),
                        new Vector2Int(0, -1),
                        new Vector2Int(0, 0),
                    },
                    mustBeEmptySpaces = new Vector2Int[]{ },
                    mustBeEmptySpaceOverSpaces = new Vector2Int[]{ }
                };
            }
        }
        /// <summary>
        /// 1a shifted by (1,-2), which puts the anchor on the diagonal's highest-y cell.
        /// </summary>
        public static CounterPattern preDouble1b
        {
            get {
                return new CounterPattern(){
                    matchPlayerSpaces = new Vector2Int[]{ 
                        new Vector2Int(-2, -2),
                        new Vector2Int(-1, -1),
                        new Vector2Int(0, 0),
                        new Vector2Int(1, -3),
                        new Vector2Int(1, -2)
                    },
                    mustBeEmptySpaces = new Vector2Int[]{ },
                    mustBeEmptySpaceOverSpaces = new Vector2Int[]{ }
                };
            }
        }
        /// <summary>
        /// 1b shifted by (1,1); the anchor is now the diagonal's middle cell.
        /// </summary>
        public static CounterPattern preDouble1c
        {
            get {
                return new CounterPattern(){
                    matchPlayerSpaces = new Vector2Int[]{ 
                        new Vector2Int(-1, -1),
                        new Vector2Int(0, 0),
                        new Vector2Int(1, 1),
                        new Vector2Int(2, -2),
                        new Vector2Int(2, -1)
                    },
                    mustBeEmptySpaces = new Vector2Int[]{ },
                    mustBeEmptySpaceOverSpaces = new Vector2Int[]{ }
                };
            }
        }
        /// <summary>
        /// 1c shifted by (1,1); the anchor is now the diagonal's lowest-y cell.
        /// </summary>
        public static CounterPattern preDouble1d
        {
            get {
                return new CounterPattern(){
                    matchPlayerSpaces = new Vector2Int[]{ 
                        new Vector2Int(0, 0),
                        new Vector2Int(1, 1),
                        new Vector2Int(2, 2),
                        new Vector2Int(3, -1),
                        new Vector2Int(3, 0)
                    },
                    mustBeEmptySpaces = new Vector2Int[]{ },
                    mustBeEmptySpaceOverSpaces = new Vector2Int[]{ }
                };
            }
        }

        /// <summary>
        /// pattern25 shifted by (3,0). Its anchor, now at (3,0), is required empty instead of held,
        /// and its gap, now at (2,-1), stays empty. That leaves four player cells and two empty
        /// ones.
        /// </summary>
        public static CounterPattern prePattern25a
        {
            get {
                return new CounterPattern(){
                    matchPlayerSpaces = new Vector2Int[]{ 
                        new Vector2Int(0, -3),
                        new Vector2Int(0, 0),
                        new Vector2Int(1, -2),
                        new Vector2Int(1, 0)
                    },
                    mustBeEmptySpaces = new Vector2Int[]{
                        new Vector2Int(2, -1),
                        new Vector2Int(3, 0)
                    },
                    mustBeEmptySpaceOverSpaces = new Vector2Int[]{ }
                };
            }
        }

        /// <summary>
        /// prePattern25a shifted by (-1,0), which moves the anchor to the other held cell of the
        /// row, (1,0) in 25a.
        /// </summary>
        public static CounterPattern prePattern25b
        {
            get {
                return new CounterPattern(){
                    matchPlayerSpaces = new Vector2Int[]{ 
                        new Vector2Int(-1, -3),
                        new Vector2Int(-1, 0),
                        new Vector2Int(0, -2),
                        new Vector2Int(0, 0)
                    },
                    mustBeEmptySpaces = new Vector2Int[]{ 
                        new Vector2Int(1, -1),
                        new Vector2Int(2, 0)
                    },
                    mustBeEmptySpaceOverSpaces = new Vector2Int[]{ }
                };
            }
        }

        /// <summary>
        /// pattern26 shifted by (-1,-2), with the shifted pattern26 anchor, (-1,-2), required
        /// empty. The anchor here is the low-x end of the row (0,0),(1,0),(2,0).
        /// </summary>
        public static CounterPattern prePattern26a
        {
            get {
                return new CounterPattern(){
                    matchPlayerSpaces = new Vector2Int[]{ 
                        new Vector2Int(0, -2),
                        new Vector2Int(0, 0),
                        new Vector2Int(1, -3),
                        new Vector2Int(1, 0),
                        new Vector2Int(2, -4),
                        new Vector2Int(2, 0),
                    },
                    mustBeEmptySpaces = new Vector2Int[]{ 
                        new Vector2Int(-1, -2)
                    },
                    mustBeEmptySpaceOverSpaces = new Vector2Int[]{ }
                };
            }
        }
        /// <summary>
        /// 26a shifted by (-1,0): the anchor is on the row's middle cell, and the empty cell is at
        /// (-2,-2).
        /// </summary>
        public static CounterPattern prePattern26b
        {
            get {
                return new CounterPattern(){
                    matchPlayerSpaces = new Vector2Int[]{ 
                        new Vector2Int(-1, -2),
                        new Vector2Int(-1, 0),
                        new Vector2Int(0, -3),
                        new Vector2Int(0, 0),
                        new Vector2Int(1, -4),
                        new Vector2Int(1, 0),
                    },
                    mustBeEmptySpaces = new Vector2Int[]{ 
                        new Vector2Int(-2, -2)
                    },
                    mustBeEmptySpaceOverSpaces = new Vector2Int[]{ }
                };
            }
        }
        /// <summary>
        /// 26a shifted by (-2,0): the anchor is on the row's high-x end, and the empty cell is at
        /// (-3,-2).
        /// </summary>
        public static CounterPattern prePattern26c
        {
            get {
                return new CounterPattern(){
                    matchPlayerSpaces = new Vector2Int[]{ 
                        new Vector2Int(-2, -2),
                        new Vector2Int(-2, 0),
                        new Vector2Int(-1, -3),
                        new Vector2Int(-1, 0),
                        new Vector2Int(0, -4),
                        new Vector2Int(0, 0),
                    },
                    mustBeEmptySpaces = new Vector2Int[]{ 
                        new Vector2Int(-3, -2)
                    },
                    mustBeEmptySpaceOverSpaces = new Vector2Int[]{ }
                };
            }
        }

        /// <summary>
        /// Nine patterns built once, when the type is initialised, so every read of the array
        /// returns the same instances. Changing an entry's fields changes it for all readers; use
        /// the matching getter for a private copy.
        /// </summary>
        public static CounterPattern[] preDoubleWins = {
            preDouble1a,
            preDouble1b,
            preDouble1c,
            preDouble1d,
            prePattern25a,
            prePattern25b,
            prePattern26a,
            prePattern26b,
            prePattern26c
        };

        /// <summary>
        /// Thirty-five shared instances, built the same way as preDoubleWins. The initialisers call
        /// getters rather than reading other static fields, so their textual order does not matter.
        /// </summary>
        public static CounterPattern[] standardPatterns = {
            pattern1,
            pattern3,
            pattern4,
            pattern5,
            pattern6,
            pattern11,
            pattern12,
            pattern13,
            pattern14,
            pattern15a,
            pattern15b,
            pattern15c,
            pattern15d,
            pattern15e,
            pattern15f,
            pattern16a,
            pattern16b,
            pattern17a,
            pattern17b,
            pattern18a,
            pattern18b,
            pattern18c,
            pattern18d,
            pattern19,
            pattern20,
            pattern21,
            pattern22a,
            pattern22b,            
            pattern22c,
            pattern23a,
            pattern23b,
            pattern24a,
            pattern24b,
            pattern25,
            pattern26,
        };
    }
}
