/*
 * Follows the login scene from its first launch through App.Run, with a fixed version and a data
 * folder per test. It covers the consent panels, the login hints, the web pages and the no-network
 * warning. The consent choice is kept in the data folder, so reusing a folder shows what a second
 * launch sees.
 */
using Xunit;

public class LoginTests
{
    const string Protocol = "ProtocolPanel  [CanvasGroup";
    static string Options(string data) => "--fast --version 2.3.4 --data " + data;

    [Fact]
    public void FirstLaunchShowsTheVersionAndTheConsentOnlyUntilAgreed()
    {
        string data = App.NewDataFolder();
        string[] run = App.Run(Options(data), "tree", "click Canvas/ProtocolPanel/OncePanel/AgreeBtn", "tree");
        Assert.Contains("VersionText  [Text \"v2.3.4\"]", run[1]);
        Assert.Contains(Protocol, run[1]);
        Assert.DoesNotContain(Protocol, run[3]);

        // A second start on the same data folder no longer shows the consent panel.
        Assert.DoesNotContain(Protocol, App.Run(Options(data), "tree")[1]);
    }

    [Fact]
    public void DecliningOpensTheSecondPanelWhoseAgreeGoesBackAndWhoseDeclineQuits()
    {
        string[] run = App.Run(Options(App.NewDataFolder()),
            "click Canvas/ProtocolPanel/OncePanel/NotAgreeBtn", "tree",
            "click Canvas/ProtocolPanel/OncePanelNext/AgreeBtn", "tree",
            "click Canvas/ProtocolPanel/OncePanel/NotAgreeBtn", "click Canvas/ProtocolPanel/OncePanelNext/NotAgreeBtn", "tree");
        Assert.Contains("OncePanelNext", run[2]);
        Assert.DoesNotContain("OncePanelNext", run[4]);
        Assert.Contains("OncePanel\n", run[4]);
        Assert.Contains("Application.Quit", run[6]);
        // Seven commands would give eight entries; getting seven shows the player stops at
        // Application.Quit and never prints the last tree.
        Assert.Equal(7, run.Length);
    }

    [Fact]
    public void PolicyProtocolAndRegisterOpenTheirPages()
    {
        string[] run = App.Run(Options(App.NewDataFolder()),
            "click Canvas/ProtocolPanel/OncePanel/policyBtn", "click Canvas/ProtocolPanel/OncePanel/protocolBtn",
            "click Canvas/ProtocolPanel/OncePanel/AgreeBtn", "click Canvas/LoginPanel/RegisterBtn", "wait 0.4");
        Assert.Contains("openWebView(\"https://appapi.learning.example/ysxy2020-3d.html\", \"-1\")", run[1]);
        Assert.Contains("openWebView(\"https://appapi.learning.example/ysxy2020-3d.html\", \"-1\")", run[2]);
        // The register page is checked in the output of the 0.4 s wait rather than in the output
        // of the click itself.
        Assert.Contains("openWebView(\"http://wap.example/User/Register.aspx?redirectURL=\", \"-1\")", run[5]);
    }

    [Fact]
    public void AnEmptyAccountOrPasswordShowsItsHintForTwoSeconds()
    {
        string[] run = App.Run(Options(App.NewDataFolder()),
            "click Canvas/LoginPanel/LoginBtn", "tree", "wait 2.1", "tree",
            "type Canvas/LoginPanel/InputFieldU 13800000000", "click Canvas/LoginPanel/LoginBtn", "tree");
        Assert.Contains("HintText  [Text \"输入账号为空！\"]", run[2]);
        // After 2.1 seconds the hint is empty again.
        Assert.Contains("HintText  [Text \"\"]", run[4]);
        Assert.Contains("HintText  [Text \"输入密码为空！\"]", run[7]);
    }

    [Fact]
    public void LoginWithoutNetworkShowsTheWarningWhoseRetryTriesAgain()
    {
        // This test drops --fast. The tree right after the click shows Main with a scale below 1,
        // and 0.6 s later Main has no scale listed.
        string[] run = App.Run(Options(App.NewDataFolder()).Replace("--fast ", ""),
            "type Canvas/LoginPanel/InputFieldU 13800000000", "type Canvas/LoginPanel/InputFieldP secret",
            "net NotReachable", "click Canvas/LoginPanel/LoginBtn", "tree", "wait 0.6", "tree",
            "net ReachableViaLocalAreaNetwork", "click Canvas/WarningPanel/Main/RetryBtn", "wait 0.6", "tree");
        Assert.Contains("没有联网！！！", run[4]);
        Assert.Contains("Main  [scale=(0.", run[5]);
        Assert.Contains("    Main\n", run[7]);
        Assert.Contains("发送服务端Api请求", run[10]);
        // Retrying with the network back sends the request and closes the warning.
        Assert.DoesNotContain("WarningPanel", run[11]);
    }

    [Fact]
    public void TheVersionCheckWithoutNetworkShowsTheWarningWhoseRetryChecksOnce()
    {
        string[] run = App.Run(Options(App.NewDataFolder()) + " --net NotReachable", "tree", "net ReachableViaLocalAreaNetwork", "click Canvas/WarningPanel/Main/RetryBtn", "wait 0.6",
            "call WarningPanel StaticShowWarningPanel again", "call UIManager instance.HidePanel WarningPanel", "wait 0.6");
        Assert.Contains("没有联网！！！", run[0]);
        Assert.Contains("WarningPanel  [CanvasGroup", run[1]);
        // Retry sends exactly one request, and showing the warning again and hiding it sends none.
        Assert.Single(run[4].Split('\n'), l => l.Contains("发送服务端Api请求"));
        Assert.DoesNotContain("发送服务端Api请求", run[7]);
    }
}
