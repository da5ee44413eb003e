/*
 * Plays the shared UI click sound, usable as a button's click callback.
 */
using UnityEngine;

public class PlayAudioTools : MonoBehaviour
{

    public void PlayClickUIAudio()
    {
        Gobal.AudioManager.PlaySound(Gobal.ResourcesManager.GetClickUISound());
    }


  
}
