// Stand-in for Unity's 2D physics: bodies under gravity with frozen axes, forces and impulses,
// stepped every 0.02 s of scaled time; box colliders that send OnTriggerEnter2D or
// OnCollisionEnter2D when they start to overlap, except between layers set never to meet.
// There is no collision response.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    [Flags]
    public enum RigidbodyConstraints2D { None = 0, FreezePositionX = 1, FreezePositionY = 2, FreezePosition = 3, FreezeAll = 7 }

    public enum ForceMode2D { Force, Impulse }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float mass = 1;
        public float gravityScale = 1;
        public RigidbodyConstraints2D constraints;

        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            velocity = velocity + force * ((mode == ForceMode2D.Force ? Physics2D.Step : 1) / mass);
        }

        internal bool moves { get { return (constraints & RigidbodyConstraints2D.FreezePosition) != RigidbodyConstraints2D.FreezePosition; } }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;

        public Rigidbody2D attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody2D body = t.GetComponent<Rigidbody2D>();
                    if (body != null)
                        return body;
                }
                return null;
            }
        }

        internal virtual Vector2 extent { get { return Vector2.zero; } }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        internal override Vector2 extent { get { return size; } }
    }

    public struct ContactPoint2D
    {
        public Vector2 point;
    }

    public class Collision2D
    {
        public GameObject gameObject { get; internal set; }
        public ContactPoint2D[] contacts { get; internal set; }
    }

    public static class Physics2D
    {
        public const float Step = 0.02f;
        public static Vector2 gravity = new Vector2(0, -9.81f);
        static readonly HashSet<(int, int)> ignored = new HashSet<(int, int)>();
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            if (ignore)
            {
                ignored.Add((layer1, layer2));
                ignored.Add((layer2, layer1));
            }
            else
            {
                ignored.Remove((layer1, layer2));
                ignored.Remove((layer2, layer1));
            }
        }

        struct Box { public Collider2D collider; public float minX, minY, maxX, maxY; public bool moves; }

        internal static void Simulate()
        {
            foreach (Rigidbody2D body in Engine.bodies.ToArray())
            {
                if (body.destroyed || !body.gameObject.wasActive)
                    continue;
                Vector2 v = body.velocity;
                if ((body.constraints & RigidbodyConstraints2D.FreezePositionY) != 0) v.y = 0;
                else v.y += gravity.y * body.gravityScale * Step;
                if ((body.constraints & RigidbodyConstraints2D.FreezePositionX) != 0) v.x = 0;
                body.velocity = v;
                if (v.x != 0 || v.y != 0)
                    body.transform.position = body.transform.position + (Vector3)(v * Step);
            }

            var boxes = new List<Box>();
            foreach (Collider2D c in Engine.colliders)
            {
                if (c.destroyed || !c.enabledValue || !c.gameObject.wasActive)
                    continue;
                // The box stays axis-aligned whatever the transform's rotation, unlike Unity's
                // BoxCollider2D, which turns with it.
                Vector3 center = c.transform.TransformPoint(c.offset), scale = c.transform.lossyScale;
                float hx = Math.Abs(c.extent.x * scale.x) / 2, hy = Math.Abs(c.extent.y * scale.y) / 2;
                Rigidbody2D body = c.attachedRigidbody;
                boxes.Add(new Box { collider = c, minX = center.x - hx, maxX = center.x + hx, minY = center.y - hy, maxY = center.y + hy, moves = body != null && body.moves });
            }

            var now = new HashSet<(Collider2D, Collider2D)>();
            var began = new List<(Box, Box)>();
            for (int i = 0; i < boxes.Count; i++)
            {
                if (!boxes[i].moves)
                    continue;
                for (int j = 0; j < boxes.Count; j++)
                {
                    Box a = boxes[i], b = boxes[j];
                    if (i == j || (b.moves && j < i) || ignored.Contains((a.collider.gameObject.layer, b.collider.gameObject.layer)))
                        continue;
                    if (a.minX >= b.maxX || b.minX >= a.maxX || a.minY >= b.maxY || b.minY >= a.maxY)
                        continue;
                    var pair = a.collider.id < b.collider.id ? (a.collider, b.collider) : (b.collider, a.collider);
                    now.Add(pair);
                    if (!touching.Contains(pair))
                        began.Add((a, b));
                }
            }
            touching = now;

            // Only the Enter messages are sent; Unity also sends the Stay and Exit messages for
            // triggers and collisions.
            foreach (var (a, b) in began)
            {
                if (!a.collider.gameObject.wasActive || !b.collider.gameObject.wasActive)
                    continue;
                if (a.collider.isTrigger || b.collider.isTrigger)
                {
                    Engine.SendToObject(a.collider.gameObject, "OnTriggerEnter2D", b.collider);
                    Engine.SendToObject(b.collider.gameObject, "OnTriggerEnter2D", a.collider);
                    continue;
                }
                // The single contact point is the centre of the overlap box; Unity reports points
                // on the touching edges.
                var point = new Vector2((Math.Max(a.minX, b.minX) + Math.Min(a.maxX, b.maxX)) / 2, (Math.Max(a.minY, b.minY) + Math.Min(a.maxY, b.maxY)) / 2);
                Engine.SendToObject(a.collider.gameObject, "OnCollisionEnter2D", new Collision2D { gameObject = b.collider.gameObject, contacts = new[] { new ContactPoint2D { point = point } } });
                Engine.SendToObject(b.collider.gameObject, "OnCollisionEnter2D", new Collision2D { gameObject = a.collider.gameObject, contacts = new[] { new ContactPoint2D { point = point } } });
            }
        }
    }
}
