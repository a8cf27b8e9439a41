// Stand-in for the Unity engine (UnityEngine): colliders, rigidbodies and physics queries. There is
// no contact solver: the host delivers contacts with UnityHost.Touch.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode { Force, Acceleration, Impulse }

    public abstract class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        internal abstract bool Overlaps(Vector3 point, float radius);
        internal abstract bool Hit(Ray ray, out float distance);
    }

    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero, size = Vector3.one;

        // The ray or point in the box's own frame, with the box's half extents.
        Vector3 Local(Vector3 p) => Quaternion.Inverse(transform.rotation) * (p - transform.TransformPoint(center));
        Vector3 Half { get { var s = Vector3.Scale(size, transform.lossyScale) * 0.5f; return new Vector3(MathF.Abs(s.x), MathF.Abs(s.y), MathF.Abs(s.z)); } }

        internal override bool Overlaps(Vector3 point, float radius)
        {
            Vector3 p = Local(point), h = Half;
            var near = new Vector3(Math.Clamp(p.x, -h.x, h.x), Math.Clamp(p.y, -h.y, h.y), Math.Clamp(p.z, -h.z, h.z));
            return (p - near).magnitude <= radius;
        }

        internal override bool Hit(Ray ray, out float distance)
        {
            Vector3 o = Local(ray.origin), d = Quaternion.Inverse(transform.rotation) * ray.direction, h = Half;
            float near = float.NegativeInfinity, far = float.PositiveInfinity;
            distance = 0;
            for (int i = 0; i < 3; i++)
            {
                float oi = i == 0 ? o.x : i == 1 ? o.y : o.z, di = i == 0 ? d.x : i == 1 ? d.y : d.z, hi = i == 0 ? h.x : i == 1 ? h.y : h.z;
                if (MathF.Abs(di) < 1e-8f) { if (oi < -hi || oi > hi) return false; continue; }
                float a = (-hi - oi) / di, b = (hi - oi) / di;
                near = MathF.Max(near, MathF.Min(a, b)); far = MathF.Min(far, MathF.Max(a, b));
            }
            if (near > far || far < 0) return false;
            // A ray that starts inside the box hits it at distance 0 in this stub, as one inside a
            // sphere does below. Unity's raycasts do not detect a collider that contains the ray's
            // origin.
            distance = MathF.Max(near, 0);
            return true;
        }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public float radius = 0.5f;
        Vector3 World => transform.TransformPoint(center);
        float WorldRadius { get { var s = transform.lossyScale; return radius * MathF.Max(MathF.Abs(s.x), MathF.Max(MathF.Abs(s.y), MathF.Abs(s.z))); } }

        internal override bool Overlaps(Vector3 point, float r) => (point - World).magnitude <= r + WorldRadius;

        internal override bool Hit(Ray ray, out float distance)
        {
            Vector3 m = ray.origin - World;
            float b = Vector3.Dot(m, ray.direction), c = m.sqrMagnitude - WorldRadius * WorldRadius, disc = b * b - c;
            distance = 0;
            if (c > 0 && b > 0 || disc < 0) return false;
            distance = MathF.Max(-b - MathF.Sqrt(disc), 0);
            return true;
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity, angularVelocity;

        // The body's mass is 1: an impulse changes the velocity by itself, a force or an
        // acceleration by itself over one fixed step.
        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force) =>
            velocity += mode == ForceMode.Impulse ? force : force * Time.fixedDeltaTime;

        /// <summary>
        /// Bodies move here only by their own velocity and get no gravity, unlike Unity, where a
        /// rigidbody falls under gravity by default.
        /// </summary>
        internal void Move(float dt)
        {
            transform.position += velocity * dt;
            if (angularVelocity.sqrMagnitude > 0)
                transform.rotation = Quaternion.AngleAxis(angularVelocity.magnitude * dt * Mathf.Rad2Deg, angularVelocity) * transform.rotation;
        }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public float distance;
        public Vector3 point;
        public Transform transform => collider?.transform;
    }

    public class Collision
    {
        public Collision(Collider other) { collider = other; }
        public Collider collider { get; }
        public GameObject gameObject => collider.gameObject;
        public Transform transform => collider.transform;
    }

    public static class Physics
    {
        static IEnumerable<Collider> Live(int layerMask) => UnityHost.objects.Where(g => g.Running && (layerMask & 1 << g.layer) != 0)
            .SelectMany(g => g.components.OfType<Collider>()).Where(c => c.enabled).ToList();

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = -1) =>
            Live(layerMask).Where(c => c.Overlaps(position, radius)).ToArray();

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = -1)
        {
            hitInfo = default;
            float best = maxDistance;
            foreach (var c in Live(layerMask))
                if (c.Hit(ray, out float d) && d <= best)
                {
                    best = d;
                    hitInfo = new RaycastHit { collider = c, distance = d, point = ray.origin + ray.direction * d };
                }
            return hitInfo.collider != null;
        }
    }
}
