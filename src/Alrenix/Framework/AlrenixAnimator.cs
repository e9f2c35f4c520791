using UnityEngine;

namespace Alrenix.Framework
{
    //Holds one animation (curve, from/to scale and colour) and plays it on wrappers made from it
    public class AlrenixAnimator : MonoBehaviour
    {
        //Variables
        [Tooltip("The base settings of the animation")]
        public AlrenixAnimationWrapper animationWrapper = new AlrenixAnimationWrapper(1, 0, 0, null, null);

        //Fills a wrapper with the renderer of its object, a material copy to colour and the from/to values
        public void SetAnimationData(AlrenixAnimationWrapper wrapper)
        {
            // A particle renderer is also a renderer, so it is looked for first and the renderer is
            // left empty for it.
            wrapper.particleSystem = wrapper.objectToAnimate.GetComponent<ParticleSystemRenderer>();
            wrapper.renderer = wrapper.particleSystem == null ? wrapper.objectToAnimate.GetComponent<Renderer>() : null;
            Material material = wrapper.renderer != null ? wrapper.renderer.sharedMaterial : wrapper.particleSystem != null ? wrapper.particleSystem.sharedMaterial : null;
            wrapper.material = material != null ? MaterialColorHelper.GetTempMaterial(wrapper, material) : null;
            wrapper.animateScale = animationWrapper.animateScale;
            wrapper.fromScale = animationWrapper.fromScale;
            wrapper.toScale = animationWrapper.toScale;
            wrapper.animateColor = animationWrapper.animateColor;
            wrapper.fromColor = animationWrapper.fromColor;
            wrapper.toColor = animationWrapper.toColor;
        }

        //Starts the wrapper's lerp after its start delay, no delay, or the new delay
        public void DOAnimate(bool useDelay, bool backwards, float newDelay, bool useNewDelay, AlrenixAnimationWrapper wrapper)
        {
            wrapper.delay = useNewDelay ? newDelay : useDelay ? wrapper.startDelay : 0;
            AlrenixAnimationHandler.Instance.SetupLerp(wrapper, backwards);
        }

        //Stops the lerp of a wrapper whose object was disabled
        public void MultiLerpDisable(AlrenixAnimationWrapper wrapper)
        {
            StopAnimation(wrapper);
        }

        //Stops the wrapper's lerp, or every lerp of this animator when null
        public void StopAnimation(AlrenixAnimationWrapper wrapper)
        {
            AlrenixAnimationHandler.Instance.StopLerps(lerp => wrapper == null ? lerp.baseWrapper == animationWrapper : lerp == wrapper);
        }
    }
}
