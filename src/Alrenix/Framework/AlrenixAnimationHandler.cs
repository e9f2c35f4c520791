using System;
using System.Collections.Generic;
using UnityEngine;
using Alrenix.Framework.Utility;

namespace Alrenix.Framework
{
    //Runs every playing animation each frame
    public class AlrenixAnimationHandler : Singleton<AlrenixAnimationHandler>
    {
        List<AlrenixAnimationWrapper> lerps = new List<AlrenixAnimationWrapper>();    //The playing wrappers

        //Starts (or restarts) the wrapper's lerp after the wrapper's delay
        public void SetupLerp(AlrenixAnimationWrapper wrapper, bool backwards)
        {
            wrapper.backwards = backwards;
            wrapper.time = 0;
            wrapper.started = false;
            if (!lerps.Contains(wrapper)) { lerps.Add(wrapper); }
        }

        //Drops the lerps that match, without finishing them
        public void StopLerps(Predicate<AlrenixAnimationWrapper> match)
        {
            lerps.RemoveAll(match);
        }

        void Update()
        {
            // A copy, since the events may start or stop lerps.
            foreach (AlrenixAnimationWrapper wrapper in lerps.ToArray())
            {
                if (!lerps.Contains(wrapper)) { continue; }
                wrapper.time += Time.deltaTime;
                if (wrapper.time < wrapper.delay) { continue; }
                if (!wrapper.started)
                {
                    wrapper.started = true;
                    wrapper.OnStarted.Invoke();
                }
                float progress = wrapper.duration > 0 ? Mathf.Clamp01((wrapper.time - wrapper.delay) / wrapper.duration) : 1;
                Apply(wrapper, progress);
                if (progress >= 1)
                {
                    lerps.Remove(wrapper);
                    wrapper.OnFinished.Invoke();
                }
            }
        }

        //Sets scale and colour at a point (0 to 1) of the lerp; backwards goes from the to values to the from values
        void Apply(AlrenixAnimationWrapper wrapper, float progress)
        {
            float t = wrapper.curve.Evaluate(Mathf.Lerp(wrapper.curveOffset, 1, progress));
            if (wrapper.backwards) { t = 1 - t; }
            if (wrapper.animateScale)
            {
                wrapper.objectToAnimate.transform.localScale = Vector3.LerpUnclamped(wrapper.fromScale, wrapper.toScale, t);
            }
            if (wrapper.animateColor && wrapper.material != null)
            {
                MaterialColorHelper.SetColor(wrapper.material, Color.LerpUnclamped(wrapper.fromColor, wrapper.toColor, t), wrapper.colorProperty);
            }
        }
    }
}
