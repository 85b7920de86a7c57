using UnityEngine;

namespace TeltaNix.Utils
{
    /// <summary>
    /// A component that keeps its one instance where every script can reach it.
    /// </summary>
    public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        /// <summary>
        /// The instance that woke last.
        /// </summary>
        public static T instance { get; private set; }

        protected virtual void Awake()
        {
            instance = this as T;
        }
    }
}
