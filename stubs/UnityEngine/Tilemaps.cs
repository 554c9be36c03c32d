// A plain stand-in for Unity's engine: tiles and tilemaps keep which tile stands where; nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>A tile whose rules name their neighbour type; the subclass names it.</summary>
    public class HexagonalRuleTile : Tilemaps.TileBase
    {
        public virtual System.Type m_NeighborType => null;
    }
}

namespace UnityEngine.Tilemaps
{
    public class TileBase : Object { }

    public class Tilemap : Component
    {
        Dictionary<Vector3Int, TileBase> tiles = new();

        public void SetTile(Vector3Int position, TileBase tile) => tiles[position] = tile;
        public TileBase GetTile(Vector3Int position) => tiles.GetValueOrDefault(position);
        public void ClearAllTiles() => tiles.Clear();

        /// <summary>Redrawing is the renderer's: nothing to do here.</summary>
        public void RefreshAllTiles() { }
    }
}
