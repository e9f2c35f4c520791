/*
 * Lets one AlrenixAnimator drive many gameObjects by keeping a separate AlrenixAnimationWrapper
 * for each target in a dictionary. Callers name a target, and GetAnimation finds or lazily builds
 * that target's wrapper through CreateAnimation. Each play method then hands the wrapper to the
 * animator's DOAnimate. The first wrapper built for a gameObject is kept and reused, so later
 * calls reuse its timing. Play methods need the animator's own gameObject to be active in the
 * hierarchy and otherwise only log a warning.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Alrenix.Framework
{
    //Component for using a single animation data with multiple game objects.
    public class AlrenixMultiAnimator : MonoBehaviour
    {
        //Variables
        [Tooltip("The animation you wish to multiply")]
        [Header("Animation To Multiply")]
        public AlrenixAnimator animator;
        /// <summary>
        /// Keyed by target gameObject. Entries are added only in CreateAnimation and are never
        /// removed here, so a target keeps one wrapper.
        /// </summary>
        private Dictionary<GameObject, AlrenixAnimationWrapper> animations = new Dictionary<GameObject, AlrenixAnimationWrapper>();  //The created animations

        //Creates a new lerp with a key
        public AlrenixAnimationWrapper CreateAnimation(GameObject ObjectToAnimate, float curveOffset = 0, float delay = 0, float duration = 0)
        {
            // A target that already has a wrapper gets it back unchanged, and the curveOffset,
            // delay and duration passed now are ignored.
            if (animations.ContainsKey(ObjectToAnimate))
            {
                return animations[ObjectToAnimate];
            }

            // Each override is used only when it is above zero; otherwise the animator's base
            // wrapper value is taken. A duration of 2 gives 2, while 0 or -1 falls back to the
            // base duration. The same rule picks curveOffset and startDelay.
            AlrenixAnimationWrapper newAnimation = new AlrenixAnimationWrapper(duration > 0 ? duration : animator.animationWrapper.duration, curveOffset > 0 ? curveOffset : animator.animationWrapper.curveOffset, delay > 0 ? delay : animator.animationWrapper.startDelay, ObjectToAnimate, animator.animationWrapper);
            // The animator fills in its animation data on the new wrapper before the wrapper is
            // stored and returned.
            animator.SetAnimationData(newAnimation);
            animations.Add(ObjectToAnimate, newAnimation);
            return newAnimation;
        }

        //Gets a lerp with a key
        public AlrenixAnimationWrapper GetAnimation(GameObject objectToAnimate)
        {
            // Scans for a wrapper whose key equals the target. If none is found, one is built with
            // all-zero overrides, so every timing comes from the base animation.
            foreach (var lerpData in animations)
            {
                if (lerpData.Key.Equals(objectToAnimate)) return lerpData.Value;
            }
            return CreateAnimation(objectToAnimate);
        }

        //Animates an animation backwards
        public void AnimateBackwards(GameObject objectToAnimate)
        {
            // Nothing plays while the animator's gameObject is inactive in the hierarchy; the call
            // only logs a warning. Every play method below repeats this check.
            if (animator.gameObject.activeInHierarchy)
            {
                AlrenixAnimationWrapper temp = GetAnimation(objectToAnimate);
                // The play methods differ only in the arguments they pass to DOAnimate. The second
                // flag is true for every backwards call, and the first flag is false in the
                // without-delay and new-delay variants.
                animator.DOAnimate(true, true, 0, false, temp);
            }
            else
            {
                Debug.LogWarning("AlrenixMultiAnimator '" + this.gameObject + "' could not start the animation for '" + objectToAnimate + "' because animation is inactive.");
            }
        }

        //Animates an animation backwards
        //"setupLerp" sets up a lerp based off the contents of the lerp and then starts it
        //"setAnimationData" sets up the data required for the lerp based off the animations contents
        public void AnimateBackwards(GameObject objectToAnimate, bool setupLerp, bool setAnimationData)
        {
            if (animator.gameObject.activeInHierarchy)
            {
                AlrenixAnimationWrapper temp = GetAnimation(objectToAnimate);
                // With setupLerp, the handler singleton prepares the wrapper with true for
                // backwards play. With setAnimationData, the animator refreshes the wrapper's
                // data. Both steps run before DOAnimate.
                if(setupLerp) { Utility.Singleton<AlrenixAnimationHandler>.Instance.SetupLerp(temp, true); }
                if (setAnimationData) { animator.SetAnimationData(temp); }
                animator.DOAnimate(true, true, 0, false, temp);
            }
            else
            {
                Debug.LogWarning("AlrenixMultiAnimator '" + this.gameObject + "' could not start the animation for '" + objectToAnimate + "' because animation is inactive.");
            }
        }

        //Animates an animation backwards without a delay
        public void AnimateBackwardsWithoutDelay(GameObject objectToAnimate)
        {
            if (animator.gameObject.activeInHierarchy)
            {
                AlrenixAnimationWrapper temp = GetAnimation(objectToAnimate);
                animator.DOAnimate(false, true, 0, false, temp);
            }
            else
            {
                Debug.LogWarning("AlrenixMultiAnimator '" + this.gameObject + "' could not start the animation for '" + objectToAnimate + "' because animation is inactive.");
            }
        }

        //Animates an animation
        public void Animate(GameObject objectToLerp)
        {
            if (animator.gameObject.activeInHierarchy)
            {
                AlrenixAnimationWrapper temp = GetAnimation(objectToLerp);
                animator.DOAnimate(true, false, 0, false, temp);
            }
            else
            {
                Debug.LogWarning("AlrenixMultiAnimator '" + this.gameObject + "' could not start the animation for '" + objectToLerp + "' because animation is inactive.");
            }
        }

        //Animates an animation
        //"setupLerp" sets up a lerp based off the contents of the lerp and then starts it
        //"setAnimationData" sets up the data required for the lerp based off the animations contents
        public void Animate(GameObject objectToLerp, bool setupLerp, bool setAnimationData)
        {
            if (animator.gameObject.activeInHierarchy)
            {
                AlrenixAnimationWrapper temp = GetAnimation(objectToLerp);
                // Same as the backwards overload, except that SetupLerp is passed false for
                // forward play.
                if (setupLerp) { Utility.Singleton<AlrenixAnimationHandler>.Instance.SetupLerp(temp, false); }
                if (setAnimationData) { animator.SetAnimationData(temp); }
                animator.DOAnimate(true, false, 0, false, temp);
            }
            else
            {
                Debug.LogWarning("AlrenixMultiAnimator '" + this.gameObject + "' could not start the animation for '" + objectToLerp + "' because animation is inactive.");
            }
        }

        //Animates an animation without a delay
        public void AnimateWithoutDelay(GameObject objectToLerp)
        {
            if (animator.gameObject.activeInHierarchy)
            {
                AlrenixAnimationWrapper temp = GetAnimation(objectToLerp);
                animator.DOAnimate(false, false, 0, false, temp);
            }
            else
            {
                Debug.LogWarning("AlrenixMultiAnimator '" + this.gameObject + "' could not start the animation for '" + objectToLerp + "' because animation is inactive.");
            }
        }

        //Animates an animation backwards
        public void AnimateBackwardsWithNewDelay(GameObject objectToLerp, float delay)
        {
            if (animator.gameObject.activeInHierarchy)
            {
                AlrenixAnimationWrapper temp = GetAnimation(objectToLerp);
                // This is the only call that passes a delay value, and it sets the fourth flag to
                // true alongside it.
                animator.DOAnimate(false, true, delay, true, temp);
            }
            else
            {
                Debug.LogWarning("AlrenixMultiAnimator '" + this.gameObject + "' could not start the animation for '" + objectToLerp + "' because animation is inactive.");
            }
        }

        public void Disable(GameObject objectToLerp)
        {
            // Unlike the play methods, this makes no active check. A target without a wrapper gets
            // one created just to be passed on.
            AlrenixAnimationWrapper temp = GetAnimation(objectToLerp);
            animator.MultiLerpDisable(temp);
        }

        //Stops an animation
        public void StopAnimating(GameObject objectToLerp)
        {
            AlrenixAnimationWrapper temp = GetAnimation(objectToLerp);
            animator.StopAnimation(temp);
        }

        //Stops all animations
        public void StopAllAnimations()
        {
            // Passes null in place of a wrapper instead of looping over the dictionary's entries.
            animator.StopAnimation(null);
        }
    }
}
