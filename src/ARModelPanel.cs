/*
 * Drives the on-screen controls for the model shown on the current AR image target. Awake binds
 * three AR events, and Execute routes them to handlers that swap button sprites and tween button
 * scale. Click handlers pass user actions to the target returned by Gobal.ARManager.
 * currentVideoState decides what the play/pause button does: it pauses by setting the cached
 * AnimationState's speed to zero and resumes with the speed saved when the PlayIdleAnimation event
 * arrived. Pause, resume and slider seeking read mAnimationState, which is null until that event
 * has been received at least once.
 */
using UnityEngine;
using UnityEngine.UI;

public class ARModelPanel : BasePanel
{
    #region Variable
    /// <summary>
    /// Cache filled on first read of mGameObject; later reads return the stored reference.
    /// </summary>
    private GameObject __mGameObject;
    public GameObject mGameObject
    {
        get
        {
            if (__mGameObject == null)
            {
                __mGameObject = gameObject;
            }
            return __mGameObject;
        }
    }
    private Transform __mTransform;
    public Transform mTransform
    {
        get
        {
            if (__mTransform == null)
            {
                __mTransform = transform;
            }
            return __mTransform;
        }
    }

    /// <summary>
    /// 模型
    /// </summary>
    public GameObject profileButton;
    /// <summary>
    /// 视频
    /// </summary>
    public GameObject videoButton;

    /// <summary>
    /// 视频进度条
    /// </summary>
    public GameObject videoSliderMain;

    /// <summary>
    /// Space only adds gap in the inspector and has no runtime effect.
    /// </summary>
    [Space(10)]
    public Slider videoSlider;

    /// <summary>
    /// 展示：退出或切换模型
    /// </summary>
    public Button decardButton;

    /// <summary>
    /// 功能按钮：模型按钮
    /// </summary>
    public Button profileButtonButton;

    /// <summary>
    /// 视频按钮
    /// </summary>
    public Button videoButtonButton;

    /// <summary>
    /// 播放或暂停按钮
    /// </summary>
    public Button playOrPauseButton;

    [Space(10)]
    public Sprite profileNormalSprite;
    public Sprite profileClickedSprite;

    public Sprite videoNormalSprite;
    public Sprite videoClickedSprite;

    public Sprite pauseSprite;
    public Sprite playSprite;

    [Space(10)]

    //视频状态
    private VideoState currentVideoState = VideoState.NotStart;
    /// <summary>
    /// NotStart and Over both make the play/pause button start the animation from the top; Pause
    /// resumes it where it stopped.
    /// </summary>
    enum VideoState
    {
        NotStart,
        Playing,
        Pause,
        Over
    }

    //视频动画
    private AnimationState mAnimationState;
    /// <summary>
    /// Speed read from the AnimationState each time the PlayIdleAnimation event arrives; resume and
    /// slider seek put it back after a pause set speed to zero.
    /// </summary>
    private float previousAnimationSpeed;

    //动画是否可以
    private bool canChangeVideoSlider = false;

    /// <summary>
    /// 菜单栏
    /// </summary>
    [Space(10)]
    public GameObject main1;
    public GameObject showMain1Button;
    public GameObject HideMain1Button;
    public Transform main1OutPoint;


    /// <summary>
    /// 正在播放动画
    /// </summary>
    private bool isPlayingMain1Animtion;

    //判断是否是点击条
    private bool isPointClick = false;

    #endregion

    #region LifeCycle

    private void Awake()
    {
        // Registers for these codes so Execute receives them; any other code only reaches
        // base.Execute.
        Bind(AREvent.DeCard);
        Bind(AREvent.Profile);
        Bind(AREvent.PlayIdleAnimation);
    }

    #endregion

    #region Override
    /// <summary>
    /// Profile needs a bool in paras[0], and PlayIdleAnimation needs a bool plus an AnimationState
    /// in paras[1]; other types make the casts throw.
    /// </summary>
    public override void Execute(int eventCode, params object[] paras)
    {
        base.Execute(eventCode, paras);
        if (eventCode == AREvent.DeCard)
        {
            ProcessDeCardUI();
        }

        if (eventCode == AREvent.Profile)
        {
            ProcessProfileUI((bool)paras[0]);
        }

        if (eventCode == AREvent.PlayIdleAnimation)
        {
            ProcessAnimationUI((bool)paras[0], (AnimationState)paras[1]);
        }
    }

    #endregion

    #region Business Logic



    /// <summary>
    /// The flag drops clicks while the 0.3 s tween runs, and the completion callback swaps which of
    /// the show and hide buttons is active.
    /// </summary>
    public void OnShowMain1ButtonClick()
    {
        if (isPlayingMain1Animtion) return;

        isPlayingMain1Animtion = true;
        // Show moves to local x 640, while hide moves to the world x of main1OutPoint.
        LeanTween.moveLocalX(main1, 640, 0.3f).setOnComplete(delegate ()
        {
            isPlayingMain1Animtion = false;
            showMain1Button.SetActive(false);
            HideMain1Button.SetActive(true);
        });
    }


    public void OnHideMain1ButtonClick()
    {
        if (isPlayingMain1Animtion) return;

        isPlayingMain1Animtion = true;
        LeanTween.moveX(main1, main1OutPoint.position.x, 0.3f).setOnComplete(delegate ()
        {
            isPlayingMain1Animtion = false;
            showMain1Button.SetActive(true);
            HideMain1Button.SetActive(false);
        });
    }


    /// <summary>
    /// 刷新功能音频按钮状态
    /// 每次进入界面都会执行
    /// </summary>
    void RefershFunctionButton()
    {
        // Unlike the click handlers, this reads the current target without a null check, so it
        // needs a target to exist on every OnEnter.
        SimpleImageTarget currentImageTarget = Gobal.ARManager.GetCurrentSimpleImageTarget();
        TargetConfigSheet targetConfig = currentImageTarget.GetTargetConfig();

        //刷新状态 
        //没有对象和音频不显示按钮
        if (string.IsNullOrEmpty(targetConfig.arProfilePrefabName))
        {
            profileButton.SetActive(false);
        }
        else
        {
            // The profile button shows only when the config names a profile prefab, and the video
            // button only when it names an idle animation.
            profileButton.SetActive(true);
        }

        //idle模型或音频
        if (string.IsNullOrEmpty(targetConfig.idleAnimationName))
        {
            videoButton.SetActive(false);
            videoSliderMain.SetActive(false);
        }
        else
        {
            videoButton.SetActive(true);
            // The slider stays hidden in both branches until playback state changes.
            videoSliderMain.SetActive(false);
        }

        //视频按钮按钮恢复
        profileButtonButton.image.sprite = profileNormalSprite;
        // Resetting to scale 1 undoes the 1.2× enlargement that ProcessProfileUI applies.
        profileButtonButton.transform.localScale = Vector3.one;

        videoButtonButton.image.sprite = videoNormalSprite;
        videoButtonButton.transform.localScale = Vector3.one;


        //视频slider恢复
        currentVideoState = VideoState.NotStart;

    }

    public void OnReturnButtonClick()
    {
        Debug.Log("OnReturnButtonClick!");
        // The model is closed only when a target exists, but the switch to ARScanPanel always
        // happens.
        if (Gobal.ARManager.GetCurrentSimpleImageTarget() != null)
        {
            Gobal.ARManager.GetCurrentSimpleImageTarget().CloseVRModel();
        }
        UIManager.instance.HidePanel("ARModelPanel");
        UIManager.instance.ShowPanel("ARScanPanel");


        //恢复decard按钮可以点击
        decardButton.interactable = true;

    }

    public void OnDeCardButtonClick()
    {
        Debug.Log("OnDeCardButtonClick!");
        if (Gobal.ARManager.GetCurrentSimpleImageTarget() != null)
        {
            //脱卡
            Gobal.ARManager.GetCurrentSimpleImageTarget().Decard();

        }

    }

    private void ProcessDeCardUI()
    {
        // Disabled here when the DeCard event arrives; only OnReturnButtonClick turns it back on.
        decardButton.interactable = false;
    }

    public void OnBackUpButtonClick()
    {
        Debug.Log("OnBackUpButtonClick!");
        if (Gobal.ARManager.GetCurrentSimpleImageTarget() != null)
        {
            //回正
            Gobal.ARManager.GetCurrentSimpleImageTarget().BackUp();

        }
    }

    public void OnProfileButtonClick()
    {
        Debug.Log("OnProfileButtonClick!");
        if (Gobal.ARManager.GetCurrentSimpleImageTarget() != null)
        {
            //模型
            Gobal.ARManager.GetCurrentSimpleImageTarget().Profile(0);
        }
    }

    private void ProcessProfileUI(bool value)
    {
        if (value)
        {
            profileButtonButton.image.sprite = profileClickedSprite;

            LeanTween.cancel(profileButtonButton.gameObject);
            // Cancelling first stops an unfinished scale tween from fighting the new one.
            LeanTween.scale(profileButtonButton.gameObject, Vector3.one * 1.2f, 0.3f);
        }
        else
        {
            profileButtonButton.image.sprite = profileNormalSprite;
            LeanTween.cancel(profileButtonButton.gameObject);
            LeanTween.scale(profileButtonButton.gameObject, Vector3.one, 0.3f);
        }
    }

    public void OnAnimationButtonClick()
    {
        Debug.Log("OnAnimationButtonClick!");
        if (Gobal.ARManager.GetCurrentSimpleImageTarget() != null)
        {
            //视频
            Gobal.ARManager.GetCurrentSimpleImageTarget().PlayIdleAnimation();
            // State and icon change at once, before the PlayIdleAnimation event comes back.
            currentVideoState = VideoState.Playing;
            playOrPauseButton.image.sprite = pauseSprite;
            canChangeVideoSlider = true;
        }
    }

    private void ProcessAnimationUI(bool value, AnimationState anim)
    {
        // Caches the state and its speed even when value is false.
        mAnimationState = anim;
        previousAnimationSpeed = mAnimationState.speed;
        // When value is true and the cached speed is negative, canChangeVideoSlider is also set
        // true.
        if (value)
        {
            videoSliderMain.gameObject.SetActive(false);
            videoButtonButton.image.sprite = videoClickedSprite;

            LeanTween.cancel(videoButtonButton.gameObject);
            LeanTween.scale(videoButtonButton.gameObject, Vector3.one * 1.2f, 0.3f);

            //是小于0，则不是序列帧
            if (previousAnimationSpeed < 0)
            {
                //点击动画按钮，显示滚动条
                canChangeVideoSlider = true;
            }

        }
        else
        {
            videoSliderMain.gameObject.SetActive(false);
            videoButtonButton.image.sprite = videoNormalSprite;
            LeanTween.cancel(videoButtonButton.gameObject);
            LeanTween.scale(videoButtonButton.gameObject, Vector3.one, 0.3f);
        }
    }

    public void OnPlayOrPauseButtonClick()
    {
        // NotStart→play, Playing→Pause, Pause→Playing, Over→play again.
        switch (currentVideoState)
        {
            case VideoState.NotStart:
                OnAnimationButtonClick();
                break;
            case VideoState.Playing:
                //播放-》暂停
                ChangeVideoStateToPause();
                break;
            case VideoState.Pause:
                //暂停-》恢复
                ChangeVideoStateToResume();
                break;
            case VideoState.Over:
                //重头播放
                OnAnimationButtonClick();
                break;
            default:
                break;
        }
    }

    private void ChangeVideoStateToPause()
    {
        // Speed 0 freezes the clip at its current time, so resume continues from the same frame.
        currentVideoState = VideoState.Pause;
        //视频速度
        mAnimationState.speed = 0f;
        playOrPauseButton.image.sprite = playSprite;
        canChangeVideoSlider = false;
    }

    private void ChangeVideoStateToResume()
    {
        // Restores the speed saved in ProcessAnimationUI: 1 → 0 on pause → 1 on resume.
        currentVideoState = VideoState.Playing;
        //视频速度
        mAnimationState.speed = previousAnimationSpeed;
        playOrPauseButton.image.sprite = pauseSprite;

        canChangeVideoSlider = true;
    }

    private void ChangeVideoStateToOver()
    {
        // After this, the next play/pause click restarts through OnAnimationButtonClick.
        currentVideoState = VideoState.Over;
        playOrPauseButton.image.sprite = playSprite;
    }

    private void ChangeVideoStateToNotStart()
    {
        currentVideoState = VideoState.NotStart;
        playOrPauseButton.image.sprite = playSprite;
    }


    /// <summary>
    /// 点击进度条
    /// </summary>
    /// <param name="slider"></param>
    public void OnVideoSliderPointClick(Slider slider)
    {
        // Maps the 0–1 slider value to clip time: a 4 s clip at 0.25 seeks to 1 s. Restoring the
        // speed makes a paused clip move again, while currentVideoState is left as it was.
        Debug.Log("OnVideoSliderPointClick" + slider.value);

        //播放器slider时间轴
        mAnimationState.time = mAnimationState.length * slider.value;


        mAnimationState.speed = previousAnimationSpeed;
    }


    /// <summary>
    /// 拖动进度条
    /// </summary>
    /// <param name="value"></param>
    public void OnSliderValueChange(float value)
    {

    }


    #endregion

    #region Update
    void Update()
    {
    }
    #endregion

    #region UIStateEvent
    public override void OnStart()
    {
        base.OnStart();
    }

    public override void OnEnter()
    {
        base.OnEnter();
        // Runs on every entry, so button visibility always reflects the current target's config.
        RefershFunctionButton();
    }

    public override void OnPause(BasePanel otherPanel)
    {
        base.OnPause(otherPanel);
    }

    public override void OnResume(BasePanel otherPanel)
    {
        base.OnResume(otherPanel);
    }

    public override void OnExit(System.Action onCompleted = null)
    {
        base.OnExit(onCompleted);
    }

    #endregion
}
