using UnityEngine;

/// <summary>
/// List of the studio's other apps. GarriRixppsManager loads it through Addressables.
/// </summary>
[CreateAssetMenu(menuName = "Valsara/" + nameof(GarriRixppsData))]
public sealed class GarriRixppsData :ScriptableObject
{
    public GarriRixppsDataContent[] Contents;
}
