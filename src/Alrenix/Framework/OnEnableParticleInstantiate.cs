/*
 * Spawns an object from the assigned pool at this gameObject each time it is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Alrenix.Framework
{
    public class OnEnableParticleInstantiate : MonoBehaviour
    {
        public ObjectPool particlePool;

        private void OnEnable()
        {
            particlePool.SpawnObjectAt(this.gameObject);
        }
    }

}
