/*
 * ChangeScene stores the target build index and sets the Out trigger on this object's Animator,
 * and ChangeSceneAnimator later loads the stored scene; the static field exposes the last instance
 * that awoke.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneTransition : MonoBehaviour
{

    public static SceneTransition sceneTransition;
    private int sceneToLoad;


    private void Awake()
    {
        sceneTransition = this;
    }
    public void ChangeScene(int scene)
    {
        sceneToLoad = scene;
        gameObject.GetComponent<Animator>().SetTrigger("Out");
    }

    private void ChangeSceneAnimator()
    {
        SceneManager.LoadScene(sceneToLoad);
    }
    
}
