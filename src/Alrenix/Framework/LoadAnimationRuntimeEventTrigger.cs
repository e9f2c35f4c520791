using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Alrenix.Framework
{
    /// <summary>
    /// Adds one EventTrigger entry per animation name at Awake. The scene object is looked up by
    /// name only when the event fires, not here.
    /// </summary>
    public class LoadAnimationRuntimeEventTrigger : MonoBehaviour
    {
        //Variables
        public EventTrigger eventTrigger;                           //The event trigger you want to add a trigger too
        public GameObject AnimationHandler;                         //The animation handler you want to use (it must be the animation handler gameObject in the scene containing the animation)
        public EventTriggerType[] types;                            //An array of event trigger types you want to execute on
        public string[] animationStrings;                           //An array containing the animation string/name you want to load and animate
        bool animationStarted = false;                              //Internal bool for setting when an animation has started or not, cannot be started again until last operation has finished (its edge case protection)

        //Creates the event trigger triggers.
        private void Awake()
        {
            // types is indexed in step with animationStrings, so it must be at least as long.
            for (int i = 0; i < animationStrings.Length; i++)
            {
                // Each listener gets its own copy of the index instead of sharing the one loop
                // variable.
                var local_i = i;

                EventTrigger.Entry entry = new EventTrigger.Entry() { eventID = types[i] };
                entry.callback.AddListener((eventData) =>
                {
                    // GameObject.Find only returns active objects, and the object it finds must
                    // carry a AlrenixMultiAnimator.
                    StartCoroutine(DoAnimation(GameObject.Find(animationStrings[local_i])));
                });
                eventTrigger.triggers.Add(entry);
            }
        }

        //Coroutine for starting and playing the animation.
        IEnumerator DoAnimation(GameObject obj)
        {
            //Yields for waiting while animation has not started
            yield return new WaitWhile(() => true == animationStarted);
            //Sets the animation to be started
            animationStarted = true;
            //Animate the animation found, if it was found
            if (obj != null) { obj.GetComponent<AlrenixMultiAnimator>().Animate(this.gameObject); }
            //Yields for a small delay before allowing another animation to be played
            yield return new WaitForSeconds(0.1f);
            //Sets the animation to be not played
            animationStarted = false;
        }
    }
}
