/*
 * Three particle and sorting helpers. AddLayerComponents, at Start, gives every SpriteRenderer
 * then in the scene a SpriteLayerUpdate. ParticleCreator is a scene-wide access point that spawns
 * an effect prefab and attaches a ParticleController bound to a target transform. That controller
 * keeps the effect on the target, and once the target is gone it stops emission and removes the
 * effect five seconds later, so live particles can fade out.
 */
using UnityEngine;

public class AddLayerComponents: MonoBehaviour
{
    private void Start()
    {
        AddUpdaters();
    }
    /// <summary>
    /// Covers only renderers that exist when called; sprites spawned later get no updater, and a
    /// second call adds another updater to each.
    /// </summary>
    public void AddUpdaters()
    {
        

        foreach (SpriteRenderer re in FindObjectsOfType<SpriteRenderer>())
        {
            re.gameObject.AddComponent<SpriteLayerUpdate>();
        }
    }
}

public class ParticleController : MonoBehaviour
{
    public Transform tr;
    private ParticleSystem[] pSys;

    private void Awake()
    {
        pSys = GetComponentsInChildren<ParticleSystem>();

        
    }

    private void Start()
    {
        // Start runs after ParticleCreator has assigned tr, so the effect begins on its target
        // rather than at the prefab position.
        transform.position = tr.position;
    }

    private void FixedUpdate()
    {
        // Unity's overloaded null check is also true once the target object has been destroyed.
        if (tr == null)
        {

            foreach(ParticleSystem p in pSys)
            {
                ParticleSystem.EmissionModule emission = p.emission;
                // Zero emission lets particles already alive finish their lifetime instead of
                // vanishing.
                emission.rateOverTime = 0;
            }

            // Scheduled again on every later step until the first call destroys the effect.
            Invoke("Kill", 5f);
        }
        else
        {
            transform.position = tr.position;
        }
    }

    private void Kill()
    {
        Destroy(gameObject);
    }
}
public class ParticleCreator : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so with several creators the last one awakened is the one used.
    /// </summary>
    public static ParticleCreator creator;

    public GameObject candleDeathSystem;
    public GameObject explosionDynamite;
    public GameObject dustPuff;
    public GameObject smallFire;
    public GameObject minerDeath;

    private void Awake()
    {
        creator = this;
    }
    private void Particle(Transform tr, GameObject pSystem)
    {
        // AddComponent runs the controller's Awake immediately, before tr is assigned; the
        // assignment still lands before its Start and FixedUpdate.
        Instantiate(pSystem).AddComponent<ParticleController>().tr = tr;
    }

    public void CandleDeath(Transform tr)
    {
        Particle(tr, candleDeathSystem);
    }
    public void Explosion(Transform tr)
    {
        Particle(tr, explosionDynamite);
    }
    public void Dustpuff(Transform tr)
    {
        Particle(tr, dustPuff);
    }
    public void SmallFire(Transform tr)
    {
        Particle(tr, smallFire);
    }

    public void MinerDeath(Transform tr)
    {
        Particle(tr, minerDeath);
    }
}
