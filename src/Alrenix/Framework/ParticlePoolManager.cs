using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Alrenix.Framework.Utility;
using MovementEffects;

namespace Alrenix.Framework
{
    /// <summary>
    /// Collects the ObjectPool components of its direct children in hierarchy order. Pools are
    /// found by gameObject name, and the first match wins.
    /// </summary>
    public class ParticlePoolManager : Singleton<ParticlePoolManager>
    {
        //Variables
        [HideInInspector]
        public List<ObjectPool> particlePools;       //The list of particle pools to find when spawning

        //Awakes the manager
        protected override void AwakeSingleton()
        {
            particlePools = new List<ObjectPool>();
            // Adds one child every 0.01 s, so with 20 children the list is only complete after
            // about 0.2 s. Lookups before that can return null.
            Timing.RunCoroutine(GetChildPools());
        }

        //Gets the child pools of this gameObject
        IEnumerator<float> GetChildPools()
        {
            for(int i = 0; i < transform.childCount; i++)
            {
                particlePools.Add(transform.GetChild(i).GetComponent<ObjectPool>());
                yield return Timing.WaitForSeconds(0.01f);
            }
        }

        //Gets a particle pool by it's name
        public ObjectPool GetParticlePool(string name)
        {
            //Search through the list of particle pools
            for (int i = 0; i < particlePools.Count; i++)
            {
                //If the names match
                if(particlePools[i].gameObject.name.Equals(name))
                {
                    //Return the found particle pool
                    return particlePools[i];
                }
            }
            //Else return null
            return null;
        }
    }

}
