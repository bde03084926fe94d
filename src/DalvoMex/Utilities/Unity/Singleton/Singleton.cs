/*
 * Gives any MonoBehaviour subclass a static Instance: under a lock it returns the cached object,
 * or, while that is null or destroyed, searches the loaded scene with FindObjectOfType and caches
 * the result, which stays null when none exists.
 */
using UnityEngine;

namespace DalvoMex.Utilities.Unity.Singleton
{
    /// <summary>
    /// Singleton personality
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        private static T m_instance;
        private static object m_lock = new object();

        protected Singleton() { }

        public static T Instance
        {
            get
            {
                lock (m_lock)
                {
                    if (m_instance == null)
                    {
                        m_instance = GameObject.FindObjectOfType(typeof(T)) as T;
                    }

                    return m_instance;
                }
            }
        }
    }
}
