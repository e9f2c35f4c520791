using UnityEngine;
using UnityEngine.Events;
using System.Linq;

namespace Alrenix.Framework
{
    /// <summary>
    /// Plays a set of multi-animators on this gameObject with its own curve offset, delay and
    /// duration, and relays their start and finish events.
    /// </summary>
    public class AlrenixAnimationActivator : AlrenixAnimation
    {
        //Variables
        [Tooltip("The multiplied animations you want to use for this gameObject.")]
        [SerializeField] public AlrenixMultiAnimator[] multiAnimations;              //The key for the multiAnimation you wish to play on this gameObject
        /// <summary>
        /// For curveOffset, delay and duration, zero or below falls back to the base animation's
        /// value. Overrides only apply when a wrapper is first created for this gameObject, because
        /// later calls reuse the cached one.
        /// </summary>
        [Tooltip("The curve offset you want to use for this game object's animation, when using this it will override the curve offset of the base animation.")]
        [SerializeField] public float curveOffset;                                      //The curveOffset 
        [Tooltip("The delay you want to use for this game object's animation, when using this it will override the delay of the base animation.")]
        [SerializeField] public float delay;                                            //The animation delay
        [Tooltip("The duration you want to use for this game object's animation, when using this it will override the duration of the base animation.")]
        [SerializeField] public float duration;                                         //The animation duration
        [Tooltip("Whether to start the animation when this gameObject is activated")]
        [SerializeField] public bool OnEnabledForward;
        [Tooltip("Whether to start the animation backwards when this gameObject is activated")]
        [SerializeField] public bool OnEnabledBackwards;

        //Events
        [SerializeField] public CustomEvent OnStarted;                                  //Get's called when a lerp has started
        [SerializeField] public CustomEvent OnFinished;                                 //Get's called when a lerp has finished

        //The custom event to use
        [System.Serializable]
        public class CustomEvent : UnityEvent { }

        //The active temporary lerp if multiple are being played
        AlrenixAnimationWrapper tempLerp;
        //The temporary lerps
        AlrenixAnimationWrapper[] tempLerps;

        //Adds listeners to internally manage if the animations are being played or if they have finished.
        void Start()
        {
            // Each multi-animator keeps one wrapper per gameObject, so the wrappers made here are
            // the ones every later call plays, and the listeners reach them all.
            for (int i = 0; i < tempLerps.Length; i++)
            {
                tempLerps[i] = multiAnimations[i].CreateAnimation(this.gameObject, curveOffset, delay, duration);
            }
            if (null != OnStarted)
            {
                for (int i = 0; i < tempLerps.Length; i++)
                {
                    if (null != tempLerps[i] && null != tempLerps[i].OnStarted)
                    {
                        tempLerps[i].OnStarted.AddListener(LerpStarted);
                    }
                }
            }
            if (null != OnFinished)
            {
                for (int i = 0; i < tempLerps.Length; i++)
                {
                    if (null != tempLerps[i] && null != tempLerps[i].OnFinished)
                    {
                        tempLerps[i].OnFinished.AddListener(LerpFinished);
                    }
                }
            }
        }

        //Checks the animation settings for the current wrapper and will start new lerps from the wrapper on enable, if the bools are set accordingly
        void OnEnable()
        {
            // Reallocated on every enable, which drops wrappers recorded by earlier DoAnimate
            // calls. With both flags set, each animator is started forward and then backwards.
            tempLerps = new AlrenixAnimationWrapper[multiAnimations.Length];
            for (int i = 0; i < multiAnimations.Length; i++)
            {
                // No overrides are passed here, so a wrapper made on this path uses the base
                // animation's settings.
                if (OnEnabledForward) { multiAnimations[i].Animate(this.gameObject); }
                if (OnEnabledBackwards) { multiAnimations[i].AnimateBackwards(this.gameObject); }
            }
        }

        //Gets called when this gameobject gets disabled
        void OnDisable()
        {
            for (int i = 0; i < multiAnimations.Length; i++)
            {
                // Disable creates a wrapper for this object if none exists yet.
                multiAnimations[i].Disable(this.gameObject);
            }
        }

        //Internal function for lerp started 
        void LerpStarted()
        {
            OnStarted.Invoke();
        }

        //Internal function for lerp removed
        void LerpFinished()
        {
            OnFinished.Invoke();
        }

        //Animates forward
        public override void DoAnimate()
        {
            // CreateAnimation runs first so the overrides are registered before Animate looks the
            // wrapper up.
            tempLerps = new AlrenixAnimationWrapper[multiAnimations.Length];
            for (int i = 0; i < multiAnimations.Length; i++)
            {
                tempLerps[i] = multiAnimations[i].CreateAnimation(this.gameObject, curveOffset, delay, duration);
                multiAnimations[i].Animate(this.gameObject);
            }
        }

        //Animates backwards
        public override void DoAnimateBackwards()
        {
            tempLerps = new AlrenixAnimationWrapper[multiAnimations.Length];
            for (int i = 0; i < multiAnimations.Length; i++)
            {
                tempLerps[i] = multiAnimations[i].CreateAnimation(this.gameObject, curveOffset, delay, duration);
                multiAnimations[i].AnimateBackwards(this.gameObject);
            }
        }

        //Animates forward without a delay
        public override void DoAnimateWithoutDelay()
        {
            tempLerps = new AlrenixAnimationWrapper[multiAnimations.Length];
            for (int i = 0; i < multiAnimations.Length; i++)
            {
                tempLerps[i] = multiAnimations[i].CreateAnimation(this.gameObject, curveOffset, delay, duration);
                multiAnimations[i].AnimateWithoutDelay(this.gameObject);
            }
        }

        //Animates backwards without a delay
        public override void DoAnimateBackwardsWithoutDelay()
        {
            tempLerps = new AlrenixAnimationWrapper[multiAnimations.Length];
            for (int i = 0; i < multiAnimations.Length; i++)
            {
                tempLerps[i] = multiAnimations[i].CreateAnimation(this.gameObject, curveOffset, delay, duration);
                multiAnimations[i].AnimateBackwardsWithoutDelay(this.gameObject);
            }
        }

        //Animates backwards new delay
        public override void DoAnimateBackwardsWithNewDelay(float delay)
        {
            // The delay parameter shadows the field. The wrapper is created with the field value,
            // and only playback gets the new delay.
            tempLerps = new AlrenixAnimationWrapper[multiAnimations.Length];
            for (int i = 0; i < multiAnimations.Length; i++)
            {
                tempLerps[i] = multiAnimations[i].CreateAnimation(this.gameObject, curveOffset, this.delay, duration);
                multiAnimations[i].AnimateBackwardsWithNewDelay(this.gameObject, delay);
            }
        }
    }
}
