using UnityEngine;

public class Spawn : MonoBehaviour
{
    /// <summary>
    /// Moves to the generator's spawn tile, using tile coordinates as world position.
    /// </summary>
    private void Start()
    {
        Vector2 exitPos = FindObjectOfType<TileGenerator>().spawnPosition;
        transform.position = exitPos;
    }
}
