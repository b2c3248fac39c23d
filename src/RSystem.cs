/*
 * Singleton holding two manager references and the music and sound switches; assigning
 * isEnableMusic makes SoundManager refresh its background audio at once.
 */
using UnityEngine;

public class RSystem : SingletonMono<RSystem>
{
    public RProject.GPGSManager gPRSManager;
    public RProject.AdmobManager admobManager;

    public bool isEnableMusic
    {
        get
        {
            return _isEnableMusic;
        }
        set
        {
            _isEnableMusic = value;
            SingletonMono<RProject.SoundManager>.instance.SetSoundBG();
        }
    }
    public bool _isEnableMusic = true;

    public bool isEnableSound = true;
}
