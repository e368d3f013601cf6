/*
 * Lets a UI control turn soft shadows on or off for one light.
 */
using UnityEngine;

public class ShadowsCostyl : MonoBehaviour
{
    public Light dirLight;

    /// <summary>
    /// Вызывается с Юишного баттона
    /// </summary>
    public void SwitchShadows(bool enabled)
    {
        if (enabled)
            dirLight.shadows = LightShadows.Soft;
        else
            dirLight.shadows = LightShadows.None;
    }
}
