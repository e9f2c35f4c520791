// Replacement for More Effective Coroutines (MEC): runs IEnumerator<float> coroutines each frame in scaled time.
using System.Collections.Generic;
using UnityEngine;

namespace MovementEffects
{
    public class Timing : MonoBehaviour
    {
        static Timing instance;

        /// <summary>A coroutine and the time it goes on at.</summary>
        class Routine
        {
            public IEnumerator<float> body;
            public float resumeAt;
        }

        readonly List<Routine> routines = new List<Routine>();

        public static float WaitForSeconds(float seconds)
        {
            return Time.time + seconds;
        }

        /// <summary>Runs the first step at once, then the rest from Update.</summary>
        public static void RunCoroutine(IEnumerator<float> coroutine)
        {
            if (instance == null)
            {
                var holder = new GameObject("Timing");
                DontDestroyOnLoad(holder);
                instance = holder.AddComponent<Timing>();
            }
            var routine = new Routine { body = coroutine };
            if (Step(routine))
                instance.routines.Add(routine);
        }

        static bool Step(Routine routine)
        {
            if (!routine.body.MoveNext())
                return false;
            routine.resumeAt = routine.body.Current;
            return true;
        }

        void Update()
        {
            foreach (var routine in routines.FindAll(r => Time.time >= r.resumeAt))
            {
                if (!Step(routine))
                    routines.Remove(routine);
            }
        }
    }
}
