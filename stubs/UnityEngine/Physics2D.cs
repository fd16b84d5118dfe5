// Stand-in for the engine's 2D physics (UnityEngine): circle colliders only, no bodies and no
// forces. Each frame two active colliders whose circles overlap send OnTriggerEnter2D(other) to
// the components on both objects, once when they meet; they meet again only after parting.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
    }

    static class Physics2D
    {
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        internal static void Step(IEnumerable<Component> frame)
        {
            var colliders = frame.OfType<CircleCollider2D>().Where(c => !c.destroyed && c.isActiveAndEnabled).ToList();
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    CircleCollider2D a = colliders[i], b = colliders[j];
                    if (Vector2.Distance(a.transform.position, b.transform.position) > a.radius + b.radius) continue;
                    now.Add((a, b));
                    if (touching.Contains((a, b))) continue;
                    foreach (var c in a.gameObject.components.ToList()) PlayerLoop.Send(c, "OnTriggerEnter2D", b);
                    foreach (var c in b.gameObject.components.ToList()) PlayerLoop.Send(c, "OnTriggerEnter2D", a);
                }
            touching = now;
        }
    }
}
