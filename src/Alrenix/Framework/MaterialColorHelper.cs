using UnityEngine;

namespace Alrenix.Framework
{
    //Helper functions for working with temporary materials and their colours
    public static class MaterialColorHelper
    {
        //Creates a copy of the material and assigns it to the wrapper's renderer, or to the forced gameObject's renderer if one is given
        public static Material GetTempMaterial(AlrenixAnimationWrapper wrapper, Material material, GameObject forceGameObject = null)
        {
            // The copy is always returned, even when no renderer received it.
            Material tempMaterial = new Material(material);
            // A renderer takes priority, and the particle system is only used when the wrapper has
            // no renderer.
            if (wrapper.renderer != null)
            {
                // When forceGameObject lacks the matching renderer, nothing is assigned.
                if (forceGameObject != null)
                {
                    MeshRenderer meshRenderer = forceGameObject.GetComponent<MeshRenderer>();
                    if (meshRenderer != null)
                    {
                        meshRenderer.material = tempMaterial;
                    }
                }
                else
                {
                    wrapper.renderer.material = tempMaterial;
                }
            }
            else if (wrapper.particleSystem != null)
            {
                if (forceGameObject != null)
                {
                    ParticleSystemRenderer particleRenderer = forceGameObject.GetComponent<ParticleSystemRenderer>();
                    if (particleRenderer != null)
                    {
                        particleRenderer.material = tempMaterial;
                    }
                }
                else
                {
                    wrapper.particleSystem.material = tempMaterial;
                }
            }
            return tempMaterial;
        }

        //Gets the colour of the material, black if it is not set
        public static Color GetColor(Material mat, string materialId)
        {
            // Color.clear is transparent black, so a property set to exactly (0,0,0,0) reads as
            // unset and yields opaque black.
            if (mat.GetColor(materialId) != Color.clear)
            {
                return mat.GetColor(materialId);
            }
            return Color.black;
        }

        //Sets the colour of the material if it has one
        public static void SetColor(Material mat, Color colour, string materialId)
        {
            // A property whose current value is Color.clear is never overwritten.
            if (mat.GetColor(materialId) != Color.clear)
            {
                mat.SetColor(materialId, colour);
            }
        }
    }
}
