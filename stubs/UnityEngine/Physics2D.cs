// A plain stand-in for Unity's engine: 2D bodies seen from above (no gravity), circle colliders and
// their contact messages.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// With ForceMode2D.Force the velocity changes at once by force / mass × 0.02 s; Unity instead
    /// applies the force during its next physics step.
    /// </summary>
    public enum ForceMode2D { Force, Impulse }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float drag;
        public float mass = 1;

        public void AddForce(Vector2 force, ForceMode2D mode) =>
            velocity += force / mass * (mode == ForceMode2D.Impulse ? 1 : Time.deltaTime);
    }

    /// <summary>Every collider of the stand-in is a circle of radius around its position plus offset.</summary>
    public class Collider2D : Behaviour
    {
        public Vector2 offset;
        public float radius = 0.5f;
        public bool isTrigger;

        internal Vector2 center => (Vector2)transform.position + offset;
    }

    public class Collision2D
    {
        public GameObject gameObject;
        public Collider2D collider;
    }

    public static class Physics2D
    {
        static HashSet<(Collider2D, Collider2D)> touching = new();

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius) =>
            Colliders().Where(c => Vector2.Distance(c.center, point) < radius + c.radius).ToArray();

        static List<Collider2D> Colliders() => Engine.Live<Collider2D>().Where(c => c.enabled && c.gameObject != null).ToList();

        /// <summary>Drag, then movement, then the messages of the pairs that begin to overlap.</summary>
        internal static void Step()
        {
            foreach (var rb in Engine.Live<Rigidbody2D>())
            {
                rb.velocity *= 1 / (1 + rb.drag * Time.deltaTime);
                // Bodies simply move by their velocity and are never pushed apart where they
                // overlap; Unity resolves contacts between non-trigger colliders.
                rb.transform.position += (Vector3)(rb.velocity * Time.deltaTime);
            }
            var colliders = Colliders();
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    if (a.gameObject == b.gameObject || a.GetComponent<Rigidbody2D>() == null && b.GetComponent<Rigidbody2D>() == null
                        || Vector2.Distance(a.center, b.center) >= a.radius + b.radius)
                        continue;
                    now.Add((a, b));
                    if (touching.Contains((a, b)))
                        continue;
                    // Only the Enter messages are sent; Unity also sends Stay and Exit messages,
                    // which this stub never does.
                    if (a.isTrigger || b.isTrigger)
                    {
                        Engine.SendAll(a.gameObject, "OnTriggerEnter2D", b);
                        Engine.SendAll(b.gameObject, "OnTriggerEnter2D", a);
                    }
                    else
                    {
                        Engine.SendAll(a.gameObject, "OnCollisionEnter2D", new Collision2D { gameObject = b.gameObject, collider = b });
                        Engine.SendAll(b.gameObject, "OnCollisionEnter2D", new Collision2D { gameObject = a.gameObject, collider = a });
                    }
                }
            touching = now;
        }
    }
}
