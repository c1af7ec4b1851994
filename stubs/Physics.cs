/*
 * Stand-in for the Unity engine's cameras, layers, sphere colliders, sphere casts and trigger
 * messages, and the renderer and material types the scripts name.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
        public Vector3 center;
        internal Vector3 WorldCenter { get { return transform.position + center; } }
        internal float WorldRadius
        {
            // Only the object's own localScale counts, so a parent's scale never grows the sphere;
            // Unity scales the radius by the largest axis of the world (lossy) scale.
            get { var s = transform.localScale; return radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z))); }
        }
    }

    public class Collision
    {
        public GameObject gameObject;
    }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
    }

    public struct RaycastHit
    {
        public Collider collider;
    }

    public static class LayerMask
    {
        static readonly Dictionary<string, int> names = new Dictionary<string, int> { { "Default", 0 }, { "UI", 5 } };
        /// <summary>The host declares the project's layers, as the project's settings would.</summary>
        public static void DeclareLayer(int layer, string name) { names[name] = layer; }
        public static int NameToLayer(string layerName) { return names.TryGetValue(layerName, out int l) ? l : -1; }
    }

    public static class Physics
    {
        static readonly HashSet<(SphereCollider, SphereCollider)> touching = new HashSet<(SphereCollider, SphereCollider)>();

        static List<SphereCollider> Active()
        {
            return Engine.Live(typeof(SphereCollider)).Cast<SphereCollider>().Where(c => c.enabled).ToList();
        }

        /// <summary>The nearest collider that a sphere of the given radius meets as it sweeps along the ray.</summary>
        public static bool SphereCast(Ray ray, float radius, out RaycastHit hitInfo)
        {
            hitInfo = default;
            float best = float.MaxValue;
            foreach (var c in Active())
            {
                var oc = c.WorldCenter - ray.origin;
                float t = Vector3.Dot(oc, ray.direction);
                float d2 = Vector3.Dot(oc, oc) - t * t;
                float r = radius + c.WorldRadius;
                if (d2 > r * r) continue;
                float hit = t - (float)Math.Sqrt(r * r - d2);
                if (hit < 0 || hit >= best) continue;
                best = hit;
                hitInfo = new RaycastHit { collider = c };
            }
            return hitInfo.collider != null;
        }

        /// <summary>Sends OnTriggerEnter to both objects of each pair of sphere colliders that starts to overlap.</summary>
        internal static void CheckTriggers()
        {
            var list = Active();
            var now = new HashSet<(SphereCollider, SphereCollider)>();
            for (int i = 0; i < list.Count; i++)
                for (int j = i + 1; j < list.Count; j++)
                {
                    var a = list[i]; var b = list[j];
                    if (a.gameObject == b.gameObject) continue;
                    float r = a.WorldRadius + b.WorldRadius;
                    // Any two enabled spheres on different objects trigger here; Unity sends
                    // OnTriggerEnter only when one collider is a trigger and a Rigidbody is
                    // involved, and it also sends OnTriggerStay and OnTriggerExit.
                    if ((a.WorldCenter - b.WorldCenter).magnitude < r) now.Add((a, b));
                }
            foreach (var (a, b) in now)
            {
                if (touching.Contains((a, b))) continue;
                if (a.gameObject.activeInHierarchy) Engine.SendToObject(a.gameObject, "OnTriggerEnter", b);
                if (b.gameObject.activeInHierarchy) Engine.SendToObject(b.gameObject, "OnTriggerEnter", a);
            }
            touching.Clear();
            touching.UnionWith(now);
        }

        internal static void Clear() { touching.Clear(); }
    }

    public class Camera : Behaviour
    {
        public bool orthographic = true;
        public float orthographicSize = 5;
        public float aspect { get { return (float)Screen.width / Screen.height; } }

        public Ray ScreenPointToRay(Vector3 pos)
        {
            var p = transform.position;
            float h = orthographicSize, w = h * aspect;
            var origin = new Vector3(p.x + (pos.x / Screen.width * 2 - 1) * w, p.y + (pos.y / Screen.height * 2 - 1) * h, p.z);
            // The ray is always orthographic and along world z, whatever orthographic says and
            // however the camera turns; Unity casts perspective rays for a perspective camera and
            // follows its rotation.
            return new Ray(origin, Vector3.forward);
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            var p = transform.position;
            float h = orthographicSize, w = h * aspect;
            return new Vector3((position.x - p.x) / (2 * w) + 0.5f, (position.y - p.y) / (2 * h) + 0.5f, position.z - p.z);
        }
    }

    public class Texture : Object { }

    public class Material : Object
    {
        public Texture mainTexture;
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        public Material(Material source) { mainTexture = source.mainTexture; }
        /// <summary>
        /// Only colours set through SetColor count here; Unity answers from the shader's declared
        /// properties.
        /// </summary>
        public bool HasProperty(string name) { return colors.ContainsKey(name); }
        public void SetColor(string name, Color value) { colors[name] = value; }
    }

    public class Renderer : Component
    {
        public Material material;
    }
}
