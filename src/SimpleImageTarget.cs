/*
 * Ties one EasyAR image target to an AR model built from its TargetConfigSheet. It handles showing
 * the model, detaching it from the card, switching to the profile model and playing the idle
 * animation. Call InitTargetConfig first, since model creation does nothing without a config.
 * TargetFound only queues a FoundedDetail with Gobal.ARManager, and ProcessOnTargetFound does the
 * display. Once the model is detached, found and lost events are ignored until CloseVRModel resets
 * state and sends ReturnToScan.
 */
using UnityEngine;
using EasyAR;
using System.IO;

public class SimpleImageTarget : ImageTargetBehaviour
{
    /// <summary>
    /// While true, tracking events are ignored, so the model stays on screen without the card.
    /// Decard sets it and CloseVRModel clears it.
    /// </summary>
    private bool isDeCard = false;

    private TargetConfigSheet mTargetConfig;
    /// <summary>
    /// Marks that the first display of this target, with its sound and panel swap, has happened;
    /// CloseVRModel resets it.
    /// </summary>
    private bool isShowedTarget = false;

    /// <summary>
    /// Selects the current model: the profile model when true, otherwise main. Decard and BackUp
    /// act on it, and HideARModel resets it to false.
    /// </summary>
    private bool isShowProfile = false;

    /// <summary>
    /// 是否找到目标物
    /// </summary>
    private bool isFoundTarget = false;

    private bool canFindTarget = true;

    private Transform main;

    /// <summary>
    /// Both models are created once, when first needed, and afterwards are only shown, hidden or
    /// moved.
    /// </summary>
    private bool isGenerateARModel = false;
    private Transform mainProfile;

    /// <summary>
    /// Transform captured right after main is instantiated. ShowARModel tweens back to this scale,
    /// and BackUp restores the scale and rotation.
    /// </summary>
    private Vector3 previousScale;
    private Vector3 previousPosition;
    private Quaternion previousRotation;

    private Vector3 previousScaleProfile;
    private Vector3 previousPositionProfile;
    private Quaternion previousRotationProfile;
    private bool isGenerateARProfileModel = false;


    private GameObject effectGo;


    private bool isPlayedIdleAnimtion = false;

    private ARModelState currentARModelState = ARModelState.Normal;

    public bool GetIsFoundTarget()
    {
        return isFoundTarget;
    }

    protected override void Awake()
    {
        base.Awake();

        TargetFound += OnTargetFound;
        TargetLost += OnTargetLost;
        TargetLoad += OnTargetLoad;
        TargetUnload += OnTargetUnload;
    }

    protected override void Start()
    {
        base.Start();
    }


    public void InitTargetConfig(TargetConfigSheet targetConfig, ImageTrackerBaseBehaviour imageTrackerBaseBehaviour)
    {

        mTargetConfig = targetConfig;

        // With imagePath "Targets" and imageName "card1.jpg", the path is "Targets/card1.jpg";
        // Name takes the same string.
        Path = targetConfig.imagePath +"/"+ targetConfig.imageName;
        Name = Path;


        Storage = StorageType.Assets;


        base.Bind(imageTrackerBaseBehaviour);

    }

    public TargetConfigSheet GetTargetConfig()
    {
        return mTargetConfig;
    }

    /// <summary>
    /// Activates the current model if it is hidden and sends its Transform on the ARManager
    /// channel, where ARCamera receives it. It then notifies the UI channel. The current model must
    /// already exist.
    /// </summary>
    public void Decard()
    {
        Debug.Log("脱卡");
        isDeCard = true;

        if (isShowProfile)
        {
            if (!mainProfile.gameObject.activeInHierarchy)
            {
                mainProfile.gameObject.SetActive(true);
            }

            MessageManager.instance.Dispatch(ManagerType.ARManager, AREvent.DeCard, mainProfile);
        }
        else
        {
            if (!main.gameObject.activeInHierarchy)
            {
                main.gameObject.SetActive(true);
            }

            MessageManager.instance.Dispatch(ManagerType.ARManager, AREvent.DeCard, main);
        }

        MessageManager.instance.Dispatch(ManagerType.UIManager, AREvent.DeCard);
    }

    /// <summary>
    /// Restores the scale and rotation saved at instantiation, but not the position, and resets the
    /// orbit camera. CloseIdleAnimation(0) then plays an already started idle animation backwards.
    /// </summary>
    public void BackUp()
    {
        Debug.Log("还原");

        if (isShowProfile)
        {
            mainProfile.transform.localScale = previousScaleProfile;
            mainProfile.transform.rotation = previousRotationProfile;
            Gobal.CameraSipn.BackUp();
        }
        else
        {
            main.transform.localScale = previousScale;
            main.transform.rotation = previousRotation;
            Gobal.CameraSipn.BackUp();
        }

        CloseIdleAnimation(0);
    }

    /// <summary>
    /// Index 1 forces the profile model on and returns early, skipping Decard and the animation
    /// reset; PlayIdleAnimation uses this. Any other index toggles between the two models, building
    /// the profile model if needed, then detaches the model and resets the idle animation.
    /// </summary>
    public void Profile(int index = 0)
    {
        Debug.Log("剖面");

        if (index == 1)
        {
            if (!isGenerateARProfileModel)
            {
                GenerateARProfileModel();
            }

            SetRole(1);

            isShowProfile = true;

            MessageManager.instance.Dispatch(ManagerType.UIManager, AREvent.Profile, false);
            return;
        }
        else
        {
            Debug.Log("asdfasdf");
            isShowProfile = !isShowProfile;
            MessageManager.instance.Dispatch(ManagerType.UIManager, AREvent.Profile, isShowProfile);
            if (!isShowProfile)
            {
                SetRole(0);
                currentARModelState = ARModelState.Normal;
            }
            else
            {
                if (!isGenerateARProfileModel)
                {
                    GenerateARProfileModel();
                }

                SetRole(1);
                currentARModelState = ARModelState.Profile;

            }
        }

        Decard();
        CloseIdleAnimation(1);
    }

    /// <summary>
    /// Uses main's Animation when no profile prefab is configured; otherwise it forces the profile
    /// view and uses the profile model's Animation. Nothing plays unless idleAnimationName is set
    /// and the model has an Animation.
    /// </summary>
    public void PlayIdleAnimation()
    {
        Debug.Log("播放动画");

        Animation anim = null;

        if (string.IsNullOrEmpty(mTargetConfig.arProfilePrefabName))
        {
            if (!string.IsNullOrEmpty(mTargetConfig.idleAnimationName))
            {
                anim = main.GetComponent<Animation>();
            }
        }
        else
        {
            if (!string.IsNullOrEmpty(mTargetConfig.idleAnimationName))
            {
                Profile(1);
                anim = mainProfile.GetComponent<Animation>();
            }
        }
        Debug.Log(main.gameObject.activeInHierarchy);
        if (anim != null)
        {
            Debug.Log("播放动画");
            anim[mTargetConfig.idleAnimationName].time = 0f;
            anim[mTargetConfig.idleAnimationName].speed = 1;
            anim.Play(mTargetConfig.idleAnimationName);

            isPlayedIdleAnimtion = true;

            MessageManager.instance.Dispatch(ManagerType.UIManager, AREvent.PlayIdleAnimation, true, anim[mTargetConfig.idleAnimationName]);

            Decard();
            currentARModelState = ARModelState.IdleAnimation;
        }

    }

    /// <summary>
    /// Index 0 reverses an idle animation that was played, and index 1 restarts it forward from
    /// time 0; either way the played flag clears. If it never played, the UI is only told it
    /// stopped, and not even that while in the IdleAnimation state.
    /// </summary>
    void CloseIdleAnimation(int index)
    {
        Debug.Log("关闭动画");
        Animation anim = null;

        if (string.IsNullOrEmpty(mTargetConfig.arProfilePrefabName))
        {
            if (!string.IsNullOrEmpty(mTargetConfig.idleAnimationName))
            {
                anim = main.GetComponent<Animation>();
            }
        }
        else
        {
            // The profile model may not exist yet, so it is checked before use.
            if (!string.IsNullOrEmpty(mTargetConfig.idleAnimationName) && mainProfile)
            {
                anim = mainProfile.GetComponent<Animation>();
            }
        }

        if (anim != null)
        {

            if (isPlayedIdleAnimtion)
            {

                Debug.Log("关闭动画");
                if (index == 0)
                {
                    // A time of 0 moves to the clip end, so a 2 s clip starts its reverse run at 2
                    // s.
                    if (anim[mTargetConfig.idleAnimationName].time == 0f)
                    {
                        anim[mTargetConfig.idleAnimationName].time = anim[mTargetConfig.idleAnimationName].clip.length;
                    }

                    anim[mTargetConfig.idleAnimationName].speed = -1;

                    anim.Play(mTargetConfig.idleAnimationName);

                    if (currentARModelState == ARModelState.IdleAnimation)
                    {
                        MessageManager.instance.Dispatch(ManagerType.UIManager, AREvent.PlayIdleAnimation, true, anim[mTargetConfig.idleAnimationName]);
                    }
                }
                else if (index == 1)
                {
                    Debug.Log("关闭动画" + mTargetConfig.idleAnimationName);
                    anim.Play(mTargetConfig.idleAnimationName);
                    anim[mTargetConfig.idleAnimationName].speed = 1f;
                    anim[mTargetConfig.idleAnimationName].time = 0f;
                    Debug.Log("关闭动画 time" + anim[mTargetConfig.idleAnimationName].time);

                    MessageManager.instance.Dispatch(ManagerType.UIManager, AREvent.PlayIdleAnimation, false, anim[mTargetConfig.idleAnimationName]);
                }
                isPlayedIdleAnimtion = false;
            }
            else
            {
                if (currentARModelState != ARModelState.IdleAnimation)
                {
                    MessageManager.instance.Dispatch(ManagerType.UIManager, AREvent.PlayIdleAnimation, false, anim[mTargetConfig.idleAnimationName]);
                }
            }
        }
    }

    /// <summary>
    /// 0 shows main and 1 shows the profile model. The newly shown model takes the other's world
    /// position so the swap does not jump, and the orbit camera follows it. Both models must exist.
    /// </summary>
    void SetRole(int index)
    {
        if (index == 0)
        {

            main.gameObject.SetActive(true);

            mainProfile.gameObject.SetActive(false);

            main.position = mainProfile.position;

            Gobal.CameraSipn.SetTarget(main);
        }
        else
        {
            main.gameObject.SetActive(false);

            Debug.Log(main.gameObject.activeInHierarchy);

            mainProfile.gameObject.SetActive(true);

            mainProfile.position = main.position;

            Gobal.CameraSipn.SetTarget(mainProfile);

        }
    }

    /// <summary>
    /// Returns to scanning: clears the detach and display flags and puts both models back under
    /// this target. It then hides them, drops this as the current target, stops the sound and swaps
    /// the model panel for the scan panel. ReturnToScan makes ARCamera restart capture.
    /// </summary>
    public void CloseVRModel()
    {

        Debug.Log("取消脱卡并且关闭模型");
        isDeCard = false;
        isShowedTarget = false;

        currentARModelState = ARModelState.Normal;
        main.SetParent(transform);

        if (mainProfile != null)
        {
            mainProfile.SetParent(transform);
        }


        HideARModel();


        Gobal.ARManager.SetCurrentSimpleImageTarget(null);
        Gobal.AudioManager.StopSound();


        UIManager.instance.HidePanel(UIPanelType.ARModelPanel);
        UIManager.instance.ShowPanel(UIPanelType.ARScanPanel);

        MessageManager.instance.Dispatch(ManagerType.ARManager, AREvent.ReturnToScan);
    }

    void GenerateARModel()
    {
        if (mTargetConfig == null)
        {
            return;
        }

        // The prefab is found by arPrefabPath + "/" + arPrefabName and parented with
        // worldPositionStays false, so its local transform is kept relative to this target.
        GameObject go = Instantiate(Gobal.ResourcesManager.GetGameObjectByPath(mTargetConfig.arPrefabPath + "/" + mTargetConfig.arPrefabName), transform, false);
        main = go.transform;

        previousScale = go.transform.localScale;
        previousPosition = go.transform.localPosition;
        previousRotation = go.transform.rotation;

        isGenerateARModel = true;
    }

    void GenerateARProfileModel()
    {
        if (mTargetConfig == null)
        {
            return;
        }

        GameObject go = Instantiate(Gobal.ResourcesManager.GetGameObjectByPath(mTargetConfig.arProfilePrefabPath + "/" + mTargetConfig.arProfilePrefabName), transform, false);
        mainProfile = go.transform;

        previousScaleProfile = go.transform.localScale;
        previousPositionProfile = go.transform.position;
        previousRotationProfile = go.transform.rotation;

        isGenerateARProfileModel = true;
    }

    /// <summary>
    /// Builds main on the first call and otherwise restores its saved local position. It then grows
    /// main from zero to the saved scale over 0.5 s.
    /// </summary>
    void ShowARModel()
    {
        if (!isGenerateARModel)
        {
            GenerateARModel();
        }
        else
        {
            main.localPosition = previousPosition;
        }


        main.localScale = Vector3.zero;


        main.gameObject.SetActive(true);


        // Cancelling first stops a tween left from an earlier found event from competing with this
        // one.
        LeanTween.cancel(main.gameObject);
        LeanTween.scale(main.gameObject, previousScale, 0.5f);

        effectGo = Gobal.ARManager.GetEffectByIndex(0);

        if (effectGo != null)
        {
            effectGo.transform.position = main.position;
        }

        Gobal.CameraSipn.SetTarget(main);


        ResetAnimation(main);
        ResetAnimation(mainProfile);

    }

    /// <summary>
    /// Playing the default clip and then setting speed and time to 0 holds it at its first frame.
    /// </summary>
    void ResetAnimation(Transform tr)
    {
        if (tr == null)
        {
            return;
        }

        Animation anim = tr.GetComponent<Animation>();
        if (anim != null && anim.clip != null)
        {
            string name = anim.clip.name;
            AnimationState animState = anim[name];
            anim.Play(name);
            animState.speed = 0;
            animState.time = 0;
        }
    }

    /// <summary>
    /// Returns early if main has not been built. Otherwise it gives the effect back to ARManager,
    /// resets the idle animation, hides both models and sets the view back to main.
    /// </summary>
    void HideARModel()
    {
        if (main == null)
        {
            return;
        }

        if (effectGo != null)
        {
            Gobal.ARManager.RestoreEffect(0, effectGo);
        }


        CloseIdleAnimation(1);


        main.gameObject.SetActive(false);


        if (mainProfile != null)
        {
            mainProfile.gameObject.SetActive(false);
        }

        isShowProfile = false;

    }

    void OnTargetFound(TargetAbstractBehaviour behaviour)
    {
        Debug.Log("OnTargetFound! mImageTarget.Id:" + mImageTarget.Id);

        if (isDeCard)
        {
            return;
        }

        // When another target is already current, this one is blocked, so only one target drives a
        // model at a time.
        if (Gobal.ARManager.GetCurrentSimpleImageTarget() != null && this != Gobal.ARManager.GetCurrentSimpleImageTarget())
        {
            return;
        }

        isFoundTarget = true;

        Gobal.ARManager.AddFoundedDetail(new FoundedDetail(this, behaviour));
    }

    /// <summary>
    /// The first call shows the model, makes this the current target, plays sound1 looked up under
    /// "Sound", swaps the scan panel for the model panel and shows the tutorial. Later calls only
    /// re-show the model when the found behaviour's image target Id matches this one.
    /// </summary>
    public void ProcessOnTargetFound(TargetAbstractBehaviour behaviour)
    {
        Debug.Log("------------ProcessOnTargetFound");
        if (isShowedTarget)
        {
            Debug.Log(behaviour.name);
            if (behaviour.GetComponent<SimpleImageTarget>().mImageTarget.Id == mImageTarget.Id)
            {
                ShowARModel();
            }
        }
        else
        {
            isShowedTarget = true;

            ShowARModel();
            Gobal.ARManager.SetCurrentSimpleImageTarget(this);
            Gobal.AudioManager.PlaySound(Gobal.ResourcesManager.GetAudioClipByName(mTargetConfig.sound1, "Sound"));


            UIManager.instance.HidePanel(UIPanelType.ARScanPanel);
            UIManager.instance.ShowPanel(UIPanelType.ARModelPanel);

            TutorialPanel.StaticShowTutorialPanel();
        }
    }

    void OnTargetLost(TargetAbstractBehaviour behaviour)
    {
        Debug.Log("OnTargetLost! mImageTarget.Id:" + mImageTarget.Id);

        if (isDeCard)
        {
            return;
        }

        // Losing the card hides the model unless it is detached.
        isFoundTarget = false;
        HideARModel();

    }


    void OnTargetLoad(ImageTargetBaseBehaviour behaviour, ImageTrackerBaseBehaviour tracker, bool status)
    {
    }

    void OnTargetUnload(ImageTargetBaseBehaviour behaviour, ImageTrackerBaseBehaviour tracker, bool status)
    {
    }


}
