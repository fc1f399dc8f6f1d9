// Stand-in for the engine's physics and navigation (UnityEngine), which cannot run here: axis-aligned
// boxes, raycasts, trigger enter, plain rigid body motion and an agent that drives straight on flat ground.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode { Impulse }

    public struct RaycastHit
    {
        public Vector3 point;
        public float distance;
        public Collider collider;
    }

    public class Collider : Component
    {
        public bool isTrigger;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        // The box ignores rotation; a rigid body's box covers the way it moved this frame.
        internal Vector3 min { get { return Vector3.Min(Middle - Half, Middle - Half - Step); } }
        internal Vector3 max { get { return Vector3.Max(Middle + Half, Middle + Half - Step); } }

        Vector3 Middle { get { return transform.TransformPoint(center); } }
        Vector3 Half { get { return Vector3.Scale(size, transform.lossyScale) / 2; } }
        Vector3 Step { get { var body = GetComponent<Rigidbody>(); return body ? body.step : Vector3.zero; } }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float mass = 1;
        public float drag;
        public bool isKinematic;
        public bool useGravity = true;
        internal Vector3 step;

        // An impulse changes the velocity at once; the turn it would give is left out.
        public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode)
        {
            if (!isKinematic) velocity += force / mass;
        }

        void Update()
        {
            if (isKinematic) return;
            if (useGravity) velocity += new Vector3(0, -9.81f, 0) * Time.deltaTime;
            velocity *= Math.Max(0, 1 - drag * Time.deltaTime);
            step = velocity * Time.deltaTime;
            transform.position += step;
        }
    }

    public static class Physics
    {
        static HashSet<Tuple<BoxCollider, BoxCollider>> touching = new HashSet<Tuple<BoxCollider, BoxCollider>>();

        // The nearest box that the ray meets.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit { distance = maxDistance };
            Vector3 d = direction.normalized;
            foreach (BoxCollider box in Object.FindObjectsOfType<BoxCollider>())
            {
                Vector3 min = box.min, max = box.max;
                float near = 0, far = maxDistance;
                for (int i = 0; i < 3; i++)
                {
                    if (Math.Abs(d[i]) < 1e-6f)
                    {
                        if (origin[i] < min[i] || origin[i] > max[i]) far = -1;
                        continue;
                    }
                    float a = (min[i] - origin[i]) / d[i], b = (max[i] - origin[i]) / d[i];
                    near = Math.Max(near, Math.Min(a, b));
                    far = Math.Min(far, Math.Max(a, b));
                }
                // Because near starts at 0, a box that holds the origin is hit at distance 0;
                // Unity's raycasts miss colliders that the ray starts inside.
                if (near <= far && (hitInfo.collider == null || near < hitInfo.distance))
                {
                    hitInfo = new RaycastHit { point = origin + d * near, distance = near, collider = box };
                }
            }
            return hitInfo.collider != null;
        }

        // OnTriggerEnter goes to both objects when a trigger starts to overlap another collider.
        internal static void Triggers()
        {
            BoxCollider[] boxes = Object.FindObjectsOfType<BoxCollider>();
            Vector3[] mins = boxes.Select(box => box.min).ToArray(), maxes = boxes.Select(box => box.max).ToArray();
            var now = new HashSet<Tuple<BoxCollider, BoxCollider>>();
            for (int i = 0; i < boxes.Length; i++)
            {
                for (int j = i + 1; j < boxes.Length; j++)
                {
                    BoxCollider a = boxes[i], b = boxes[j];
                    // Any two boxes count once one of them is a trigger, without the Rigidbody
                    // that Unity needs on at least one before it sends trigger messages;
                    // OnTriggerStay and OnTriggerExit are never sent.
                    if (!(a.isTrigger || b.isTrigger) || !Overlap(mins[i], maxes[i], mins[j], maxes[j])) continue;
                    var pair = Tuple.Create(a, b);
                    now.Add(pair);
                    if (touching.Contains(pair)) continue;
                    foreach (Component c in a.gameObject.components.ToList()) Engine.Call(c, "OnTriggerEnter", b);
                    foreach (Component c in b.gameObject.components.ToList()) Engine.Call(c, "OnTriggerEnter", a);
                }
            }
            touching = now;
        }

        static bool Overlap(Vector3 aMin, Vector3 aMax, Vector3 bMin, Vector3 bMax)
        {
            for (int i = 0; i < 3; i++)
            {
                if (aMax[i] < bMin[i] || bMax[i] < aMin[i]) return false;
            }
            return true;
        }
    }

    public class NavMeshAgent : Component
    {
        public float speed = 3.5f;
        public float stoppingDistance;
        Vector3? destination, place;
        bool stopped;

        public float remainingDistance { get { return destination == null ? 0 : Flat(destination.Value - transform.position).magnitude; } }

        public bool SetDestination(Vector3 target)
        {
            // This always succeeds here; Unity's agent returns false when no path to the target
            // can be requested.
            destination = target;
            return true;
        }

        public void Stop() { stopped = true; }
        public void Resume() { stopped = false; }
        public void ResetPath() { destination = null; }

        // Drives straight toward the destination on the ground, facing the way. Like the engine's agent,
        // it holds its own place and puts its object there each frame.
        void Update()
        {
            Vector3 at = place ?? transform.position;
            Vector3 way = destination == null || stopped ? Vector3.zero : Flat(destination.Value - at);
            if (way.magnitude > stoppingDistance)
            {
                transform.rotation = Quaternion.LookRotation(way);
                at += way.normalized * Math.Min(speed * Time.deltaTime, way.magnitude - stoppingDistance);
            }
            place = at;
            transform.position = at;
        }

        static Vector3 Flat(Vector3 v) { return new Vector3(v.x, 0, v.z); }
    }
}
