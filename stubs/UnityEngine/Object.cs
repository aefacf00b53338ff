// Stand-in for the Unity engine (Unity cannot run here): objects, game objects and components,
// with the members that the game's scripts call and that the start needs to build scenes.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Overview is omitted here
    /// </summary>
    public class Object
    {
        public string name;
        internal bool _destroyed;

        static bool IsNull(Object o)
        {
            return ReferenceEquals(o, null) || o._destroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            if (IsNull(a) || IsNull(b))
            {
                return IsNull(a) && IsNull(b);
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return !IsNull(o);
        }

        /// <summary>
        /// Destruction happens at once here; Unity delays destroying the object until after the
        /// current frame's update loop, so it still counts as alive for the rest of that frame.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (IsNull(obj))
            {
                return;
            }
            if (obj is GameObject go)
            {
                go.DestroyTree();
            }
            else if (obj is Component c)
            {
                c.gameObject._components.Remove(c);
                c.Forget();
            }
            else
            {
                obj._destroyed = true;
            }
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (GameObject go in GameObject._All.ToArray())
            {
                if (!go.activeInHierarchy)
                {
                    continue;
                }
                if (go is T t)
                {
                    return t;
                }
                foreach (Component c in go._components)
                {
                    if (c is T ct)
                    {
                        return ct;
                    }
                }
            }
            return null;
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Instantiate((Object)original);
        }

        /// <summary>
        /// Clones a game object (or a component's game object) with its children and components;
        /// fields that pointed inside the original point to the clone's parts.
        /// </summary>
        public static Object Instantiate(Object original)
        {
            GameObject source = original is Component oc ? oc.gameObject : (GameObject)original;
            var map = new Dictionary<Object, Object>();
            GameObject clone = source.CloneTree(null, map);
            clone.name = source.name + "(Clone)";
            foreach (var pair in map)
            {
                if (pair.Value is Component comp)
                {
                    Remap(comp, map);
                }
            }
            // Unity's Instantiate without a parent argument leaves the clone at the scene root;
            // this stub puts the clone under the original's parent.
            if (source.transform.parent != null)
            {
                clone.transform.SetParent(source.transform.parent);
            }
            clone.WakeTree();
            return map[original];
        }

        static void Remap(Component comp, Dictionary<Object, Object> map)
        {
            for (Type t = comp.GetType(); t != null && t.Assembly != typeof(Object).Assembly; t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object value = f.GetValue(comp);
                    if (value is Object o && !ReferenceEquals(o, null) && map.TryGetValue(o, out Object mapped))
                    {
                        f.SetValue(comp, mapped);
                    }
                    else if (value is Array arr && typeof(Object).IsAssignableFrom(f.FieldType.GetElementType()))
                    {
                        Array copy = (Array)arr.Clone();
                        for (int i = 0; i < copy.Length; i++)
                        {
                            if (copy.GetValue(i) is Object e && map.TryGetValue(e, out Object me))
                            {
                                copy.SetValue(me, i);
                            }
                        }
                        f.SetValue(comp, copy);
                    }
                }
            }
        }

        internal Object ShallowCopy()
        {
            return (Object)MemberwiseClone();
        }
    }

    public class ScriptableObject : Object
    {
    }

    public class GameObject : Object
    {
        internal static readonly List<GameObject> _All = new List<GameObject>();
        internal readonly List<Component> _components = new List<Component>();
        bool _activeSelf = true;

        public string tag = "Untagged";
        public int layer;
        public Transform transform { get; private set; }

        public GameObject(string name)
        {
            this.name = name;
            // Unity gives a new game object a plain Transform; this stub gives every game object a
            // RectTransform.
            transform = new RectTransform();
            transform.Attach(this);
            _components.Add(transform);
            _All.Add(this);
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeSelf
        {
            get { return _activeSelf; }
        }

        public bool activeInHierarchy
        {
            get { return _activeSelf && !_destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (_activeSelf == value)
            {
                return;
            }
            bool before = activeInHierarchy;
            _activeSelf = value;
            if (before && !activeInHierarchy)
            {
                foreach (MonoBehaviour mb in Behaviours())
                {
                    mb.StopAllCoroutines();
                }
            }
            else if (!before && activeInHierarchy)
            {
                WakeTree();
            }
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T();
            c.Attach(this);
            _components.Add(c);
            if (c is MonoBehaviour mb)
            {
                MonoBehaviour._All.Add(mb);
                if (activeInHierarchy && !Host._Loading)
                {
                    mb.CallAwake();
                }
            }
            return c;
        }

        public T GetComponent<T>() where T : class
        {
            foreach (Component c in _components)
            {
                if (c is T t)
                {
                    return t;
                }
            }
            return null;
        }

        /// <summary>
        /// This object's and its children's components of type T, in hierarchy order.
        /// </summary>
        public T[] GetComponentsInChildren<T>(bool includeInactive) where T : class
        {
            return Tree().Where(go => includeInactive || go.activeInHierarchy).SelectMany(go => go._components.OfType<T>()).ToArray();
        }

        public static GameObject Find(string name)
        {
            // Only the name is compared; Unity's Find also accepts a slash-separated path of
            // names.
            return _All.FirstOrDefault(go => go.name == name && go.activeInHierarchy);
        }

        /// <summary>
        /// Calls the named method on every script of this object that has it.
        /// </summary>
        public void SendMessage(string methodName, object value)
        {
            foreach (Component c in _components.ToArray())
            {
                MethodInfo m = c.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (m == null || c is not MonoBehaviour)
                {
                    // A script without the method is skipped silently; Unity's default SendMessage
                    // logs an error when no script receives the message.
                    continue;
                }
                ParameterInfo[] ps = m.GetParameters();
                object[] args = ps.Length == 0 ? null : new[] { ConvertArg(value, ps[0].ParameterType) };
                try
                {
                    m.Invoke(c, args);
                }
                catch (TargetInvocationException e)
                {
                    throw e.InnerException;
                }
            }
        }

        static object ConvertArg(object value, Type type)
        {
            if (value == null || type.IsInstanceOfType(value))
            {
                return value;
            }
            // Unity passes the value unchanged; this stub converts it to the parameter's type, so
            // a number given as text can still reach an int or float parameter.
            return Convert.ChangeType(value, type, System.Globalization.CultureInfo.InvariantCulture);
        }

        internal IEnumerable<GameObject> Tree()
        {
            yield return this;
            foreach (Transform child in transform._children.ToArray())
            {
                foreach (GameObject go in child.gameObject.Tree())
                {
                    yield return go;
                }
            }
        }

        internal IEnumerable<MonoBehaviour> Behaviours()
        {
            return Tree().SelectMany(go => go._components.OfType<MonoBehaviour>()).ToArray();
        }

        /// <summary>
        /// Awake for every script that is now active and has not woken yet (deferred while a
        /// scene is being built, as the engine sets every field before it wakes a scene).
        /// </summary>
        internal void WakeTree()
        {
            if (Host._Loading)
            {
                return;
            }
            foreach (MonoBehaviour mb in Behaviours())
            {
                if (mb.gameObject.activeInHierarchy)
                {
                    mb.CallAwake();
                }
            }
        }

        internal void DestroyTree()
        {
            foreach (GameObject go in Tree().ToArray())
            {
                foreach (Component c in go._components.ToArray())
                {
                    c.Forget();
                }
                go._destroyed = true;
                _All.Remove(go);
            }
            if (transform.parent != null)
            {
                transform.parent._children.Remove(transform);
            }
        }

        internal GameObject CloneTree(Transform parent, Dictionary<Object, Object> map)
        {
            var clone = new GameObject(name);
            clone.tag = tag;
            clone.layer = layer;
            clone._activeSelf = _activeSelf;
            map[this] = clone;
            map[transform] = clone.transform;
            clone.transform.CopyFrom(transform);
            if (parent != null)
            {
                clone.transform.SetParent(parent);
            }
            foreach (Component c in _components)
            {
                if (c is Transform)
                {
                    continue;
                }
                Component copy = (Component)c.ShallowCopy();
                copy.Reset();
                copy.Attach(clone);
                clone._components.Add(copy);
                if (copy is MonoBehaviour mb)
                {
                    MonoBehaviour._All.Add(mb);
                }
                map[c] = copy;
            }
            foreach (Transform child in transform._children)
            {
                child.gameObject.CloneTree(clone.transform, map);
            }
            return clone;
        }
    }

    public class Component : Object
    {
        GameObject _gameObject;

        public GameObject gameObject
        {
            get { return _gameObject; }
        }

        public Transform transform
        {
            get { return _gameObject.transform; }
        }

        internal void Attach(GameObject go)
        {
            _gameObject = go;
            name = go.name;
        }

        internal virtual void Reset()
        {
        }

        internal virtual void Forget()
        {
            _destroyed = true;
        }

        public bool CompareTag(string value)
        {
            return _gameObject.tag == value;
        }

        public T GetComponent<T>() where T : class
        {
            return _gameObject.GetComponent<T>();
        }

    }

    public class Behaviour : Component
    {
        public bool enabled = true;

        public bool isActiveAndEnabled
        {
            get { return enabled && gameObject.activeInHierarchy; }
        }
    }

    public class Transform : Component
    {
        internal readonly List<Transform> _children = new List<Transform>();
        Transform _parent;

        public Vector3 position;
        public Vector3 localScale = Vector3.one;

        public Transform parent
        {
            get { return _parent; }
            set { SetParent(value); }
        }

        public int childCount
        {
            get { return _children.Count; }
        }

        public Transform GetChild(int index)
        {
            return _children[index];
        }

        public void SetParent(Transform value)
        {
            bool before = gameObject.activeInHierarchy;
            if (_parent != null)
            {
                _parent._children.Remove(this);
            }
            _parent = value;
            if (value != null)
            {
                value._children.Add(this);
            }
            if (!before && gameObject.activeInHierarchy)
            {
                gameObject.WakeTree();
            }
        }

        public void SetAsLastSibling()
        {
            if (_parent != null)
            {
                _parent._children.Remove(this);
                _parent._children.Add(this);
            }
        }

        internal virtual void CopyFrom(Transform other)
        {
            position = other.position;
            localScale = other.localScale;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
        public Vector2 anchoredPosition;

        internal override void CopyFrom(Transform other)
        {
            base.CopyFrom(other);
            if (other is RectTransform rt)
            {
                sizeDelta = rt.sizeDelta;
                anchoredPosition = rt.anchoredPosition;
            }
        }
    }
}
