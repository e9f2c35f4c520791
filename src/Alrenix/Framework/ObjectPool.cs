using System.Collections.Generic;
using UnityEngine;

namespace Alrenix.Framework
{
    //Keeps copies of a prefab under this gameObject and reuses the inactive ones
    public class ObjectPool : MonoBehaviour
    {
        //Variables
        public GameObject prefab;                                   //The object to pool
        List<GameObject> pooledObjects = new List<GameObject>();   //The copies made so far

        //Activates an inactive copy at the object's position, making a new copy when all are in use
        public void SpawnObjectAt(GameObject target)
        {
            GameObject spawned = pooledObjects.Find(pooled => !pooled.activeSelf);
            if (spawned == null)
            {
                spawned = Instantiate(prefab, target.transform.position, prefab.transform.rotation, transform);
                pooledObjects.Add(spawned);
            }
            spawned.transform.position = target.transform.position;
            spawned.SetActive(true);
        }
    }
}
