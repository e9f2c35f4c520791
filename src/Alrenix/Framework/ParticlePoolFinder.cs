using UnityEngine;
using UnityEngine.UI;

namespace Alrenix.Framework {
    //Used to find a particle pool in the scene by a string name and then spawn a particle from the pool based off an event
    public class ParticlePoolFinder : MonoBehaviour
    {
        //Variables 
        [HideInInspector]
        public string particleName;      //The name of the particle pool to find
        /// <summary>
        /// Looked up by exact gameObject name. It is null if no pool child with that name has been
        /// collected yet.
        /// </summary>
        ObjectPool particlePool;         //The object pool to use

        private void Start()
        {
            particlePool = ParticlePoolManager.Instance.GetParticlePool(particleName);
        }

        public void Spawn(GameObject posToSpawn)
        {
            // The manager fills its list over time, so the lookup at Start can miss, and Spawn
            // retries before use; while it still misses, nothing spawns.
            if(particlePool == null)
            {
                particlePool = ParticlePoolManager.Instance.GetParticlePool(particleName);
            }
            if (particlePool != null)
            {
                particlePool.SpawnObjectAt(posToSpawn);
            }
        }
    }
}
