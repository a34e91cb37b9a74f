// Stand-in for the Unity engine, not the engine: the host's part, which presses keys and runs frames in Unity's order.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Host
    {
        internal static List<GameObject> objects = new List<GameObject>();
        static HashSet<(BoxCollider2D, BoxCollider2D)> touching = new HashSet<(BoxCollider2D, BoxCollider2D)>();

        // Empties the scene; what it held compares equal to null from now on.
        public static void Reset()
        {
            foreach (var o in objects) o.destroyed = true;
            objects.Clear();
            touching.Clear();
            Input.down.Clear();
        }

        // The key or mouse button (KeyCode.Mouse0, Mouse1) is down during the next frame.
        public static void Press(KeyCode key) => Input.down.Add(key);

        public static void Step(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            // Bodies move and contacts are messaged before new scripts get Start here, while Unity
            // calls a script's Start ahead of its first physics step.
            Physics();
            Each(m => { if (!m.started) { m.started = true; m.Send("Start"); } });
            Each(m => { if (m.started) m.Send("Update"); });
            Each(m =>
            {
                foreach (var r in m.invokes.ToList())
                    if ((r.left -= deltaTime) <= 1e-4f) { r.left += r.rate; m.Send(r.method); }
            });
            Each(m =>
            {
                foreach (var routine in m.routines.ToList())
                    if (!routine.MoveNext()) m.routines.Remove(routine);
            });
            objects.RemoveAll(o => o.destroyed);
            Input.down.Clear();
        }

        static void Each(System.Action<MonoBehaviour> run)
        {
            foreach (var m in Object.FindObjectsOfType<MonoBehaviour>())
                if (m.gameObject.activeInHierarchy) run(m);
        }

        // Moves the bodies, then sends the trigger and collision messages of the boxes that began or ended touching.
        static void Physics()
        {
            foreach (var body in Object.FindObjectsOfType<Rigidbody2D>())
            {
                body.velocity += body.force * (Time.deltaTime / body.mass);
                body.force = Vector2.zero;
                body.transform.position += (Vector3)(body.velocity * Time.deltaTime);
            }
            var boxes = Object.FindObjectsOfType<BoxCollider2D>();
            var now = new HashSet<(BoxCollider2D, BoxCollider2D)>();
            for (int i = 0; i < boxes.Length; i++)
                for (int j = i + 1; j < boxes.Length; j++)
                {
                    BoxCollider2D a = boxes[i], b = boxes[j];
                    if (a.GetComponent<Rigidbody2D>() == null && b.GetComponent<Rigidbody2D>() == null || !a.Overlaps(b)) continue;
                    now.Add((a, b));
                    if (touching.Contains((a, b))) continue;
                    if (a.isTrigger || b.isTrigger)
                    {
                        Message(a, "OnTriggerEnter2D", b);
                        Message(b, "OnTriggerEnter2D", a);
                    }
                    else Collide(a, b, "OnCollisionEnter2D");
                }
            // Only solid contacts get an exit message here; Unity also sends OnTriggerExit2D and
            // the Stay messages, which this stub never sends.
            foreach (var (a, b) in touching.Except(now))
                if (!a.isTrigger && !b.isTrigger) Collide(a, b, "OnCollisionExit2D");
            touching = now;
        }

        static void Collide(BoxCollider2D a, BoxCollider2D b, string message)
        {
            Message(a, message, new Collision2D { gameObject = b.gameObject });
            Message(b, message, new Collision2D { gameObject = a.gameObject });
        }

        static void Message(Component to, string message, object argument)
        {
            foreach (var m in to.gameObject.components.OfType<MonoBehaviour>())
                if (m.gameObject.activeInHierarchy) m.Send(message, argument);
        }
    }
}
