// Stand-in for the Unity engine: Physics.Raycast against BoxCollider world bounds, Collider, BoxCollider, Rigidbody and trigger messages.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Vector3 point { get; internal set; }
        public float distance { get; internal set; }

        // A hit on that collider, for the NGUI stand-in's taps (not Unity API).
        internal static RaycastHit For(Collider collider)
        {
            Vector3 at = collider != null && !collider.IsDead ? collider.bounds.center : Vector3.zero;
            return new RaycastHit { collider = collider, point = at };
        }
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }

        // World-space box, rotation ignored; false for shapes without a box.
        internal virtual bool GetWorldBox(out Vector3 min, out Vector3 max)
        {
            // Every collider other than BoxCollider has no box here, so Raycast and the trigger
            // checks skip it, whereas Unity tests sphere, capsule, mesh and other collider shapes
            // too.
            min = max = Vector3.zero;
            return false;
        }

        internal bool Usable
        {
            get { return enabled && !m_Destroyed && (object)m_GameObject != null && m_GameObject.IsLive; }
        }

        public Bounds bounds
        {
            get
            {
                if (!GetWorldBox(out Vector3 min, out Vector3 max))
                    return new Bounds((object)m_GameObject != null ? m_GameObject.m_Transform.position : Vector3.zero, Vector3.zero);
                return new Bounds((min + max) * 0.5f, max - min);
            }
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; } = Vector3.zero;
        public Vector3 size { get; set; } = Vector3.one;

        internal override bool GetWorldBox(out Vector3 min, out Vector3 max)
        {
            Transform t = m_GameObject.m_Transform;
            Vector3 c = t.TransformPointInternal(center);
            Vector3 s = Vector3.Scale(size, t.LossyScale);
            Vector3 e = new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)) * 0.5f;
            min = c - e;
            max = c + e;
            return true;
        }
    }

    public class Rigidbody : Component
    {
        public bool useGravity { get; set; } = true;
    }

    public sealed class Physics
    {
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo)
        {
            return Raycast(origin, direction, out hitInfo, float.PositiveInfinity);
        }

        /// <summary>
        /// No layer mask or trigger-interaction argument exists here: every usable box is tested,
        /// including triggers, unlike Unity, which can filter hits by layer.
        /// </summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default(RaycastHit);
            float len = direction.magnitude;
            if (len <= 0f) return false;
            Vector3 dir = direction / len;
            float best = float.PositiveInfinity;
            foreach (Collider c in Engine.s_Colliders)
            {
                if (!c.Usable || !c.GetWorldBox(out Vector3 min, out Vector3 max)) continue;
                if (!RayBox(origin, dir, min, max, out float t) || t > maxDistance || t > best) continue;   // on a tie the collider made later (drawn over) wins
                best = t;
                hitInfo = new RaycastHit { collider = c, point = origin + dir * t, distance = t };
            }
            return hitInfo.collider != null;
        }

        // Slab test. A ray starting inside a box with depth along the ray misses it, as in Unity.
        internal static bool RayBox(Vector3 o, Vector3 d, Vector3 min, Vector3 max, out float hit)
        {
            double tmin = double.NegativeInfinity, tmax = double.PositiveInfinity;
            hit = 0f;
            if (!Slab(o.x, d.x, min.x, max.x, ref tmin, ref tmax)) return false;
            if (!Slab(o.y, d.y, min.y, max.y, ref tmin, ref tmax)) return false;
            if (!Slab(o.z, d.z, min.z, max.z, ref tmin, ref tmax)) return false;
            if (tmax < 0 || tmin < 0 && tmax > 0) return false;
            hit = (float)Math.Max(tmin, 0);
            return true;
        }

        private static bool Slab(float o, float d, float lo, float hi, ref double tmin, ref double tmax)
        {
            if (Math.Abs(d) < 1e-9f) return o >= lo && o <= hi;
            double t1 = (lo - o) / (double)d, t2 = (hi - o) / (double)d;
            if (t1 > t2) { double x = t1; t1 = t2; t2 = x; }
            tmin = Math.Max(tmin, t1);
            tmax = Math.Min(tmax, t2);
            return tmin <= tmax;
        }

        // ---- triggers: a collider on an object with a Rigidbody against every other collider,
        // at least one of the two a trigger; OnTriggerEnter/Exit go to the scripts of both objects.

        private static HashSet<(Collider, Collider)> s_Touching = new HashSet<(Collider, Collider)>();

        /// <summary>
        /// Overlaps are computed from the current axis-aligned boxes each time this runs, with no
        /// motion or sweep between calls, so a fast object can pass a trigger unseen; Unity instead
        /// tests each collider's real shape and rotation.
        /// </summary>
        internal static void UpdateTriggers()
        {
            var now = new HashSet<(Collider, Collider)>();
            bool anyBody = false;
            foreach (Rigidbody r in Engine.s_Rigidbodies)
                if (!r.m_Destroyed && r.m_GameObject.IsLive) { anyBody = true; break; }
            if (anyBody || s_Touching.Count > 0)
            {
                var boxes = new List<(Collider c, Vector3 min, Vector3 max, bool body)>();
                foreach (Collider c in Engine.s_Colliders)
                    if (c.Usable && c.GetWorldBox(out Vector3 min, out Vector3 max))
                        boxes.Add((c, min, max, c.m_GameObject.GetComponent(typeof(Rigidbody)) != null));
                foreach (var a in boxes)
                {
                    if (!a.body) continue;
                    foreach (var b in boxes)
                    {
                        if (ReferenceEquals(a.c.m_GameObject, b.c.m_GameObject) || !(a.c.isTrigger || b.c.isTrigger)) continue;
                        if (a.min.x > b.max.x || b.min.x > a.max.x || a.min.y > b.max.y || b.min.y > a.max.y || a.min.z > b.max.z || b.min.z > a.max.z) continue;
                        now.Add(a.c.m_Id < b.c.m_Id ? (a.c, b.c) : (b.c, a.c));
                    }
                }
            }
            HashSet<(Collider, Collider)> before = s_Touching;
            s_Touching = now;
            foreach (var p in now)
                if (!before.Contains(p)) Notify(p, "OnTriggerEnter");
            foreach (var p in before)
                if (!now.Contains(p) && p.Item1.Usable && p.Item2.Usable) Notify(p, "OnTriggerExit");
        }

        private static void Notify((Collider, Collider) pair, string message)
        {
            Send(pair.Item1, pair.Item2, message);
            Send(pair.Item2, pair.Item1, message);
        }

        private static void Send(Collider self, Collider other, string message)
        {
            if (self.IsDead || other.IsDead) return;
            foreach (Component c in self.m_GameObject.m_Components.ToArray())
            {
                if (!(c is MonoBehaviour) || c.m_Destroyed) continue;
                MethodInfo m = Engine.FindMethod(c.GetType(), message, 1);
                if (m != null) Engine.Call(c, m, other);
            }
        }

        internal static void Reset() { s_Touching = new HashSet<(Collider, Collider)>(); }
    }
}
