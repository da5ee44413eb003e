/*
 * Integration tests drive the app's HTTP clients, file download, login, consent and version-update
 * flows against local servers: App.StartGateway supplies the backend, while Silent and
 * EmptyAnswers stand in for hosts that never answer or answer with nothing. Unit-level tests call
 * the clients directly and pump frames with App.RunUntil and Engine.Run. Scenario tests pass
 * command lists to App.Run and read its output array, where run[0] lines up with output before the
 * first command and run[k] with the k-th command. Tests that reuse one data folder across runs
 * depend on what the earlier run saved there.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using FENVENIA.Framework;
using UnityEngine;
using UnityEngine.Networking;
using Xunit;

public class NetworkTests
{
    /// <summary>A server that takes connections and never answers.</summary>
    class Silent
    {
        public readonly int port;
        public Silent()
        {
            // Port 0 lets the OS pick a free port, which is read back from LocalEndpoint once
            // Start has bound it.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            port = ((IPEndPoint)listener.LocalEndpoint).Port;
            // Accepted sockets are never read or written, so a client's request stays open until
            // its own timeout fires; this is what the retry tests rely on.
            Task.Run(async () => { while (true) await listener.AcceptTcpClientAsync(); });
        }
    }

    /// <summary>A server that answers every request with an empty body; gives its port.</summary>
    static int EmptyAnswers()
    {
        int port = App.FreePort();
        var listener = new HttpListener();
        listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        listener.Start();
        // Closing the response at once sends the default status with an empty body, so the caller
        // gets a reply it cannot parse rather than a connection error.
        Task.Run(async () => { while (true) (await listener.GetContextAsync()).Response.Close(); });
        return port;
    }

    /// <summary>The lines the scripts log from now on.</summary>
    static List<string> Log()
    {
        var lines = new List<string>();
        // The handler stays subscribed, so the list keeps collecting every line logged after this
        // call.
        Debug.OnLog += lines.Add;
        return lines;
    }

    [Fact]
    public void GatewayRequestDataDecryptsToTheApiAndItsParams()
    {
        // The verify value is itself JSON; the assertions below expect it embedded as an object,
        // not as a quoted string.
        string data = GatewayMgr.GetEncryptData("uc/login", new Dictionary<string, string> { { "userMobile", "138" }, { "verify", "{\"verifyValue\":\"42\"}" }, { "time", "12:30" } });
        string json = AESHelper.AesHelper.Decrypt(data, "YOUR_AES_KEY_16B");
        Assert.Contains("\"api\":\"uc/login\"", json);
        Assert.Contains("\"userMobile\":\"138\"", json);
        Assert.Contains("\"verify\":{\"verifyValue\":\"42\"}", json);
        Assert.Contains("\"time\":\"12:30\"", json);
        // A plain JSON array is expected to come back from DecryptData unchanged.
        Assert.Equal("[{\"result\":\"000000\"}]", GatewayMgr.DecryptData("[{\"result\":\"000000\"}]"));
        Assert.False(string.IsNullOrEmpty(GatewayMgr.GetEncryptKey()));
    }

    [Fact]
    public void HttpGetPostSucceedsFailsOnceOnAnHttpErrorAndRetriesOnlyTimeouts()
    {
        Engine.Reset();
        var gateway = App.StartGateway();
        var silent = new Silent();
        var log = Log();
        int ok = 0, failed = 0;
        // The builder setters each return the client, so callbacks are attached before
        // StartHttpGetPost is called.
        HttpGetPost client = HttpGetPostManager.instance.CreatHttpGetPost("http://127.0.0.1:" + gateway.Port + "/media/a.jpg").SetCallbackSucceed(w => ok++).SetCallbackFailed(() => failed++);
        client.StartHttpGetPost();
        App.RunUntil(() => ok > 0, 5);
        Assert.Equal((1, 0), (ok, failed));
        // A finished client is expected to deactivate its GameObject instead of staying live.
        Assert.False(client.gameObject.activeSelf);

        HttpGetPostManager.instance.CreatHttpGetPost("http://127.0.0.1:" + gateway.Port + "/none").SetCallbackFailed(() => failed++).StartHttpGetPost();
        App.RunUntil(() => failed > 0, 5);
        // Running 0.3 more seconds gives a retry the chance to appear; the single failure and the
        // single GET /none line in the gateway log show that an HTTP error is not retried.
        Engine.Run(0.3f);
        Assert.Equal(1, failed);
        Assert.Single(gateway.log.ToString().Split('\n'), l => l.Contains("GET /none"));

        // With a 0.3 second wait and two tries, the silent server makes every attempt time out.
        client = HttpGetPostManager.instance.CreatHttpGetPost("http://127.0.0.1:" + silent.port + "/").SetCallbackFailed(() => failed++).SetRequestWaitTime(0.3f).SetMaxRetryTime(2);
        client.StartHttpGetPost();
        App.RunUntil(() => failed > 1, 5);
        Assert.Equal(2, failed);
        // The counted line appears once per timed-out attempt, two here for SetMaxRetryTime(2),
        // while the failure callback fires only once.
        Assert.Equal(2, log.Count(l => l.Contains("要销毁该www了")));
        Assert.False(client.gameObject.activeSelf);
        gateway.Stop();
    }

    [Fact]
    public void BriribexHttpGetPostSucceedsFailsOnceOnAnHttpErrorAndRetriesOnlyTimeouts()
    {
        Engine.Reset();
        var gateway = App.StartGateway();
        var silent = new Silent();
        var log = Log();
        var failures = new List<string>();
        string text = null;
        var client = briribex.HttpGetPostMgr.instance.CreatHttpGetPost("http://127.0.0.1:" + gateway.Port + "/bilibiliserver/notify.php")
            .SetWWWForm(Constant.CreatWWWForm("{}")).SetCallbackSucceed(w => text = w.downloadHandler.text);
        client.StartHttpGetPost();
        App.RunUntil(() => text != null, 5);
        Assert.Contains("unpaid", text);
        Assert.False(client.gameObject.activeSelf);

        // Unlike the other manager, this client's failure callback receives the request, so the
        // status line text can be checked.
        briribex.HttpGetPostMgr.instance.CreatHttpGetPost("http://127.0.0.1:" + gateway.Port + "/none").SetCallbackFailed(w => failures.Add(w.error)).StartHttpGetPost();
        App.RunUntil(() => failures.Count > 0, 5);
        Engine.Run(0.3f);
        Assert.Equal(new[] { "HTTP/1.1 404 Not Found" }, failures);

        // Three tries against the silent server should log the counted line three times but add
        // only one entry to failures, giving two in total with the earlier 404.
        client = briribex.HttpGetPostMgr.instance.CreatHttpGetPost("http://127.0.0.1:" + silent.port + "/").SetCallbackFailed(w => failures.Add(w.error)).SetRequestWaitTime(0.3f).SetMaxRetryTime(3);
        client.StartHttpGetPost();
        App.RunUntil(() => failures.Count > 1, 5);
        Assert.Equal(2, failures.Count);
        Assert.Equal(3, log.Count(l => l.Contains("要销毁该www了")));
        Assert.False(client.gameObject.activeSelf);
        gateway.Stop();
    }

    [Fact]
    public void UnityWebResumesATmpFileWithRange()
    {
        Engine.Reset();
        var gateway = App.StartGateway();
        string url = "http://127.0.0.1:" + gateway.Port + "/app/FireAR.apk";
        UnityWeb web = new GameObject("web").AddComponent<UnityWeb>();
        string path = Path.Combine(App.NewDataFolder(), "app.apk");
        // The first 100000 bytes of the real file are written as a partial .tmp, so the download
        // should resume from there.
        File.WriteAllBytes(path + ".tmp", gateway.appFile.Take(100000).ToArray());
        var reports = new List<SDownloadFileResult>();
        int? complete = null;
        web.DownloadFile(url, path, 10000, reports.Add, code => complete = code);
        App.RunUntil(() => complete != null, 10);
        // Status 206 means the server honoured a Range request, so the existing bytes were not
        // fetched again.
        Assert.Equal(206, complete);
        Assert.True(reports.Count > 1);
        // Both lengths in the last report are the full file size, not the remaining part, so
        // progress counts the resumed bytes.
        Assert.Equal(gateway.appFile.Length, reports.Last().downloadedLength);
        Assert.Equal(gateway.appFile.Length, reports.Last().contentLength);
        Assert.Equal("512KB", reports.Last().contentLengthStr);
        // The .tmp ends up identical to the served file, so appended bytes must follow the
        // existing 100000 exactly.
        Assert.Equal(gateway.appFile, File.ReadAllBytes(path + ".tmp"));
        gateway.Stop();
    }

    const string Agree = "click Canvas/ProtocolPanel/OncePanel/AgreeBtn";

    [Fact]
    public void LoginWithAKnownAccountRemembersItAsksConsentAndLoadsTheARScene()
    {
        var gateway = App.StartGateway();
        string options = App.Options(gateway, App.NewDataFolder());
        string[] run = App.Run(options, Agree, "type Canvas/LoginPanel/InputFieldU 13800000000", "type Canvas/LoginPanel/InputFieldP 123456",
            "click Canvas/LoginPanel/LoginBtn", "wait 1.5", "tree", "click Canvas/ProtocolPanel/ThreeTimePanel/AgreeBtn", "tree", "click Canvas/LoginPanel/LoadingGo");
        // Command 4 is the wait, so its output holds the login result logged during that second
        // and a half.
        Assert.Contains("登录成功13800000000", run[5]);
        Assert.Contains("ThreeTimePanel", run[6]);
        Assert.Contains("LoadingGo", run[8]);
        Assert.Contains("[scene] ARScene", run[9]);

        // Reusing the same data folder, the second run expects the fields prefilled and the
        // three-times consent panel gone.
        run = App.Run(options, "tree", "click Canvas/LoginPanel/LoginBtn", "wait 1.5", "tree");
        Assert.Contains("InputFieldU  [Input \"13800000000\"]", run[1]);
        Assert.Contains("InputFieldP  [Input \"123456\"]", run[1]);
        Assert.Contains("登录成功", run[3]);
        Assert.DoesNotContain("ThreeTimePanel", run[4]);
        Assert.Contains("LoadingGo", run[4]);
        gateway.Stop();
    }

    [Fact]
    public void AWrongPasswordAStoppedGatewayAndAnEmptyAnswerEachShowTheirMessage()
    {
        var gateway = App.StartGateway();
        string options = App.Options(gateway, App.NewDataFolder());
        string[] run = App.Run(options, Agree, "type Canvas/LoginPanel/InputFieldU 13800000000", "type Canvas/LoginPanel/InputFieldP wrong",
            "click Canvas/LoginPanel/LoginBtn", "wait 1.5", "tree");
        Assert.Contains("HintText  [Text \"密码错误\"]", run[6]);
        gateway.Stop();

        // The gateway is stopped and the data folder kept, so only the password is typed; the
        // connection error is shown as the hint.
        run = App.Run(options, "type Canvas/LoginPanel/InputFieldP 123456", "click Canvas/LoginPanel/LoginBtn", "wait 1.5", "tree", "click Canvas/LoginPanel/LoginBtn");
        Assert.Contains("HintText  [Text \"Cannot connect to destination host\"]", run[4]);
        // Clicking Login again after the failure must still send a new API request.
        Assert.Contains("发送服务端Api请求", run[5]);

        // A fresh data folder maps the gateway host to EmptyAnswers, so login gets an empty reply;
        // the panel stays fully visible with a timeout hint.
        run = App.Run("--data " + App.NewDataFolder() + " --host gateway.example=127.0.0.1:" + EmptyAnswers(), Agree, "type Canvas/LoginPanel/InputFieldU 13800000000",
            "type Canvas/LoginPanel/InputFieldP 123456", "click Canvas/LoginPanel/LoginBtn", "wait 1.5", "tree");
        Assert.Contains("LoginPanel  [CanvasGroup alpha=1.00]", run[6]);
        Assert.Contains("HintText  [Text \"网络连接超时,请重试！\"]", run[6]);
    }

    [Fact]
    public void TheVersionCheckLetsTheLatestGoOnAndForcesANewerOneWhichDownloadsAndInstalls()
    {
        var gateway = App.StartGateway("1.0.0");
        // When the gateway's latest version is 1.0.0, the check logs that no forced update is
        // needed.
        Assert.Contains("版本检测完成,不需要强制更新!", App.Run(App.Options(gateway, App.NewDataFolder()), "wait 1.5")[1]);
        gateway.latestVersion = "1.1.0";
        gateway.memo = "修复问题";
        string data = App.NewDataFolder();
        string[] run = App.Run(App.Options(gateway, data), "wait 1.5", "tree", "click Canvas/NewVersionPanel/Main/UpgradeBtn", "wait 1.5", "tree");
        Assert.Contains("TitleText  [Text \"1.1.0\"]", run[2]);
        Assert.Contains("ContentText  [Text \"修复问题\"]", run[2]);
        // A forced update offers no return button, so the panel cannot be dismissed.
        Assert.DoesNotContain("ReturnBtn", run[2]);
        // On the default network, clicking upgrade starts the download directly without a size
        // confirmation.
        Assert.Contains("使用Wi-Fi", run[3]);
        Assert.Contains("MyInstallApkLibrary(\"" + data + "/ExampleFireAR.apk\")", run[4]);
        Assert.Contains("ProgressText  [Text \"100%\"]", run[5]);
        Assert.Equal(gateway.appFile, File.ReadAllBytes(Path.Combine(data, "ExampleFireAR.apk")));
        // After a complete download the .tmp is gone and the final .apk holds the full file.
        Assert.False(File.Exists(Path.Combine(data, "ExampleFireAR.apk.tmp")));

        // Mapping static.example to loopback port 1 makes that request fail; exactly one ok:False
        // line is expected and a warning panel appears.
        run = App.Run(App.Options(gateway, App.NewDataFolder()) + " --host static.example=127.0.0.1:1", "wait 1.5", "tree");
        Assert.Single(run[1].Split('\n'), l => l.Contains("ok:False"));
        Assert.Contains("WarningPanel  [CanvasGroup", run[2]);
        gateway.Stop();
    }

    [Fact]
    public void OnMobileDataTheSizeIsConfirmedFirstAndAFailedDownloadSaysSo()
    {
        var gateway = App.StartGateway("1.1.0");
        // The net command switches reachability to carrier data, which inserts a confirmation
        // panel showing the download size before anything is fetched.
        string[] run = App.Run(App.Options(gateway, App.NewDataFolder()), "wait 1.5", "net ReachableViaCarrierDataNetwork",
            "click Canvas/NewVersionPanel/Main/UpgradeBtn", "tree", "click Canvas/DownloadConfirmPanel/OkBtn", "wait 0.3", "tree");
        Assert.Contains("SizeText  [Text \"512KB\"]", run[4]);
        Assert.Contains("HintText  [Text \"更新", run[7]);

        // The hook runs when the script reaches its # line and stops the gateway there, so the
        // download that follows fails.
        App.onComment = line => { gateway.Stop(); return line; };
        run = App.Run(App.Options(gateway, App.NewDataFolder()), "wait 1.5", "# the gateway stops", "click Canvas/NewVersionPanel/Main/UpgradeBtn", "wait 1.5", "tree");
        Assert.Contains("HintText  [Text \"下载失败，请重试\"]", run[4]);
    }

    [Fact]
    public void ADownloadCutOffIsNotInstalledAndItsTmpIsKept()
    {
        var gateway = App.StartGateway("1.1.0");
        // A 9000000-byte file takes long enough that stopping the gateway half a second later cuts
        // it off mid-transfer.
        gateway.appFile = new byte[9000000];
        string data = App.NewDataFolder();
        App.onComment = line => { System.Threading.Thread.Sleep(500); gateway.Stop(); return line; };
        string[] run = App.Run(App.Options(gateway, data), "wait 1.5", "click Canvas/NewVersionPanel/Main/UpgradeBtn", "# the gateway stops half a second later", "wait 1.5", "tree");
        Assert.Contains("HintText  [Text \"下载失败，请重试\"]", run[4]);
        Assert.DoesNotContain("MyInstallApkLibrary", run[3]);
        // The partial .tmp is kept after the failure, which is what the Range resume above builds
        // on.
        Assert.True(File.Exists(Path.Combine(data, "ExampleFireAR.apk.tmp")));
    }

    [Fact]
    public void TheTestHttpScriptsPostTheirFormAndLoadTenImages()
    {
        var gateway = App.StartGateway();
        // The scripts' hard-coded host and port are redirected to the local gateway.
        string options = App.Options(gateway, App.NewDataFolder()) + " --host 203.0.113.80:8081=127.0.0.1:" + gateway.Port;
        var commands = Enumerable.Range(0, 10).Select(i => "add Canvas/RawImage" + i + " RawImage").ToList();
        commands.AddRange(new[] { "add Tests TestHTTP", "add Tests briribex.HttpGetPostDemo.TestHTTP", "wait 1", "tree" });
        string[] run = App.Run(options, commands.ToArray());
        // Ten RawImage adds, two script adds and the wait put the wait's output at run[13] and the
        // tree at run[14].
        Assert.Contains("\"paid\":false", run[13]);
        for (int i = 0; i < 10; i++) Assert.Contains("RawImage" + i + "  [RawImage https://static.example/media/sample_200x200.jpg]", run[14]);
        gateway.Stop();
    }
}
