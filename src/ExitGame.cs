/*
 * Quits the app when Escape, the Android back key, is pressed twice within two seconds. The first
 * press shows a "press again" toast through MobilePlugin.
 */
using UnityEngine;
using System.Collections;

//退出系统
public class ExitGame : MonoBehaviour {

    //计时
    private float mPressTimes = 0;

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            mPressTimes += 1;
            // Each press starts its own coroutine that zeroes the count after 2 s, so the second
            // press must come inside that window.
            StartCoroutine("ResetMPressTimes", 2f);
            
            // A second press reaches 2 and quits before any reset runs.
            if (mPressTimes == 2)
            {
                Debug.Log("退出游戏！");
                Application.Quit();
            }
        }


    }

    IEnumerator ResetMPressTimes(float sec)
    {
        Debug.Log(Application.productName);
        Debug.Log(Application.installerName);
        MobilePlugin.getInstance().ShowToast("再按一次退出", false);

        yield return new WaitForSeconds(sec);
        mPressTimes = 0f;


    }

}
