// Stand-in for the Unity engine's player loop: the host (the start, or a test) builds scenes
// through SceneManager and runs frames here; game time advances at Application.targetFrameRate.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; internal set; }
        public static int frameCount { get; internal set; }
    }

    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaCarrierDataNetwork,
        ReachableViaLocalAreaNetwork
    }

    public enum SystemLanguage
    {
        English,
        Korean
    }

    public static class Application
    {
        public static int targetFrameRate = -1;

        /// <summary>
        /// Set by the host (a test may set it to NotReachable).
        /// </summary>
        public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;

        /// <summary>
        /// From the machine's language (LANG), as a device reports it; the host may set it.
        /// </summary>
        public static SystemLanguage systemLanguage =
            (Environment.GetEnvironmentVariable("LANG") ?? "").StartsWith("ko") ? SystemLanguage.Korean : SystemLanguage.English;

        public static void Quit()
        {
            Host.QuitRequested = true;
        }
    }

    public static class Host
    {
        internal static bool _Loading;
        static readonly Dictionary<int, Action> _Builders = new Dictionary<int, Action>();
        static int _PendingScene = -1;

        public static bool QuitRequested;
        public static readonly List<Exception> Errors = new List<Exception>();

        public static void RegisterScene(int index, Action builder)
        {
            _Builders[index] = builder;
        }

        internal static void RequestScene(int index)
        {
            _PendingScene = index;
        }

        internal static void Report(Exception e)
        {
            Errors.Add(e);
            Console.Error.WriteLine(e);
        }

        /// <summary>
        /// Destroys the scene's objects and builds scene n: every object and field is set before
        /// any script wakes, as a scene load does.
        /// </summary>
        public static void LoadScene(int index)
        {
            _PendingScene = -1;
            foreach (GameObject go in GameObject._All.ToArray())
            {
                if (!go._destroyed && go.transform.parent == null)
                {
                    go.DestroyTree();
                }
            }
            _Loading = true;
            try
            {
                _Builders[index]();
            }
            finally
            {
                _Loading = false;
            }
            foreach (GameObject go in GameObject._All.Where(g => g.transform.parent == null).ToArray())
            {
                go.WakeTree();
            }
        }

        /// <summary>
        /// One frame: Start, FixedUpdate, Update, coroutines and animation events, then a
        /// requested scene change and that scene's first frame, before anything else reaches it.
        /// </summary>
        public static void Frame()
        {
            float step = 1f / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 60);
            Time.time += step;
            Time.frameCount++;

            MonoBehaviour[] live = MonoBehaviour._All.Where(m => m.isActiveAndEnabled).ToArray();
            foreach (MonoBehaviour mb in live.Where(m => !m._started))
            {
                mb._started = true;
                mb.Call("Start");
            }
            foreach (string phase in new[] { "FixedUpdate", "Update" })
            {
                foreach (MonoBehaviour mb in live)
                {
                    if (mb.isActiveAndEnabled && !mb._destroyed)
                    {
                        mb.Call(phase);
                    }
                }
            }
            foreach (Coroutine c in MonoBehaviour._Running.ToArray())
            {
                if (c.Ready())
                {
                    c.Step();
                }
            }
            MonoBehaviour._Running.RemoveAll(c => c._done);
            Animator.FireEvents();
            if (_PendingScene >= 0)
            {
                LoadScene(_PendingScene);
                Frame();
            }
        }

        public static void Run(float seconds)
        {
            float end = Time.time + seconds;
            while (Time.time < end && !QuitRequested)
            {
                Frame();
            }
        }

        /// <summary>
        /// Sends OnApplicationPause to every script, as the device does when the app leaves or
        /// returns to the screen.
        /// </summary>
        public static void Pause(bool paused)
        {
            foreach (MonoBehaviour mb in MonoBehaviour._All.ToArray())
            {
                if (mb.gameObject.activeInHierarchy)
                {
                    mb.Call("OnApplicationPause", paused);
                }
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>
        /// The scene changes at the end of the frame, through the builder the host registered.
        /// </summary>
        public static void LoadScene(int sceneBuildIndex)
        {
            Host.RequestScene(sceneBuildIndex);
        }
    }
}
