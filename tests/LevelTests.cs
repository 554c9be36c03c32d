/*
 * Tests the level's cave generator through its tilemaps: tilemap holds rock, tilemapFloor the
 * floor and tilemapWalls the walls, each indexed by tile x and y. The first test checks a loaded
 * level's borders, clearings, connectivity, placed enemies and seed repeatability. The others
 * rebuild from chosen inputs and check walls, spawn and exit areas, and sprite sorting.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Tilemaps;
using Xunit;
using Object = UnityEngine.Object;

public class LevelTests
{
    [Fact]
    public void LoadingALevelBuildsAConnectedCaveAndPlacesEveryone()
    {
        Game.Load(2);
        var gen = Object.FindObjectOfType<TileGenerator>();
        bool Rock(int x, int y) => gen.tilemap.GetTile(new Vector3Int(x, y, 0)) != null;

        // Every tile on the outer ring must be rock, padding outside the width by height grid
        // included.
        for (int y = -gen.padding; y < gen.height + gen.padding; y++)
            for (int x = -gen.padding; x < gen.width + gen.padding; x++)
                if (x <= 0 || y <= 0 || x >= gen.width - 1 || y >= gen.height - 1)
                    Assert.True(Rock(x, y), $"border ({x}, {y})");
        for (int y = 1; y < gen.height - 1; y++)
            for (int x = 1; x < gen.width - 1; x++)
            {
                Assert.NotNull(gen.tilemapFloor.GetTile(new Vector3Int(x, y, 0)));
                // A wall stands on rock and on open floor directly below rock.
                if (Rock(x, y + 1) || Rock(x, y))
                    Assert.NotNull(gen.tilemapWalls.GetTile(new Vector3Int(x, y, 0)));
                // No rock may lie within spawnSize of the spawn or exitSize of the exit.
                if (Vector2.Distance(new Vector2(x, y), gen.spawnPosition) < gen.spawnSize || Vector2.Distance(new Vector2(x, y), gen.exitPosition) < gen.exitSize)
                    Assert.False(Rock(x, y), $"circle ({x}, {y})");
            }

        var reached = new HashSet<(int, int)>();
        // Flood fill over four neighbours from the spawn; rock and tiles already reached stop it,
        // and the rock border keeps it inside the grid.
        var open = new Stack<(int x, int y)>();
        open.Push((gen.spawnPosition.x, gen.spawnPosition.y));
        while (open.Count > 0)
        {
            var (x, y) = open.Pop();
            if (Rock(x, y) || !reached.Add((x, y)))
                continue;
            open.Push((x + 1, y)); open.Push((x - 1, y)); open.Push((x, y + 1)); open.Push((x, y - 1));
        }
        // Comparing against every open tile in the grid fails on any open pocket the spawn cannot
        // reach.
        int floor = Enumerable.Range(0, gen.width * gen.height).Count(i => !Rock(i % gen.width, i / gen.width));
        Assert.Equal(floor, reached.Count);

        foreach (var placer in gen.placers)
        {
            var type = placer.obj.GetComponent<Enemy>().GetType();
            var placed = Object.FindObjectsOfType<Enemy>().Where(e => e.GetType() == type).ToList();
            // The count is of enemies of the prefab's exact type; each placement must be open,
            // farther than safezone from the spawn and occupied.
            Assert.Equal(placer.amount, placed.Count);
            foreach (var p in placer.placements)
            {
                Assert.False(Rock(p.x, p.y));
                Assert.True(Vector2.Distance(p, gen.spawnPosition) > placer.safezone);
                Assert.Contains(placed, e => Game.At(e) == p);
            }
        }
        Assert.Equal((Vector2)gen.spawnPosition, Game.At(Object.FindObjectOfType<Spawn>()));
        Assert.Equal((Vector2)gen.exitPosition, Game.At(Object.FindObjectOfType<Exit>()));
        Assert.Equal((Vector2)gen.spawnPosition, Game.At(Object.FindObjectOfType<Player>()));

        int enemies = Object.FindObjectsOfType<Enemy>().Length;
        // With the first prefab removed, a new DoPlacers run must add only the other placers'
        // placements and keep the enemies already there.
        gen.placers[0].obj = null;
        gen.DoPlacers();
        Assert.Equal(enemies + gen.placers.Skip(1).Sum(p => p.placements.Length), Object.FindObjectsOfType<Enemy>().Length);

        // The same Seed must give equal tiles, and the next seed a different layout.
        var tiles = gen.DoGeneration();
        Assert.Equal(tiles, gen.DoGeneration());
        gen.Seed++;
        Assert.NotEqual(tiles, gen.DoGeneration());
    }

    [Fact]
    public void WallsStandOnTheBorderOnRockAndBelowRock()
    {
        Game.Load(2);
        var gen = Object.FindObjectOfType<TileGenerator>();
        // A 10 by 10 grid with no padding or adjustments and one rock at (5, 5), as the index is y
        // × 10 + x.
        gen.width = gen.height = 10;
        gen.padding = 0;
        gen.doAdjustements = false;
        var tiles = new bool[100];
        tiles[5 * 10 + 5] = true;
        gen.ApplyGeneration(tiles);
        var walls = Enumerable.Range(0, 100).Where(i => gen.tilemapWalls.GetTile(new Vector3Int(i % 10, i / 10, 0)) != null).ToList();
        // 36 walls form the border ring (4 × 10 − 4), plus one on the rock and one on the tile
        // below it at (5, 4).
        Assert.Equal(36 + 2, walls.Count);
        Assert.Contains(5 * 10 + 5, walls);
        Assert.Contains(4 * 10 + 5, walls);
        // The corner holds no rock because the array has none there, while a wall still stands on
        // it.
        Assert.Null(gen.tilemap.GetTile(new Vector3Int(0, 0, 0)));
    }

    [Fact]
    public void SpawnAndExitFallInsideTheirAreas()
    {
        Game.Load(2);
        var gen = Object.FindObjectOfType<TileGenerator>();
        for (gen.Seed = 0; gen.Seed < 40; gen.Seed++)
        {
            gen.DoGeneration();
            // Over 40 seeds each position must lie from 1 left of its area's x up to that x, and
            // from 4 below to 3 above its y.
            Assert.InRange(gen.spawnPosition.x, gen.spawnAreaPosition.x - 1, gen.spawnAreaPosition.x);
            Assert.InRange(gen.spawnPosition.y, gen.spawnAreaPosition.y - 4, gen.spawnAreaPosition.y + 3);
            Assert.InRange(gen.exitPosition.x, gen.exitAreaPosition.x - 1, gen.exitAreaPosition.x);
            Assert.InRange(gen.exitPosition.y, gen.exitAreaPosition.y - 4, gen.exitAreaPosition.y + 3);
        }
    }

    [Fact]
    public void SpritesPresentAtStartSortByTheirFoot()
    {
        Game.Load(2);
        var player = Object.FindObjectOfType<Player>();
        Assert.All(Object.FindObjectsOfType<SpriteRenderer>(), r => Assert.NotNull(r.GetComponent<SpriteLayerUpdate>()));
        player.transform.position = new Vector3(3, 1.75f, 0);
        Game.Run(1);
        // The order is the foot, 0.5 below the position, times −10 and floored: at y 1.75 that is
        // floor(−12.5) = −13.
        Assert.Equal(Mathf.FloorToInt(-(player.transform.position.y - 0.5f) * 10), player.GetComponent<SpriteRenderer>().sortingOrder);
    }

    [Fact]
    public void HexagonalRuleTileNamesItsNeighborType()
    {
        // The neighbour type is the generic argument.
        Assert.Equal(typeof(Vector2Int), new HexagonalRuleTile<Vector2Int>().m_NeighborType);
    }
}
