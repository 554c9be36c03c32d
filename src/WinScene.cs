/*
 * Button handlers: Restart goes to build-index scene 0 with a transition; Quit closes the
 * application.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class WinScene : MonoBehaviour
{
    public void Restart()
    {
        SceneTransition.sceneTransition.ChangeScene(0);
    }

    public void Quit()
    {
        Application.Quit();
    }
}
