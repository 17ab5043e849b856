/*
 * Serializable entry for one app: its button sprite and store URLs.
 */
using UnityEngine;

[System.Serializable]
public sealed class GarriRixppsDataContent
{
    public Sprite Sprite;
    public string IOSAppUrl;
    public string AndroidAppUrl;

    public string GetUrl()
    {
        return AndroidAppUrl;
    }
}
