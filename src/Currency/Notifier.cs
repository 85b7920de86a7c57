/*
 * Shows or hides a flag object when any code raises the static Notify event; each instance listens
 * only while enabled, and its flag starts hidden on Awake.
 */
using UnityEngine;

namespace TeltaNix.Currency
{
    public class Notifier : MonoBehaviour
    {
        public GameObject flag;

        public static System.Action<bool> Notify;

        void Awake()
        {
            if (flag != null)
            {
                flag.SetActive(false);
            }
        }

        void OnNotify(bool status)
        {
            if (flag != null)
            {
                flag.SetActive(status);
            }
        }

        void OnEnable()
        {
            Notify += OnNotify;
        }

        void OnDisable()
        {
            Notify -= OnNotify;
        }
    }
}
