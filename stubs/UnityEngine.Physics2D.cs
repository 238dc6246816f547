// Stand-in for the Unity engine's 2D physics: axis-aligned boxes, bodies that fall and stand on boxes,
// and contact messages. No turned boxes, friction or bounce.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new() { value = value };
    }

    /// <summary>While enabled, its body hangs still.</summary>
    public class Joint2D : Behaviour { }

    /// <summary>Mass 1; a torque turns the body about z.</summary>
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        internal float angularVelocity;
        public void AddForce(Vector2 force) => velocity += force * 0.02f;
        /// <summary>
        /// Adds the torque straight to the angular velocity, with no time step or inertia; the
        /// engine scales it by both.
        /// </summary>
        public void AddTorque(float torque) => angularVelocity += torque;
    }

    /// <summary>A box of the given size around its transform's position.</summary>
    public class Collider2D : Component
    {
        /// <summary>
        /// Each Collider2D here is a box that ignores rotation and scale; in the engine Collider2D
        /// is abstract and only BoxCollider2D has a size.
        /// </summary>
        public Vector2 size = new(1, 1);
        public bool isTrigger;
        internal float Left => transform.position.x - size.x / 2;
        internal float Right => transform.position.x + size.x / 2;
        internal float Bottom => transform.position.y - size.y / 2;
        internal float Top => transform.position.y + size.y / 2;
    }

    public class Collision2D
    {
        public GameObject gameObject { get; }
        public Transform transform => gameObject.transform;
        internal Collision2D(GameObject other) => gameObject = other;
    }

    public static class Physics2D
    {
        public static Vector2 gravity = new(0, -9.81f);
        internal static List<(Collider2D a, Collider2D b)> contacts = new();

        public static Collider2D OverlapArea(Vector2 pointA, Vector2 pointB, int layerMask) =>
            Boxes().FirstOrDefault(c => (layerMask & 1 << c.gameObject.layer) != 0
                && c.Left <= System.Math.Max(pointA.x, pointB.x) && c.Right >= System.Math.Min(pointA.x, pointB.x)
                && c.Bottom <= System.Math.Max(pointA.y, pointB.y) && c.Top >= System.Math.Min(pointA.y, pointB.y));

        static List<Collider2D> Boxes() =>
            Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<Collider2D>()).ToList();

        static bool Touch(Collider2D a, Collider2D b) =>
            a.Left <= b.Right + 1e-3f && b.Left <= a.Right + 1e-3f && a.Bottom <= b.Top + 1e-3f && b.Bottom <= a.Top + 1e-3f;

        /// <summary>
        /// One physics step: each body falls and moves, and stands on the top of a solid box that it
        /// reaches; then the contacts of the boxes where they now stand (enter and exit messages).
        /// </summary>
        internal static void Simulate(float dt)
        {
            var boxes = Boxes();
            foreach (var box in boxes)
            {
                var body = box.GetComponent<Rigidbody2D>();
                var joint = box.GetComponent<Joint2D>();
                if (!body) continue;
                if (joint && joint.enabled)
                {
                    body.velocity = Vector2.zero;
                    continue;
                }
                float bottom = box.Bottom;
                body.velocity += gravity * dt;
                box.transform.position += body.velocity * dt;
                box.transform.rotation = Quaternion.Euler(0, 0, box.transform.rotation.eulerAngles.z + body.angularVelocity * dt);
                // Only a falling body lands, and only on the top of a box; from the side or from
                // below it passes through, where the engine would block it.
                if (box.isTrigger || body.velocity.y > 0) continue;
                var floor = boxes.FirstOrDefault(o => o != box && !o.isTrigger
                    && o.Top <= bottom + 1e-4f && o.Top > box.Bottom && o.Left < box.Right && o.Right > box.Left);
                if (!floor) continue;
                box.transform.position += new Vector3(0, floor.Top - box.Bottom, 0);
                body.velocity = Vector2.zero;
                body.angularVelocity = 0;
            }

            var touching = new List<(Collider2D a, Collider2D b)>();
            for (int i = 0; i < boxes.Count; i++)
                for (int j = i + 1; j < boxes.Count; j++)
                    if ((boxes[i].GetComponent<Rigidbody2D>() || boxes[j].GetComponent<Rigidbody2D>()) && Touch(boxes[i], boxes[j]))
                        touching.Add((boxes[i], boxes[j]));
            var left = contacts.Except(touching).ToList();
            var entered = touching.Except(contacts).ToList();
            contacts = touching;
            foreach (var (a, b) in left) Tell(a, b, false);
            foreach (var (a, b) in entered) Tell(a, b, true);
        }

        static void Tell(Collider2D a, Collider2D b, bool enter)
        {
            foreach (var (self, other) in new[] { (a, b), (b, a) })
                foreach (var script in self.gameObject.components.OfType<MonoBehaviour>().ToList())
                {
                    // Triggers never get OnTriggerExit2D here, unlike the engine.
                    if (!a.isTrigger && !b.isTrigger) script.Send(enter ? "OnCollisionEnter2D" : "OnCollisionExit2D", new Collision2D(other.gameObject));
                    else if (enter) script.Send("OnTriggerEnter2D", other);
                }
        }
    }
}
