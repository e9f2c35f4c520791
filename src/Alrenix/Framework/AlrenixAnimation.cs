/*
 * A base component whose forward and backward animation hooks are all empty virtual methods, so
 * subclasses override only those they support.
 */
using UnityEngine;

namespace Alrenix.Framework
{
    public class AlrenixAnimation : MonoBehaviour
    {
        public virtual void DoAnimate() { }
        public virtual void DoAnimateBackwards() { }
        public virtual void DoAnimateWithoutDelay() { }
        public virtual void DoAnimateBackwardsWithoutDelay() { }
        public virtual void DoAnimateBackwardsWithNewDelay(float delay) { }
    }
}
