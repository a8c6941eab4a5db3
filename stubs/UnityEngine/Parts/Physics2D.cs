// Stand-in for Unity's engine: 2D colliders, circle casts and Rigidbody2D (written from the project's calls).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        public Vector2 offset;
        public bool isTrigger;
    }

    public sealed class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public float distance;
    }

    public static class Physics2D
    {
        // The first hit along the sweep; collider null when none.
        public static RaycastHit2D CircleCast(Vector2 origin, float radius, Vector2 direction, float distance, int layerMask)
        {
            RaycastHit2D[] hits = CircleCastAll(origin, radius, direction, distance, layerMask);
            return hits.Length > 0 ? hits[0] : default(RaycastHit2D);
        }

        // Sweeps a circle from origin along direction for distance over the enabled CircleCollider2Ds of
        // active objects whose layer is in the mask; hits sorted by distance (0 for those overlapping at the start).
        public static RaycastHit2D[] CircleCastAll(Vector2 origin, float radius, Vector2 direction, float distance, int layerMask)
        {
            Vector2 dir = direction.normalized;
            var hits = new List<RaycastHit2D>();
            foreach (CircleCollider2D c in Object.FindObjectsOfType<CircleCollider2D>())
            {
                if (!c.isActiveAndEnabled || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
                Vector3 s = c.transform.lossyScale;
                Vector2 d = (Vector2)c.transform.position + new Vector2(c.offset.x * s.x, c.offset.y * s.y) - origin;
                float reach = radius + c.radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.y));
                float along = d.x * dir.x + d.y * dir.y, gap2 = d.x * d.x + d.y * d.y - along * along;
                float t;
                if (d.magnitude <= reach) t = 0;
                else if (gap2 > reach * reach || (t = along - (float)Math.Sqrt(reach * reach - gap2)) < 0 || t > distance) continue;
                hits.Add(new RaycastHit2D { collider = c, distance = t });
            }
            return hits.OrderBy(h => h.distance).ToArray();
        }
    }

    // Mass 1: a force acts for one frame (velocity += force × deltaTime), a torque likewise on the spin in degrees.
    public sealed class Rigidbody2D : Component
    {
        [NonSerialized] Vector2 velocity;
        [NonSerialized] float angularVelocity;
        [NonSerialized] bool asleep;
        public float gravityScale = 1;
        public float drag;
        public bool isKinematic;

        public void AddForce(Vector2 force)
        {
            if (isKinematic) return;
            velocity += force * Time.deltaTime;
            asleep = false;
        }

        public void AddTorque(float torque)
        {
            if (isKinematic) return;
            angularVelocity += torque * Time.deltaTime;
            asleep = false;
        }

        // Stops the body until the next force.
        public void Sleep()
        {
            velocity = Vector2.zero;
            angularVelocity = 0;
            asleep = true;
        }

        void Update()
        {
            if (asleep) return;
            float dt = Time.deltaTime;
            if (!isKinematic) velocity = (velocity + new Vector2(0, -9.81f * gravityScale * dt)) * (1 / (1 + dt * drag));
            if (velocity != Vector2.zero) transform.position += (Vector3)(velocity * dt);
            if (angularVelocity != 0)
            {
                Vector3 e = transform.rotation.eulerAngles;
                transform.rotation = Quaternion.Euler(e.x, e.y, e.z + angularVelocity * dt);
            }
        }
    }
}
