/*
 * Sets up the UI when a scene loads. It clears UIManager's panels and, if isOpen, hides every
 * direct child of the Canvas object, then shows panels by build index.
 */
using UnityEngine.SceneManagement;
using UnityEngine;


public class GameRoot : MonoBehaviour
{
    public bool isOpen = true;

    private void Awake()
    {
        Transform tran = GameObject.Find("Canvas").transform;

        UIManager.instance.CleanPanel();

        if (isOpen)
        {
            for (int i = 0; i < tran.childCount; i++)
            {
                if (tran.GetChild(i))
                {
                    tran.GetChild(i).gameObject.SetActive(false);
                }
            }


            // Index 0 shows the login panel and the one-time protocol panel. Index 1 switches to
            // landscape, loads the panel definitions and opens the scan panel. Any other index
            // only hides.
            if (SceneManager.GetActiveScene().buildIndex == 0)
            {
                UIManager.instance.ShowPanel(UIPanelType.LoginPanel);
                ProtocolMgr.instance.ShowOncePanel();

            }

            if (SceneManager.GetActiveScene().buildIndex == 1)
            {
                Screen.orientation = ScreenOrientation.LandscapeLeft;

                UIManager.instance.ParseUIPanelTypeJson_Lua();

                DelayShowScanPanel();
            }

        }
    }

    void DelayShowScanPanel()
    {

        UIManager.instance.ShowPanel(UIPanelType.ARScanPanel);
    }
}
