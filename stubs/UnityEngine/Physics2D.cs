// Stand-in for the Unity engine's 2D physics: layers, Rigidbody2D (velocity, forces and drag on
// each fixed step), circle colliders, trigger enter/exit messages and OverlapCircleAll.
// Colliders do not push each other apart; only triggers are reported.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct LayerMask
    {
        private static readonly List<string> s_Layers = new List<string>
            { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };

        /// <summary>
        /// The engine's built-in layers keep their numbers; the game's own layers (set in its
        /// project settings) get the next free number, from 8, the first time they are named.
        /// </summary>
        public static int NameToLayer(string layerName)
        {
            if (string.IsNullOrEmpty(layerName)) return -1;
            var index = s_Layers.IndexOf(layerName);
            if (index >= 0) return index;
            while (s_Layers.Count < 8) s_Layers.Add("");
            if (s_Layers.Count >= 32) return -1;
            s_Layers.Add(layerName);
            return s_Layers.Count - 1;
        }
    }

    public enum ForceMode2D
    {
        Force,
        Impulse
    }

    public class Rigidbody2D : Component
    {
        [SerializeField] private Vector2 m_Velocity;
        [SerializeField] private float m_AngularVelocity;
        [SerializeField] private float m_Mass = 1f;
        [SerializeField] private float m_AngularDrag = 0.05f;
        [SerializeField] private float m_GravityScale = 1f;
        [SerializeField] private bool m_IsKinematic;
        [SerializeField] private bool m_FreezeRotation;
        private Vector2 m_Force;

        public Vector2 velocity { get => m_Velocity; set => m_Velocity = value; }
        public float angularVelocity { get => m_AngularVelocity; set => m_AngularVelocity = value; }
        public float gravityScale { get => m_GravityScale; set => m_GravityScale = value; }
        public bool isKinematic { get => m_IsKinematic; set => m_IsKinematic = value; }
        public bool freezeRotation { get => m_FreezeRotation; set => m_FreezeRotation = value; }

        public Vector2 position
        {
            get => transform.position;
            set => transform.position = new Vector3(value.x, value.y, transform.position.z);
        }

        public float rotation
        {
            get => transform.eulerAngles.z;
            set => transform.rotation = Quaternion.Euler(0, 0, value);
        }

        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            // An impulse changes the velocity here even on a kinematic body, unlike Unity, where
            // forces and impulses have no effect on kinematic bodies.
            if (mode == ForceMode2D.Impulse) m_Velocity += force / m_Mass;
            else m_Force += force;
        }

        internal void Step(float dt)
        {
            if (!m_IsKinematic)
            {
                m_Velocity += (m_Force / m_Mass + Physics2D.gravity * m_GravityScale) * dt;
                m_AngularVelocity *= 1f / (1f + dt * m_AngularDrag);
            }
            m_Force = Vector2.zero;
            position += m_Velocity * dt;
            if (m_FreezeRotation) m_AngularVelocity = 0f;
            if (m_AngularVelocity != 0f) rotation += m_AngularVelocity * dt;
        }
    }

    public abstract class Collider2D : Behaviour
    {
        [SerializeField] private bool m_IsTrigger;
        [SerializeField] private Vector2 m_Offset;

        public bool isTrigger { get => m_IsTrigger; set => m_IsTrigger = value; }
        public Vector2 offset { get => m_Offset; set => m_Offset = value; }
        public Rigidbody2D attachedRigidbody => GetComponentInParent<Rigidbody2D>();

        internal Vector2 Centre => transform.TransformPoint(m_Offset);

        /// <summary>The point of this shape nearest to p (p itself when inside).</summary>
        internal abstract Vector2 ClosestPoint(Vector2 p);

        internal abstract bool Overlaps(Collider2D other);

        public bool OverlapPoint(Vector2 point) => ClosestPoint(point) == point;
    }

    public class CircleCollider2D : Collider2D
    {
        [SerializeField] private float m_Radius = 0.5f;

        public float radius { get => m_Radius; set => m_Radius = value; }

        internal float WorldRadius
        {
            get
            {
                var s = transform.lossyScale;
                return m_Radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y));
            }
        }

        internal override Vector2 ClosestPoint(Vector2 p)
        {
            var d = p - Centre;
            return d.magnitude <= WorldRadius ? p : Centre + d.normalized * WorldRadius;
        }

        internal override bool Overlaps(Collider2D other) =>
            Vector2.Distance(other.ClosestPoint(Centre), Centre) < WorldRadius;
    }

    public static class Physics2D
    {
        private static HashSet<(Collider2D, Collider2D)> s_Touching = new HashSet<(Collider2D, Collider2D)>();

        public static Vector2 gravity { get; set; } = new Vector2(0, -9.81f);

        /// <summary>
        /// By default every layer is searched here, including Ignore Raycast, whereas Unity's
        /// default mask leaves out the Ignore Raycast layer.
        /// </summary>
        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask = -1) =>
            Live().Where(c => (layerMask & (1 << c.gameObject.layer)) != 0
                              && Vector2.Distance(c.ClosestPoint(point), point) <= radius).ToArray();

        private static List<Collider2D> Live() =>
            Host.SceneComponents<Collider2D>().Where(c => c.isActiveAndEnabled).ToList();

        internal static void Simulate(float dt)
        {
            foreach (var body in Host.SceneComponents<Rigidbody2D>())
                if (body.gameObject.activeInHierarchy)
                    body.Step(dt);
        }

        /// <summary>
        /// Sends OnTriggerEnter2D/OnTriggerExit2D, as the engine does, to the objects of both
        /// colliders (and of their rigidbodies) when a pair starts or stops overlapping. A pair
        /// counts when one is a trigger and at least one has a rigidbody that the other does not share.
        /// </summary>
        internal static void CheckTriggers()
        {
            var colliders = Live();
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (var i = 0; i < colliders.Count; i++)
            for (var j = i + 1; j < colliders.Count; j++)
            {
                Collider2D a = colliders[i], b = colliders[j];
                Rigidbody2D ra = a.attachedRigidbody, rb = b.attachedRigidbody;
                if (!(a.isTrigger || b.isTrigger) || (ra == null && rb == null) || ra == rb) continue;
                if (a.Overlaps(b)) now.Add((a, b));
            }
            // Only enter and exit are sent. Unlike Unity, this stub sends no OnTriggerStay2D on
            // each step while a pair keeps overlapping.
            foreach (var pair in now.Where(p => !s_Touching.Contains(p)).ToList()) Send(pair, "OnTriggerEnter2D");
            foreach (var pair in s_Touching.Where(p => !now.Contains(p)).ToList()) Send(pair, "OnTriggerExit2D");
            s_Touching = now;
        }

        private static void Send((Collider2D a, Collider2D b) pair, string message)
        {
            Notify(pair.a, pair.b, message);
            Notify(pair.b, pair.a, message);
        }

        private static void Notify(Collider2D self, Collider2D other, string message)
        {
            if (!self || !self.gameObject.activeInHierarchy) return;
            var targets = new List<GameObject> { self.gameObject };
            var body = self.attachedRigidbody;
            if (body != null && body.gameObject != self.gameObject) targets.Add(body.gameObject);
            // Only active and enabled scripts get the message here, whereas Unity also sends
            // trigger messages to disabled MonoBehaviours.
            foreach (var target in targets)
            foreach (var script in target.m_Components.OfType<MonoBehaviour>().ToList())
                if (script.isActiveAndEnabled)
                    Host.SendMessage(script, message, other);
        }

        internal static void Reset()
        {
            s_Touching.Clear();
            gravity = new Vector2(0, -9.81f);
        }
    }
}
