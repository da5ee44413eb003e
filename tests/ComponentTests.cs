/*
 * Drives single scripts and panels of the app through App.Run, each run with a new data folder,
 * and checks the tree, call results and log lines the player prints. Each output array holds the
 * start text at index 0 and then one entry per command, so the assertion indexes count commands
 * from one. The loop-scroll test works differently: it resets the engine and calls the scroll
 * sources directly in the test process.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ComponentTests
{
    /// <summary>
    /// Starts in the given scene with --fast and a new data folder; more appends further player
    /// options such as a language, platform or screen size.
    /// </summary>
    static string Scene(int index, string more = "") => "--fast --scene " + index + " --data " + App.NewDataFolder() + " " + more;
    const string Manager = "call ServiceTool.ServiceManager instance.";

    [Fact]
    public void ConfirmPanelShowsItsTextsRunsItsActionsAndPausesThePanelBeneath()
    {
        // The quoted content keeps its space as one argument. The test expects 确定了 to be reported
        // on OK and 取消了 on Cancel, with 好 and 提示 shown in the panel's Text and Hint labels.
        const string Show = "call Canvas/ConfirmPanel ConfirmPanel ShowConfirm 标题 \"内容 说明\" 确定了 好 不 取消了 提示";
        string[] run = App.Run(Scene(0), "call UIManager instance.ShowPanel ConfirmPanel", Show, "tree", "click Canvas/ConfirmPanel/OKButton", "tree",
            "call UIManager instance.ShowPanel ConfirmPanel", Show, "click Canvas/ConfirmPanel/CancelButton", "tree");
        Assert.Contains("Content  [Text \"内容 说明\"]", run[3]);
        Assert.Contains("Text  [Text \"好\"]", run[3]);
        Assert.Contains("Hint  [Text \"提示\"]", run[3]);
        // While the confirm panel is up, the panel beneath keeps full alpha but takes no input;
        // the check on run[5] shows input coming back once it closes.
        Assert.Contains("ProtocolPanel  [CanvasGroup alpha=1.00 no-input]", run[3]);
        Assert.Contains("[player] action 确定了", run[4]);
        Assert.DoesNotContain("ConfirmPanel", run[5]);
        Assert.Contains("ProtocolPanel  [CanvasGroup alpha=1.00]", run[5]);
        Assert.Contains("[player] action 取消了", run[8]);
        Assert.DoesNotContain("确定了", run[8]);
        Assert.DoesNotContain("ConfirmPanel", run[9]);
    }

    [Fact]
    public void HidingTheLoadingPanelShowsTheScanPanel()
    {
        string[] run = App.Run(Scene(1), "call UIManager instance.HidePanel ARScanPanel", "call LoadingPanel StaticShowLoadingPanel", "tree",
            "call UIManager instance.HidePanel LoadingPanel", "tree");
        Assert.Contains("LoadingPanel  [CanvasGroup", run[3]);
        Assert.DoesNotContain("ARScanPanel", run[3]);
        Assert.DoesNotContain("LoadingPanel", run[5]);
        Assert.Contains("ARScanPanel  [CanvasGroup", run[5]);
    }

    [Fact]
    public void ServicesStartOnceAreFoundAndStop()
    {
        string[] run = App.Run(Scene(0), Manager + "StartService WifiService", Manager + "StartService WifiService", Manager + "StartService HandlerService",
            Manager + "GetService HandlerService", "tree", Manager + "StopService WifiService", "tree", Manager + "GetService WifiService",
            Manager + "StartService BluetoothService", Manager + "StopAllService", "tree");
        Assert.Contains("=> WifiService WifiService", run[1]);
        Assert.Contains("Service重复启动：WifiService", run[2]);
        Assert.Contains("=> HandlerService HandlerService", run[4]);
        Assert.Contains("ServiceManager\n  WifiService\n  HandlerService", run[5]);
        Assert.Contains("ServiceManager\n  HandlerService\n", run[7]);
        Assert.Contains("=> null", run[8]);
        // With the ServiceManager line removed, no line ending in Service remains, so
        // StopAllService also removed the BluetoothService started just before it.
        Assert.DoesNotContain("Service\n", run[11].Replace("ServiceManager\n", ""));
    }

    [Theory]
    [InlineData("ChineseSimplified", "进入", "皮肤3")]
    [InlineData("ChineseTraditional", "進入", "皮肤3")]
    [InlineData("Korean", "시작", "스킨3")]
    [InlineData("English", "Enter", "Skin3")]
    [InlineData("French", "Enter", "Skin3")]
    public void LanguageManagerGivesTheWordOfTheSystemLanguage(string language, string word, string skin)
    {
        string[] run = App.Run(Scene(0, "--language " + language), "call LanguageManager GetWordByChinese 进入", "call LanguageManager GetWordBySpecialWord 皮肤 3");
        // The trailing newline makes the match exact. French expects the English words, and
        // Traditional Chinese expects the same skin word as Simplified.
        Assert.Contains("=> " + word + "\n", run[1]);
        Assert.Contains("=> " + skin + "\n", run[2]);
    }

    [Fact]
    public void LanguageManagerInTheWindowsEditorWritesTheTableItReads()
    {
        string folder = Path.Combine(Directory.GetCurrentDirectory(), "D:", "Workspace", "helu-language");
        Directory.CreateDirectory(folder);
        // The short wait lets frames run after the component is added, so its setup has written
        // the file before it is read.
        App.Run(Scene(0, "--platform WindowsEditor"), "add Lang LanguageManager", "wait 0.1");
        string written = File.ReadAllText(Path.Combine(folder, "语言包.txt"));
        Assert.Equal(File.ReadAllText(Path.Combine(Resources.root, "LanguageConfig.json")).Trim(), written);
        Assert.Contains("\"进行3次游戏分享\",\"English\":\"Share the game three times\"", written);
        Assert.Contains("\"进行5次游戏分享\",\"English\":\"Share the game five times\"", written);
    }

    [Fact]
    public void TheClickSoundPlaysAndPauseResumeAndStopReachTheSource()
    {
        string[] run = App.Run(Scene(0), "add Tools PlayAudioTools", "call Tools PlayAudioTools PlayClickUIAudio", "call Gobal AudioManager.PauseSound",
            "call Gobal AudioManager.ResumeSound", "call Gobal AudioManager.StopSound");
        Assert.Contains("[audio] PlayOneShot 按钮音效", run[2]);
        Assert.Contains("[audio] Pause", run[3]);
        Assert.Contains("[audio] UnPause", run[4]);
        Assert.Contains("[audio] Stop", run[5]);
    }

    [Fact]
    public void PooledObjectsGoBackToTheirPoolAfterTheirDelay()
    {
        // Effect must be back in its pool between 0.9 and 1.1 seconds after it is taken: it still
        // shows after a 0.9 s wait and is gone 0.2 s later. Cube and Sphere must be gone within
        // 0.6 s of being taken, and before the take nothing named Sphere shows at all.
        string[] run = App.Run(Scene(0), "add Effect EffectAutoRestore", "call PoolManager instance.CreatPool Effect false Pool_Effect 0",
            "call PoolManager instance.GetPool.GetOneGo Pool_Effect", "wait 0.9", "tree", "wait 0.2", "tree",
            "add Cube EveryCube", "call PoolManager instance.CreatPool Cube false Pool_Cube 1", "call PoolManager instance.GetPool.GetOneGo Pool_Cube", "tree", "wait 0.6", "tree",
            "add Sphere EverySphere", "call PoolManager instance.CreatPool Sphere false Pool_Sphere 0", "wait 0.6", "tree",
            "call PoolManager instance.GetPool.GetOneGo Pool_Sphere", "tree", "wait 0.6", "tree");
        Assert.Contains("Effect(Clone)", run[5]);
        Assert.DoesNotContain("Effect(Clone)", run[7]);
        Assert.Contains("Cube(Clone)", run[11]);
        Assert.DoesNotContain("Cube(Clone)", run[13]);
        Assert.DoesNotContain("Sphere", run[17]);
        Assert.Contains("=> GameObject Sphere", run[18]);
        Assert.Contains("Sphere", run[19]);
        Assert.DoesNotContain("Sphere", run[21]);
    }

    /// <summary>
    /// Its two methods are private and never called here, so the scroll sources must reach them by
    /// name; received is an object so it can hold either a boxed index or an item.
    /// </summary>
    class Cell : MonoBehaviour
    {
        public object received;
        void ScrollCellIndex(int index) { received = index; }
        void ScrollCellContent(object item) { received = item; }
    }

    [Fact]
    public void LoopScrollSourcesHandOutPooledCellsAndSendThemTheirIndexOrItem()
    {
        // Runs in the test process rather than through App.Run, so the engine is reset to drop
        // objects left by earlier tests.
        Engine.Reset();
        var source = new LoopScrollPrefabSource { poolPrefab = new GameObject("CellPrefab") };
        source.poolPrefab.AddComponent<Cell>();
        GameObject first = source.GetObject();
        // Returning a cell deactivates it and keeps it, and the next GetObject hands back that
        // same instance instead of making a new one.
        source.ReturnObject(first.transform);
        Assert.False(first.activeSelf);
        Assert.Same(first, source.GetObject());

        Cell cell = first.GetComponent<Cell>();
        LoopScrollSendIndexSource.Instance.ProvideData(first.transform, 4);
        Assert.Equal(4, cell.received);
        new LoopScrollArraySource<string>(new[] { "a", "b" }).ProvideData(first.transform, 1);
        Assert.Equal("b", cell.received);
    }

    [Fact]
    public void MoveAndRotateToolsMoveOverTheFrames()
    {
        string[] run = App.Run(Scene(0), "add Up MoveTool", "set Up MoveTool thisMoveType World_Up", "add Self MoveTool", "set Self MoveTool thisMoveType Self_Forward",
            "set Self Transform localRotation 0,90,0", "add Custom MoveTool", "set Custom MoveTool direction 1,0,2", "set Custom MoveTool thisSpace World",
            "add X RotateTool", "set X Transform localRotation 0,90,0", "set X RotateTool RotateAxis AxisX", "set X RotateTool angle 45", "add Y RotateTool", "set Y RotateTool angle 45",
            "add Z RotateTool", "set Z RotateTool RotateAxis AxisZ", "set Z RotateTool angle 45", "wait 1", "tree");
        // After one second, each mover has gone 2.5 units along its direction. Up moves along
        // world up. Self moves along its forward axis, which the 90-degree turn about Y points at
        // +X.
        Assert.Contains("Up  [pos=(0.00, 2.50, 0.00)]", run[19]);
        Assert.Contains("Self  [pos=(2.50, 0.00, 0.00)", run[19]);
        // The direction 1,0,2 is scaled, not normalized: 2.5 times it gives (2.50, 0.00, 5.00).
        Assert.Contains("Custom  [pos=(2.50, 0.00, 5.00)]", run[19]);
        // An angle of 45 gives 45 degrees about the chosen axis after one second. Y sets no axis
        // and still turns about Y, and X keeps its 90-degree yaw while its pitch reaches 45.
        Assert.Contains("X  [rot=(45.00, 90.00, 0.00)]", run[19]);
        Assert.Contains("Y  [rot=(0.00, 45.00, 0.00)]", run[19]);
        Assert.Contains("Z  [rot=(0.00, 0.00, 45.00)]", run[19]);
    }

    [Theory]
    [InlineData("1080x2400", "6.250", "Main  [scale=(1.25, 1.25, 1.25)]")]
    [InlineData("1200x1920", "4.500", "Main\n")]
    public void ScreenFitScalesTheCameraAndTheObjectToTheScreen(string screen, string size, string main)
    {
        string[] run = App.Run(Scene(0, "--screen " + screen), "add Cam Camera", "add Cam CameraPingMuShiPei", "set Cam CameraPingMuShiPei mainCamera Cam",
            "add Main GOPingMuShiPei", "set Main GOPingMuShiPei main Main", "wait 0.1", "tree");
        // Both expected sizes equal 2.8125 times height over width: 2400/1080 × 2.8125 = 6.25 and
        // 1920/1200 × 2.8125 = 4.5. On the wider screen, Main's line ends right after its name, so
        // no scale is printed.
        Assert.Contains("Cam  [Camera size=" + size + "]", run[7]);
        Assert.Contains(main, run[7]);
    }
}
