// Stand-in for Unity's physics (colliders as plain bounding spheres, rigidbodies moved by velocity and forces).
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    /// <summary>
    /// Unity's ForceMode also has VelocityChange (2), which this enum leaves out. A value cast to 2
    /// falls to the default branch of AddForce, which adds it straight to the velocity with no mass
    /// or time step, as Unity's VelocityChange does.
    /// </summary>
    public enum ForceMode { Force = 0, Impulse = 1, Acceleration = 5 }

    /// <summary>A collider: to this stand-in, a bounding sphere around its object.</summary>
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;

        /// <summary>World centre of the bounding sphere.</summary>
        internal virtual Vector3 WorldCentre() { return transform.position; }

        /// <summary>World radius of the bounding sphere: half the largest scale component.</summary>
        internal virtual float WorldRadius() { return 0.5f * Physics.MaxAbs(transform.lossyScale); }

        /// <summary>The rigidbody this collider moves with: on its object or the nearest parent.</summary>
        internal Rigidbody Body()
        {
            for (Transform t = transform; t != null; t = t.parent)
                foreach (Component c in t.gameObject.components)
                    if (c is Rigidbody r && !r.destroyed) return r;
            return null;
        }
    }

    public class SphereCollider : Collider
    {
        public float radius { get; set; } = 0.5f;
        public Vector3 center { get; set; }
        internal override Vector3 WorldCentre() { return transform.TransformPoint(center); }
        internal override float WorldRadius() { return radius * Physics.MaxAbs(transform.lossyScale); }
    }

    public class BoxCollider : Collider
    {
        public Vector3 size { get; set; } = new Vector3(1f, 1f, 1f);
        public Vector3 center { get; set; }
        internal override Vector3 WorldCentre() { return transform.TransformPoint(center); }
        /// <summary>
        /// The radius is half the largest scaled side, so the sphere sits inside the box and leaves
        /// its corners out; for a unit cube it is 0.5. Unity tests the box shape itself.
        /// </summary>
        internal override float WorldRadius()
        {
            Vector3 s = transform.lossyScale;
            return 0.5f * Physics.MaxAbs(new Vector3(size.x * s.x, size.y * s.y, size.z * s.z));
        }
    }

    /// <summary>
    /// A mesh collider is only the base sphere here: half the largest scale component around the
    /// object's position, whatever the mesh. Unity tests against the mesh.
    /// </summary>
    public class MeshCollider : Collider { }

    /// <summary>
    /// Unity's CharacterController is a capsule with its own radius and height, and its Move slides
    /// along colliders and returns CollisionFlags. Here it is the base bounding sphere, and Move
    /// returns nothing.
    /// </summary>
    public class CharacterController : Collider
    {
        /// <summary>Moves the transform by motion (no collision here).</summary>
        public void Move(Vector3 motion) { transform.position = transform.position + motion; }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
        public Vector3 angularVelocity { get; set; }
        public float mass { get; set; } = 1f;
        public float drag { get; set; }
        public bool useGravity { get; set; } = true;
        public bool isKinematic { get; set; }
        public bool freezeRotation { get; set; }

        // Forces gathered since the last step: accel is multiplied by dt there, velChange is not.
        internal Vector3 accel, velChange;

        float Mass => Mathf.Max(mass, 1e-7f);

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            if (isKinematic) return;
            switch (mode)
            {
                case ForceMode.Force: accel = accel + force / Mass; break;
                case ForceMode.Acceleration: accel = accel + force; break;
                case ForceMode.Impulse: velChange = velChange + force / Mass; break;
                default: velChange = velChange + force; break;
            }
        }
        public void AddForce(float x, float y, float z, ForceMode mode = ForceMode.Force) { AddForce(new Vector3(x, y, z), mode); }

        public void AddRelativeForce(Vector3 force, ForceMode mode = ForceMode.Force) { AddForce(transform.TransformDirection(force), mode); }
        public void AddRelativeForce(float x, float y, float z, ForceMode mode = ForceMode.Force) { AddRelativeForce(new Vector3(x, y, z), mode); }


        /// <summary>Pushes away from position; the force falls off linearly to nothing at radius
        /// (distance measured to the body's collider surface). upwardsModifier lowers the
        /// centre used for the direction, lifting the push.</summary>
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius,
            float upwardsModifier = 0f, ForceMode mode = ForceMode.Force)
        {
            if (isKinematic) return;
            Vector3 centre = transform.position;
            float r = 0f;
            Collider c = Physics.PrimaryCollider(gameObject);
            if (c != null) { centre = c.WorldCentre(); r = c.WorldRadius(); }
            float dist = Mathf.Max(0f, (centre - explosionPosition).magnitude - r);
            if (explosionRadius > 0f && dist > explosionRadius) return;
            float f = explosionRadius > 0f ? explosionForce * (1f - dist / explosionRadius) : explosionForce;
            Vector3 from = explosionPosition - new Vector3(0f, upwardsModifier, 0f);
            Vector3 dir = centre - from;
            dir = dir.sqrMagnitude > 1e-12f ? dir.normalized : new Vector3(0f, 1f, 0f);
            AddForce(dir * f, mode);
        }
    }

    public struct ContactPoint
    {
        public Vector3 point { get; internal set; }
    }

    /// <summary>What OnCollisionEnter receives: the other object of the contact.</summary>
    public class Collision
    {
        public Collider collider { get; internal set; }
        public Rigidbody rigidbody { get; internal set; }
        public GameObject gameObject => (object)collider != null ? collider.gameObject : null;
        public Transform transform => (object)rigidbody != null ? rigidbody.transform : (object)collider != null ? collider.transform : null;
        public ContactPoint[] contacts { get; internal set; }
    }

    /// <summary>
    /// This hit carries only the point and the collider. Unity's RaycastHit also gives distance,
    /// normal, rigidbody and more, none of which exist here.
    /// </summary>
    public struct RaycastHit
    {
        public Vector3 point { get; set; }
        public Collider collider { get; internal set; }
        public Transform transform => (object)collider != null ? collider.transform : null;
    }

    public struct LayerMask
    {
        // Layer names known to this stand-in (the start may add more).
        internal static Dictionary<string, int> names = new Dictionary<string, int>
        {
            { "Default", 0 }, { "TransparentFX", 1 }, { "Ignore Raycast", 2 }, { "Water", 4 }, { "UI", 5 },
        };

        public static int NameToLayer(string layerName)
        {
            return layerName != null && names.TryGetValue(layerName, out int l) ? l : -1;
        }
    }

    public static class Physics
    {
        public const int IgnoreRaycastLayer = 1 << 2;
        public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;
        public const int AllLayers = -1;

        public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);

        /// <summary>
        /// Every body gets this drag on its spin, which matches Unity's default. Unity lets each
        /// Rigidbody set its own angular drag, which this stub has no way to do.
        /// </summary>
        const float AngularDrag = 0.05f;
        const float Rad2Deg = 57.29578f;

        // A collider's sphere for one query or step.
        struct Sphere { public Collider c; public Vector3 centre; public float radius; }

        // Pairs of colliders touching after the last step (both orders stored).
        static HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>(new PairComparer());

        internal static float MaxAbs(Vector3 v) { return Mathf.Max(Mathf.Abs(v.x), Mathf.Max(Mathf.Abs(v.y), Mathf.Abs(v.z))); }

        static bool Live(Component c) { return c != null && !c.destroyed && c.gameObject != null && !c.gameObject.destroyed; }

        static bool InMask(Collider c, int layerMask) { return (layerMask & (1 << (c.gameObject.layer & 31))) != 0; }

        /// <summary>Enabled colliders on active objects.</summary>
        static List<Sphere> Spheres()
        {
            var list = new List<Sphere>();
            foreach (GameObject go in Engine.Active())
            {
                if (go == null || go.destroyed) continue;
                foreach (Component comp in go.components)
                    if (comp is Collider c && c.enabled && !c.destroyed)
                        list.Add(new Sphere { c = c, centre = c.WorldCentre(), radius = c.WorldRadius() });
            }
            return list;
        }

        /// <summary>The first enabled collider on the object (a body's own sphere).</summary>
        internal static Collider PrimaryCollider(GameObject go)
        {
            foreach (Component comp in go.components)
                if (comp is Collider c && c.enabled && !c.destroyed) return c;
            return null;
        }

        // ---- Raycast ----

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            return Raycast(ray.origin, ray.direction, out hitInfo, distance, layerMask);
        }

        /// <summary>Nearest sphere the ray enters within distance; spheres holding the origin are not hit.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            hitInfo = new RaycastHit();
            if (direction.sqrMagnitude < 1e-12f) return false;
            Vector3 dir = direction.normalized;
            bool found = false;
            float best = float.PositiveInfinity;
            foreach (Sphere s in Spheres())
            {
                if (!InMask(s.c, layerMask)) continue;
                if (!EntryDistance(origin, dir, s.centre, s.radius, out float t)) continue;
                if (t > distance || t >= best) continue;
                best = t;
                found = true;
                Vector3 p = origin + dir * t;
                hitInfo = new RaycastHit { point = p, collider = s.c };
            }
            return found;
        }

        // Distance along a unit direction to where the ray enters the sphere; false when it
        // misses, the sphere is behind, or the origin is inside.
        static bool EntryDistance(Vector3 origin, Vector3 dir, Vector3 centre, float radius, out float t)
        {
            t = 0f;
            Vector3 f = origin - centre;
            float c = Vector3.Dot(f, f) - radius * radius;
            if (c <= 0f) return false;
            float b = Vector3.Dot(f, dir);
            float disc = b * b - c;
            if (disc < 0f) return false;
            t = -b - Mathf.Sqrt(disc);
            return t >= 0f;
        }

        static Vector3 Normal(Vector3 v) { return v.sqrMagnitude > 1e-12f ? v.normalized : new Vector3(0f, 1f, 0f); }

        // ---- Overlap and sweep ----

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers)
        {
            var result = new List<Collider>();
            foreach (Sphere s in Spheres())
                if (InMask(s.c, layerMask) && (s.centre - position).sqrMagnitude <= (radius + s.radius) * (radius + s.radius))
                    result.Add(s.c);
            return result.ToArray();
        }

        /// <summary>Every sphere a sphere of the radius touches moving from origin along direction
        /// for distance (spheres it overlaps at the start are not reported).</summary>
        public static RaycastHit[] SphereCastAll(Vector3 origin, float radius, Vector3 direction,
            float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            var result = new List<RaycastHit>();
            if (direction.sqrMagnitude < 1e-12f) return result.ToArray();
            Vector3 dir = direction.normalized;
            foreach (Sphere s in Spheres())
            {
                if (!InMask(s.c, layerMask)) continue;
                // A sphere the cast already overlaps at the origin makes EntryDistance return
                // false, so it is left out. Unity's SphereCastAll reports such colliders with a
                // zero distance and a zero point.
                if (!EntryDistance(origin, dir, s.centre, s.radius + radius, out float t) || t > distance) continue;
                Vector3 n = Normal(origin + dir * t - s.centre);
                result.Add(new RaycastHit { point = s.centre + n * s.radius, collider = s.c });
            }
            return result.ToArray();
        }

        // ---- Simulation ----

        /// <summary>One physics step, called by the engine each frame.</summary>
        internal static void Simulate(float dt)
        {
            // The caller runs this once per frame with that frame's dt. Unity instead steps
            // physics on its fixed time step, which can run zero or several times in one frame.
            var bodies = new List<Rigidbody>();
            foreach (GameObject go in Engine.Active())
            {
                if (go == null || go.destroyed) continue;
                foreach (Component comp in go.components)
                    if (comp is Rigidbody r && !r.destroyed && !r.isKinematic) bodies.Add(r);
            }
            List<Sphere> spheres = Spheres();
            // Each collider's kept contacts, as places in the sphere list (in list order), so a body looks only at those.
            var place = new Dictionary<Collider, int>(new RefComparer<Collider>());
            for (int i = 0; i < spheres.Count; i++) place[spheres[i].c] = i;
            var kept = new Dictionary<Collider, List<int>>(new RefComparer<Collider>());
            foreach ((Collider a, Collider b) in contacts)
                if (place.TryGetValue(b, out int at))
                {
                    if (!kept.TryGetValue(a, out List<int> list)) kept[a] = list = new List<int>();
                    list.Add(at);
                }
            foreach (List<int> list in kept.Values) list.Sort();
            var grid = new Grid(spheres);
            // Each body's own spheres, kept current as it moves for the bodies after it.
            var ownSpheres = new Dictionary<GameObject, List<int>>(new RefComparer<GameObject>());
            foreach (Rigidbody rb in bodies) ownSpheres[rb.gameObject] = new List<int>();
            for (int i = 0; i < spheres.Count; i++)
                if (ownSpheres.TryGetValue(spheres[i].c.gameObject, out List<int> mine)) mine.Add(i);

            foreach (Rigidbody rb in bodies)
            {
                if (!Live(rb)) continue;
                Transform tr = rb.transform;

                // Velocity: gravity, gathered forces, then drag.
                Vector3 v = rb.velocity + rb.accel * dt + rb.velChange;
                if (rb.useGravity) v = v + gravity * dt;
                v = v * Mathf.Max(0f, 1f - rb.drag * dt);
                rb.accel = rb.velChange = Vector3.zero;

                Vector3 w = rb.angularVelocity;
                w = w * Mathf.Max(0f, 1f - AngularDrag * dt);
                if (rb.freezeRotation) w = Vector3.zero;
                rb.angularVelocity = w;
                if (w.sqrMagnitude > 0f) tr.rotation = Quaternion.Euler(w * (dt * Rad2Deg)) * tr.rotation;

                Collider self = PrimaryCollider(rb.gameObject);
                if (self == null) { rb.velocity = v; tr.position = tr.position + v * dt; continue; }

                Vector3 c0 = self.WorldCentre();
                float r0 = self.WorldRadius();

                // Contacts kept from the last step: out of any that the body was put into, and no moving further into them (slide along).
                foreach (int at in kept.TryGetValue(self, out List<int> touching) ? touching : new List<int>())
                {
                    Sphere s = spheres[at];
                    if (Same(s.c, self, tr)) continue;
                    Vector3 n = Normal(c0 - s.centre);
                    float depth = r0 + s.radius - (c0 - s.centre).magnitude;
                    if (depth > 0f) { tr.position = tr.position + n * depth; c0 = c0 + n * depth; }
                    float into = Vector3.Dot(v, n);
                    if (into < 0f) v = v - n * into;
                }

                // New contacts: the first sphere touched on the way stops the body there.
                Vector3 d = v * dt;
                float bestT = float.PositiveInfinity, bestDepth = -1f;
                Vector3 stopAt = c0;
                float reach = r0 + d.magnitude;
                foreach (int at in grid.Near(c0, reach))
                {
                    Sphere s = spheres[at];
                    // Spheres out of this step's reach are passed over first, cheaply.
                    Vector3 f = c0 - s.centre;
                    if (f.sqrMagnitude > (reach + s.radius) * (reach + s.radius)) continue;
                    if (Same(s.c, self, tr) || contacts.Contains((self, s.c))) continue;
                    float R = r0 + s.radius;
                    float cc = Vector3.Dot(f, f) - R * R;
                    if (cc <= 0f)
                    {
                        // Newly overlapping at the start: put it out at contact.
                        float depth = R - f.magnitude;
                        if (bestT > 0f || depth > bestDepth)
                        {
                            bestT = 0f; bestDepth = depth;
                            stopAt = s.centre + Normal(f) * R;
                        }
                        continue;
                    }
                    float a = Vector3.Dot(d, d);
                    if (a < 1e-12f) continue;
                    float b = Vector3.Dot(f, d);
                    float disc = b * b - a * cc;
                    if (disc < 0f) continue;
                    float t = (-b - Mathf.Sqrt(disc)) / a;
                    if (t < 0f || t > 1f || t >= bestT) continue;
                    bestT = t;
                    stopAt = c0 + d * t;
                }

                // Hitting something stops the body dead. Its velocity is zeroed and it is placed
                // at the touch point, with no bounce, friction or push on the other body, whereas
                // Unity resolves the contact with restitution and friction.
                if (bestT <= 1f)
                {
                    rb.velocity = Vector3.zero;
                    tr.position = tr.position + (stopAt - c0);
                }
                else
                {
                    rb.velocity = v;
                    tr.position = tr.position + d;
                }

                // Keep this body's own spheres current for the bodies after it.
                foreach (int i in ownSpheres[rb.gameObject])
                {
                    Sphere s = spheres[i];
                    s.centre = s.c.WorldCentre();
                    spheres[i] = s;
                    grid.Add(i, s);
                }
            }

            // Contacts now, and messages for the new ones.
            spheres = Spheres();
            grid = new Grid(spheres);
            var now = new HashSet<(Collider, Collider)>(new PairComparer());
            var messages = new List<(GameObject, Collision)>();
            foreach (Rigidbody rb in bodies)
            {
                if (!Live(rb) || !rb.gameObject.activeInHierarchy) continue;
                Collider own = PrimaryCollider(rb.gameObject);
                if (own == null) continue;
                Vector3 c0 = own.WorldCentre();
                float r0 = own.WorldRadius();
                foreach (int at in grid.Near(c0, r0 * 1.001f + 1e-4f))
                {
                    Sphere s = spheres[at];
                    float R = r0 + s.radius;
                    if ((c0 - s.centre).sqrMagnitude > (R + 1e-3f * R + 1e-4f) * (R + 1e-3f * R + 1e-4f)) continue;
                    if (Same(s.c, own, rb.transform)) continue;
                    if (now.Contains((own, s.c))) continue;
                    now.Add((own, s.c));
                    now.Add((s.c, own));
                    if (contacts.Contains((own, s.c))) continue;

                    Rigidbody other = s.c.Body();
                    Vector3 point = c0 + (s.centre - c0) * (R > 0f ? r0 / R : 0.5f);
                    messages.Add((own.gameObject, new Collision
                    {
                        collider = s.c, rigidbody = other,
                        contacts = new[] { new ContactPoint { point = point } },
                    }));
                    messages.Add((s.c.gameObject, new Collision
                    {
                        collider = own, rigidbody = rb,
                        contacts = new[] { new ContactPoint { point = point } },
                    }));
                }
            }
            contacts = now;

            // Only OnCollisionEnter is sent, once per new pair to each side. Unity also sends
            // OnCollisionStay and OnCollisionExit, and the trigger messages, none of which happen
            // here.
            foreach ((GameObject go, Collision col) in messages)
                if (go != null && !go.destroyed && go.activeInHierarchy)
                    go.SendMessage("OnCollisionEnter", col, SendMessageOptions.DontRequireReceiver);
        }

        /// <summary>Spheres by cells of space, so a body looks only at those near it (very large ones are always looked at).</summary>
        sealed class Grid
        {
            const float Cell = 20f, Large = 100f;
            readonly Dictionary<(int, int, int), List<int>> cells = new Dictionary<(int, int, int), List<int>>();
            readonly List<int> large = new List<int>();
            readonly List<Sphere> spheres;

            public Grid(List<Sphere> spheres)
            {
                this.spheres = spheres;
                for (int i = 0; i < spheres.Count; i++) Add(i, spheres[i]);
            }

            static int C(float v) { return (int)Mathf.Floor(v / Cell); }

            public void Add(int i, Sphere s)
            {
                if (s.radius > Large) { if (!large.Contains(i)) large.Add(i); return; }
                for (int x = C(s.centre.x - s.radius); x <= C(s.centre.x + s.radius); x++)
                    for (int y = C(s.centre.y - s.radius); y <= C(s.centre.y + s.radius); y++)
                        for (int z = C(s.centre.z - s.radius); z <= C(s.centre.z + s.radius); z++)
                        {
                            if (!cells.TryGetValue((x, y, z), out List<int> list)) cells[(x, y, z)] = list = new List<int>();
                            if (list.Count == 0 || list[list.Count - 1] != i) list.Add(i);
                        }
            }

            /// <summary>Places of the spheres whose cells meet the box around c, in list order (as a plain scan meets them).</summary>
            public List<int> Near(Vector3 c, float r)
            {
                var found = new HashSet<int>(large);
                if (C(c.x + r) - C(c.x - r) > 64 || C(c.y + r) - C(c.y - r) > 64 || C(c.z + r) - C(c.z - r) > 64)
                    for (int i = 0; i < spheres.Count; i++) found.Add(i);
                else
                    for (int x = C(c.x - r); x <= C(c.x + r); x++)
                        for (int y = C(c.y - r); y <= C(c.y + r); y++)
                            for (int z = C(c.z - r); z <= C(c.z + r); z++)
                                if (cells.TryGetValue((x, y, z), out List<int> list)) found.UnionWith(list);
                var near = new List<int>(found);
                near.Sort();
                return near;
            }
        }

        // Whether other is the body's own collider or one on its object or below it.
        static bool Same(Collider other, Collider own, Transform bodyTransform)
        {
            if (ReferenceEquals(other, own)) return true;
            for (Transform t = other.transform; t != null; t = t.parent)
                if (ReferenceEquals(t, bodyTransform)) return true;
            return false;
        }

        sealed class PairComparer : IEqualityComparer<(Collider, Collider)>
        {
            public bool Equals((Collider, Collider) a, (Collider, Collider) b)
            {
                return ReferenceEquals(a.Item1, b.Item1) && ReferenceEquals(a.Item2, b.Item2);
            }
            public int GetHashCode((Collider, Collider) p)
            {
                return RuntimeHelpers.GetHashCode(p.Item1) * 31 + RuntimeHelpers.GetHashCode(p.Item2);
            }
        }

        sealed class RefComparer<T> : IEqualityComparer<T> where T : class
        {
            public bool Equals(T a, T b) { return ReferenceEquals(a, b); }
            public int GetHashCode(T o) { return RuntimeHelpers.GetHashCode(o); }
        }
    }
}
