/*
 * Persistent singleton that holds the screen-ratio values and a date string, adds the analytics
 * and language components, and handles the Escape key. Awake keeps the first instance and computes
 * the ratios. Start adds the TalkingData and language components and requests the network time,
 * which replaces the local date once it arrives.
 */
using System;
using UnityEngine;

public class GameController : MonoBehaviour {
    public static GameController instance;
    
    public float aspectRatio;       //当前屏幕比例
    public float preAspectRatio;    //适配屏幕比例
    public float bili;              //实际和适配比例的关系

    private string _currentDateStr = string.Empty;
    public string currentDateStr
    {
        get {
            // Until the network time is set, reads fall back to the local clock; assigning an
            // empty string makes the next read recompute it.
            if(_currentDateStr == string.Empty)
            {
                _currentDateStr = DateTime.Now.ToShortDateString().Replace('/', '-');
            }
            return _currentDateStr;
        }
        set {
            _currentDateStr = value;
            Debug.Log("获取到网络时间_currentDateStr:"+ _currentDateStr);
        }
    }

    //TalkingData管理
    public TalkingDataManager tdgaManager;
    //语言管理
    public LanguageManager languageManager;

    // Use this for initialization
    void Awake () {
        // A later copy is disabled rather than destroyed, and is still marked to survive scene
        // loads.
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            gameObject.SetActive(false);
        }

        DontDestroyOnLoad(gameObject);

        //屏幕适配
        //计算当前显示比例
        aspectRatio = (float)Screen.width / Screen.height;
        preAspectRatio = 1.7777778f;
        // Divides the current ratio by the 16:9 design ratio: 1920x1080 gives 1.0, and 2340x1080
        // gives about 2.167 / 1.778 ≈ 1.22.
        bili = aspectRatio / preAspectRatio;
    }

    void Start()
    {
        // Both components are added in Start, so their own Start methods run after this one.
        tdgaManager = gameObject.AddComponent<TalkingDataManager>();

        languageManager = gameObject.AddComponent<LanguageManager>();

        GetCurrentDateStr();
    }

    public void GetCurrentDateStr()
    {
            string url = "http://cgi.im.qq.com/cgi-bin/cgi_svrtime";
            StartCoroutine(GameTools.HttpGet(url, www => {
                // Uses the same format as the local fallback: a short date with '/' replaced by
                // '-'.
                currentDateStr = DateTime.Parse(www.text).ToShortDateString().Replace('/', '-');
            }, () => {
                Debug.Log("重新获取时间！");
                // The failure callback calls this method again, so requests repeat until one
                // succeeds.
                GetCurrentDateStr();
            }));
    }
    
    // Update is called once per frame
    void Update () {
        //返回快捷键
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            //如果当前场景是关卡选择界面
            if (Application.loadedLevelName == "AllLevel")
            {
                Application.LoadLevel("Menu");
            }

            //如果当前场景是主界面
            if (Application.loadedLevelName == "Menu")
            {
                #region 安卓返回操作
                //退出确认
                if (Application.platform == RuntimePlatform.Android)
                {
                    MobilePlugin.getInstance().ShowExitConfirm("退出游戏", "是否退出游戏？", "确定", "取消");
                }
                else
                {
                    Application.Quit();
                }
                #endregion

            }
        }
    }

}
