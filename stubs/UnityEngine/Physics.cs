// Stand-in for Unity's 2D physics, which can't run here: no physics engine, just simulated bodies
// that move by their velocity and bounce at the same speed off the colliders they touch, sending
// OnCollisionEnter2D and then OnCollisionStay2D to both objects. Only the members the project's
// files call.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum RigidbodyConstraints2D
    {
        None,
        FreezeRotation
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public bool simulated = true;
        public RigidbodyConstraints2D constraints;
    }

    public class Collider2D : Behaviour
    {
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
    }

    public class Collision2D
    {
        public GameObject gameObject { get; internal set; }
    }

    public static class Physics2D
    {
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        /// <summary>The collider under the point, or null.</summary>
        public static Collider2D OverlapPoint(Vector2 point)
        {
            return Colliders().Find(c => Contact(c, point.x, point.y, 0, out _, out _, out _));
        }

        internal static void Step(float deltaTime)
        {
            HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
            List<Collider2D> colliders = Colliders();
            foreach (Rigidbody2D body in Engine.Find<Rigidbody2D>())
            {
                if (!body.simulated)
                    continue;
                Transform t = body.transform;
                t.position = new Vector3(t.position.x + body.velocity.x * deltaTime, t.position.y + body.velocity.y * deltaTime, t.position.z);
                CircleCollider2D own = body.GetComponent<CircleCollider2D>();
                if (own == null || !own.enabled)
                    continue;
                float radius = own.radius * Math.Abs(t.localScale.x);
                foreach (Collider2D other in colliders)
                {
                    if (other.gameObject == body.gameObject || !Contact(other, t.position.x, t.position.y, radius, out float nx, out float ny, out float depth))
                        continue;
                    float along = body.velocity.x * nx + body.velocity.y * ny;
                    if (along < 0)
                        body.velocity = new Vector2(body.velocity.x - 2 * along * nx, body.velocity.y - 2 * along * ny);
                    t.position = new Vector3(t.position.x + nx * depth, t.position.y + ny * depth, t.position.z);
                    now.Add((own, other));
                    string message = touching.Contains((own, other)) ? "OnCollisionStay2D" : "OnCollisionEnter2D";
                    Engine.SendTo(body.gameObject, message, new Collision2D { gameObject = other.gameObject });
                    Engine.SendTo(other.gameObject, message, new Collision2D { gameObject = body.gameObject });
                }
            }
            touching = now;
        }

        /// <summary>The enabled colliders on active objects, leaving out those of bodies that are not simulated.</summary>
        static List<Collider2D> Colliders()
        {
            return Engine.Find<Collider2D>().FindAll(c => c.enabled && c.GetComponent<Rigidbody2D>()?.simulated != false);
        }

        /// <summary>Whether a circle at (x, y) touches the collider; if so, the normal that pushes
        /// it out and how far.</summary>
        static bool Contact(Collider2D c, float x, float y, float radius, out float nx, out float ny, out float depth)
        {
            Transform t = c.transform;
            float dx = x - t.position.x, dy = y - t.position.y;
            nx = 0;
            ny = 1;
            depth = 0;
            if (c is CircleCollider2D circle)
            {
                float reach = radius + circle.radius * Math.Abs(t.localScale.x);
                float distance = (float)Math.Sqrt(dx * dx + dy * dy);
                if (distance >= reach)
                    return false;
                if (distance > 0)
                {
                    nx = dx / distance;
                    ny = dy / distance;
                }
                depth = reach - distance;
                return true;
            }
            BoxCollider2D box = (BoxCollider2D)c;
            float hx = box.size.x * Math.Abs(t.localScale.x) / 2, hy = box.size.y * Math.Abs(t.localScale.y) / 2;
            float ox = dx - Math.Clamp(dx, -hx, hx), oy = dy - Math.Clamp(dy, -hy, hy);
            float outside = (float)Math.Sqrt(ox * ox + oy * oy);
            if (outside > 0)
            {
                if (outside >= radius)
                    return false;
                nx = ox / outside;
                ny = oy / outside;
                depth = radius - outside;
                return true;
            }
            // The centre is inside the box: out through the nearest side.
            float px = hx - Math.Abs(dx), py = hy - Math.Abs(dy);
            if (px < py)
            {
                nx = Math.Sign(dx) == 0 ? 1 : Math.Sign(dx);
                ny = 0;
                depth = px + radius;
            }
            else
            {
                ny = Math.Sign(dy) == 0 ? 1 : Math.Sign(dy);
                depth = py + radius;
            }
            return true;
        }
    }

    public class Camera : Behaviour
    {
        public static Camera main { get; } = new Camera();

        /// <summary>Screen and world are the same here.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return position;
        }
    }
}
