/*
 * Base class for UI panels that shows, hides and blocks input through a CanvasGroup found on the
 * same object the first time it is used. OnEnter activates the object if needed, makes it fully
 * opaque and lets it take raycasts. OnPause and OnResume only switch raycast blocking, so a paused
 * panel stays visible but ignores clicks. OnExit either hides and deactivates the panel or, when
 * given a callback, runs only that callback. The panel's type name comes from the serialized Lua
 * info when it has one, and from the enum otherwise.
 */
using System;
using UnityEngine;

public class BasePanel :MessageBase{
    private CanvasGroup _myCanvasGroup;
    public virtual CanvasGroup myCanvasGroup {
        get {
            // The component is looked up only while the cache is empty; if the object has no
            // CanvasGroup, the cache stays null and the lookup repeats on every access.
            if (_myCanvasGroup == null) {
                _myCanvasGroup = transform.GetComponent<CanvasGroup>();
            }
            return _myCanvasGroup;
        }
        set {
            _myCanvasGroup = value;
        }
    }
    /// <summary>
    /// UIWindowsType：Fixed，Normal，PopUp
    /// </summary>
    public virtual UIWindowsType thisWindowsType { get; set; }
    public virtual UIPanelType thisUIPanelType { get; set; }

    [SerializeField]
    private UIPanelInfo_Lua uiPanelInfo_Lua;


    protected override ManagerType thisManagerType {
        get {
            return ManagerType.UIManager;
        }
    }
    public string GetUIPanelTypeStr()
    {
        // A Lua info with a non-empty type takes priority, so "ShopPanel" there is returned even
        // if thisUIPanelType holds a different enum value.
        if(uiPanelInfo_Lua ==null || string.IsNullOrEmpty(uiPanelInfo_Lua.uiPanelType))
        {
            return thisUIPanelType.ToString();
        }
        else
        {
            return uiPanelInfo_Lua.uiPanelType;
        }
    }
    #region unity主入口
    public virtual void OnStart() {
    }

    public virtual void OnEnter() {
        if (gameObject.activeInHierarchy == false) {
            gameObject.SetActive(true);
        }
        myCanvasGroup.alpha = 1;
        myCanvasGroup.blocksRaycasts = true;
    }


    public virtual void OnPause(BasePanel otherPanel) {
        myCanvasGroup.blocksRaycasts = false;
    }

    public virtual void OnResume(BasePanel otherPanel) {
        myCanvasGroup.blocksRaycasts = true;
    }
    /// <summary>
    /// When a callback is passed, nothing is hidden here, so the panel stays visible and takes
    /// raycasts unless the callback changes that.
    /// </summary>
    public virtual void OnExit(Action onCompleted=null) {
        if (onCompleted == null) {
            myCanvasGroup.alpha = 0;
            myCanvasGroup.blocksRaycasts = false;
            gameObject.SetActive(false);
        } else {
            onCompleted();
        }
    }

    #endregion

    #region 辅助方法

    public virtual void HidePanel() {
        // This passes the enum type even when GetUIPanelTypeStr would return the Lua type string
        // instead.
        UIManager.instance.HidePanel(thisUIPanelType);
    }
    #endregion

}
