using System;
using UnityEngine;
using UnityEngine.Events;

namespace Alrenix.Framework
{
    /// <summary>
    /// The settings and state of one animation on one gameObject. The animator's own wrapper is the
    /// base the others are made from.
    /// </summary>
    [Serializable]
    public class AlrenixAnimationWrapper
    {
        //Timing
        public float duration;                                      //Seconds from start to end
        public float curveOffset;                                   //Where on the curve (0 to 1) the animation starts
        public float startDelay;                                    //Seconds before the animation starts moving
        public AnimationCurve curve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));

        //What to animate
        public bool animateScale;
        public Vector3 fromScale = Vector3.one;
        public Vector3 toScale = Vector3.one;
        public bool animateColor;
        public Color fromColor = Color.white;
        public Color toColor = Color.white;
        public string colorProperty = "_Color";                     //The material colour to animate

        //Events
        public UnityEvent OnStarted = new UnityEvent();             //Called when the lerp starts moving
        public UnityEvent OnFinished = new UnityEvent();            //Called when the lerp has finished

        //The animated object, set by AlrenixAnimator.SetAnimationData
        public GameObject objectToAnimate;
        public Renderer renderer;
        public ParticleSystemRenderer particleSystem;
        public Material material;                                   //The temporary copy whose colour is animated

        //State of the current lerp, kept by the handler
        internal AlrenixAnimationWrapper baseWrapper;
        internal float delay;
        internal float time;
        internal bool backwards;
        internal bool started;

        public AlrenixAnimationWrapper(float duration, float curveOffset, float delay, GameObject objectToAnimate, AlrenixAnimationWrapper baseWrapper)
        {
            this.duration = duration;
            this.curveOffset = curveOffset;
            startDelay = delay;
            this.objectToAnimate = objectToAnimate;
            this.baseWrapper = baseWrapper;
            if (baseWrapper != null)
            {
                curve = baseWrapper.curve;
                colorProperty = baseWrapper.colorProperty;
            }
        }
    }
}
