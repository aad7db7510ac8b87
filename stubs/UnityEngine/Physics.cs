// Stand-in for Unity's physics, on axis-aligned boxes: colliders, layers, Raycast, CheckSphere,
// CharacterController.Move, and trigger enter / stay / exit messages after each physics step.
// There is no rigid-body simulation: a Rigidbody keeps its settings and velocity, nothing moves it.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class PhysicMaterial : Object { }

    public abstract class Collider : Behaviour
    {
        public bool isTrigger;
        public PhysicMaterial sharedMaterial;
        public Vector3 center;

        internal abstract Vector3 extents { get; }
        internal Vector3 min => transform.position + transform.rotation * center - extents;
        internal Vector3 max => transform.position + transform.rotation * center + extents;

        // A capsule's box: radius across, height tall.
        internal static Vector3 Capsule(float radius, float height) => new Vector3(radius, Math.Max(height / 2, radius), radius);
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
        internal override Vector3 extents => size / 2;
    }

    public class CapsuleCollider : Collider
    {
        public float radius = 0.5f, height = 2f;
        internal override Vector3 extents => Capsule(radius, height);
    }

    public class CharacterController : Collider
    {
        public float radius = 0.5f, height = 2f, stepOffset = 0.3f;
        internal override Vector3 extents => Capsule(radius, height);

        // Moves one axis at a time, stopping where the box would enter an enabled non-trigger
        // collider outside this object's tree.
        public void Move(Vector3 motion)
        {
            var tree = gameObject.Tree().ToList();
            var obstacles = Physics.Colliders(~0).Where(c => !c.isTrigger && !tree.Contains(c.gameObject)).ToList();
            for (int axis = 0; axis < 3; axis++)
            {
                float distance = motion[axis];
                foreach (Collider other in obstacles.Where(o => Physics.Overlap(this, o, axis)))
                {
                    if (distance > 0 && max[axis] <= other.min[axis] + Physics.Skin)
                        distance = Math.Min(distance, Math.Max(0, other.min[axis] - max[axis]));
                    if (distance < 0 && min[axis] >= other.max[axis] - Physics.Skin)
                        distance = Math.Max(distance, Math.Min(0, other.max[axis] - min[axis]));
                }
                Vector3 step = Vector3.zero;
                step[axis] = distance;
                transform.position += step;
            }
        }
    }

    public enum ForceMode
    {
        Impulse
    }

    public class Rigidbody : Component
    {
        public bool isKinematic, freezeRotation;
        public bool useGravity = true;
        public Vector3 velocity;

        // With a mass of 1, an impulse adds to the velocity.
        public void AddForce(Vector3 force, ForceMode mode) => velocity += force;
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point, normal;
    }

    public struct LayerMask
    {
        public int value;
        // Unity's built-in layers, then the project's own.
        static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "Ground", "Player", "Enemy", "Collider" };

        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };

        public static int NameToLayer(string name) => Array.IndexOf(names, name);
        /// <summary>
        /// An unknown name adds 1 &lt;&lt; -1, the sign bit, and a repeated name is added twice;
        /// Unity's GetMask skips unknown names and sets each bit once.
        /// </summary>
        public static int GetMask(params string[] layerNames) => layerNames.Sum(n => 1 << NameToLayer(n));
    }

    public static class Physics
    {
        internal const float Skin = 1e-4f;
        internal static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        internal static IEnumerable<Collider> Colliders(int layerMask) =>
            Object.FindObjectsOfType<Collider>().Where(c => c.enabled && (layerMask & 1 << c.gameObject.layer) != 0);

        // Whether two boxes overlap on every axis but the one left out (-1 leaves none out).
        internal static bool Overlap(Collider a, Collider b, int skipAxis = -1)
        {
            for (int i = 0; i < 3; i++)
            {
                if (i != skipAxis && (a.min[i] >= b.max[i] - Skin || a.max[i] <= b.min[i] + Skin))
                    return false;
            }
            return true;
        }

        // The nearest non-trigger collider on the ray, leaving out one that holds the ray's start.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance = float.PositiveInfinity, int layerMask = ~4)
        {
            hit = default;
            Vector3 d = direction.normalized;
            // Triggers are never hit here, while Unity's Raycast also hits them under the default
            // query setting.
            foreach (Collider c in Colliders(layerMask).Where(c => !c.isTrigger))
            {
                Vector3 min = c.min, max = c.max;
                float near = 0, far = maxDistance;
                int axis = -1;
                for (int i = 0; i < 3 && near <= far; i++)
                {
                    if (d[i] == 0)
                    {
                        if (origin[i] < min[i] || origin[i] > max[i])
                            far = -1;
                        continue;
                    }
                    float t1 = (min[i] - origin[i]) / d[i], t2 = (max[i] - origin[i]) / d[i];
                    if (Math.Min(t1, t2) > near)
                    {
                        near = Math.Min(t1, t2);
                        axis = i;
                    }
                    far = Math.Min(far, Math.Max(t1, t2));
                }
                if (axis < 0 || near > far)
                    continue;
                Vector3 normal = Vector3.zero;
                normal[axis] = -Math.Sign(d[axis]);
                hit = new RaycastHit { collider = c, point = origin + d * near, normal = normal };
                maxDistance = near;
            }
            return hit.collider != null;
        }

        public static bool CheckSphere(Vector3 position, float radius, int layerMask)
        {
            foreach (Collider c in Colliders(layerMask))
            {
                Vector3 min = c.min, max = c.max;
                var closest = new Vector3(Math.Clamp(position.x, min.x, max.x), Math.Clamp(position.y, min.y, max.y), Math.Clamp(position.z, min.z, max.z));
                if (Vector3.Distance(closest, position) <= radius)
                    return true;
            }
            return false;
        }

        // After each physics step: trigger messages to both objects of each pair where one
        // collider is a trigger, then the collisions of playing particle systems.
        internal static void Step()
        {
            var all = Colliders(~0).ToList();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < all.Count; i++)
            {
                for (int j = i + 1; j < all.Count; j++)
                {
                    // No Rigidbody is needed on either object; Unity sends trigger messages only
                    // when one of the pair has a Rigidbody or a CharacterController.
                    if ((all[i].isTrigger || all[j].isTrigger) && all[i].gameObject != all[j].gameObject && Overlap(all[i], all[j]))
                        now.Add((all[i], all[j]));
                }
            }
            foreach (var pair in now)
                SendPair(pair, touching.Contains(pair) ? "OnTriggerStay" : "OnTriggerEnter");
            foreach (var pair in touching.Where(p => !now.Contains(p)))
                SendPair(pair, "OnTriggerExit");
            touching = now;

            foreach (ParticleSystem particles in Object.FindObjectsOfType<ParticleSystem>().Where(p => p.isPlaying))
            {
                // A single ray along the system's forward stands in for all its particles, and the
                // message goes only to the system's own object; Unity also sends
                // OnParticleCollision to the object hit.
                particles.met = Raycast(particles.transform.position, particles.transform.forward, out RaycastHit hit) ? hit.collider : null;
                if (particles.met)
                    Engine.Send(particles.gameObject, "OnParticleCollision", hit.collider.gameObject);
            }
        }

        static void SendPair((Collider a, Collider b) pair, string message)
        {
            Engine.Send(pair.a.gameObject, message, pair.b);
            Engine.Send(pair.b.gameObject, message, pair.a);
        }
    }
}
