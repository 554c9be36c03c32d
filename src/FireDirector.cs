/*
 * Points the particle system's force-over-lifetime from the player toward the exit on every
 * physics step, scaled by strength. With the player at (0, 0), the exit at (3, 4) and strength 2,
 * the force is (1.2, 1.6).
 */
using UnityEngine;

public class FireDirector : MonoBehaviour
{
    private Player player;
    private Exit exit;
    public ParticleSystem pSystem;
    [Range(0.1f, 3)]
    public float strength;

    private void Awake()
    {
        player = FindObjectOfType<Player>();
        exit = FindObjectOfType<Exit>();
    }
    private void FixedUpdate()
    {
        Vector2 direction = player.transform.position - exit.transform.position;

        // Negating player minus exit gives exit minus player, so the particles drift toward the
        // exit.
        direction = -direction.normalized;

        ParticleSystem.ForceOverLifetimeModule module = pSystem.forceOverLifetime;

        module.x = direction.x * strength;
        module.y = direction.y * strength;

        
    }
}
