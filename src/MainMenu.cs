/*
 * Starts a new game by transitioning to build-index scene 2.
 */
using UnityEngine;

public class MainMenu : MonoBehaviour
{
    public void NewGame()
    {
        //scene transition
        SceneTransition.sceneTransition.ChangeScene(2);
    }
}
