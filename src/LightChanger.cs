/*
 * Drives the colours of a set of lights from one hue value and eases a parent transform toward a
 * chosen stored rotation. Callers move the target hue with AddHue or ResetHue. Each Update eases
 * an internal hue toward that target and spreads the lights around a three-segment red-green-blue
 * wheel. It also slerps lightParent toward the rotation picked by ResetRotation, NextRotation or
 * SetRotation.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

public class LightChanger : MonoBehaviour
{
    [SerializeField]
    Light[] lights;
    /// <summary>
    /// Displayed hue, eased each frame toward the public target hue; both run over a 0 to 3 range.
    /// </summary>
    float _hue; // internal hue value
    public float hue;
    [HideInInspector]
    public List<Quaternion> lightRotations;
    public Transform lightParent;

    [SerializeField]
    private float smoothRate = 0.05f;

    [SerializeField]
    private float initialHue = 0.5f;

    Quaternion currentLightRotation;
    
    [SerializeField]
    float shift = 1f;

    public float lighten = 0.2f;
    public float cap = 0.8f;

    int rotationIndex = 0;
    public void ResetHue()
    {
        _hue = initialHue;
        hue = initialHue;
    }
    public void AddHue(float amount)
    {
        hue += amount;
    }
    public void Update()
    {
        // Frame-rate independent smoothing: at 60 fps the factor equals smoothRate, and at 30 fps
        // it is 1 - (1 - 0.05)^2 = 0.0975 with the default.
        float dampFactor = 1 - Mathf.Pow(1 - smoothRate, Time.deltaTime * 60);
        _hue = LerpHue(_hue, hue, dampFactor);
        ChangeHue(_hue);
        hue %= 3;

        // change light rotation
        float rotationDampFactor = 1 - Mathf.Pow(0.9f, Time.deltaTime * 60);
        lightParent.rotation = Quaternion.Slerp(lightParent.rotation, currentLightRotation, rotationDampFactor);
    }

    float LerpHue(float from, float to, float n)
    {
        // Maps the 0-3 hue range onto 360 degrees (120 per unit) so LerpAngle takes the short way
        // round; easing from 2.9 to 0.1 moves up through 3 rather than down.
        float k = 360f / 3f;
        float hue = Mathf.LerpAngle(from * k, to * k, n);
        hue /= k;
        return hue;
    }

    void ChangeHue(float hue)
    {
        int lightCount = lights.Length;
        
        for (int i = 0; i < lights.Length; i++)
        {
            float h = (shift * i) / lightCount;
            float f = hue / lightCount;
            lights[i].color = GetColorByHue(h + f);
        }
    }

public Color GetLightColor(int index)
{
    int lightCount = lights.Length;
    float h = (shift * index) / lightCount;
    float f = hue / lightCount;

    return GetColorByHue(h + f);
}

    Color GetColorByHue(float hue)
    {
        // Three eased segments run red to green, green to blue and blue to red; adding lighten and
        // then multiplying by cap gives channels from 0.16 to 0.96 with the defaults.
        hue %= 1;
        float v = Mathf.Floor(hue * 3);
        float f = ((hue * 3) % 1);

        f = DG.Tweening.DOVirtual.EasedValue(0, 1, f, Ease.InOutSine);

        float r, g, b;
        r = 0; g = 0; b = 0;
        if (v == 0)
        {
            r = 1 - f;
            g = f;
        }
        if (v == 1)
        {
            g = 1 - f;
            b = f;
        }
        if (v == 2)
        {
            b = 1 - f;
            r = f;
        }
        
        r += lighten;
        g += lighten;
        b += lighten;

        r *= cap;
        g *= cap;
        b *= cap;
        
        return new Color(r, g, b);
    }

    public void ResetRotation()
    {
         rotationIndex = 0;
        SetRotation(rotationIndex);
    }
    public void NextRotation()
    {
        rotationIndex++;
        rotationIndex %= lightRotations.Count;
        SetRotation(rotationIndex);
    }
    public void SetRotation(int index)
    {
        currentLightRotation = lightRotations[index];
    }
    public void SaveRotation(Quaternion rotation, int index)
    {
        lightRotations[index] = rotation;
    }
}
