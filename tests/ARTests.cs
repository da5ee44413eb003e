/*
 * xUnit tests that drive the AR scene, build index 1, through App.Run with a list of scripted
 * commands (finding or losing a card, waiting, clicking a path, dragging, pinching, calling a
 * member, printing the tree) and check the printed output. The tests pick results by index: run[k]
 * is taken as the output of the k-th command counted from 1, and run[0] as the output of entering
 * the scene. Most tests start from a fresh data folder. The tutorial test shares one folder across
 * three runs, so whatever the app stores there carries over between them.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

public class ARTests
{
    /// <summary>
    /// Builds arguments for scene 1 with --fast. Each call makes a new data folder unless one is
    /// passed in.
    /// </summary>
    static string AR(string data = null) => "--fast --scene 1 --data " + (data ?? App.NewDataFolder());
    const string Panel = "click Canvas/ARModelPanel/";

    [Fact]
    public void EnteringTheSceneShowsTheScanPanelAndBindsOneTargetPerRow()
    {
        // The entering output must report the tracker binding exactly three times, once per
        // target. The first tree must show the scan panel.
        string[] run = App.Run(AR(), "tree");
        Assert.Equal(3, Regex.Matches(run[0], "bound to the tracker").Count);
        Assert.Contains("ARScanPanel  [CanvasGroup", run[1]);
    }

    [Fact]
    public void AFoundCardShowsItsModelEffectSoundAndPanelsALostOneHidesIt()
    {
        // Waits add up to 0.5, 1.5 and 2.7 s. At 0.5 s no model shows yet. By 1.5 s the sound,
        // effect, model and panels show. At 2.7 s the effect is gone. Later the target is moved to
        // (3,0,0) and the card is found again, and run[13] shows the model nested under the target
        // with no position of its own.
        string[] run = App.Run(AR(), "found extinguisher", "wait 0.5", "tree", "wait 1", "tree", "wait 1.2", "tree",
            "lost extinguisher", "tree", "call ImageTarget(Clone) Transform set_position 3,0,0", "found extinguisher", "wait 1.5", "tree");
        Assert.DoesNotContain("Extinguisher(Clone)", run[3]);
        Assert.Contains("[audio] PlayOneShot extinguisher", run[4]);
        Assert.Contains("ShowARModelEffect(Clone)", run[5]);
        Assert.Contains("  Extinguisher(Clone)", run[5]);
        Assert.Contains("ARModelPanel  [CanvasGroup", run[5]);
        Assert.Contains("ProfileBtn", run[5]);
        Assert.Contains("VideoBtn", run[5]);
        Assert.Contains("TutorialPanel  [CanvasGroup", run[5]);
        Assert.DoesNotContain("ARScanPanel", run[5]);
        Assert.DoesNotContain("ShowARModelEffect(Clone)", run[7]);
        Assert.DoesNotContain("Extinguisher(Clone)", run[9]);
        Assert.Contains("ImageTarget(Clone)  [pos=(3.00, 0.00, 0.00)]\n  Extinguisher(Clone)", run[13]);
        Assert.DoesNotContain("Extinguisher(Clone)  [pos=", run[13]);
    }

    [Fact]
    public void TheModelPanelShowsTheButtonsTheCardsRowHas()
    {
        // Hydrant's panel has a video button but no profile button, and alarm's panel has neither.
        // ReturnBtn in between goes back to scanning so that the alarm can be found.
        string[] run = App.Run(AR(), "found hydrant", "wait 1.5", "tree", Panel + "ReturnBtn", "found alarm", "wait 1.5", "tree");
        Assert.DoesNotContain("ProfileBtn", run[3]);
        Assert.Contains("VideoBtn", run[3]);
        Assert.DoesNotContain("ProfileBtn", run[7]);
        Assert.DoesNotContain("VideoBtn", run[7]);
        Assert.DoesNotContain("VideoControl", run[7]);
        Assert.Contains("  Alarm(Clone)", run[7]);
    }

    [Fact]
    public void ACardFoundOnALaterVisitOfTheSceneShowsItsModelAndPanel()
    {
        // Loads scene 0 and then scene 1 again. A card found on this second visit must still bring
        // up its model and panel in the last tree, run[10].
        string[] run = App.Run(AR(), "found hydrant", "wait 2", Panel + "ReturnBtn", "call UnityEngine.SceneManagement.SceneManager LoadScene 0", "wait 1",
            "call UnityEngine.SceneManagement.SceneManager LoadScene 1", "wait 1", "found extinguisher", "wait 2.5", "tree");
        Assert.Contains("  Extinguisher(Clone)", run[10]);
        Assert.Contains("ARModelPanel  [CanvasGroup", run[10]);
    }

    [Fact]
    public void TheWindowKeepsOnlyTheLastCardFoundAndDropsALostOne()
    {
        // Of two cards found before the delay ends, only the later one's model appears. A card
        // lost before the delay ends shows nothing, and the scan panel stays.
        string[] run = App.Run(AR(), "found extinguisher", "found hydrant", "wait 1.5", "tree");
        Assert.Contains("  Hydrant(Clone)", run[4]);
        Assert.DoesNotContain("Extinguisher(Clone)", run[4]);

        run = App.Run(AR(), "found alarm", "lost alarm", "wait 1.5", "tree");
        Assert.DoesNotContain("Alarm(Clone)", run[4]);
        Assert.Contains("ARScanPanel", run[4]);
    }

    [Fact]
    public void ACardFoundWhileAnotherModelShowsIsIgnored()
    {
        // While the extinguisher model shows, finding the hydrant changes nothing.
        string[] run = App.Run(AR(), "found extinguisher", "wait 1.5", "found hydrant", "wait 1.5", "tree");
        Assert.Contains("  Extinguisher(Clone)", run[5]);
        Assert.DoesNotContain("Hydrant(Clone)", run[5]);
    }

    [Fact]
    public void DecardKeepsTheModelBackUpRestoresItAndReturnGoesBackToScanning()
    {
        // The drag and the two pinches set the model's rotation and scale, as seen in run[6].
        // Decard keeps the model after the card is lost and disables its own button. BackUp shows
        // the model with no rotation or scale notes and the camera at its listed position. run[12]
        // logs capturing again, and Return drops the model.
        string[] run = App.Run(AR(), "found extinguisher", "wait 2", "drag 30 0", "pinch -90", "pinch 50", "tree",
            Panel + "Main1/DecardBtn", "lost extinguisher", "tree", Panel + "Main1/BackUpBtn", "tree", Panel + "ReturnBtn", "tree");
        Assert.Contains("Extinguisher(Clone)  [rot=(0.00, 356.40, 0.00); scale=(1.50, 1.50, 1.50)]", run[6]);
        Assert.Contains("DecardBtn  [Image -; Button (not interactable)]", run[9]);
        Assert.Contains("  Extinguisher(Clone)  [rot=", run[9]);
        Assert.Contains("  Extinguisher(Clone)\n", run[11]);
        Assert.Contains("CameraSipn  [pos=(0.00, 1.00, -10.00); Camera", run[11]);
        Assert.Contains("[easyar] camera starts capturing", run[12]);
        Assert.Contains("ARScanPanel", run[13]);
        Assert.DoesNotContain("Extinguisher(Clone)", run[13]);
    }

    [Fact]
    public void ProfileSwapsTheModelAndTheIdleAnimationPlaysPausesResumesAndSeeks()
    {
        // ProfileBtn toggles between the profile model and the normal one, and its sprite changes
        // with it. Three clicks on PlayOrPauseBtn switch its icon pause, play, pause. The slider
        // click logs 0.5, and the animation time then reads 1.0.
        string[] run = App.Run(AR(), "found extinguisher", "wait 1.5", Panel + "Main1/ProfileBtn", "wait 0.4", "tree",
            Panel + "Main1/ProfileBtn", "wait 0.4", "tree",
            Panel + "Main1/VideoBtn/VideoControl/PlayOrPauseBtn", "tree", Panel + "Main1/VideoBtn/VideoControl/PlayOrPauseBtn", "tree",
            Panel + "Main1/VideoBtn/VideoControl/PlayOrPauseBtn", "tree", Panel + "Main1/VideoBtn/VideoControl/VideoSlider", "call Canvas/ARModelPanel ARModelPanel mAnimationState.time");
        Assert.Contains("ProfileBtn  [scale=(1.20, 1.20, 1.20); Image profile_clicked; Button]", run[5]);
        Assert.Contains("  ExtinguisherProfile(Clone)", run[5]);
        Assert.DoesNotContain("  Extinguisher(Clone)", run[5]);
        Assert.Contains("ProfileBtn  [Image profile_normal; Button]", run[8]);
        Assert.Contains("  Extinguisher(Clone)", run[8]);
        Assert.Contains("ExtinguisherProfile(Clone) plays idle at 0.00 speed 1", run[9]);
        Assert.Contains("PlayOrPauseBtn  [Image pause; Button]", run[10]);
        Assert.Contains("PlayOrPauseBtn  [Image play; Button]", run[12]);
        Assert.Contains("PlayOrPauseBtn  [Image pause; Button]", run[14]);
        Assert.Contains("OnVideoSliderPointClick0.5", run[15]);
        Assert.Contains("=> 1.0", run[16]);
    }

    [Fact]
    public void TheMenuSlidesOutAndBack()
    {
        // HideMain1Btn moves Main1 to x 900 and brings up ShowMain1Btn. ShowMain1Btn moves it back
        // to x 640.
        string[] run = App.Run(AR(), "found extinguisher", "wait 1.5", Panel + "HideMain1Btn", "wait 0.4", "tree", Panel + "ShowMain1Btn", "wait 0.4", "tree");
        Assert.Contains("Main1  [pos=(900.00, 0.00, 0.00)]", run[5]);
        Assert.Contains("ShowMain1Btn", run[5]);
        Assert.Contains("Main1  [pos=(640.00, 0.00, 0.00)]", run[8]);
        Assert.Contains("HideMain1Btn", run[8]);
    }

    [Fact]
    public void TheTutorialShowsItsPagesOncePerRunAndNotAgainAfterNoHint()
    {
        // In the first run the pages show on the first find and not on a later find once they have
        // been paged through. They show again in a second run on the same folder. After NoHintBtn
        // is selected, a third run does not show them.
        string data = App.NewDataFolder();
        const string Tutorial = "click Canvas/TutorialPanel/";
        string[] run = App.Run(AR(data), "found extinguisher", "wait 2", "tree", Tutorial + "Page0/NextBtn", "tree", Tutorial + "Page1/NextBtn",
            Tutorial + "Page2/NextBtn", "tree", Panel + "ReturnBtn", "found hydrant", "wait 2", "tree");
        Assert.Contains("Page0", run[3]);
        Assert.Contains("Page1", run[5]);
        Assert.DoesNotContain("TutorialPanel", run[8]);
        Assert.DoesNotContain("TutorialPanel", run[12]);

        run = App.Run(AR(data), "found alarm", "wait 2", "tree", Tutorial + "NoHintBtn", "tree", Tutorial + "Page0/NextBtn", Tutorial + "Page1/NextBtn", Tutorial + "Page2/NextBtn");
        Assert.Contains("TutorialPanel", run[3]);
        Assert.Contains("NoHintBtn  [Image select; Button]", run[5]);
        Assert.DoesNotContain("TutorialPanel", App.Run(AR(data), "found alarm", "wait 2", "tree")[3]);
    }

    [Fact]
    public void FeedbackHandsOnTheMaskedNickname()
    {
        // The feedback button's device call must pass the masked nickname alongside the plain
        // number. run[1] is the output of that click.
        string[] run = App.Run(AR(), "click Canvas/ARScanPanel/FeedbackBtn");
        Assert.Contains("openTuXiaoCao(\"https://support.qq.com/product/YOUR_PRODUCT_ID\", \"12345678912\", \"yl123****8912\", \"https://avatars.example/avatar_03.png\", \"12345678912\")", run[1]);
    }
}
