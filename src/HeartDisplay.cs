/*
 * Builds one heart image per point of the player's max HP in a row, then recolors them to show
 * current HP. Hearts are built in Start, after Awake has found the Player; SetHp recolors whatever
 * hearts exist then, red for the first hp and gray for the rest.
 */
using UnityEngine;
using UnityEngine.UI;

public class HeartDisplay : MonoBehaviour
{
    public GameObject heartPrefab;
    Player player;

    [SerializeField] Image[] hearts;
    public float heartDistance;
    public Vector2 offset;

    private void Awake()
    {
        player = FindObjectOfType<Player>();
    }

    private void Start()
    {
        SpawnHearts();
    }

    private void SpawnHearts()
    {
        int hp = player.maxHp;
        hearts = new Image[hp];

        for (int i = 0; i < hp; i++)
        {
            GameObject heart = Instantiate(heartPrefab, transform);
            // Heart i sits heartDistance * i to the right of this object's position plus offset;
            // with offset (0,0) and heartDistance 0.5 the third heart is 1 unit right.
            heart.transform.position = new Vector2(transform.position.x, transform.position.y) + offset + new Vector2(heartDistance * i, 0);
            // Restores this object's z, because the Vector2 assignment above sets z to 0.
            heart.transform.position = new Vector3(heart.transform.position.x, heart.transform.position.y, transform.position.z);
            hearts[i] = heart.GetComponent<Image>();
        }
    }

    public void SetHp(int hp)
    {
        for (int i = 0; i < hearts.Length; i++)
        {
            if(i < hp)
            {
                hearts[i].color = Color.red;
            }
            else
            {
                hearts[i].color = Color.gray;
            }
        }
    }

    private void OnDrawGizmosSelected()
    {
        Gizmos.DrawSphere(new Vector2(transform.position.x, transform.position.y) + offset, 0.1f);
    }
}
