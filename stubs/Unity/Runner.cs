// The stand-in's own entry for the player and the tests (not a Unity API): runs frames of the scene.
using System;
using UnityEngine;

namespace UnityStandIn
{
    public static class Frames
    {
        // Real time a frame may wait for HTTP replies that are still in flight.
        private const int NetworkWaitMs = 200;

        /// <summary>True once Application.Quit was called (and not cancelled).</summary>
        public static bool Quit
        {
            get { return Application.quitRequested; }
        }

        /// <summary>
        /// Empties the scene (OnDisable/OnDestroy run), forgets pages, the UI root, pools, coroutines,
        /// pending requests, drum state, loaded views and assets; time starts at 0 again; PlayerPrefs
        /// are read again from disk.
        /// </summary>
        public static void Reset()
        {
            Engine.DestroyScene();
            Coroutine.Clear();
            WWW.CancelAll();
            TinyTeam.UI.TTUIPage.Clear();
            BluetoothLEHardwareInterface.Reset();
            Resources.Clear();
            Time.Reset();
            Screen.Reset();
            Application.quitRequested = false;
            Application.OpenedUrls.Clear();
            PlayerPrefs.Reload();
        }

        /// <summary>
        /// One frame of the given game time: drum callbacks, Start, FixedUpdate every 0.02 s, Update,
        /// coroutines, LateUpdate, OnGUI, destroys. Requests in flight get up to 200 ms of real time
        /// first.
        /// </summary>
        public static void Step(float seconds)
        {
            if (WWW.AnyPending)
                WWW.WaitPending(NetworkWaitMs);
            Engine.Frame(seconds);
        }

        public static void Run(int frames, float frameSeconds)
        {
            for (int i = 0; i < frames; i++)
                Step(frameSeconds);
        }

        /// <summary>Frames of 0.02 s covering the given game time.</summary>
        public static void RunSeconds(float seconds)
        {
            Run((int)Math.Round(seconds / 0.02f), 0.02f);
        }

        /// <summary>Frames of 0.02 s until cond holds, Quit is set or maxSeconds of game time pass; returns cond().</summary>
        public static bool RunUntil(Func<bool> cond, float maxSeconds)
        {
            int frames = (int)Math.Ceiling(maxSeconds / 0.02f);
            for (int i = 0; i < frames && !cond() && !Quit; i++)
                Step(0.02f);
            return cond();
        }

        /// <summary>The end of the run: OnApplicationQuit to every component, then the scene is torn down.</summary>
        public static void Shutdown()
        {
            Engine.ApplicationQuit();
            Engine.DestroyScene();
            Coroutine.Clear();
            WWW.CancelAll();
        }
    }
}
