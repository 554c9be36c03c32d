/*
 * Moves this object to the generator's exit tile on start; an object named Player entering its
 * trigger loads the next build-index scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Exit : MonoBehaviour
{
    private void Start()
    {
        Vector2 exitPos = FindObjectOfType<TileGenerator>().exitPosition;
        transform.position = exitPos;
    }
    public void OnTriggerEnter2D(Collider2D col)
    {
        if(col.gameObject.name == "Player")
        {
            SceneTransition.sceneTransition.ChangeScene(SceneManager.GetActiveScene().buildIndex + 1);
        }
    }
}
