/*
 * Toggles global audio between muted and a remembered volume. Every frame it redraws its icon and
 * label from AudioListener.volume, so the display follows volume changes made anywhere.
 */
using UnityEngine;
using UnityEngine.UI;

public class AudioSettingsButton : MonoBehaviour
{
    public Image img;
    public Text txt;
    public Sprite on;
    public Sprite off;

    string onStr = "Turn Off";
    string offStr = "Turn On";

    float audiolistenerVolume;
   void Start()
    {
        audiolistenerVolume = AudioListener.volume;
    }


    void Update()
    {
        if(AudioListener.volume == 0)
        {
            img.sprite = off;
            txt.text = offStr;
        }
        else
        {
            img.sprite = on;
            txt.text = onStr;
        }

    }

    public void clickMute()
    {
        if(AudioListener.volume > 0)
        {
            AudioListener.volume = 0;
        }else
        {
            // Unmuting restores the volume captured in Start rather than a fixed level, then plays
            // sound 1 as feedback.
            AudioListener.volume = audiolistenerVolume;
            SoundsManager.instance.play(1);
        }
    }
}
