/*
 * Loads UI panel prefabs on demand, keeps one instance per panel type name, and tracks the open
 * panels in the order they were opened. The constructor fills a map from type name to prefab path
 * using the UIPanelType JSON in Resources. ShowPanel gets or creates the panel, appends it to the
 * open list, pauses the previous top panel when the new one is NonParentPause, and calls OnEnter.
 * HidePanel removes the panel, calls OnExit and resumes the panel just below it under the same
 * condition. Both methods also accept a UIPanelType, whose name is the string key used throughout.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;


public class UIManager : ManagerBase
{
    /*
     【UIRoot】
      │—【Canvas】
·         │—【Normal】
·         │—【Fixed】
·         │—【Popup】
      │—【UI Camera】
 
     【EventSystem】
    */

    static private UIManager _instance;

    #region 切换到lua
    /// <summary>
    /// Found lazily by the CanvasTransfrom property; new panel instances are parented under it.
    /// </summary>
    private Transform canvasTransfrom;//重新定义Canvas，解决RectTransform类型不能修改bug

    private Dictionary<string, string> panelPathDic;
    #endregion

    private Dictionary<string, BasePanel> dicPanel = new Dictionary<string, BasePanel>(); //存储提前实例化的面板

    private AllUIPanelInfo_Lua allUIPanelInfo_Lua;

    /// <summary>
    /// Open panels in the order they were shown; the last entry is the one GetCurrentPanelType
    /// reports and the one ShowPanel may pause.
    /// </summary>
    private List<BasePanel> lisPanel = new List<BasePanel>();//弹出窗口列表

    public UIManager()
    {
        ParseUIPanelTypeJson();
        ParseUIPanelTypeJson_Lua();
    }
    #region 切换到lua
    public static UIManager instance
    {
        get
        {
            if (_instance == null)
                _instance = MessageManager.instance.GetManagerByType(ManagerType.UIManager).ToManager<UIManager>();
            return _instance;
        }
    }  

    /// <summary>
    /// 获取普通UI面板的父节点RectTransform
    /// </summary>
    public Transform CanvasTransfrom
    {
        get
        {
            if (canvasTransfrom == null)
            {
                canvasTransfrom = GameObject.Find("Canvas").transform;
            }
            return canvasTransfrom;
        }
    }
     /// <summary>
     /// 解析UIPanelType.json
     /// </summary>
    private void ParseUIPanelTypeJson()
    {
        panelPathDic = new Dictionary<string, string>();
        TextAsset ta = Resources.Load<TextAsset>("UIPanelType");
        UIPanelInfoList jsonObject = JsonUtility.FromJson<UIPanelInfoList>(ta.text);
        foreach (UIPanelInfo panelInfo in jsonObject.panelInfoList)
        {
            // Dictionary.Add throws if the JSON lists the same panel type twice.
            panelPathDic.Add(panelInfo.panelType.ToString(), panelInfo.path);
        }
    }

    public void ParseUIPanelTypeJson_Lua()
    {
    }
    #endregion
    /// <summary>
    /// 得到字典里对应类型的面板
    /// </summary>
    /// <param name="panelType"></param>
    /// <returns></returns>
    private BasePanel GetPanel(string panelType)//UIPanelType
    {
        if (dicPanel == null)
            dicPanel = new Dictionary<string, BasePanel>();

        BasePanel panel = GameExtension.TryGet(dicPanel, panelType);

        if (panel == null)
        {
            string path = GameExtension.TryGet(panelPathDic, panelType);
            // A type with no path entry, or an empty one, yields null and nothing is instantiated.
            if (!string.IsNullOrEmpty(path))
            {
                GameObject tempGo = UnityEngine.Object.Instantiate(Resources.Load(path)) as GameObject;
                // Naming the instance after the prefab drops the "(Clone)" suffix that Instantiate
                // adds.
                tempGo.name = Resources.Load(path).name;
                tempGo.transform.SetParent(CanvasTransfrom, false);
                dicPanel.Add(panelType, tempGo.GetComponent<BasePanel>());
                panel = tempGo.GetComponent<BasePanel>();
                // OnStart runs once per instance, right after creation; later shows of the cached
                // panel only get OnEnter.
                panel.OnStart();//初始化通道panel
            }
        }
        return panel;
    }

    /// <summary>
    /// 得到字典里对应类型的面板的gameobject
    /// </summary>
    /// <param name="panelType"></param>
    /// <returns></returns>
    public GameObject GetPanelGameObject(UIPanelType panelType)
    {
        return GetPanelGameObject(panelType.ToString());
    }
    public GameObject GetPanelGameObject(string panelType)
    {
        // Only panels already created through GetPanel are found; any other name logs an error and
        // returns null.
        if (dicPanel.ContainsKey(panelType))
            return dicPanel[panelType].gameObject;
        Debug.LogError("UIManager的字典里没找到该PanelGo");
        return null;
    }

    public T GetPanelScript<T>(UIPanelType panelType)
    {
        GameObject go = GetPanelGameObject(panelType);
        if (go != null)
            return go.GetComponent<T>();
        Debug.LogError("UIManager的字典里没找到该Panel");
        return default(T);
    }

    public string GetCurrentPanelType()
    {
        if (lisPanel.Count > 0)
        {
            BasePanel bp = lisPanel[lisPanel.Count - 1];
            return bp.GetUIPanelTypeStr();
        }

        // With no open panels, MenuPanel is reported as current.
        return UIPanelType.MenuPanel.ToString();
    }


    /// <summary>
    /// 弹出面板函数
    /// </summary>
    /// <param name="panelType"></param>
    /// <returns></returns>
    public BasePanel ShowPanel(UIPanelType panelType)
    {
        return ShowPanel(panelType.ToString());
    }
    public BasePanel ShowPanel(string panelType)
    {
        //已经存在于链表中，直接打开
        for (int i = 0; i < lisPanel.Count; i++)
        {
            // A panel that is already open is not moved or re-added and nothing is paused; it just
            // gets OnEnter again.
            if (lisPanel[i].GetUIPanelTypeStr() == panelType.ToString())
            {
                Debug.LogError("面板已经存在于弹出列表中：" + panelType.ToString());
                BasePanel bp = dicPanel[panelType].GetComponent<BasePanel>();
                //类似resume
                bp.OnEnter();//打开时的监听等
                return bp;
            }
        }

        //1.链表创建完成，得到这个面板类型
        BasePanel panel = GetPanel(panelType);
        if (panel == null) return null;
        // As the last sibling under the Canvas, the panel draws on top of the other panels.
        panel.transform.SetAsLastSibling();
        //2.继续打开
        Debug.Log("弹出面板：" + panel.GetUIPanelTypeStr());
        if (lisPanel == null)
        {
            lisPanel = new List<BasePanel>();
        }

        // Read before Add, so this is the panel that was on top before this one.
        BasePanel topPanel = lisPanel.TryGet(lisPanel.Count - 1);
        lisPanel.Add(panel);//当前打开的UI窗体加入到UI窗体链表中

        //列表不会移除，只会切换以暂停和继续
        if (topPanel != null && panel.thisWindowsType == UIWindowsType.NonParentPause && topPanel.GetUIPanelTypeStr() != panel.GetUIPanelTypeStr())
        {
            Debug.Log("暂停面板：" + topPanel.GetUIPanelTypeStr());
            topPanel.OnPause(topPanel);       //当前要打开的UI窗体如不是弹窗。那么暂停当前显示的UI窗体
        }

        panel.OnEnter();      //显示当前UI窗体
        return panel;//带类型，打开后带走这些信息
    }


    /// <summary>
    /// 关闭面板函数
    /// </summary>
    /// <param name="panelType"></param>
    public void HidePanel(UIPanelType panelType, Action onCompleted = null)
    {
        HidePanel(panelType.ToString(), onCompleted);
    }
    public void HidePanel(string panelType, Action onCompleted = null)
    {
        if (lisPanel == null)
        {
            lisPanel = new List<BasePanel>();
        }
        if (lisPanel.Count <= 0) return;

        BasePanel hidePanel;
        // Only cached panels can be hidden; an unknown name returns silently.
        dicPanel.TryGetValue(panelType, out hidePanel);
        if (hidePanel == null) return;
        //2.将该panel从链表移除
        int index = lisPanel.IndexOf(hidePanel);
        lisPanel.Remove(hidePanel);

        //3.关闭该页面
        Debug.Log("关闭面板：" + hidePanel.GetUIPanelTypeStr());
        hidePanel.OnExit(onCompleted);

        if (index <= 0) return;
        //4.取出再下一个页面，继续
        BasePanel topPanel = lisPanel[index - 1];
        // This mirrors the pause in ShowPanel: the panel that was beneath the closed one is resumed
        // only when the closed panel had paused it.
        if (hidePanel.thisWindowsType == UIWindowsType.NonParentPause)
        {
            Debug.Log("继续面板：" + topPanel.GetUIPanelTypeStr());
            topPanel.OnResume(hidePanel);
        }

        //类似WindowManager中的removeView

    }

    /// <summary>
    /// 清除面板
    /// </summary>
    public void CleanPanel()
    {
        if (lisPanel == null)
        {
            lisPanel = new List<BasePanel>();
        }
        // Only the bookkeeping is cleared. Panel objects already created are neither destroyed nor
        // sent OnExit, and the next GetPanel for a type creates a new instance.
        lisPanel.Clear();
        if (dicPanel == null)
            dicPanel = new Dictionary<string, BasePanel>();
        dicPanel.Clear();
    }
}
