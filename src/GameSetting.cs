/*
 * Holds the player's settings for music and effect volume, quality level, camera view and push
 * notifications in one singleton. LoadSetting reads each value from PlayerPrefs; for any key not
 * yet stored it writes a default and saves it. SaveSetting writes all five values back and saves
 * once. ApplySetting hands the current values to the sound manager, the notification manager and
 * Unity's quality settings, so changes take effect only after it runs.
 */
using UnityEngine;

public class GameSetting : Singleton<GameSetting>
{
    public float bgmVolume { get; set; }
    public float effectVolume { get; set; }
    public int qualityLevel { get; set; }
    public int cameraView { get; set; }
    public bool isGetPush { get; set; }
    
    /// <summary>
    /// The constructor is private, so outside code cannot create instances. Its defaults last until
    /// LoadSetting runs, and its volumes (1 and 1) differ from the first-run defaults LoadSetting
    /// stores (0.5 and 0.8).
    /// </summary>
    private GameSetting()
    {
        bgmVolume = 1;
        effectVolume = 1;
        qualityLevel = 3;
        cameraView = 1;
        isGetPush = true;
    }
    
    public void LoadSetting()
    {
        if (!PlayerPrefs.HasKey("bgmVolume"))
        {
            bgmVolume = 0.5f;
            PlayerPrefs.SetFloat("bgmVolume", bgmVolume);
            PlayerPrefs.Save();
        }
        else
        {
            bgmVolume = PlayerPrefs.GetFloat("bgmVolume");
        }

        if (!PlayerPrefs.HasKey("effectVolume"))
        {
            effectVolume = 0.8f;
            PlayerPrefs.SetFloat("effectVolume", effectVolume);
            PlayerPrefs.Save();
        }
        else
        {
            effectVolume = PlayerPrefs.GetFloat("effectVolume");
        }

        if (!PlayerPrefs.HasKey("qualityLevel"))
        {
            qualityLevel = 3;
            PlayerPrefs.SetInt("qualityLevel", qualityLevel);
            PlayerPrefs.Save();
        }
        else
        {
            qualityLevel = PlayerPrefs.GetInt("qualityLevel");
        }

        if (!PlayerPrefs.HasKey("cameraView"))
        {
            cameraView = 1;
            PlayerPrefs.SetInt("cameraView", cameraView);
            PlayerPrefs.Save();
        }
        else
        {
            cameraView = PlayerPrefs.GetInt("cameraView");
        }

        if (!PlayerPrefs.HasKey("isGetPush"))
        {
            isGetPush = true;
            PlayerPrefs.SetInt("isGetPush", 1);
            PlayerPrefs.Save();
        }
        else
        {
            // PlayerPrefs has no bool type, so the flag is stored as an int. Only 1 reads as on; 0
            // or any other value reads as off.
            if (PlayerPrefs.GetInt("isGetPush") == 1)
                isGetPush = true;
            else
                isGetPush = false;
        }
    }

    public void SaveSetting()
    {
        PlayerPrefs.SetFloat("bgmVolume", bgmVolume);
        PlayerPrefs.SetFloat("effectVolume", effectVolume);
        PlayerPrefs.SetInt("qualityLevel", qualityLevel);
        PlayerPrefs.SetInt("cameraView", cameraView);
        if(isGetPush)
            PlayerPrefs.SetInt("isGetPush", 1);
        else
            PlayerPrefs.SetInt("isGetPush", 0);
        PlayerPrefs.Save();
    }

    public void ApplySetting()
    {
        Singleton<EtSoundMng>.Instance.bgmVolume = bgmVolume;
        Singleton<EtSoundMng>.Instance.effectVolume = effectVolume;

        Singleton<NotificationMng>.Instance.SetPush(isGetPush);

        // Passing true also applies quality changes that Unity treats as expensive, such as
        // anti-aliasing.
        QualitySettings.SetQualityLevel(qualityLevel, true);
    }
}
