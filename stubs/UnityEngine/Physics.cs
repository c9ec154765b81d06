// Stands in for the Unity engine: box and sphere colliders, raycasts, plain rigid bodies and their collisions.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public abstract class Collider : Component
    {
        public bool enabled = true;

        // Half the size of the box, lined up with the world's axes, that holds the collider.
        internal abstract Vector3 Extents { get; }

        // The distance along a unit direction to where a ray from outside enters the collider, or NaN.
        internal abstract float Cast(Vector3 origin, Vector3 direction);

        internal bool Overlaps(Collider other)
        {
            var gap = transform.position - other.transform.position;
            Vector3 a = Extents, b = other.Extents;
            return Math.Abs(gap.x) < a.x + b.x && Math.Abs(gap.y) < a.y + b.y && Math.Abs(gap.z) < a.z + b.z;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = new Vector3(1, 1, 1);

        internal override Vector3 Extents
        {
            get
            {
                var extents = Vector3.zero;
                for (var i = 0; i < 3; i++)
                {
                    var side = Vector3.zero;
                    side[i] = size[i] / 2;
                    side = transform.rotation * side;
                    extents += new Vector3(Math.Abs(side.x), Math.Abs(side.y), Math.Abs(side.z));
                }
                return extents;
            }
        }

        internal override float Cast(Vector3 origin, Vector3 direction)
        {
            var toLocal = Quaternion.Inverse(transform.rotation);
            Vector3 start = toLocal * (origin - transform.position), way = toLocal * direction;
            float near = float.NegativeInfinity, far = float.PositiveInfinity;
            for (var i = 0; i < 3; i++)
            {
                float t1 = (-size[i] / 2 - start[i]) / way[i], t2 = (size[i] / 2 - start[i]) / way[i];
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
            }
            return near > 0 && near <= far ? near : float.NaN;
        }
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;

        internal override Vector3 Extents => new Vector3(radius, radius, radius);

        internal override float Cast(Vector3 origin, Vector3 direction)
        {
            var start = origin - transform.position;
            float b = Vector3.Dot(start, direction), c = Vector3.Dot(start, start) - radius * radius;
            return c > 0 && b < 0 && b * b >= c ? -b - (float)Math.Sqrt(b * b - c) : float.NaN;
        }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point;
        public float distance;
    }

    public class Collision
    {
        public Collider collider;
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool useGravity = true;
        public bool isKinematic;
        public bool freezeRotation;

        internal List<Collider> touching = new List<Collider>();
    }

    public static class Physics
    {
        // The nearest enabled collider along the ray.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo)
        {
            hitInfo = new RaycastHit { distance = float.PositiveInfinity };
            var way = direction.normalized;
            foreach (var collider in Engine.Components<Collider>().Where(c => c.enabled))
            {
                var distance = collider.Cast(origin, way);
                if (distance < hitInfo.distance)
                    hitInfo = new RaycastHit { collider = collider, distance = distance, point = origin + way * distance };
            }
            return hitInfo.collider != null;
        }

        // A fixed step: bodies move by their velocity and fall under gravity; a body's scripts get OnCollisionEnter when
        // its colliders come into contact with another object's, and a falling body comes to rest on what it hit.
        internal static void Simulate()
        {
            var colliders = Engine.Components<Collider>().Where(c => c.enabled).ToList();
            foreach (var body in Engine.Components<Rigidbody>().Where(b => !b.isKinematic))
            {
                var own = Engine.Hierarchy(body.gameObject).SelectMany(g => g.GetComponents<Collider>()).ToList();
                if (body.useGravity)
                    body.velocity += new Vector3(0, -9.81f, 0) * Time.fixedDeltaTime;
                var from = body.transform.position;
                body.transform.position = from + body.velocity * Time.fixedDeltaTime;
                var touching = colliders.Where(c => !own.Contains(c) && own.Any(o => o.enabled && o.Overlaps(c))).ToList();
                foreach (var collider in touching.Except(body.touching))
                    foreach (var behaviour in body.gameObject.GetComponents<MonoBehaviour>())
                        behaviour.Call("OnCollisionEnter", new Collision { collider = collider });
                if (body.useGravity && touching.Count > 0)
                {
                    // It stops where it hit, then stays there in contact.
                    if (body.touching.Count > 0)
                        body.transform.position = from;
                    body.velocity = Vector3.zero;
                }
                body.touching = touching;
            }
        }
    }
}
