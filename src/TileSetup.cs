/*
 * Makes a fresh level: picks a new random seed, forces adjustments on, generates and draws the
 * tiles, records the spawn point, then instantiates placer objects.
 */
using UnityEngine;
using UnityEngine.Tilemaps;

public class TileSetup : MonoBehaviour
{
    [HideInInspector]
    public Vector2 spawnPosition;

    public void StartTiles()
    {
        TileGenerator tileGenerator = GetComponent<TileGenerator>();

        tileGenerator.Reseed();

        tileGenerator.doAdjustements = true;

        tileGenerator.ApplyGeneration(tileGenerator.DoGeneration());

        spawnPosition = tileGenerator.spawnPosition;

        tileGenerator.DoPlacers();
    }


}
