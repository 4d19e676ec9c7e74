// Stand-in for the Unity engine (not Unity): box colliders, rays, layers, the camera and the mouse, as the scripts use them.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public struct Ray
    {
        public Vector3 origin, direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction.normalized;
        }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Transform transform => collider.transform;
    }

    public class Collider : Component
    {
        bool on = true;
        public bool enabled { get => on; set { on = value; Engine.changed++; } }
        public bool isTrigger;
    }

    // 轴对齐的盒子，围绕物体位置
    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = new Vector3(1, 1, 1);

        Vector3 min, max;
        int boundsAt = -1;

        internal Vector3 Min => Bounds(true);
        internal Vector3 Max => Bounds(false);

        /// <summary>
        /// Only position and center count: the box ignores the transform's rotation and scale,
        /// unlike Unity's BoxCollider, which turns and scales with its object.
        /// </summary>
        Vector3 Bounds(bool lower)
        {
            if (boundsAt != Engine.moved)
            {
                min = transform.position + center - size / 2;
                max = min + size;
                boundsAt = Engine.moved;
            }
            return lower ? min : max;
        }

        internal bool Overlaps(BoxCollider o)
        {
            Vector3 a = Min, b = Max, c = o.Min, d = o.Max;
            return a.x < d.x && c.x < b.x && a.y < d.y && c.y < b.y && a.z < d.z && c.z < b.z;
        }

        // 射线进入盒子的距离；起点在盒子里的不算
        internal float Enter(Ray ray)
        {
            Vector3 mn = Min, mx = Max;
            float near = float.NegativeInfinity, far = float.PositiveInfinity;
            bool Slab(float o, float d, float lo, float hi)
            {
                if (Math.Abs(d) < 1e-7f)
                    return o > lo && o < hi;
                float t1 = (lo - o) / d, t2 = (hi - o) / d;
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
                return true;
            }
            bool crosses = Slab(ray.origin.x, ray.direction.x, mn.x, mx.x) && Slab(ray.origin.y, ray.direction.y, mn.y, mx.y)
                && Slab(ray.origin.z, ray.direction.z, mn.z, mx.z);
            return crosses && near > 0 && near <= far ? near : -1;
        }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2);

        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance, int layerMask = DefaultRaycastLayers)
        {
            hit = default;
            float best = float.PositiveInfinity;
            foreach (BoxCollider c in Engine.LiveColliders())
            {
                if ((layerMask & 1 << c.gameObject.layer) == 0)
                    continue;
                float t = c.Enter(ray);
                if (t >= 0 && t <= maxDistance && t < best)
                {
                    best = t;
                    hit = new RaycastHit { collider = c };
                }
            }
            return hit.collider != null;
        }
    }

    public static class LayerMask
    {
        static string[] layers;

        // 层名来自项目设置 ProjectSettings/TagManager.asset
        public static int NameToLayer(string layerName)
        {
            if (layers == null)
            {
                var names = new List<string>();
                bool inLayers = false;
                foreach (string line in File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "ProjectSettings", "TagManager.asset")))
                {
                    string t = line.Trim();
                    if (t.EndsWith(":"))
                        inLayers = t == "layers:";
                    else if (inLayers && t.StartsWith("-"))
                        names.Add(t.Substring(1).Trim());
                }
                layers = names.ToArray();
            }
            return Array.IndexOf(layers, layerName);
        }
    }

    public enum KeyCode { Mouse0 = 323 }

    public static class Input
    {
        internal static bool held, pressed;
        internal static float mouseX;

        public static Vector3 mousePosition { get; internal set; }
        /// <summary>
        /// Only Mouse0 is known; every other key reads as not held and not pressed, unlike Unity,
        /// which reports the real key state.
        /// </summary>
        public static bool GetKey(KeyCode key) => key == KeyCode.Mouse0 && held;
        public static bool GetKeyDown(KeyCode key) => key == KeyCode.Mouse0 && pressed;
        /// <summary>
        /// Only "Mouse X" has a value; any other axis name gives 0, whereas Unity throws for an
        /// axis that is not set up in its input settings.
        /// </summary>
        public static float GetAxis(string axisName) => axisName == "Mouse X" ? mouseX : 0;
    }

    // 正交相机：屏幕 100 x 100 像素，一像素一个世界单位
    public class Camera : Behaviour
    {
        public static Camera main
        {
            get
            {
                foreach (Camera c in Engine.cameras)
                {
                    if (c.enabled && !c.destroyed && c.gameObject.activeInHierarchy && c.tag == "MainCamera")
                        return c;
                }
                return null;
            }
        }

        public Ray ScreenPointToRay(Vector3 p)
        {
            Quaternion r = transform.rotation;
            return new Ray(transform.position + r * new Vector3(p.x - 50, p.y - 50, 0), r * new Vector3(0, 0, 1));
        }
    }
}
