/*
 * Sets up AR image targets and handles target-found events. Target configs are loaded once from
 * the SerializableSet resource. StartGenerateTargetList instantiates one image-target prefab per
 * config and binds each to the first image tracker of ARBuilder. Effect objects come from pools
 * created per index on first request, and RestoreEffect returns them with the same index. Found
 * events are debounced: AddFoundedDetail queues them and starts a coroutine on first use. When the
 * queue is non-empty the coroutine waits about one second, handles only the newest entry if its
 * target still reports found, and clears the queue.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;
using LitJson;
using UnityEngine;
using EasyAR;
using Object = UnityEngine.Object;
using LookWall;
using StoneTools;

public class ARManager:ManagerBase
{
    /// <summary>
    /// Tick length of the debounce coroutine; timer grows by this much on each tick of an open
    /// window, so it takes about ten ticks to reach 1.
    /// </summary>
    private const float waitValue = 0.1f;
    
    private SimpleImageTarget currentSimpleImageTarget;
    private CameraDeviceBaseBehaviour currentCameraDevice;
    
    Dictionary<int,Pool> dicEffectPool = new Dictionary<int, Pool>();
    Dictionary<int,GameObject> dicEffectPrefab = new Dictionary<int, GameObject>();

    private GameObject _simpleImageTarget;
    /// <summary>
    /// Loaded from Resources on first access and cached; Unity's null check also treats a destroyed
    /// object as null, so the prefab is then loaded again.
    /// </summary>
    GameObject simpleImageTarget
    {
        get
        {
            
            if (_simpleImageTarget==null)
            {
                 _simpleImageTarget = Gobal.ResourcesManager.GetImageTarget();
            }
            return _simpleImageTarget;
        }
    }

    private ImageTrackerBaseBehaviour _imageTrackerBaseBehaviour;
    ImageTrackerBaseBehaviour imageTrackerBaseBehaviour
    {
        get
        {
            if (_imageTrackerBaseBehaviour == null)
            {
                // ARBuilder must have created at least one image tracker before first use; every
                // generated target shares this first one.
                _imageTrackerBaseBehaviour = ARBuilder.Instance.ImageTrackerBehaviours[0];

            }
            return _imageTrackerBaseBehaviour;
        }
    }

    public void SetCurrentSimpleImageTarget(SimpleImageTarget simpleImageTarget)
    {
        currentSimpleImageTarget = simpleImageTarget;
    }

    public SimpleImageTarget GetCurrentSimpleImageTarget()
    {
        return currentSimpleImageTarget;
    }

    public void SetCurrentCameraDevice(CameraDeviceBaseBehaviour cameraDevice)
    {
        currentCameraDevice = cameraDevice;
    }

    public CameraDeviceBaseBehaviour GetCurrentCameraDevice()
    {
        return currentCameraDevice;
    }

    private List<TargetConfigSheet> _lisTargetConfigSheet = null;

    /// <summary>
    /// Built once: the asset is deserialized, then each entry of TargetConfigSheet.GetDictionary()
    /// is copied in the dictionary's enumeration order; later changes to that dictionary are not
    /// seen here.
    /// </summary>
    private List<TargetConfigSheet> lisTargetConfigSheet
    {
        get
        {
            if (_lisTargetConfigSheet==null)
            {
                _lisTargetConfigSheet = new List<TargetConfigSheet>();
                SerializableSet serializedData = Resources.Load<SerializableSet>("SerializableSet");
                Deserializer.Deserialize(serializedData);

                foreach (KeyValuePair<int, TargetConfigSheet> keyValuePair in TargetConfigSheet.GetDictionary())
                {
                    _lisTargetConfigSheet.Add(keyValuePair.Value);
                }
            }
            return _lisTargetConfigSheet;
        }
    }
    

    public TargetConfigSheet GetTargetConfigByStr(string str)
    {
        // Linear scan by exact, case-sensitive imageName: the first match wins, and null comes
        // back when none matches. The imagePath of every entry checked is logged along the way.
        for (int i = 0; i < lisTargetConfigSheet.Count; i++)
        {
            Debug.Log(lisTargetConfigSheet[i].imagePath);
            if (lisTargetConfigSheet[i].imageName == str)
            {
                return lisTargetConfigSheet[i];
            }
        }
        Debug.Log("没找到对应的面板信息，str：" + str + " lisTargetConfigSheet.Length:" + lisTargetConfigSheet.Count);
        return null;
    }

    public void StartGenerateTargetList()
    {

        for (int i = 0; i < lisTargetConfigSheet.Count; i++)
        {
            TargetConfigSheet targetConfig = lisTargetConfigSheet[i];

            Debug.Log(string.Format("TargetConfig第{0}个     targetConfig.imagePath:{1}       targetConfig.arPrefabName:{2}", i, targetConfig.imageName,targetConfig.arPrefabName));
            // Each call instantiates a fresh set, so calling this twice gives two targets per
            // config.
            GameObject imageTargetGo = Object.Instantiate(simpleImageTarget);
            imageTargetGo.GetComponent<SimpleImageTarget>().InitTargetConfig(targetConfig, imageTrackerBaseBehaviour);

        }

    }

    #region LoadEffect

    GameObject GetEffectPrefab(int index)
    {
        // A null from TryGet is treated as not yet cached; only index 0 has a prefab assigned.
        GameObject go = dicEffectPrefab.TryGet(index);
        if (go == null)
        {
            switch (index)
            {
                case 0:
                    go = Gobal.ResourcesManager.GetShowARModelEffect();
                    break;
                default:
                    break;
            }
            dicEffectPrefab.Add(index, go);
        }
        return go;
    }

    public GameObject GetEffectByIndex(int index)
    {
        Pool pool = dicEffectPool.TryGet(index);
        if (pool == null)
        {
            switch (index)
            {
                case 0:
                    // A pool is built once per index from the cached prefab and reused on later
                    // calls. GetOneGo hands out one object, which should go back through
                    // RestoreEffect with the same index.
                    pool = PoolManager.instance.CreatPool(GetEffectPrefab(index), false, "Pool_ShowARModelEffect", 1);
                    break;
                default:
                    break;
            }
            dicEffectPool.Add(index, pool);
        }
        return pool.GetOneGo();
    }

    public void RestoreEffect(int index, GameObject gameObject)
    {
        // If no pool exists for the index, as when GetEffectByIndex never created one, the object
        // is handed back nowhere and only an error is logged.
        Pool pool = dicEffectPool.TryGet(index);
        if (pool != null)
        {
            pool.RestoreOneGo(gameObject);
        }
        else
        {
            Debug.LogError("没有该Pool 不能回收");
        }
    }
    
    #endregion

    /// <summary>
    /// Queue filled by AddFoundedDetail and drained by the coroutine; isCounting and timer describe
    /// the window that is currently open.
    /// </summary>
    List<FoundedDetail> lisFoundedDetail = new List<FoundedDetail>();
    private bool isInitIEFoundedDetail;

    void InitIEFoundedDetail()
    {
        // The coroutine runs on this new GameObject, so it stops if that object is destroyed; the
        // object is not marked DontDestroyOnLoad.
        GameObject gameObject = new GameObject("FoundedDetail");
        CountTimeGameObject countTimeGameObject = gameObject.AddComponent<CountTimeGameObject>();
        countTimeGameObject.StartCoroutine(IEProcessFoundedDetail());
    }

    private bool isCounting = false;
    private float timer = 0;
    WaitForSeconds wait = new WaitForSeconds(waitValue);
    IEnumerator IEProcessFoundedDetail()
    {
        while (true)
        {
            // A window opens only when entries are waiting and no window is open, so entries added
            // during a window do not restart it.
            if (lisFoundedDetail.Count > 0 && isCounting == false)
            {
                isCounting = true;
                timer = 0;
            }

            if (isCounting && timer >= 1)
            {
                isCounting = false;
                // Example: A is queued at 0 s and B at 0.4 s, so both share one window. After
                // about a second only B is checked, and the Clear below drops A even when B's
                // target is no longer found.
                FoundedDetail foundedDetail=  lisFoundedDetail[lisFoundedDetail.Count - 1];
                Debug.Log("------------GetIsFoundTarget"+ foundedDetail.simpleImageTarget.GetIsFoundTarget());
                if (foundedDetail.simpleImageTarget.GetIsFoundTarget())
                {
                    foundedDetail.simpleImageTarget.ProcessOnTargetFound(foundedDetail.behaviour);
                }
                
                lisFoundedDetail.Clear();
            }
            yield return wait;
            // timer advances only while a window is open, after each wait.
            if (isCounting)
            {
                timer += waitValue;
            }
           
        }
    }

    public void AddFoundedDetail(FoundedDetail foundedDetail)
    {

        // The coroutine starts on the first add only; the flag keeps later adds from starting a
        // second one.
        if (isInitIEFoundedDetail==false)
        {
            InitIEFoundedDetail();
            isInitIEFoundedDetail = true;
        }
        lisFoundedDetail.Add(foundedDetail);
    }
}


/// <summary>
/// Pairs a found target with the tracker behaviour passed to ProcessOnTargetFound; as a struct it
/// is stored in the queue by value.
/// </summary>
public struct FoundedDetail
{
    public SimpleImageTarget simpleImageTarget;
    public TargetAbstractBehaviour behaviour;

    public FoundedDetail(SimpleImageTarget simpleImageTarget, TargetAbstractBehaviour behaviour)
    {
        this.simpleImageTarget = simpleImageTarget;
        this.behaviour = behaviour;
    }
}
