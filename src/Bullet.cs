/*
 * A projectile enemy whose touch, dash and light reactions all do the same thing: push the player
 * away from the collider's centre and switch off the collider. Destruction is separate and happens
 * one second after AnimatorDie runs.
 */
using UnityEngine;

public class Bullet : Enemy
{
    private Player player;
    private Collider2D col;

    private void Awake()
    {
        player = FindObjectOfType<Player>();
        col = GetComponent<Collider2D>();
    }
    private void AnimatorDie()
    {
        Invoke("die", 1);
    }

    void die()
    {
        Destroy(gameObject);
    }

    public override void OnTouch()
    {
        // Adds the collider's local offset to the position to get its centre, ignoring rotation
        // and scale; the recoil direction is not normalized, so its length is the player's
        // distance from that point.
        Vector2 offset = col.offset + new Vector2(transform.position.x, transform.position.y);

        Vector2 direction = new Vector2 (player.transform.position.x, player.transform.position.y) - offset;

        player.RecoilDirection(direction);

        // With the collider off, the bullet reports no further contacts, so the player is pushed
        // at most once per bullet.
        col.enabled = false;
    }

    public override void OnDashed()
    {
        Vector2 offset = col.offset + new Vector2(transform.position.x, transform.position.y);

        Vector2 direction = new Vector2(player.transform.position.x, player.transform.position.y) - offset;

        player.RecoilDirection(direction);

        col.enabled = false;
    }
    public override void OnLit()
    {
        Vector2 offset = col.offset + new Vector2(transform.position.x, transform.position.y);

        Vector2 direction = new Vector2(player.transform.position.x, player.transform.position.y) - offset;

        player.RecoilDirection(direction);

        col.enabled = false;
    }

}
