/*
 * Declares the data types of a polygon clipping engine: integer points, a polygon tree, and
 * intersection records with a comparer that sorts them by Y. The polygon tree's root keeps a flat
 * list of every node beside its own list of top-level children. Edge minima, scanbeams, maxima,
 * output points and joins are small node classes chained into lists through their Next and Prev
 * fields.
 */
using System;
using System.Collections.Generic;

namespace ClipperLib
{
    internal class ClipperException : Exception
    {
        public ClipperException(string description) : base(description) {}
    }

    //------------------------------------------------------------------------------
    // PolyTree & PolyNode classes
    //------------------------------------------------------------------------------

    public struct IntPoint
    {
        public Int64 X;
        public Int64 Y;
    }

    public class PolyNode
    {
        internal List<PolyNode> m_Childs = new List<PolyNode>();
    }

    public class PolyTree : PolyNode
    {
        internal List<PolyNode>  m_AllPolys = new List<PolyNode>();

        public void Clear()
        {
            // Each slot is set to null before the list is emptied, and then the root's own child
            // list is also cleared, so both lists end up empty.
            for (int i = 0; i < m_AllPolys.Count; i++)
                m_AllPolys[i] = null;
            m_AllPolys.Clear();
            m_Childs.Clear();
        }

        public PolyNode GetFirst()
        {
            if (m_Childs.Count > 0)
                return m_Childs[0];
            else
                return null;
        }

        public int Total
        {
            get
            {
                int result = m_AllPolys.Count;
                //with negative offsets, ignore the hole if there's no corresponding outer polygon ...
                if (result > 0 && m_Childs[0] != m_AllPolys[0]) result--;
                return result;
            }
        }
    }
    
    public class IntersectNode
    {
        internal TEdge Edge1;
        internal TEdge Edge2;
        internal IntPoint Pt;
    }

    public class MyIntersectNodeSort : IComparer<IntersectNode>
    {
        public int Compare(IntersectNode node1, IntersectNode node2)
        {
            // The sign is taken from node2 minus node1, so a node with a larger Y sorts first. For
            // example, node1.Y = 5 and node2.Y = 8 give 3, so the method returns 1 and node1 is
            // placed after node2.
            Int64 i = node2.Pt.Y - node1.Pt.Y;
            if (i > 0) return 1;
            else if (i < 0) return -1;
            else return 0;
        }
    }

    //------------------------------------------------------------------------------
    // Internal Classes ...
    //------------------------------------------------------------------------------

    //used internaly
    internal class TEdge
    {
    }

    internal class LocalMinima
    {
        /// <summary>
        /// A local minimum holds its Y, the edges that bound it on the left and right, and the next
        /// minimum in a singly linked list.
        /// </summary>
        internal Int64 Y;
        internal TEdge LeftBound;
        internal TEdge RightBound;
        internal LocalMinima Next;
    }

    internal class Scanbeam
    {
        /// <summary>
        /// Scanbeam Y values form a singly linked list through Next.
        /// </summary>
        internal Int64 Y;
        internal Scanbeam Next;
    }

    internal class Maxima
    {
        /// <summary>
        /// Maxima X values are doubly linked through Next and Prev.
        /// </summary>
        internal Int64 X;
        internal Maxima Next;
        internal Maxima Prev;
    }

    internal class OutPt
    {
        /// <summary>
        /// Output points are chained both ways through Next and Prev, and Idx ties each point to an
        /// output record.
        /// </summary>
        internal int Idx;
        internal IntPoint Pt;
        internal OutPt Next;
        internal OutPt Prev;
    };

    internal class Join
    {
        /// <summary>
        /// A join pairs two output points, and OffPt holds the point that goes with that pair.
        /// </summary>
        internal OutPt OutPt1;
        internal OutPt OutPt2;
        internal IntPoint OffPt;
    };
}
