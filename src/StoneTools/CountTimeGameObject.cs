using UnityEngine;

namespace StoneTools
{
    /// <summary>
    /// Hosts a coroutine for a class that is no MonoBehaviour (ARManager's detection window).
    /// </summary>
    public class CountTimeGameObject : MonoBehaviour
    {
    }
}
