using UnityEngine;

namespace TeltaNix.Utils
{
    /// <summary>
    /// A panel of the menu that the flow shows and hides.
    /// </summary>
    public class Page : MonoBehaviour
    {
    }
}
