// Stand-in of the Unity engine's 2D physics, plain: bodies move by their velocity (with gravity when Dynamic),
// colliders are boxes that send trigger messages, a point raycast, hinge joints that spring a body back to
// its place and area effectors that push the bodies in their trigger (for running the game's scripts outside Unity).
using System.Collections.Generic;

namespace UnityEngine
{
    public enum RigidbodyType2D { Dynamic, Kinematic, Static }

    public class Rigidbody2D : Component
    {
        public RigidbodyType2D bodyType = RigidbodyType2D.Dynamic;
        public float gravityScale = 1f;
        public Vector2 velocity;

        public Vector2 position
        {
            get => transform.position;
            set => transform.position = new Vector3(value.x, value.y, transform.position.z);
        }

        internal void Move(float dt)
        {
            if (bodyType == RigidbodyType2D.Static) return;
            if (bodyType == RigidbodyType2D.Dynamic) velocity.y -= 9.81f * gravityScale * dt;
            position += velocity * dt;
        }
    }

    /// <summary>A box: size × scale (the product of localScale up the parents) around position + offset.</summary>
    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;

        internal abstract Vector2 Size { get; }

        internal bool Holds(Vector2 p, out Vector2 center, out Vector2 half)
        {
            center = (Vector2)transform.position + offset;
            Vector2 scale = transform.lossyScale;
            half = new Vector2(System.Math.Abs(Size.x * scale.x) / 2f, System.Math.Abs(Size.y * scale.y) / 2f);
            return System.Math.Abs(p.x - center.x) <= half.x && System.Math.Abs(p.y - center.y) <= half.y;
        }

        internal Rigidbody2D Body()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                var body = t.gameObject.GetComponent<Rigidbody2D>();
                if (body != null) return body;
            }
            return null;
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1f, 1f);
        internal override Vector2 Size => size;
    }

    /// <summary>Its shape is the box the host gives it in size.</summary>
    public class PolygonCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1f, 1f);
        internal override Vector2 Size => size;
    }

    /// <summary>Holds its Dynamic body near the offset from connectedBody that it had when the joint first acted.</summary>
    public class HingeJoint2D : Behaviour
    {
        public bool autoConfigureConnectedAnchor = true;
        public Rigidbody2D connectedBody;
        public Vector2 anchor, connectedAnchor;
        Vector2? held;

        /// <summary>A critically damped spring: a push of 6 units a second sways the body by about one unit, gone in two seconds.</summary>
        internal void Hold(float dt)
        {
            Rigidbody2D body = gameObject.GetComponent<Rigidbody2D>();
            if (body == null || body.bodyType != RigidbodyType2D.Dynamic || connectedBody == null) return;
            Vector2 offset = body.position - connectedBody.position;
            if (held == null) held = offset;
            body.velocity += ((held.Value - offset) * 6.25f - (body.velocity - connectedBody.velocity) * 5f) * dt;
        }
    }

    /// <summary>Pushes the Dynamic bodies whose colliders overlap its object's trigger collider (bodies have mass 1).</summary>
    public class AreaEffector2D : Behaviour
    {
        public float forceAngle, forceMagnitude;

        internal void Push(Rigidbody2D body, float dt)
        {
            if (body == null || body.bodyType != RigidbodyType2D.Dynamic) return;
            double angle = (forceAngle + transform.eulerAngles.z) * System.Math.PI / 180.0;
            body.velocity += new Vector2((float)System.Math.Cos(angle), (float)System.Math.Sin(angle)) * forceMagnitude * dt;
        }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
    }

    public static class Physics2D
    {
        internal static readonly List<(Collider2D a, Collider2D b)> contacts = new List<(Collider2D, Collider2D)>();

        /// <summary>With a zero direction: the collider whose box holds the point, the last made on top.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
        {
            List<Collider2D> cols = Colliders();
            for (int i = cols.Count - 1; i >= 0; i--)
                if (cols[i].Holds(origin, out _, out _)) return new RaycastHit2D { collider = cols[i] };
            return default;
        }

        static List<Collider2D> Colliders()
        {
            var list = new List<Collider2D>();
            foreach (Component c in Engine.comps)
                if (c is Collider2D col && col.enabled && !col.gone && Engine.Live(col.gameObject)) list.Add(col);
            return list;
        }

        internal static void Step(float dt)
        {
            foreach (Component c in Engine.comps.ToArray())
                if (c is HingeJoint2D joint && joint.enabled && !joint.gone && Engine.Live(joint.gameObject)) joint.Hold(dt);
            foreach (Component c in Engine.comps.ToArray())
                if (c is Rigidbody2D body && !body.gone && Engine.Live(body.gameObject)) body.Move(dt);

            List<Collider2D> cols = Colliders();
            var now = new List<(Collider2D a, Collider2D b)>();
            for (int i = 0; i < cols.Count; i++)
                for (int j = i + 1; j < cols.Count; j++)
                {
                    Collider2D a = cols[i], b = cols[j];
                    if (a.gameObject == b.gameObject || !a.isTrigger && !b.isTrigger) continue;
                    Rigidbody2D ra = a.Body(), rb = b.Body();
                    if (ra == null && rb == null || ra == rb) continue;
                    a.Holds(default, out Vector2 ca, out Vector2 ha);
                    b.Holds(default, out Vector2 cb, out Vector2 hb);
                    if (System.Math.Abs(ca.x - cb.x) < ha.x + hb.x && System.Math.Abs(ca.y - cb.y) < ha.y + hb.y) now.Add((a, b));
                }

            foreach (var pair in contacts.ToArray())
                if (IndexOf(now, pair) < 0)
                {
                    contacts.RemoveAt(IndexOf(contacts, pair));
                    Tell(pair.a, "OnTriggerExit2D", pair.b);
                    Tell(pair.b, "OnTriggerExit2D", pair.a);
                }
            foreach (var pair in now)
            {
                Effect(pair.a, pair.b, dt);
                Effect(pair.b, pair.a, dt);
                bool stay = IndexOf(contacts, pair) >= 0;
                if (!stay) contacts.Add(pair);
                Tell(pair.a, stay ? "OnTriggerStay2D" : "OnTriggerEnter2D", pair.b);
                Tell(pair.b, stay ? "OnTriggerStay2D" : "OnTriggerEnter2D", pair.a);
            }
        }

        static void Effect(Collider2D area, Collider2D other, float dt)
        {
            AreaEffector2D effector = area.gameObject.GetComponent<AreaEffector2D>();
            if (area.isTrigger && effector != null && effector.enabled) effector.Push(other.Body(), dt);
        }

        /// <summary>Before destroyed objects go, their contacts part: both sides hear it while they still exist.</summary>
        internal static void Leave()
        {
            foreach (var pair in contacts.ToArray())
                if (pair.a.gameObject.dying || pair.b.gameObject.dying)
                {
                    contacts.RemoveAt(IndexOf(contacts, pair));
                    Tell(pair.a, "OnTriggerExit2D", pair.b);
                    Tell(pair.b, "OnTriggerExit2D", pair.a);
                }
        }

        // By reference: destroyed colliders all compare equal to null.
        static int IndexOf(List<(Collider2D a, Collider2D b)> list, (Collider2D a, Collider2D b) pair) =>
            list.FindIndex(p => ReferenceEquals(p.a, pair.a) && ReferenceEquals(p.b, pair.b));

        static void Tell(Collider2D self, string message, Collider2D other)
        {
            if (!self.gone && Engine.Live(self.gameObject)) Engine.SendAll(self.gameObject, message, other);
        }
    }
}
