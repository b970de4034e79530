using UnityEngine;

namespace Lormero.Utils
{
    /// <summary>
    /// Gives the scene's one T as Instance, found on first use and again after it is destroyed.
    /// </summary>
    public abstract class SingletonMonoBehaviour<T> : MonoBehaviour where T : SingletonMonoBehaviour<T>
    {
        private static T instance;

        public static T Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = FindObjectOfType<T>();
                }
                return instance;
            }
        }
    }
}
