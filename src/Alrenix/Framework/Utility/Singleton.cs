using UnityEngine;

namespace Alrenix.Framework.Utility
{
    //Base for components with one instance in the scene, found or created on first use
    public class Singleton<T> : MonoBehaviour where T : Singleton<T>
    {
        static T instance;

        //The awake instance, else the one in the scene, else a new one on its own gameObject
        public static T Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = FindObjectOfType<T>();
                    if (instance == null)
                    {
                        instance = new GameObject(typeof(T).Name).AddComponent<T>();
                    }
                }
                return instance;
            }
        }

        protected void Awake()
        {
            instance = (T)this;
            AwakeSingleton();
        }

        //Called from Awake once this is the instance
        protected virtual void AwakeSingleton() { }
    }
}
