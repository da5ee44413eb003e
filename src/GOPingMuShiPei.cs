/*
 * Enlarges the main object when the screen is narrower than 9:16 and leaves it unchanged on wider
 * screens.
 */
using UnityEngine;

public class GOPingMuShiPei : MonoBehaviour
{
    public GameObject main;
    // Start is called before the first frame update
    void Start()
    {
        float preBili = 9.0f/16;
        float nowBili = Screen.width / (float)Screen.height;
        float bili = nowBili  / preBili;
        Debug.LogError("bili:" + bili);
        // A 1080×2400 screen gives a ratio of 0.8, so the scale is multiplied by 1.25.
        if (bili < 1f) {
            main.transform.localScale = main.transform.localScale / bili;
        }
    }
}
