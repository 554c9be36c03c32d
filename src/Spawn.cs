/*
 * Moves this object to the generator's spawn tile on start.
 */
using UnityEngine;

public class Spawn : MonoBehaviour
{
    private void Start()
    {
        Vector2 spawnPos = FindObjectOfType<TileGenerator>().spawnPosition;
        transform.position = spawnPos;
    }
}
