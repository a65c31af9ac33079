// Stand-in for Unity's 2D physics, plain: no gravity, bodies move by their velocity each fixed step,
// colliders are boxes of their size, and overlapping pairs with a trigger get trigger messages.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float angularVelocity;

        // The force of one fixed step on a body of mass 1.
        public void AddForce(Vector2 force)
        {
            velocity = new Vector2(velocity.x + force.x * Time.fixedDeltaTime, velocity.y + force.y * Time.fixedDeltaTime);
        }

        public void AddTorque(float torque) { angularVelocity += torque * Time.fixedDeltaTime; }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 size = new Vector2(1, 1);

        internal bool touches(Vector3 point, float radius)
        {
            Vector3 c = transform.position;
            float dx = Math.Max(Math.Abs(point.x - c.x) - size.x / 2, 0);
            float dy = Math.Max(Math.Abs(point.y - c.y) - size.y / 2, 0);
            return dx * dx + dy * dy <= radius * radius;
        }

        internal bool overlaps(Collider2D other)
        {
            Vector3 a = transform.position, b = other.transform.position;
            return Math.Abs(a.x - b.x) <= (size.x + other.size.x) / 2 && Math.Abs(a.y - b.y) <= (size.y + other.size.y) / 2;
        }
    }

    public class BoxCollider2D : Collider2D { }

    public class PolygonCollider2D : Collider2D { }

    public static class Physics2D
    {
        internal static HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius)
        {
            return colliders(false).FindAll(c => c.touches(point, radius)).ToArray();
        }

        // Active colliders; with inWorld, only those whose scripts have all started.
        static List<Collider2D> colliders(bool inWorld)
        {
            var found = new List<Collider2D>();
            foreach (GameObject go in PlayerLoop.objects)
            {
                if (!go.activeInHierarchy)
                    continue;
                if (inWorld && go.components.Exists(c => c is MonoBehaviour mb && mb.enabled && !mb.started))
                    continue;
                foreach (Component c in go.components)
                    if (c is Collider2D col && col.enabled)
                        found.Add(col);
            }
            return found;
        }

        internal static void step()
        {
            float dt = Time.fixedDeltaTime;
            foreach (GameObject go in PlayerLoop.objects.ToArray())
            {
                Rigidbody2D body = go.activeInHierarchy ? go.GetComponent<Rigidbody2D>() : null;
                if (body == null)
                    continue;
                // Non-trigger colliders never stop a body here, unlike Unity, where solid
                // colliders block each other.
                go.transform.position = go.transform.position + (Vector3)body.velocity * dt;
                if (body.angularVelocity != 0)
                    go.transform.Rotate(0, 0, body.angularVelocity * dt);
            }
            List<Collider2D> all = colliders(true);
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < all.Count; i++)
            {
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider2D a = all[i], b = all[j];
                    // Neither object needs a Rigidbody2D here, while Unity sends trigger messages
                    // only when at least one of the pair has a body.
                    if (!(a.isTrigger || b.isTrigger) || !a.overlaps(b))
                        continue;
                    if (!a.gameObject.activeInHierarchy || !b.gameObject.activeInHierarchy)
                        continue;
                    now.Add((a, b));
                    // Only Enter and Stay are sent: a pair that stops overlapping gets no
                    // OnTriggerExit2D, which Unity would send.
                    string message = contacts.Contains((a, b)) ? "OnTriggerStay2D" : "OnTriggerEnter2D";
                    dispatch(a.gameObject, message, b);
                    dispatch(b.gameObject, message, a);
                }
            }
            contacts = now;
        }

        static void dispatch(GameObject go, string message, Collider2D other)
        {
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour mb && other.gameObject.activeInHierarchy)
                    PlayerLoop.send(mb, message, other);
        }
    }
}
