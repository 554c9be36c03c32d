/*
 * Generic hexagonal rule tile whose neighbour type is its type argument T.
 */
using UnityEngine;

namespace UnityEngine
{
    public class HexagonalRuleTile<T> : HexagonalRuleTile
    {
        public sealed override System.Type m_NeighborType
        {
            get { return typeof(T); }
        }
    }
}
