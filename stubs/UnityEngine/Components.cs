// Stand-in for the Unity engine's assets and built-in components: sprites, fonts, text assets,
// renderers, the animator with its clips' animation events, audio, camera, 2D physics, Debug.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Sprite : Object
    {
        public Sprite(string name)
        {
            this.name = name;
        }
    }

    public class Font : Object
    {
        public Font(string name)
        {
            this.name = name;
        }
    }

    public class TextAsset : Object
    {
        public string text { get; }

        public TextAsset(string text)
        {
            this.text = text;
        }
    }

    public class AudioClip : Object
    {
        public float length { get; }

        public AudioClip(string name, float length)
        {
            this.name = name;
            this.length = length;
        }
    }

    public static class Resources
    {
        /// <summary>
        /// The game's art is missing: a sprite comes back as a blank placeholder named by its path.
        /// </summary>
        public static T Load<T>(string path) where T : Object
        {
            // Any type other than Sprite gives null here, whereas Unity loads an asset of any type
            // found under Resources at that path.
            return typeof(T) == typeof(Sprite) ? (T)(Object)new Sprite(path) : null;
        }

        /// <summary>
        /// Every live game object, active or not.
        /// </summary>
        public static T[] FindObjectsOfTypeAll<T>() where T : Object
        {
            return GameObject._All.OfType<T>().ToArray();
        }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public bool flipX;
    }

    /// <summary>
    /// No animation is drawn; the scene gives each state, trigger or bool the events of its clip,
    /// which are sent to this object's scripts after the clip's time (a bool's every frame).
    /// </summary>
    public class Animator : Behaviour
    {
        static readonly List<Animator> _Pending = new List<Animator>();
        readonly Dictionary<string, List<(float time, string method)>> _Clips = new Dictionary<string, List<(float, string)>>();
        readonly Dictionary<string, string> _BoolEvents = new Dictionary<string, string>();
        Dictionary<string, object> _Parameters = new Dictionary<string, object>();
        List<(float at, string method)> _Due = new List<(float, string)>();

        public string state { get; private set; }
        public string lastTrigger { get; private set; }

        public void AddEvent(string clip, float time, string method)
        {
            if (!_Clips.TryGetValue(clip, out var list))
            {
                _Clips[clip] = list = new List<(float, string)>();
            }
            list.Add((time, method));
        }

        public void AddBoolEvent(string parameter, string method)
        {
            _BoolEvents[parameter] = method;
        }

        internal override void Reset()
        {
            _Due = new List<(float, string)>();
            _Parameters = new Dictionary<string, object>();
        }

        public void Play(string stateName)
        {
            state = stateName;
            Begin(stateName);
        }

        public void SetTrigger(string name)
        {
            lastTrigger = name;
            Begin(name);
        }

        public void SetBool(string name, bool value)
        {
            _Parameters[name] = value;
            if (value && _BoolEvents.ContainsKey(name) && !_Pending.Contains(this))
            {
                _Pending.Add(this);
            }
        }

        public bool GetBool(string name)
        {
            return _Parameters.TryGetValue(name, out object v) && (bool)v;
        }

        public void SetInteger(string name, int value)
        {
            _Parameters[name] = value;
        }

        void Begin(string clip)
        {
            if (_Clips.TryGetValue(clip, out var events))
            {
                _Due = events.Select(e => (Time.time + e.time, e.method)).ToList();
                if (!_Pending.Contains(this))
                {
                    _Pending.Add(this);
                }
            }
        }

        internal static void FireEvents()
        {
            foreach (Animator a in _Pending.ToArray())
            {
                if (a._destroyed)
                {
                    _Pending.Remove(a);
                    continue;
                }
                if (!a.isActiveAndEnabled)
                {
                    continue;
                }
                while (a._Due.Count > 0 && a._Due[0].at <= Time.time)
                {
                    string method = a._Due[0].method;
                    a._Due.RemoveAt(0);
                    a.Send(method);
                }
                bool moving = false;
                foreach (var pair in a._BoolEvents)
                {
                    if (a.GetBool(pair.Key))
                    {
                        moving = true;
                        a.Send(pair.Value);
                    }
                }
                if (a._Due.Count == 0 && !moving)
                {
                    _Pending.Remove(a);
                }
            }
        }

        void Send(string method)
        {
            try
            {
                gameObject.SendMessage(method, null);
            }
            catch (Exception e)
            {
                Host.Report(e);
            }
        }
    }

    /// <summary>
    /// No sound is made; a source is playing from Play until its clip's length has passed or Stop.
    /// </summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        float _StartedAt;
        bool _Playing;

        public void Play()
        {
            _Playing = true;
            _StartedAt = Time.time;
        }

        public void Stop()
        {
            _Playing = false;
        }

        public float time
        {
            get { return _Playing ? Time.time - _StartedAt : 0; }
            set { _StartedAt = Time.time - value; }
        }

        public bool isPlaying
        {
            get
            {
                return _Playing && clip != null && gameObject.activeInHierarchy && Time.time - _StartedAt < clip.length;
            }
        }
    }

    /// <summary>
    /// No renderer: world and screen points are the same.
    /// </summary>
    public class Camera : Behaviour
    {
        /// <summary>
        /// main is always this one static camera and is never null, whereas Unity returns the first
        /// enabled camera tagged MainCamera, or null when there is none.
        /// </summary>
        static readonly Camera _Main = new Camera();

        public static Camera main
        {
            get { return _Main; }
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            return position;
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return position;
        }
    }

    public struct LayerMask
    {
        public int value;

        public static implicit operator int(LayerMask mask)
        {
            return mask.value;
        }

        public static implicit operator LayerMask(int value)
        {
            return new LayerMask { value = value };
        }
    }

    public class Rigidbody2D : Component
    {
        public void MovePosition(Vector2 position)
        {
            // The position changes at once here, whereas Unity moves the body during the next
            // physics step.
            transform.position = new Vector3(position.x, position.y, transform.position.z);
        }
    }

    public class Collider2D : Behaviour
    {
    }

    public static class Physics2D
    {
        /// <summary>
        /// The active colliders on the mask's layers whose object lies within the radius.
        /// </summary>
        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask)
        {
            // Only the distance from the point to the object's position counts here, not the
            // collider's shape, whereas Unity tests each collider's shape against the circle.
            return GameObject._All
                .Where(go => go.activeInHierarchy && (layerMask & (1 << go.layer)) != 0)
                .SelectMany(go => go._components.OfType<Collider2D>())
                .Where(c => c.enabled && Vector3.Distance(c.transform.position, point) <= radius)
                .ToArray();
        }
    }

    public static class Debug
    {
        public static bool developerConsoleVisible { get; set; }

        public static bool isDebugBuild
        {
            // Always false here, whereas Unity gives true in the editor and in development builds.
            get { return false; }
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;

        public RectTransform rectTransform
        {
            get { return (RectTransform)transform; }
        }
    }

    public class Text : Graphic
    {
        public string text;
        public Font font;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
    }
}
