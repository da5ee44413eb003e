/*
 * Starts the AR manager's target list when the panel starts and wires two buttons. One opens the
 * account deletion panel. The other builds a masked nickname and an avatar choice from the
 * logged-in username and passes them to the SDK's openTuXiaoCao call. The lifecycle overrides only
 * forward to BasePanel.
 */
using UnityEngine;
using UnityEngine.UI;

public class ARScanPanel : BasePanel
{
    private void Start()
    {
        Gobal.ARManager.StartGenerateTargetList();

        transform.Find("DeleteAccountBtn").GetComponent<Button>().onClick.AddListener(delegate ()
        {
            Gobal.AudioManager.PlaySound(Gobal.ResourcesManager.GetClickUISound());
            UIManager.instance.ShowPanel(UIPanelType.DeleteAccountPanel);
        });

        transform.Find("FeedbackBtn").GetComponent<Button>().onClick.AddListener(delegate ()
        {
            string appID = "https://support.qq.com/product/YOUR_PRODUCT_ID";
            string username = Gobal.username;
            string Nickname = "yl" + Gobal.username;
            // Nickname always begins with the full username, so this branch runs for any username.
            // Positions 3 to 6 are starred, turning 13812345678 into yl138****5678.
            if (Nickname.Contains(username))
            {
                char[] maskedChars = username.ToCharArray();
                for (int i = 0; i < username.Length; i++)
                {
                    if (i >= 3 && i <= 6)
                    {
                        maskedChars[i] = '*';
                    }
                }
                Nickname = Nickname.Replace(username, new string(maskedChars));
            }
            // Picks one of four avatars from the last character's code: '8' is 56, and 56 % 4 + 1
            // = 1. The username must be non-empty for this indexing.
            int avatarNum = username[username.Length - 1];
            avatarNum = avatarNum % 4 + 1;
            string AvatarURL = "https://avatars.example/avatar_0" + avatarNum + ".png";
            string AppUserId = Gobal.username;
            briribex.JalreRiaSdkTool.JalreRiaSdkMgr.instance.openTuXiaoCao(appID, username, Nickname, AvatarURL, AppUserId);
        });
    }

    #region 生命周期函数
    public override void OnStart()
    {
        base.OnStart();
    }

    public override void OnEnter()
    {
        base.OnEnter();
    }

    public override void OnPause(BasePanel otherPanel)
    {
        base.OnPause(otherPanel);
    }

    public override void OnResume(BasePanel otherPanel)
    {
        base.OnResume(otherPanel);
    }

    public override void OnExit(System.Action onCompleted = null)
    {
        base.OnExit(onCompleted);
    }
    #endregion
}
