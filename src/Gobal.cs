/*
 * Gives static, lazily cached access to shared managers. ARManager and AudioManager are fetched
 * once from MessageManager by type, ResourcesManager is a plain new instance, and CameraSipn is
 * looked up in the scene. ResourcesManager maps fixed resource paths to Resources.Load calls.
 */
using UnityEngine;
using UnityEngine.Networking;

public class Gobal
{
    private static ARManager _ARManager;
    public static ARManager ARManager
    {
        get
        {
            if (_ARManager == null)
            {
                // MessageManager must have registered an ARManager before first access; the result
                // is kept after that.
                _ARManager = MessageManager.instance.GetManagerByType(ManagerType.ARManager).ToManager<ARManager>();
            }
            return _ARManager;
        }
    }


    private static ResourcesManager _ResourcesManager;
    public static ResourcesManager ResourcesManager
    {
        get
        {
            if (_ResourcesManager == null)
            {
                _ResourcesManager = new ResourcesManager();
            }
            return _ResourcesManager;
        }
    }


    private static CameraSipn _CameraSipn;
    public static CameraSipn CameraSipn
    {
        get
        {
            if (_CameraSipn == null)
            {
                // FindObjectOfType returns null when no active CameraSipn exists, so the search
                // repeats on each access until one is found.
                _CameraSipn = GameObject.FindObjectOfType<CameraSipn>();
            }
            return _CameraSipn;
        }
    }

    private static AudioManager _AudioManager;
    public static AudioManager AudioManager
    {
        get
        {
            if (_AudioManager == null)
            {
                _AudioManager = MessageManager.instance.GetManagerByType(ManagerType.AudioManager).ToManager<AudioManager>();
            }
            return _AudioManager;
        }
    }

    public static string username = "12345678912";

}

public class ResourcesManager
{
    public GameObject GetImageTarget()
    {
        return GetGameObjectByPath("Prefab/ImageTarget");
    }

    public GameObject GetShowARModelEffect()
    {
        return GetGameObjectByPath("Effect/ShowARModelEffect");
    }

    public GameObject GetGameObjectByPath(string path)
    {
        // Resources.Load returns null when nothing of the requested type exists at the path.
        return Resources.Load<GameObject>(path);
    }

    public AudioClip GetAudioClipByName(string name,string path = "Sound")
    {
        // The name is joined under the folder with a slash; the default folder is Sound.
        return Resources.Load<AudioClip>(path + "/" + name);
    }

   
    public AudioClip GetClickUISound()
    {
        return GetAudioClipByName("按钮音效");
    }
}
