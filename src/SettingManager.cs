/*
 * Keeps the player's graphics quality and audio choice in GameDataBridge and applies them to
 * FxPro, the lights, the frame rate, the audio listener and a music mixer. Awake publishes the
 * instance, and Init reapplies both stored settings. The UI switch methods step a setting, store
 * it, apply it and refresh the button icons. In AUTO mode the last detected level is applied, and
 * Update samples the frame rate in two-second windows, stepping the detected level up or down
 * against two thresholds.
 */
using System.Collections.Generic;
using UnityEngine;

public class SettingManager : MonoBehaviour
{
    public enum AudioSetting
    {
        All,
        Sfx,
        Mute,
        Count,
    }

    private enum Quality
    {
        LOW,
        MEDIUM,
        HIGH,
        AUTO,
        COUNT,
    }
        
    public static SettingManager instance;

    [Header("0 - Low, 1 - Medium, 2 - High , 3 - Auto")]
    [SerializeField] private Sprite[] qualitySprite;
    [SerializeField] private UnityEngine.UI.Image[] qualityButtonIcons;

    const string PP_QUALITY = "quality_setting";


    [SerializeField] FxPro fxpro;
    [SerializeField] Light shadowLight;
    [SerializeField] Light supportLight;
    //-------------------------------
    //  AUTO
    //-------------------------------
    const string _auto_detectQuality = "auto_quality";
    bool isAutoDetected = false;

    /// <summary>
    /// x is the average fps below which auto mode drops a level, and y is the average above which
    /// it raises one.
    /// </summary>
    [SerializeField] Vector2 autoDetectThrehold = new Vector2(29, 35);
    float detectDuration = 2.0f;

    /// <summary>
    /// Counts finished sampling windows; detection stops after autoChangeCountMax of them or after
    /// detectDuration * autoChangeCountMax seconds (8 with defaults).
    /// </summary>
    int autoChangeCount = 0;
    const int autoChangeCountMax = 4;
    float startTime;
    /// <summary>
    /// Samples of (Time.time, unscaled fps) for the current window.
    /// </summary>
    List<Vector2> detectData = new List<Vector2>();

    const string PP_MUTE = "audio_mute";
    [Header("0 - Audio on, 1 - Sfx Only, 2-  Audio off")]
    [SerializeField] private Sprite[] muteSprite;
    [SerializeField] private UnityEngine.UI.Image[] muteButtonsIcons;

    [SerializeField] UnityEngine.Audio.AudioMixerGroup musicMixerGroup;
    

    void Awake()
    {
        // Baseline frame rate; Init may raise it to 60 when the stored quality is AUTO.
        Application.targetFrameRate = 30;
        instance = this;
        Init();
    }

    public void Init()
    {
        OnChangeQuality(quality);
        OnChangeMute(audioSetting);
    }
    
    Quality quality
    {
        get
        {
            // A missing key yields AUTO, so a fresh install starts in auto-detect.
            return (Quality)GameDataBridge.GetInt(PP_QUALITY, (int)Quality.AUTO);
        }
        set
        {
            GameDataBridge.SetInt(PP_QUALITY, (int)value);
        }
    }

    public void OnSwitchQuality()
    {
        isAutoDetected = false;
        Quality q = quality;
        // Steps downward and wraps, AUTO -> HIGH -> MEDIUM -> LOW -> AUTO, since LOW - 1 = -1
        // becomes -1 + 4 = 3.
        q--;
       while (q < 0)
            q += (int)Quality.COUNT;
        
        quality = q;

        OnChangeQuality(quality);
    }

    void OnChangeQuality(Quality quality)
    {
        OnApplyQuality(quality);
        RefreshQualityButtonView();
    }

    void OnApplyQuality(Quality quality)
    {
        switch (quality)
        {
            case Quality.LOW:
                OnLowQuality();
                break;
            case Quality.MEDIUM:
                OnMediumQuality();
                break;
            case Quality.HIGH:
                OnHighQuality();
                break;
            case Quality.AUTO:
                OnAutoQuality();
                break;
        }
    }

    /// <summary>
    /// Each fixed level clears isAutoDetected and sets 30 fps. High differs from Medium only in its
    /// full resolution scale and hard shadows, and Low also turns bloom off and uses a 0.5 scale.
    /// </summary>
    void OnHighQuality()
    {
        fxpro.enabled = true;
        fxpro.ChromaticAberration = false;
        fxpro.BloomEnabled = true;
        fxpro.HalfResolution = false;
        fxpro.ResolutionScale = 1.0f;

        fxpro.Init(false);
        RenderSettings.ambientLight = Color.black;
        shadowLight.shadows = LightShadows.Hard;
        supportLight.enabled = true;

        isAutoDetected = false;

        Application.targetFrameRate = 30;
    }

    void OnMediumQuality()
    {
        fxpro.enabled = true;
        fxpro.ChromaticAberration = false;
        fxpro.BloomEnabled = true;
        fxpro.HalfResolution = false;
        fxpro.ResolutionScale = 0.75f;
        fxpro.Init(false);
        RenderSettings.ambientLight = Color.black;
        shadowLight.shadows = LightShadows.None;
        supportLight.enabled = true;

        isAutoDetected = false;

        Application.targetFrameRate = 30;
    }

    void OnLowQuality()
    {
        fxpro.enabled = true;
        fxpro.ChromaticAberration = false;
        fxpro.BloomEnabled = false;
        fxpro.HalfResolution = false;
        fxpro.ResolutionScale = 0.5f;
        fxpro.Init(false);
        RenderSettings.ambientLight = Color.black;
        shadowLight.shadows = LightShadows.None;
        supportLight.enabled = true;

        isAutoDetected = false;
        
        Application.targetFrameRate = 30;
    }

    Quality _detectedQuality
    {
        get
        {
            // Defaults to HIGH, so the first auto run starts from the top level.
            return (Quality)GameDataBridge.GetInt(_auto_detectQuality, (int)Quality.HIGH);
        }
        set
        {
            GameDataBridge.SetInt(_auto_detectQuality, (int)value);
        }
    } 

    void OnAutoQuality()
    {
       // Order matters: the fixed-level method called here clears isAutoDetected and sets 30 fps,
       // so both are set again afterwards.
       OnApplyQuality(_detectedQuality);

       isAutoDetected = true;
       autoChangeCount = 0;
       startTime = Time.time; 
       Application.targetFrameRate = 60;
    }

    void Update()
    {
        if(isAutoDetected && autoChangeCount < autoChangeCountMax && (Time.time - startTime) <= detectDuration * autoChangeCountMax)
        {
            float time = Time.time;
            // Dividing by timeScale undoes time scaling, so slow motion does not read as a low
            // frame rate.
            float fps = 1.0f / (Time.deltaTime / Time.timeScale);
            detectData.Add(new Vector2(time, fps));
            
            if(detectData.Count > 0)
            {
                // A window closes once the newest sample is more than detectDuration after the
                // oldest stored one.
                if(time - detectData[0].x > detectDuration)
                {
                    //detect
                    float avg_fps = GetAverageFPS();
                    
                    // Neighbouring levels are clamped to LOW..HIGH, so from HIGH a raise stays
                    // HIGH and from LOW a drop stays LOW. With defaults, a 40 fps average at
                    // MEDIUM moves to HIGH, 25 fps moves to LOW and 32 fps keeps MEDIUM.
                    int strong_quality = Mathf.Clamp((int)_detectedQuality + 1, (int)Quality.LOW, (int)Quality.HIGH);
                    int poor_quality = Mathf.Clamp((int)_detectedQuality - 1, (int)Quality.LOW, (int)Quality.HIGH);

                    if(avg_fps > autoDetectThrehold.y)
                    {
                        detectData.Clear();
                        autoChangeCount++;
                        _detectedQuality = (Quality)strong_quality;
                        // OnApplyQuality goes through a fixed-level method, which clears
                        // isAutoDetected and returns the frame rate to 30, so sampling ends after
                        // this change.
                        OnApplyQuality(_detectedQuality);
                    }
                    else if(avg_fps < autoDetectThrehold.x)
                    {
                        detectData.Clear();
                        autoChangeCount++;
                        _detectedQuality = (Quality)poor_quality;
                        OnApplyQuality(_detectedQuality);
                    }
                    else
                    {
                        detectData.Clear();
                        autoChangeCount++;
                    }

                    if(autoChangeCount > autoChangeCountMax)
                    {
                        if(avg_fps > autoDetectThrehold.x)
                        {
                            OnApplyQuality(_detectedQuality);
                        }
                        else
                        {
                            OnApplyQuality((Quality)poor_quality);
                        }
                    }
                }
            }

        }
        else if(detectData.Count > 0)
        {
            // Drops samples left over when detection ends so a later auto run starts with an empty
            // window.
            detectData.Clear();
        }
    }

    float GetAverageFPS()
    {
        float avg_fps = 0.0f;

        for(int i = 0; i < detectData.Count; i++)
        {
            avg_fps += detectData[i].y;
        }
        
        // Only called right after a sample is added, so the count is at least one.
        avg_fps /= detectData.Count;
        
        return avg_fps;
    }

    public void RefreshQualityButtonView()
    {
        for(int i = 0; i < qualityButtonIcons.Length; i++)
        {
            // Indexed by the stored quality, so qualitySprite needs an entry for each of LOW,
            // MEDIUM, HIGH and AUTO.
            qualityButtonIcons[i].sprite = qualitySprite[(int)quality];
        }
    }

    public static AudioSetting audioSetting 
    { 
        get 
        {   
            return (AudioSetting)GameDataBridge.GetInt(PP_MUTE, (int)AudioSetting.All);
        } 
        private set 
        {
            GameDataBridge.SetInt(PP_MUTE, (int)value);
        }
    }

    public void OnSwitchMute()
    {
        int m = (int)audioSetting;
        m++;
        // Cycles All -> Sfx -> Mute -> All.
        m %= (int)AudioSetting.Count;
        audioSetting = (AudioSetting)m;

        OnChangeMute(audioSetting);
    }

    public void OnChangeMute(AudioSetting setting)
    {
        switch (setting)
        {
            case AudioSetting.All:
                {
                    AudioListener.volume = 1.0f;
                    // Music plays at -5 on the mixer's 'Volume' parameter, and Sfx and Mute set
                    // -80. Only Mute also zeroes AudioListener.volume, which silences all audio.
                    musicMixerGroup.audioMixer.SetFloat("Volume", -5);
                    break;
                }
            case AudioSetting.Sfx:
                {
                    AudioListener.volume = 1.0f;
                    musicMixerGroup.audioMixer.SetFloat("Volume", -80);
                    break;
                }
            case AudioSetting.Mute:
                {
                    AudioListener.volume = 0.0f;
                    musicMixerGroup.audioMixer.SetFloat("Volume", -80);
                    break;
                }
        }

        RefreshMuteButtonsView();
    }

    public void RefreshMuteButtonsView()
    {
        int i = (int)audioSetting;

        for(int it = 0; it < muteButtonsIcons.Length; it++)
        {
            // muteSprite is indexed by the AudioSetting value, so it needs three entries.
            muteButtonsIcons[it].sprite = muteSprite[i];
        }
    }
}
