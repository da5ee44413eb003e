/*
 * Wraps TalkingData analytics. Start opens the session and creates an anonymous account keyed by
 * device ID. SetTDGALevel and OnAnalysisLevel report progress, and OnDestroy closes the session.
 * The account field is unset until Start has run, so SetTDGALevel must not be called before then.
 */
using System.Collections.Generic;
using UnityEngine;

public class TalkingDataManager : MonoBehaviour {

    TDGAAccount account;
    //用以设定userid
    public string deviceId = "test";

    // Use this for initialization
    void Start () {
        TalkingDataGA.OnStart("YOUR_TALKINGDATA_APP_ID", "原生渠道");

        // Editors use the fixed ID "test", so all editor sessions share one account.
        if ((Application.platform == RuntimePlatform.WindowsEditor) || (Application.platform == RuntimePlatform.OSXEditor))
        {
            deviceId = "test";
        }
        else
        {
            deviceId = TalkingDataGA.GetDeviceId();
        }

        account = TDGAAccount.SetAccount(deviceId);
        Debug.Log("TalkingDataGA.GetDeviceId():" + deviceId);

        account.SetAccountType(AccountType.ANONYMOUS);
    }

    //设置TalkingData account等级(当前玩家完成关卡数，永久计数，用于数据统计与分析)
    public void SetTDGALevel(int level)
    {
        Debug.Log("TalkingData设置等级：" + level);
        // Throws if called before Start has assigned account.
        account.SetLevel(level);
    }

    /// <summary>
    /// Ends the session opened in Start; the component sits on the object kept across scenes, so
    /// this runs when that object is destroyed.
    /// </summary>
    void OnDestroy()
    {
        TalkingDataGA.OnEnd();
        Debug.Log("onDestroy退出游戏");
    }

    /// <summary>
    /// Makes one call for each tracked event kind, using fixed sample values.
    /// </summary>
    void Example()
    {
        //玩家成功开始一关时调用
        TDGAMission.OnBegin("Level_1");
        Debug.Log("发送OnBeginLevel埋点：" + "Level_1");

        ////玩家赢得该关卡时调用
        TDGAMission.OnCompleted("Level_1");
        Debug.Log("发送OnCompleted埋点：" + "Level_1");

        ////玩家失败该关卡时调用
        TDGAMission.OnFailed("Level_1", "deadReason");
        Debug.Log("发送OnFailed埋点：" + "deadReason");

        ////请求充值
        TDGAVirtualCurrency.OnChargeRequest("currentOrderid", "iapID", 5, "CH", 500, "ios内购");
        Debug.Log("发送OnChargeRequest埋点: " + "currentOrderid: " + "iapID: "+ "currencyAmount: "+ "virtualCurrencyAmount:");

        //充值成功
        TDGAVirtualCurrency.OnChargeSuccess("currentOrderid");
        Debug.Log("发送OnChargeSuccess埋点: " + "currentOrderid:" );

        //记录虚拟购买
        TDGAItem.OnPurchase("复活", 1, 20);
        Debug.Log("发送OnPurchase复活埋点,价格为："+ 20);

        //记录消耗
        TDGAItem.OnUse("爱心", 1);
        Debug.Log("发送OnUse埋点："+"爱心");

        //赠送虚拟币
        TDGAVirtualCurrency.OnReward(111, "签到赠予金币");
        Debug.Log("发送OnReward埋点："+ 111);

        TalkingDataGA.OnEvent("成功看广告进行复活", new Dictionary<string, object>());
        Debug.Log("发送OnEvent埋点:" + "成功看广告进行复活");
    }

    public void OnAnalysisLevel(int isWinId, string model, int nanDuID, int guanQiaID)
    {
        // With model "A", difficulty 2 and level 5 this gives "模式:A难度:2关卡id:5", so each
        // combination reports as its own mission name.
        var mname = "模式:" + model + "难度:" + nanDuID + "关卡id:" + guanQiaID;

        //TalkingData发送埋点
        if (isWinId == 0)
        {
            //玩家赢得该关卡时调用
            TDGAMission.OnCompleted(mname);
            Debug.Log("发送OnCompleted埋点：" + mname);
        }

        if (isWinId == 1)
        {
            ////玩家失败该关卡时调用
            TDGAMission.OnFailed(mname, "deadReason");
            Debug.Log("发送OnFailed埋点：" + mname);
        }

        //结算界面展示时发送OnCompleted
        if (isWinId == 2)
        {
            ////玩家赢得该关卡时调用
            TDGAMission.OnCompleted(mname);
            Debug.Log("发送OnCompleted埋点：" + mname);
        }

        //开始游戏时发送OnBegin
        if (isWinId == 3)
        {
            //玩家成功开始一关时调用
            TDGAMission.OnBegin(mname);
            Debug.Log("发送OnBeginLevel埋点：" + mname);
        }
    }
}
