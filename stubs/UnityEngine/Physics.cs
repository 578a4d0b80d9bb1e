// A stand-in for Unity's 2D physics, plain: no simulation. Bodies keep their values and take
// impulses; raycasts test the boxes of enabled BoxCollider2Ds. The host delivers triggers and
// collisions with SendMessage, as the physics engine would.
using System;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode2D { Force, Impulse }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1;
        public float drag;
        public float mass = 1;

        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            // Velocity changes at once; in Unity, AddForce only takes effect at the next physics
            // step, so reading velocity right after the call differs.
            velocity += mode == ForceMode2D.Impulse ? force / mass : force / mass * Time.fixedDeltaTime;
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
    }

    public class PlatformEffector2D : Behaviour
    {
        public float surfaceArc = 180;
    }

    public class Collision2D { }

    public struct RaycastHit2D
    {
        public Vector2 point;
        public float distance;
        public Collider2D collider;

        public static implicit operator bool(RaycastHit2D hit)
        {
            return hit.collider != null;
        }
    }

    public static class Physics2D
    {
        public const int DefaultRaycastLayers = ~(1 << 2);
        public static Vector2 gravity = new Vector2(0, -9.81f);

        /// <summary>The nearest enabled BoxCollider2D on the ray within distance and layerMask; a ray starting inside a box hits it at once.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            Vector2 dir = direction.normalized;
            RaycastHit2D best = new RaycastHit2D { distance = float.PositiveInfinity };
            foreach (BoxCollider2D box in Object.FindObjectsOfType<BoxCollider2D>())
            {
                if (!box.enabled || (layerMask & (1 << box.gameObject.layer)) == 0)
                {
                    continue;
                }
                // The box sits on the transform's position at its own size. Unity would also apply
                // the collider's offset and the transform's scale and rotation.
                Vector2 center = box.transform.position;
                Vector2 half = box.size / 2;
                float near = 0;
                float far = distance;
                if (Slab(origin.x, dir.x, center.x - half.x, center.x + half.x, ref near, ref far)
                    && Slab(origin.y, dir.y, center.y - half.y, center.y + half.y, ref near, ref far)
                    && near < best.distance)
                {
                    best = new RaycastHit2D { collider = box, distance = near, point = origin + dir * near };
                }
            }
            return best.collider != null ? best : new RaycastHit2D();
        }

        static bool Slab(float start, float dir, float min, float max, ref float near, ref float far)
        {
            if (Math.Abs(dir) < 1e-7f)
            {
                return start >= min && start <= max;
            }
            float t1 = (min - start) / dir;
            float t2 = (max - start) / dir;
            near = Math.Max(near, Math.Min(t1, t2));
            far = Math.Min(far, Math.Max(t1, t2));
            return near <= far;
        }
    }
}
