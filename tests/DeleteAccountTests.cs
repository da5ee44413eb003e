/*
 * Walks the account-deletion panel of the AR scene through App.Run, against the local gateway
 * server from App.StartGateway. The gateway's log records each SMS code, and a confirmed deletion
 * edits its account table. Tests that start a gateway hand it to the player through App.Options
 * and stop it at the end.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

public class DeleteAccountTests
{
    const string Form = "Canvas/DeleteAccountPanel/Main2/Mask/ForgetPanel/";
    const string Open = "click Canvas/ARScanPanel/DeleteAccountBtn";

    static string AR(Gateway.Server gateway) => "--fast --scene 1 " + App.Options(gateway, App.NewDataFolder());

    /// <summary>
    /// Takes the six-digit code from the last SMS line in the gateway log, so a later request
    /// replaces an earlier one; Last throws if no code was sent yet.
    /// </summary>
    static string LastCode(Gateway.Server gateway) => Regex.Matches(gateway.log.ToString(), @"code (\d{6})").Last().Groups[1].Value;

    [Fact]
    public void ThePanelOpensOnItsFirstPageNextShowsTheFormAndReturnCloses()
    {
        string[] run = App.Run("--fast --scene 1 --data " + App.NewDataFolder(), Open, "tree", "click Canvas/DeleteAccountPanel/Main1/NextBtn", "tree",
            "click Canvas/DeleteAccountPanel/Top/ReturnBtn", "tree");
        Assert.Contains("Main1", run[2]);
        Assert.DoesNotContain("Main2", run[2]);
        Assert.Contains("Main2", run[4]);
        Assert.DoesNotContain("Main1", run[4]);
        Assert.DoesNotContain("DeleteAccountPanel", run[6]);
    }

    [Fact]
    public void GetCodeChecksTheNumberSendsTheCodeAndCountsDownSixtySeconds()
    {
        var gateway = App.StartGateway();
        // The code button is tried with an empty field, with seven digits, and with the seeded
        // eleven-digit number. Waits of 2, 50 and 10 seconds then bracket the 60-second countdown.
        string[] run = App.Run(AR(gateway), Open, "click Canvas/DeleteAccountPanel/Main1/NextBtn",
            "click " + Form + "CodeBtn", "tree", "type " + Form + "UserInput 1380000", "click " + Form + "CodeBtn", "tree",
            "type " + Form + "UserInput 13800000000", "click " + Form + "CodeBtn", "wait 2", "tree",
            "click " + Form + "CodeBtn", "wait 50", "tree", "wait 10", "tree");
        Assert.Contains("Text \"请输入手机号\"]", run[4]);
        Assert.Contains("CodeBtn  [Image -; Button]", run[4]);
        Assert.Contains("Text \"手机号输入错误\"]", run[7]);
        Assert.Matches(@"SMS to 13800000000: code \d{6}", gateway.log.ToString());
        Assert.Contains("Text \"发送成功\"]", run[11]);
        Assert.Contains("CodeBtn  [Image -; Button (not interactable)]", run[11]);
        // About two of the sixty seconds have passed, so the label shows fifty-something seconds
        // left.
        Assert.Matches(@"Text  \[Text ""已发送\(5\ds\)""\]", run[11]);
        Assert.Contains("is not interactable", run[12]);
        Assert.Contains("CodeBtn  [Image -; Button (not interactable)]", run[14]);
        Assert.Contains("CodeBtn  [Image -; Button]", run[16]);
        Assert.Contains("Text  [Text \"获取验证码\"]", run[16]);
        gateway.Stop();
    }

    [Fact]
    public void FinishChecksTheFieldsConfirmsAndUnsubscribesWithTheRightCodeOnly()
    {
        var gateway = App.StartGateway();
        string data = App.NewDataFolder();
        // The comment line is read only after the commands before it have run, so LastCode sees
        // the code the gateway sent for the earlier CodeBtn click.
        App.onComment = line => "type " + Form + "CodeInput " + LastCode(gateway);
        string[] run = App.Run("--fast --scene 1 " + App.Options(gateway, data), Open, "click Canvas/DeleteAccountPanel/Main1/NextBtn",
            "click Canvas/DeleteAccountPanel/Main2/FinishBtn", "tree",
            "type " + Form + "UserInput 13800000000", "type " + Form + "CodeInput 000000", "click Canvas/DeleteAccountPanel/Main2/FinishBtn", "tree",
            "click Canvas/DeleteAccountPanel/Main2/ConfirmPanel/Main/CancelBtn", "tree",
            "click " + Form + "CodeBtn", "wait 2", "click Canvas/DeleteAccountPanel/Main2/FinishBtn", "click Canvas/DeleteAccountPanel/Main2/ConfirmPanel/Main/OkBtn", "wait 2", "tree",
            "# the code the gateway sent", "click Canvas/DeleteAccountPanel/Main2/FinishBtn", "click Canvas/DeleteAccountPanel/Main2/ConfirmPanel/Main/OkBtn", "wait 2", "tree",
            "click Canvas/DeleteAccountPanel/Main3/Button");
        Assert.Contains("Text \"请输入账号/验证码/密码\"]", run[4]);
        Assert.Contains("ConfirmPanel", run[8]);
        Assert.DoesNotContain("UserInput", run[8]);
        Assert.DoesNotContain("ConfirmPanel", run[10]);
        Assert.Contains("UserInput", run[10]);
        // The code 000000 is refused against the code the gateway sent, and the error shows on the
        // form.
        Assert.Contains("Text \"验证码错误\"]", run[16]);
        Assert.Contains("注销成功", run[20]);
        Assert.Contains("Main3", run[21]);
        Assert.Contains("ErrorTip  [Text \"注销成功\"", run[21]);
        Assert.Contains("[scene] LoginScene", run[22]);
        // After confirming with the right code, the number is gone from the gateway's accounts.
        // The second run reuses the data folder and then fails to log in with that number and its
        // seeded password.
        Assert.DoesNotContain("13800000000", gateway.accounts.Keys);

        run = App.Run(App.Options(gateway, data), "click Canvas/ProtocolPanel/OncePanel/AgreeBtn", "type Canvas/LoginPanel/InputFieldU 13800000000",
            "type Canvas/LoginPanel/InputFieldP 123456", "click Canvas/LoginPanel/LoginBtn", "wait 1.5", "tree");
        Assert.Contains("HintText  [Text \"账号不存在\"]", run[6]);
        gateway.Stop();
    }

    [Fact]
    public void NetworkErrorsShowTheirUserText()
    {
        // No gateway is started or mapped here, so the code request fails and the button stays
        // usable.
        string[] run = App.Run("--fast --scene 1 --data " + App.NewDataFolder(), Open, "click Canvas/DeleteAccountPanel/Main1/NextBtn",
            "type " + Form + "UserInput 13800000000", "click " + Form + "CodeBtn", "wait 2", "tree");
        Assert.Contains("Text \"网络开小差啦！\"]", run[6]);
        Assert.Contains("CodeBtn  [Image -; Button]", run[6]);
    }
}
