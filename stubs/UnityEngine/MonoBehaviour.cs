// Stand-in for the Unity engine: scripts' life calls (Awake, Start, Update, FixedUpdate,
// OnApplicationPause), coroutines on game time, and InvokeRepeating.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public class WaitForSeconds : YieldInstruction
    {
        internal readonly float _seconds;

        public WaitForSeconds(float seconds)
        {
            _seconds = seconds;
        }
    }

    public class Coroutine : YieldInstruction
    {
        internal MonoBehaviour _owner;
        internal IEnumerator _routine;
        internal string _methodName;
        internal bool _done;
        internal float _resumeAt;
        internal Coroutine _waitFor;
        internal int _lastFrame = -1;
        internal bool _persistent;

        /// <summary>
        /// Runs the routine up to its next yield and notes what it waits for.
        /// </summary>
        internal void Step()
        {
            _lastFrame = Time.frameCount;
            _waitFor = null;
            bool more;
            try
            {
                more = _routine.MoveNext();
            }
            catch (Exception e)
            {
                _done = true;
                Host.Report(e);
                return;
            }
            if (!more)
            {
                _done = true;
                return;
            }
            object current = _routine.Current;
            if (current is WaitForSeconds w)
            {
                _resumeAt = Time.time + w._seconds;
            }
            else if (current is Coroutine c)
            {
                _waitFor = c;
                _resumeAt = 0;
            }
            else
            {
                _resumeAt = 0;
            }
        }

        internal bool Ready()
        {
            // Ready never looks at whether the owner's object is active, so a coroutine here keeps
            // running after its object is deactivated, whereas Unity stops the coroutines of a
            // game object when it is deactivated.
            if (_done || _lastFrame == Time.frameCount)
            {
                return false;
            }
            if (_waitFor != null)
            {
                return _waitFor._done;
            }
            return Time.time >= _resumeAt;
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal static readonly List<MonoBehaviour> _All = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> _Running = new List<Coroutine>();
        static readonly Dictionary<(Type, string), MethodInfo> _Methods = new Dictionary<(Type, string), MethodInfo>();

        internal bool _awoken;
        internal bool _started;

        internal override void Reset()
        {
            _awoken = false;
            _started = false;
            _destroyed = false;
        }

        internal override void Forget()
        {
            base.Forget();
            StopAllCoroutines();
            _Running.RemoveAll(c => c._owner == this);
            _All.Remove(this);
        }

        internal static MethodInfo Method(Type type, string name)
        {
            if (!_Methods.TryGetValue((type, name), out MethodInfo m))
            {
                for (Type t = type; t != null && m == null; t = t.BaseType)
                {
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(x => x.Name == name);
                }
                _Methods[(type, name)] = m;
            }
            return m;
        }

        internal void Call(string name, params object[] args)
        {
            MethodInfo m = Method(GetType(), name);
            if (m == null)
            {
                return;
            }
            try
            {
                m.Invoke(this, m.GetParameters().Length == 0 ? null : args);
            }
            catch (TargetInvocationException e)
            {
                Host.Report(e.InnerException);
            }
        }

        internal void CallAwake()
        {
            if (!_awoken)
            {
                _awoken = true;
                Call("Awake");
            }
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null || !gameObject.activeInHierarchy || _destroyed)
            {
                return null;
            }
            var c = new Coroutine { _owner = this, _routine = routine };
            _Running.Add(c);
            c.Step();
            return c;
        }

        public Coroutine StartCoroutine(string methodName)
        {
            MethodInfo m = Method(GetType(), methodName);
            Coroutine c = StartCoroutine((IEnumerator)m.Invoke(this, null));
            if (c != null)
            {
                c._methodName = methodName;
            }
            return c;
        }

        /// <summary>
        /// Stops the coroutine that runs this very enumerator; a new enumerator of the same method
        /// stops nothing.
        /// </summary>
        public void StopCoroutine(IEnumerator routine)
        {
            foreach (Coroutine c in _Running.Where(c => c._owner == this && c._routine == routine))
            {
                c._done = true;
            }
        }

        public void StopCoroutine(string methodName)
        {
            foreach (Coroutine c in _Running.Where(c => c._owner == this && c._methodName == methodName))
            {
                c._done = true;
            }
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null)
            {
                routine._done = true;
            }
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine c in _Running.Where(c => c._owner == this && !c._persistent))
            {
                c._done = true;
            }
        }

        /// <summary>
        /// Calls the named method after time seconds and then every repeatRate seconds; it goes on
        /// while the object is inactive and is not stopped by StopAllCoroutines.
        /// </summary>
        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            var c = new Coroutine { _owner = this, _routine = Repeat(methodName, time, repeatRate), _persistent = true };
            _Running.Add(c);
            c.Step();
        }

        IEnumerator Repeat(string methodName, float time, float repeatRate)
        {
            yield return new WaitForSeconds(time);
            while (true)
            {
                Call(methodName);
                yield return new WaitForSeconds(repeatRate);
            }
        }
    }
}
