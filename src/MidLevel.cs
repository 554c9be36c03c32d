/*
 * Loads the scene after the scorekeeper's last level index, with no transition.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MidLevel : MonoBehaviour
{
    private void Awake()
    {
        
    }

    public void NextLevel()
    {
        SceneManager.LoadScene(Scorekeeper.scorekeeper.lastLevel + 1);
    }
}
