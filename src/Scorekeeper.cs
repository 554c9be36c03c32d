using UnityEngine;
using UnityEngine.SceneManagement;

public class Scorekeeper : MonoBehaviour
{
    public static Scorekeeper scorekeeper;
    public bool alive = true;
    public int currentScore = 0;
    public int enemiesChained = 0;
    public int enemiesKilled = 0;
    public int timeUsed = 0;
    public int lastLevel = 0;

    void Awake() {
        if (scorekeeper == null) {
            scorekeeper = this;
            DontDestroyOnLoad(this);
            // Automatically set last level if a level got loaded from editor for testing
            SceneManager.activeSceneChanged += (SetNewScene);
        } else {
            // Only the component is destroyed, not the duplicate's GameObject.
            Destroy(this);
        }
    }

    void SetNewScene(Scene current, Scene next) {
        // Update the last level, the menu and credits are always index 0 and 1
        if (next.buildIndex != 0 && next.buildIndex != 1) {
            lastLevel = next.buildIndex;
        }
    }

    public int CalculateScore() {
        // The time bonus falls as time is used and stops at zero from 15000; for example, 2
        // chained, 5 killed and 14000 time gives 6 + 5 + 1000 = 1011.
        return (enemiesChained * 3) + enemiesKilled + Mathf.Max(0, 15000 - timeUsed);
    }

    public void Clear() {
        currentScore = 0;
    }
}
