/*
 * Shows a paged tutorial at most once per run, and not at all once the user has saved the
 * do-not-show choice. The static entry checks a process-wide counter and a PlayerPrefs flag.
 * OnEnter fades the panel in after a delay and shows the first page, and SetRole moves between
 * pages and closes after the last.
 */
using System.Collections;
using System.Collections.Generic;
using FENVENIA.Framework;
using UnityEngine;
using UnityEngine.UI;
using briribex;

/// <summary>
/// 教程面板
/// </summary>
public class TutorialPanel : BasePanel
{
    public const string noHintKey = "noHintKey";
    public Sprite selectSprite;
    public Sprite noSelectSprite;
    public List<GameObject> lisMain = new List<GameObject>();

    private bool isNoHint;
    /// <summary>
    /// 进入界面
    /// </summary>
    public static void StaticShowTutorialPanel()
    {
        // Counted before the check, so only the first call in a process can open the panel.
        showCount ++;
        if(showCount > 1)
        {
            return;
        }
        int tempIsNoHint = PlayerPrefs.GetInt(noHintKey, 0);
        // 0, the default, means show; 1 is stored by SetRole when the user opted out.
        if (tempIsNoHint == 0)
        {
            UIManager.instance.ShowPanel(UIPanelType.TutorialPanel);
        }
        else if (tempIsNoHint == 1)
        {
            return;
        }
    }
    static int showCount = 0;
    public void SetRole(int index)
    {
        // An index past the last page closes the panel and saves the opt-out only if the toggle is
        // on. With three pages, index 3 closes, and the loop then deactivates every page.
        if (index > lisMain.Count - 1)
        {
            if (isNoHint)
            {
                PlayerPrefs.SetInt(noHintKey, 1);
            }
            HidePanel();
        }
        for(int i = 0;i < lisMain.Count; i++)
        {
            lisMain[i].gameObject.SetActive(i == index);
        }
    }

    public void OnNoHintButtonClick(Button button)
    {
        isNoHint = !isNoHint;
        if (isNoHint)
        {
            button.image.sprite = selectSprite;
        }
        else
        {
            button.image.sprite = noSelectSprite;
        }
    }

    IEnumerator IEShowPanel()
    {
        // Audio pauses and the fade starts after 0.3 s; the fade itself ignores time scale.
        yield return new WaitForSeconds(0.3f);
        Gobal.AudioManager.PauseSound();
        myCanvasGroup.alpha = 0;
        myCanvasGroup.blocksRaycasts = true;
        LeanTween.cancel(myCanvasGroup.gameObject);
        LeanTween.alphaCanvas(myCanvasGroup, 1, 0.5f).setIgnoreTimeScale(true);
        SetRole(0);
    }


    public override void OnStart()
    {
        thisUIPanelType = UIPanelType.TutorialPanel;
        thisWindowsType = UIWindowsType.ParentPause;
        base.OnStart();
    }


    public override void OnEnter()
    {
        base.OnEnter();
        // Kept invisible and non-blocking until the coroutine fades it in; restarting the
        // coroutine avoids two overlapping fades.
        myCanvasGroup.alpha = 0;
        myCanvasGroup.blocksRaycasts = false;
        StopCoroutine("IEShowPanel");
        StartCoroutine("IEShowPanel");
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
        // Time scale and audio are restored on exit.
        Time.timeScale = 1;
        Gobal.AudioManager.ResumeSound();
    }

}
