using UnityEngine;

namespace StoneTools
{
    /// <summary>
    /// Hosts a coroutine for a class that is no MonoBehaviour (ARManager's detection window). It
    /// lives across scenes, as ARManager does.
    /// </summary>
    public class CountTimeGameObject : MonoBehaviour
    {
        void Awake()
        {
            DontDestroyOnLoad(gameObject);
        }
    }
}
