/*
 * Checks MessageManager dispatch and the UIManager panel stack by calling them directly in the
 * test process, not through App.Run. NewScene resets the engine and the stack before each test.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class CoreTests
{
    /// <summary>
    /// Registers for AudioManager messages with codes 1 and 2 in Awake and records every code that
    /// Execute receives.
    /// </summary>
    class Listener : MessageBase
    {
        public readonly List<int> received = new List<int>();
        protected override ManagerType thisManagerType { get { return ManagerType.AudioManager; } }
        void Awake()
        {
            Bind(1);
            Bind(2);
        }
        public override void Execute(int eventCode, params object[] paras) { received.Add(eventCode); }
    }

    /// <summary>
    /// The Canvas object is the parent ShowPanel puts panels under. CleanPanel empties any stack an
    /// earlier test in this process left behind.
    /// </summary>
    static void NewScene()
    {
        Engine.Reset();
        Engine.RealTime = false;
        new GameObject("Canvas");
        UIManager.instance.CleanPanel();
    }

    [Fact]
    public void MessageManagerMakesTheManagersAndDispatchReachesOnlyBoundListeners()
    {
        NewScene();
        Assert.IsType<UIManager>(MessageManager.instance.GetManagerByType(ManagerType.UIManager));
        Assert.IsType<ARManager>(MessageManager.instance.GetManagerByType(ManagerType.ARManager));
        Assert.Null(MessageManager.instance.GetManagerByType(ManagerType.CHARACTER));
        Listener listener = new GameObject("Listener").AddComponent<Listener>();

        MessageManager.instance.Dispatch(ManagerType.AudioManager, 1);
        MessageManager.instance.Dispatch(ManagerType.AudioManager, 2);
        MessageManager.instance.Dispatch(ManagerType.AudioManager, 3);
        // Code 3 has no binding, so only 1 and 2 arrive.
        Assert.Equal(new[] { 1, 2 }, listener.received);

        Object.Destroy(listener.gameObject);
        MessageManager.instance.Dispatch(ManagerType.AudioManager, 1);
        Assert.Equal(2, listener.received.Count);
    }

    [Fact]
    public void UIManagerStacksPausesResumesAndCleans()
    {
        NewScene();
        BasePanel loading = UIManager.instance.ShowPanel(UIPanelType.LoadingPanel);
        Assert.Equal("Canvas", loading.transform.parent.name);
        Assert.Equal("LoadingPanel", loading.name);
        Assert.True(loading.gameObject.activeInHierarchy);

        BasePanel confirm = UIManager.instance.ShowPanel(UIPanelType.ConfirmPanel);
        // Showing a second panel pauses the one beneath by turning off its raycast blocking.
        Assert.False(loading.myCanvasGroup.blocksRaycasts);
        confirm.myCanvasGroup.alpha = 0;
        // Showing a panel that is already shown returns the same instance and brings its alpha
        // back to 1.
        Assert.Same(confirm, UIManager.instance.ShowPanel(UIPanelType.ConfirmPanel));
        Assert.Equal(1, confirm.myCanvasGroup.alpha);

        UIManager.instance.HidePanel(UIPanelType.ConfirmPanel);
        Assert.True(loading.myCanvasGroup.blocksRaycasts);
        Assert.False(confirm.gameObject.activeSelf);
        Assert.Equal("LoadingPanel", UIManager.instance.GetCurrentPanelType());

        UIManager.instance.CleanPanel();
        // With the stack empty, the current type reads MenuPanel.
        Assert.Equal("MenuPanel", UIManager.instance.GetCurrentPanelType());
    }
}
