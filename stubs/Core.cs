// Stand-in for the Unity engine (not Unity): objects, components and the transform hierarchy that the scripts use.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => o != null;
        public override bool Equals(object o) => o is Object other && this == other;
        public override int GetHashCode() => base.GetHashCode();

        // 复制整棵物体树（名字、激活状态、层、标签、本地位置旋转、组件字段），副本名为 "<name>(Clone)"
        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            GameObject source = original is Component c ? c.gameObject : (GameObject)(Object)original;
            var map = new Dictionary<Object, Object>();
            GameObject copy = Copy(source, parent, map);
            copy.name = source.name + "(Clone)";
            foreach (var pair in map)
            {
                if (pair.Key is Component from && !(from is Transform))
                    CopyFields(from, (Component)pair.Value, map);
            }
            Engine.changed++;
            return (T)map[original];
        }

        static GameObject Copy(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name) { layer = source.layer, tag = source.tag, activeSelf = source.activeSelf };
            copy.transform.SetParent(parent);
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (Component c in source.components)
            {
                if (!(c is Transform))
                    map[c] = copy.Add((Component)Activator.CreateInstance(c.GetType()));
            }
            for (int i = 0; i < source.transform.childCount; i++)
                Copy(source.transform.GetChild(i).gameObject, copy.transform, map);
            return copy;
        }

        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            // Every instance field, private ones included, is copied here, whereas Unity's
            // Instantiate copies only serialized fields. References into the copied tree are
            // redirected to the copies.
            for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object v = f.GetValue(from);
                    if (v is Object o && map.TryGetValue(o, out Object mapped))
                        v = mapped;
                    else if (v is IList list && f.FieldType.IsGenericType)
                    {
                        var copy = (IList)Activator.CreateInstance(f.FieldType);
                        foreach (object e in list)
                            copy.Add(e is Object eo && map.TryGetValue(eo, out Object em) ? em : e);
                        v = copy;
                    }
                    f.SetValue(to, v);
                }
            }
        }

        /// <summary>
        /// Destruction happens at once here, detaching and marking the object and its subtree,
        /// whereas Unity waits until the end of the current frame.
        /// </summary>
        public static void Destroy(Object obj)
        {
            GameObject go = obj is Component c ? c.gameObject : (GameObject)obj;
            go.transform.SetParent(null);
            Engine.roots.Remove(go);
            go.MarkDestroyed();
            Engine.Prune();
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public Transform transform;
        public int layer;
        public string tag = "Untagged";
        public bool activeSelf { get; internal set; } = true;

        public GameObject(string name)
        {
            this.name = name;
            transform = (Transform)Add(new Transform());
            Engine.roots.Add(this);
        }

        public bool activeInHierarchy => activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            activeSelf = value;
            Engine.changed++;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T t)
                    return t;
            }
            return default;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            return (T)Add(new T());
        }

        internal Component Add(Component c)
        {
            c.gameObject = this;
            // 与 Unity 加载场景一样，空的 public List<> 字段得到一个空表
            foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
            {
                if (f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>) && f.GetValue(c) == null)
                    f.SetValue(c, Activator.CreateInstance(f.FieldType));
            }
            components.Add(c);
            Engine.Register(c);
            return c;
        }

        internal void MarkDestroyed()
        {
            destroyed = true;
            foreach (Component c in components)
                c.destroyed = true;
            for (int i = 0; i < transform.childCount; i++)
                transform.GetChild(i).gameObject.MarkDestroyed();
        }

        // 只找激活的物体
        public static GameObject Find(string name)
        {
            foreach (GameObject root in Engine.roots.ToArray())
            {
                GameObject found = Find(root, name);
                if (found != null)
                    return found;
            }
            return null;
        }

        static GameObject Find(GameObject go, string name)
        {
            if (!go.activeSelf)
                return null;
            if (go.name == name)
                return go;
            for (int i = 0; i < go.transform.childCount; i++)
            {
                GameObject found = Find(go.transform.GetChild(i).gameObject, name);
                if (found != null)
                    return found;
            }
            return null;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public new string name => gameObject.name;
        public string tag => gameObject.tag;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        bool on = true;
        public bool enabled { get => on; set { on = value; Engine.changed++; } }
    }

    public class MonoBehaviour : Behaviour
    {
        /// <summary>
        /// Returns nothing here, whereas Unity's StartCoroutine returns a Coroutine.
        /// </summary>
        public void StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
        public void StopAllCoroutines() => Engine.StopCoroutines(this);
    }

    public enum Space { World, Self }

    public class Transform : Component
    {
        readonly List<Transform> children = new List<Transform>();
        Transform parentT;
        Vector3 localPos, worldPos;
        Quaternion localRot = Quaternion.identity, worldRot = Quaternion.identity;
        bool dirty;

        public Transform parent => parentT;
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        /// <summary>
        /// The local position and rotation are kept, so the world pose follows the new parent.
        /// Unity's one-argument SetParent keeps the world pose instead.
        /// </summary>
        public void SetParent(Transform p)
        {
            if (parentT != null)
                parentT.children.Remove(this);
            else
                Engine.roots.Remove(gameObject);
            parentT = p;
            if (p != null)
                p.children.Add(this);
            else if (!destroyed)
                Engine.roots.Add(gameObject);
            Invalidate();
            Engine.changed++;
        }

        // 直接子物体，未激活的也找
        public Transform Find(string n)
        {
            // A name containing / is matched literally here, whereas Unity's Transform.Find reads
            // it as a path to a deeper child.
            foreach (Transform c in children)
            {
                if (c.gameObject.name == n)
                    return c;
            }
            return null;
        }

        void Invalidate()
        {
            Engine.moved++;
            if (dirty)
                return;
            dirty = true;
            foreach (Transform c in children)
                c.Invalidate();
        }

        void Refresh()
        {
            if (!dirty)
                return;
            if (parentT == null)
            {
                worldPos = localPos;
                worldRot = localRot;
            }
            else
            {
                worldRot = parentT.rotation * localRot;
                worldPos = parentT.position + parentT.rotation * localPos;
            }
            dirty = false;
        }

        public Vector3 localPosition { get => localPos; set { localPos = value; Invalidate(); } }
        public Quaternion localRotation { get => localRot; set { localRot = value.Normalized(); Invalidate(); } }

        public Vector3 position
        {
            get { Refresh(); return worldPos; }
            set => localPosition = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * (value - parentT.position);
        }

        public Quaternion rotation
        {
            get { Refresh(); return worldRot; }
            set => localRotation = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value.Normalized();
        }

        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value.x, value.y, value.z); }
        public Vector3 up => rotation * Vector3.up;

        public void Translate(Vector3 v) => position += rotation * v;

        public void Translate(Vector3 v, Space space) => position += space == Space.World ? v : rotation * v;

        public void Rotate(Vector3 eulers) => localRotation = localRot * Quaternion.Euler(eulers.x, eulers.y, eulers.z);
    }
}
