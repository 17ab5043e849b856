using System;
using UnityEngine;

/// <summary>
/// Tuning values of the whole app, loaded by AppManager from Resources "Common/GameSettings".
/// </summary>
[CreateAssetMenu(fileName = "GameSettings", menuName = "ScriptableObject/GameSettings")]
public class GameSettings : ScriptableObject
{
    public GameSceneSettings Game;
    public AppSettings App;

    [Serializable]
    public class AppSettings
    {
        /// <summary>
        /// The store page that a review request opens.
        /// </summary>
        public string StoreURL;
    }
}
