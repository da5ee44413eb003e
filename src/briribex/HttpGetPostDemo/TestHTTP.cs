/*
 * Tests the pooled requester by loading one image ten times into the scene objects RawImage0 to
 * RawImage9. Pressing the 2 key runs the test again.
 */
using UnityEngine;

namespace briribex.HttpGetPostDemo
{
    /// <summary>
    /// 测试HttpGetPost.cs 是否管用
    /// </summary>
    public class TestHTTP : MonoBehaviour
    {
        private void Start()
        {
            string url = "https://static.example/media/sample_200x200.jpg";

            //加载图片测试
            for (int i = 0; i < 10; i++)
            {
                // Copies the loop variable so that each callback captures its own index.
                int index = i;

                HttpGetPostMgr.instance.
                    CreatHttpGetPost(url).
                    SetRequestGetType(HttpGetPost.RequestGetType.Texture).
                    SetCallbackSucceed((UnityEngine.Networking.UnityWebRequest www) =>
                    {
                        // Throws if no object with that name, or no RawImage on it, exists in the
                        // scene.
                        GameObject.Find("RawImage" + index).GetComponent<UnityEngine.UI.RawImage>().texture =
                        UnityEngine.Networking.DownloadHandlerTexture.GetContent(www);
                    }).
                    StartHttpGetPost();
            }
        }

        private void Update()
        {
            if (Input.GetKeyDown(KeyCode.Alpha2))
            {
                // Calls Start again, sending ten new requests each time the key is pressed.
                Start();
            }
        }
    }
}
