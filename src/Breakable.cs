/*
 * A breakable object: lighting it, directly or by chain, sets a small fire and a second later runs
 * the dash path, which puffs dust and destroys it after 0.02 seconds. Only a direct light plays
 * the fire sound.
 */
using UnityEngine;

public class Breakable : Enemy {

    public override void OnLit() {
        ParticleCreator.creator.SmallFire(transform);
        Invoke("OnDashed", 1f);
        SoundController.soundController.PlaySound("Fire");
    }
    public override void ChainLit() {
        ParticleCreator.creator.SmallFire(transform);
        Invoke("OnDashed", 1f);
    }
    public override void OnDashed() {
        ParticleCreator.creator.Dustpuff(transform);
        Invoke("Kill", 0.02f);

    }
    void Kill() {
        Destroy(gameObject);
    }
}
