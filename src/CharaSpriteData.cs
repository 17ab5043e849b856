using UnityEngine;

/// <summary>
/// キャラのスプライトを保持するScriptableObject
/// </summary>
[CreateAssetMenu(fileName = "Sprite_CharaID1", menuName = "ScriptableObject/CharaSpriteData")]
public class CharaSpriteData : ScriptableObject
{
    /// <summary>
    /// アイドル時のスプライト一覧
    /// </summary>
    public Sprite[] IdleSprites;

    /// <summary>
    /// 歩く時のスプライト一覧の下方向
    /// </summary>
    public Sprite[] WalkGoDownSprites;

    /// <summary>
    /// 歩く時のスプライト一覧の上方向
    /// </summary>
    public Sprite[] WalkGoUpSprites;
}
