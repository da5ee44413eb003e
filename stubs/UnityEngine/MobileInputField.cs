// Stand-in for the MobileInputField plug-in (a native input field over the Unity UI): it holds the
// text the user typed.
using UnityEngine;

public class MobileInputField : MonoBehaviour
{
    public string text = "";
}
