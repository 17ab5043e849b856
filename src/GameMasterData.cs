/*
 * Scene singleton that exposes the ItemDetails and LevelRewards assets assigned in the Inspector
 * through static properties, plus the Game section of AppManager.Settings. Instance falls back to
 * FindObjectOfType when Awake has not registered an object yet. OnDestroy clears the static field,
 * so a later lookup finds the next scene's object.
 */
using UnityEngine;

public sealed class GameMasterData : MonoBehaviour
{
    // ---------------------------- データ格納変数宣言 ---------------------------- //

    [SerializeField]
    private ItemDetails TargetItemDetails;
    [SerializeField]
    private LevelRewards TargetLevelRewards;

    // ---------------------------- データ格納変数宣言 ---------------------------- //

    private static GameMasterData instance;

    public static ItemDetails ItemDetails { get => Instance.TargetItemDetails; }
    public static LevelRewards LevelRewards { get => Instance.TargetLevelRewards; }
    public static GameSceneSettings GameSetting { get => AppManager.Settings.Game; }
    public static GameMasterData Instance
    {
        get
        {
            if (instance == null)
            {
                // Gives null when no GameMasterData exists in the scene, so ItemDetails and
                // LevelRewards then throw on access.
                instance = (GameMasterData)FindObjectOfType(typeof(GameMasterData));
            }

            return instance;
        }
    }

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            if (instance != this)
            {
                // A second copy removes itself; unlike AppManager, this object is not kept across
                // scenes.
                Destroy(gameObject);
                return;
            }
        }
    }

    void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }
}
