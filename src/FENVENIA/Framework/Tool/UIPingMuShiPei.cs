using UnityEngine;

namespace FENVENIA.Framework.Tool
{
    /// <summary>
    /// Screen fit of a popup's main: the popup is scaled down on a screen narrower than 9:16.
    /// </summary>
    public class UIPingMuShiPei : MonoBehaviour
    {
        public float GetBiLi()
        {
            float preBili = 9.0f / 16;
            float nowBili = Screen.width / (float)Screen.height;
            return Mathf.Min(nowBili / preBili, 1f);
        }
    }
}
