/*
 * Builds a cave-like level from seeded Perlin noise as a flat bool grid indexed y * width + x,
 * where true is solid and false is open. DoGeneration thresholds scaled noise, rolls spawn and
 * exit points, optionally clears them, walls the border and joins open regions with straight
 * corridors, then rolls object placements on open floor. ApplyGeneration writes that grid into
 * three tilemaps, and DoPlacers instantiates the stored placements, so both must follow
 * DoGeneration. Generation never reads the clock, so the same Seed and settings give the same
 * layout. OnValidate regenerates the editor gizmos on every inspector change.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Tilemaps;

public class TileGenerator : MonoBehaviour
{
    [Space(10)]
    public TileBase tileBase;
    public TileBase wallBase;
    public TileBase floorBase;
    public Tilemap tilemap;
    public Tilemap tilemapWalls;
    public Tilemap tilemapFloor;
    [Space(10)]
    [Header("Tilemap settings")]
    [Range(10, 150)]
    public int width = 10;
    [Range(10, 150)]
    public int height = 10;
    [Range(0, 1)]
    public float threshhold = 0.5f;

    [Space(10)]
    [Header("Entry and exit settings")]
    public Vector2Int spawnAreaPosition;
    public Vector2Int spawnAreaSize;
    [HideInInspector]
    public Vector2Int spawnPosition;
    [Range(0, 15)]
    public int spawnSize;

    public Vector2Int exitAreaPosition;
    public Vector2Int exitAreaSize;
    [HideInInspector]
    public Vector2Int exitPosition;
    [Range(0, 15)]
    public int exitSize;

    [Range(1.3f,5f)]
    public float pathThickness;
    [Range(0, 20)]
    public int padding;
    [Range(0, 0.4f)]
    public float perlinScale;

    [Space(10)]
    [Header("Noise settings")]
    [Range(0, 1)]
    public float perlinAmount = 0.5f;

    [Space(10)]
    [Header("Placement settings")]
    public Placer[] placers;

    [Space(10)]
    [Header("Extras")]
    public bool doAdjustements;

    /// <summary>
    /// Working list of open regions; each ManipulateActiveTiles call replaces it.
    /// </summary>
    Room[] rooms;

    /// <summary>
    /// Drives the Perlin x offset (Seed * 10), the spawn and exit rolls and the placer rolls.
    /// </summary>
    public int Seed;

    [HideInInspector]
    public bool[] lastGeneratedTiles;

    [System.Serializable]
    public class Placer
    {
        public GameObject obj;
        [Range(0, 100)]
        public int amount;
        [Range(0, 10)]
        public int safezone;
        public bool preview;
        [HideInInspector]
        public Vector2Int[] placements;
        public Color color = Color.white;
    }

    /// <summary>
    /// PlaceSpawnAndExit runs before the adjustments and GeneratePlacers because both read
    /// spawnPosition and exitPosition.
    /// </summary>
    public bool[] DoGeneration()
    {
        float[] noise = GenerateNoise(width, height);

        bool[] activeTiles = new bool[noise.Length];

        for (int i = 0; i < noise.Length; i++)
        {
            if (noise[i] > threshhold)
            {
                activeTiles[i] = true;
            }
            else
            {
                activeTiles[i] = false;
            }
        }

        PlaceSpawnAndExit();

        if (doAdjustements)
        {
            activeTiles = ManipulateActiveTiles(width, height, activeTiles);
        }

        // The returned array is this same object, so later writes to either show in both.
        lastGeneratedTiles = activeTiles;

        GeneratePlacers(activeTiles);

        return activeTiles;
    }

    /// <summary>
    /// Expects DoGeneration's output, width * height long; width and height must not change between
    /// the two calls.
    /// </summary>
    public void ApplyGeneration(bool[] activeTiles)
    {
        bool[] activeTilesWalls = GenerateWalls(activeTiles);

        ApplyTiles(width, height, activeTiles, activeTilesWalls);
    }

    /// <summary>
    /// The border ring is always wall; inside it a tile is wall when it or the tile above it is
    /// solid, so walls reach one row below each solid area. Reading y + 1 stays in range because
    /// the top row takes the border branch.
    /// </summary>
    bool[] GenerateWalls(bool[] activeTiles)
    {
        bool[] activeTilesWalls = new bool[activeTiles.Length];

        for (int y = 0; y < height; y++)
        {
            for (int x = 0; x < width; x++)
            {
                if (y == 0 || y == height - 1)
                {
                    activeTilesWalls[getIndex(x, y)] = true;
                }
                else if (x == 0 || x == width - 1)
                {
                    activeTilesWalls[getIndex(x, y)] = true;
                }
                else
                {
                    activeTilesWalls[getIndex(x, y)] = activeTiles[getIndex(x, y + 1)];
                    if (!activeTilesWalls[getIndex(x, y)])
                    {
                        if (activeTiles[getIndex(x, y)])
                        {
                            activeTilesWalls[getIndex(x, y)] = true;
                        }
                    }
                }
            }
        }

        return activeTilesWalls;
    }

    /// <summary>
    /// Both points are rolled with the same two seeds, Seed * 10 for x and Seed * 10 + 1 for y. The
    /// integer Random.Range excludes its max, so centre (20,10) and size (6,4) give x in 17..22 and
    /// y in 8..11; a size of 0 or 1 pins that axis to the centre.
    /// </summary>
    void PlaceSpawnAndExit()
    {
        Random.InitState(Seed * 10);

        Vector2Int pos = new Vector2Int(exitAreaPosition.x - (exitAreaSize.x / 2), exitAreaPosition.y - (exitAreaSize.y / 2));
        Vector2Int pos2 = new Vector2Int(exitAreaPosition.x + (exitAreaSize.x / 2), exitAreaPosition.y + (exitAreaSize.y / 2));

        exitPosition.x = Random.Range(pos.x, pos2.x);

        Random.InitState(Seed * 10 + 1);
        exitPosition.y = Random.Range(pos.y, pos2.y);

        Random.InitState(Seed * 10);
        pos = new Vector2Int(spawnAreaPosition.x - (spawnAreaSize.x / 2), spawnAreaPosition.y - (spawnAreaSize.y / 2));
        pos2 = new Vector2Int(spawnAreaPosition.x + (spawnAreaSize.x / 2), spawnAreaPosition.y + (spawnAreaSize.y / 2));

        spawnPosition.x = Random.Range(pos.x, pos2.x);

        Random.InitState(Seed * 10 + 1);
        spawnPosition.y = Random.Range(pos.y, pos2.y);

    }

    /// <summary>
    /// Each object gets up to 100 reseeded tries, keyed on Seed, placer k, object i and try j, so
    /// the same seed repeats the same layout. The coordinates start at 1 and stay below width and
    /// height, so lookups stay in the grid. A try is kept only on open floor farther than safezone
    /// from spawn; an object with no such try is left out.
    /// </summary>
    void GeneratePlacers(bool[] activeTiles)
    {
        if (placers != null)
        {
            int k = 0;
            foreach (Placer placer in placers)
            {
                Vector2Int[] pos = new Vector2Int[placer.amount];
                for (int i = 0; i < pos.Length; i++)
                {
                    for (int j = 0; j < 100; j++)
                    {
                        // The different multipliers and the 16373 offset give x and y separate
                        // seeds for the same placer, object and try.
                        Random.InitState(Seed + k * 123 + i * 19 + j * 1677);
                        Vector2Int p = new();
                        p.x = Random.Range(1, width);
                        Random.InitState(Seed + k * 123 + i * 19 + 16373 + j * 613);
                        p.y = Random.Range(1, height);

                        if (!activeTiles[getIndex(p.x, p.y)] && Vector2.Distance(p, spawnPosition) > placer.safezone)
                        {
                            pos[i] = p;
                            break;
                        }
                    }
                }
                placer.placements = System.Array.FindAll(pos, p => p != Vector2.zero);
                // k counts placers, so reordering the placers array changes the layout of every
                // later placer.
                k++;
            }
        }
    }

    /// <summary>
    /// Each entry reseeds with seed plus i times a value drawn from the current generator state, so
    /// the output also depends on the state before the call.
    /// </summary>
    float[] Noise(int seed, int length)
    {
        float[] noise = new float[length];

        for (int i = 0; i < length; i++)
        {
            Random.InitState(seed + i * Random.Range(0, 10));
            noise[i] = Random.Range(0f, 1f);
        }

        return noise;
    }

    /// <summary>
    /// Uses tile coordinates directly as world positions at z 0. Relies on GeneratePlacers having
    /// filled placements; placers with no object are skipped with a warning.
    /// </summary>
    public void DoPlacers()
    {
        if (placers == null)
        {
            return;
        }
        foreach (Placer placer in placers)
        {
            if (placer.obj == null)
            {
                Debug.LogWarning("No object in : " + placer);
                continue;
            }
            Vector2Int[] pos = placer.placements;
            for (int i = 0; i < pos.Length; i++)
            {
                GameObject placerObj = Instantiate(placer.obj);
                placerObj.transform.position = new Vector3(pos[i].x, pos[i].y, 0);
            }
        }
    }

    /// <summary>
    /// Returns Perlin noise multiplied by perlinAmount, so values run from about 0 to perlinAmount.
    /// </summary>
    float[] GenerateNoise(int xSize, int ySize)
    {
        float[] noise = perlinNoise(xSize, ySize);

        float[] newNoise = new float[noise.Length];

        for (int i = 0; i < noise.Length; i++)
        {
            newNoise[i] = noise[i] * perlinAmount;
        }

        return newNoise;
    }

    float[] perlinNoise(int xSize, int ySize)
    {
        float[] newNoise = new float[xSize * ySize];

        for (int y = 0; y < ySize; y++)
        {
            for (int x = 0; x < xSize; x++)
            {
                // The Seed * 10 offset moves the sampling window along x, so each seed reads a
                // different stretch of the noise field.
                newNoise[y * xSize + x] = Mathf.PerlinNoise(x * perlinScale + (Seed * 10), y * perlinScale);
            }
        }

        return newNoise;
    }

    /// <summary>
    /// Works on a copy: clears discs around spawn and exit, makes the border solid, labels open
    /// regions in one raster scan, merges labels that touch, then chains the regions together with
    /// straight corridors and makes the border solid again.
    /// </summary>
    private bool[] ManipulateActiveTiles(int xSize, int ySize, bool[] activeTiles)
    {
        bool[] manipulatedActiveTiles = new bool[activeTiles.Length];

        for (int y = 0; y < ySize; y++)
        {
            for (int x = 0; x < xSize; x++)
            {
                int index = (y * xSize) + x;

                if (Vector2.Distance(new Vector2(x, y), spawnPosition) < spawnSize)
                {
                    manipulatedActiveTiles[index] = false;
                }
                else
                {
                    manipulatedActiveTiles[index] = activeTiles[index];
                }
            }
        }

        for (int y = 0; y < ySize; y++)
        {
            for (int x = 0; x < xSize; x++)
            {
                int index = (y * xSize) + x;

                // Runs after the spawn pass and writes the same copy, so both clearings survive.
                if (Vector2.Distance(new Vector2(x, y), exitPosition) < exitSize)
                {
                    manipulatedActiveTiles[index] = false;
                }
            }
        }

        for (int y = 0; y < ySize; y++)
        {
            for (int x = 0; x < xSize; x++)
            {
                // Only border tiles reach the else branch. A solid border keeps searchForRoom's
                // walk inside the grid, since it only steps onto open tiles.
                if (y > 0 && x > 0 && x < xSize - 1 && y < ySize - 1)
                {
                }
                else
                {
                    manipulatedActiveTiles[getIndex(x, y)] = true;
                }
            }
        }

        // Labels per tile: -1 not yet labeled, -2 solid, and region ids from 1 upward, because
        // atRoom is incremented before it is returned.
        int[] tileRoom = new int[manipulatedActiveTiles.Length];

        for (int i = 0; i < tileRoom.Length; i++)
        {
            tileRoom[i] = -1;
        }

        int atRoom = 0;

        // Inverse of getIndex; int division already floors, so width 10 and index 37 give (7,3).
        Vector2Int getPos(int index)
        {
            int i = Mathf.FloorToInt(index / width);

            return new Vector2Int(index - (i * width), i);
        }

        // The scan runs y ascending, then x ascending, so the left tile and the tile at y - 1
        // already have labels; an open one lends its label, otherwise searchForRoom decides.
        int checkForRoom(int x, int y)
        {
            if (!manipulatedActiveTiles[getIndex(x - 1, y)])
            {
                return tileRoom[getIndex(x - 1, y)];
            }
            else if (!manipulatedActiveTiles[getIndex(x, y - 1)])
            {
                return tileRoom[getIndex(x, y - 1)];
            }


            return (searchForRoom(x, y));
        }

        // Walks right over open tiles looking for an open tile at (x + 1, y - 1) that already has
        // a label, and recurses from it if it has none. When it cannot step right it tries y + 1,
        // and when neither is open it allocates a new id. Regions labeled apart here are joined by
        // the merge pass below once their tiles touch.
        int searchForRoom(int x, int y)
        {
            if (!manipulatedActiveTiles[getIndex(x + 1, y)])
            {
                if (!manipulatedActiveTiles[getIndex(x + 1, y - 1)])
                {
                    if (tileRoom[getIndex(x + 1, y - 1)] == -1)
                        return searchForRoom(x + 1, y - 1);


                    else
                        return tileRoom[getIndex(x + 1, y - 1)];
                }

                else
                    return searchForRoom(x + 1, y);
            }

            else if (!manipulatedActiveTiles[getIndex(x, y + 1)])
                return searchForRoom(x, y + 1);


            else

                return ++atRoom;
        }

        // Open interior tiles get a region label; solid interior tiles get -2.
        for (int y = 0; y < ySize; y++)
        {
            for (int x = 0; x < xSize; x++)
            {
                if (y == 0 || x == 0 || x == xSize - 1 || y == ySize - 1)
                {
                    if (manipulatedActiveTiles[getIndex(x, y)])
                    {
                        tileRoom[0] = -2;
                    }
                }

                else if (!manipulatedActiveTiles[getIndex(x, y)])
                {
                    tileRoom[getIndex(x, y)] = checkForRoom(x, y);
                }
                else
                {
                    tileRoom[getIndex(x, y)] = -2;
                }
            }
        }

        // Buckets are label + 2: -2 goes to 0, -1 to 1, 0 to 2, and ids 1..atRoom to 3..atRoom +
        // 2, hence atRoom + 3 buckets.
        rooms = new Room[atRoom + 3];

        //Add tiles to rooms
        for (int i = 0; i < atRoom + 3; i++)
        {
            rooms[i] = new Room();
        }

        for (int i = 0; i < tileRoom.Length; i++)
        {
            int index = tileRoom[i] + 2;

            rooms[index].AddTile(getPos(i));
        }

        // Drops the first three buckets, so region id 1 lands in bucket 3 and ends up as rooms[0].
        Room[] newRooms = new Room[rooms.Length - 3];
        for (int i = 0; i < newRooms.Length; i++)
        {
            newRooms[i] = rooms[i + 3];
        }

        rooms = newRooms;

        // Two rooms merge only when a pair of their tiles is at most 1 apart. Only the first
        // pair found is merged on each pass, and the loop repeats until no pair remains.
        bool doMerge = true;
        while (doMerge)
        {
            List<int> roomsToMerge = new ();

            //Add neighbors to merge list
            for (int i = 0; i < rooms.Length; i++)
            {
                if (i == rooms.Length - 1)
                {
                    break;
                }
                for (int j = i + 1; j < rooms.Length; j++)
                {
                    // Starts at 100, so pairs farther apart than that read as 100; only values of
                    // 1 or less matter below.
                    float distance = 100;
                    for (int l = 0; l < rooms[j].tiles.Length; l++)
                    {
                        Vector2Int tile2 = rooms[j].tiles[l];
                        for (int k = 0; k < rooms[i].tiles.Length; k++)
                        {
                            Vector2Int tile1 = rooms[i].tiles[k];

                            if (Vector2.Distance(tile2, tile1) < distance)
                            {
                                distance = Vector2.Distance(tile2, tile1);
                            }
                        }
                    }
                    // A distance of 1 or less means orthogonal neighbours; diagonal tiles are
                    // about 1.41 apart and do not merge.
                    if (distance <= 1)
                    {
                        roomsToMerge.Add(i);
                        roomsToMerge.Add(j);
                        break;
                    }
                }
            }

            if (roomsToMerge.Count == 0)
            {
                doMerge = false;
                break;
            }
            doMerge = true;

            //Merge neighboring rooms
            foreach (var el in rooms[roomsToMerge[1]].tiles)
            {
                rooms[roomsToMerge[0]].AddTile(el);
            }

            //Remove rooms
            Room[] tempRoomsArray = new Room[rooms.Length - 1];
            // The removed room is j, which is greater than i, so the room that received the tiles
            // keeps its index.
            int index = roomsToMerge[1];

            for (int i = 0; i < tempRoomsArray.Length; i++)
            {
                if (i < index)
                {
                    tempRoomsArray[i] = rooms[i];
                }
                else
                {
                    tempRoomsArray[i] = rooms[i + 1];
                }
            }
            rooms = tempRoomsArray;
        }
        // Corridor mask, applied only after every connection is found, so corridors never change
        // region detection.
        bool[] newPaths = new bool[xSize * ySize];

        bool doMergeRooms = true;

        // Always joins rooms[0] and rooms[1], then folds 1 into 0, so each remaining region is
        // linked to the nearest tile of the growing set; N regions give N - 1 corridors.
        while (doMergeRooms)
        {
            if (rooms.Length < 2)
            {
                doMergeRooms = false;
                break;
            }

            //Get closest tiles
            Vector2Int closestTiles = new();
            // If no tile pair is closer than 100, closestTiles stays (0,0) and the first tile of
            // each room is used.
            float closestDistance = 100;

            for (int k = 0; k < rooms[0].tiles.Length; k++)
            {
                Vector2Int tile2 = rooms[0].tiles[k];
                for (int l = 0; l < rooms[1].tiles.Length; l++)
                {
                    Vector2Int tile1 = rooms[1].tiles[l];

                    float distance = Vector2.Distance(tile2, tile1);

                    if (distance < closestDistance)
                    {
                        closestDistance = distance;
                        // closestTiles holds indices, not coordinates: x indexes rooms[0].tiles
                        // and y indexes rooms[1].tiles.
                        closestTiles.x = k;
                        closestTiles.y = l;
                    }
                }
            }

            Vector2 start = rooms[0].tiles[closestTiles.x];
            Vector2 end = rooms[1].tiles[closestTiles.y];

            //Generate connector path
            for (int y = 0; y < ySize; y++)
            {
                for (int x = 0; x < xSize; x++)
                {
                    // Tests every grid tile against the segment, which can open tiles outside both
                    // regions, including border tiles.
                    if (DistancePointLine(new Vector2(x, y), start, end) < pathThickness)
                    {
                        newPaths[getIndex(x, y)] = true;
                    }
                }
            }

            //Merge rooms with connector path
            foreach (var el in rooms[1].tiles)
            {
                rooms[0].AddTile(el);
            }

            Room[] temp = new Room[rooms.Length - 1];
            int rindex = 1;

            for (int i = 0; i < temp.Length; i++)
            {
                if (i < rindex)
                {
                    temp[i] = rooms[i];
                }
                else
                {
                    temp[i] = rooms[i + 1];
                }
            }
            rooms = temp;
        }

        for (int x = 0; x < xSize; x++)
        {
            for (int y = 0; y < ySize; y++)
            {
                if (newPaths[getIndex(x, y)])
                {
                    manipulatedActiveTiles[getIndex(x, y)] = false;
                }
            }
        }

        for (int y = 0; y < ySize; y++)
        {
            for (int x = 0; x < xSize; x++)
            {
                // Restores the solid border that corridors near the edge may have opened.
                if (y == 0 || x == 0 || x == xSize - 1 || y == ySize - 1)
                {
                    manipulatedActiveTiles[getIndex(x, y)] = true;
                }
            }
        }

        return manipulatedActiveTiles;

        // Distance from a point to the segment, not the infinite line, so corridors end in rounded
        // caps at start and end.
        float DistancePointLine(Vector3 point, Vector3 lineStart, Vector3 lineEnd)
        {
            return Vector3.Magnitude(ProjectPointLine(point, lineStart, lineEnd) - point);
        }

        Vector3 ProjectPointLine(Vector3 point, Vector3 lineStart, Vector3 lineEnd)
        {
            Vector3 toPoint = point - lineStart;
            Vector3 line = lineEnd - lineStart;
            float magnitude = line.magnitude;
            Vector3 dir = line;
            // When start equals end the direction stays zero, the projection is lineStart, and the
            // result is the distance to that point.
            if (magnitude > 1E-06f)
            {
                dir /= magnitude;
            }
            float along = Vector3.Dot(dir, toPoint);
            // Clamping keeps the projection between the two ends of the segment.
            along = Mathf.Clamp(along, 0f, magnitude);
            return lineStart + dir * along;
        }
    }

    /// <summary>
    /// Row-major index with no bounds check; callers must keep x in 0..width - 1 and y in 0..height
    /// - 1.
    /// </summary>
    int getIndex(int x, int y)
    {
        return y * width + x;
    }

    /// <summary>
    /// Clears all three maps first so no older layout remains. The main map gets solid tiles plus
    /// the padding ring, the wall map gets the wall mask, and the floor map gets every grid tile.
    /// </summary>
    void ApplyTiles(int xSize, int ySize, bool[] activeTiles, bool[] activeTilesWall)
    {
        tilemap.ClearAllTiles();

        tilemapWalls.ClearAllTiles();

        tilemapFloor.ClearAllTiles();

        for (int y = 0; y < ySize; y++)
        {
            for (int x = 0; x < xSize; x++)
            {
                if (activeTiles[y * xSize + x])
                {
                    tilemap.SetTile(new Vector3Int(x, y, 0), tileBase);
                }
            }
        }

        // Visits only tiles outside the grid; padding 2 with width 10 runs x from -2 to 11.
        for (int y = -padding; y < ySize + padding; y++)
        {
            for (int x = -padding; x < xSize + padding; x++)
            {
                if (y < 0 || y > ySize - 1 || x < 0 || x > xSize - 1)
                {
                    tilemap.SetTile(new Vector3Int(x, y, 0), tileBase);
                }
            }
        }

        for (int y = 0; y < ySize; y++)
        {
            for (int x = 0; x < xSize; x++)
            {
                if (activeTilesWall[y * xSize + x])
                {
                    tilemapWalls.SetTile(new Vector3Int(x, y, 0), wallBase);
                }
            }
        }

        for (int y = 0; y < ySize; y++)
        {
            for (int x = 0; x < xSize; x++)
            {
                tilemapFloor.SetTile(new Vector3Int(x, y, 0), floorBase);
            }
        }

        tilemap.RefreshAllTiles();

        tilemapWalls.RefreshAllTiles();

        tilemapFloor.RefreshAllTiles();
    }

    public void Clear()
    {
        tilemap.ClearAllTiles();

        tilemapWalls.ClearAllTiles();

        tilemapFloor.ClearAllTiles();

        tilemap.RefreshAllTiles();
    }

    /// <summary>
    /// Seeds Unity's global Random from the current millisecond, then picks Seed in 0..499; this
    /// also changes the global Random state for other callers.
    /// </summary>
    public void Reseed()
    {
        Random.InitState(System.DateTime.Now.Millisecond);

        Seed = Random.Range(0, 500);
    }

    [HideInInspector]
    public bool visualize = true;

    /// <summary>
    /// Draws each tile as a cube sized by its scaled noise, black where solid. It reads gizmoPoints
    /// and gizmoTiles, which UpdateGizmos sets.
    /// </summary>
    private void OnDrawGizmosSelected()
    {
        if (!visualize)
        {
            return;
        }
        for (int y = 0; y < height; y++)
        {
            for (int x = 0; x < width; x++)
            {
                float value = gizmoPoints[y * width + x];
                if (gizmoTiles[y * width + x])
                {
                    Gizmos.color = Color.black;
                }
                else
                {
                    Gizmos.color = Color.white;
                }
                Gizmos.DrawCube(new Vector3(x, y, 0), new Vector3(value, value, 0.1f));
            }
        }
        if (placers != null)
        {
            foreach (Placer placer in placers)
            {
                if (placer.placements == null)
                {
                    // Rolls placements for every placer from lastGeneratedTiles, not just the one
                    // missing them.
                    GeneratePlacers(lastGeneratedTiles);
                }

                Vector2Int[] pos = placer.placements;

                if (placer.preview)
                {
                    Gizmos.color = placer.color;
                    for (int i = 0; i < pos.Length; i++)
                    {
                        Gizmos.DrawWireCube(new Vector3(pos[i].x, pos[i].y), Vector3.one * 0.9f);
                    }
                    // Circle of safezone radius around spawn, inside which this placer is never
                    // placed.
                    Gizmos.DrawWireSphere(new Vector3(spawnPosition.x, spawnPosition.y, 0), placer.safezone);
                }
            }
        }
        Gizmos.color = Color.blue;
        // Outlines the spawn box and marks the rolled point; the exit is drawn below in green.
        Gizmos.DrawWireCube(new Vector3(spawnAreaPosition.x, spawnAreaPosition.y, 0), new Vector3(spawnAreaSize.x, spawnAreaSize.y, 1));
        Gizmos.DrawSphere(new Vector3(spawnPosition.x, spawnPosition.y, 0), 1);

        Gizmos.color = Color.green;
        Gizmos.DrawWireCube(new Vector3(exitAreaPosition.x, exitAreaPosition.y, 0), new Vector3(exitAreaSize.x, exitAreaSize.y, 1));
        Gizmos.DrawSphere(new Vector3(exitPosition.x, exitPosition.y, 0), 1);

    }

    /// <summary>
    /// Every inspector edit runs a full generation, which overwrites spawnPosition, exitPosition,
    /// lastGeneratedTiles and all placements.
    /// </summary>
    private void OnValidate()
    {
        UpdateGizmos();
    }

    float[] gizmoPoints;
    bool[] gizmoTiles;

    public void UpdateGizmos()
    {
        // The noise is computed again inside DoGeneration; both give the same values because the
        // sampling is deterministic.
        gizmoPoints = GenerateNoise(width, height);
        gizmoTiles = DoGeneration();
    }

    /// <summary>
    /// Open region as a growing list of tile coordinates.
    /// </summary>
    class Room
    {
        public Vector2Int[] tiles;

        public Room()
        {
            tiles = new Vector2Int[0];
        }

        /// <summary>
        /// Copies into an array one longer on every add, so building a room of n tiles costs about
        /// n squared copies.
        /// </summary>
        public void AddTile(Vector2Int tile)
        {
            Vector2Int[] newTiles = new Vector2Int[tiles.Length + 1];

            for (int i = 0; i < tiles.Length; i++)
            {
                newTiles[i] = tiles[i];
            }

            newTiles[newTiles.Length - 1] = tile;

            tiles = newTiles;
        }
    }

}
