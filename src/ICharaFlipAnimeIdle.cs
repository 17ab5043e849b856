/// <summary>
/// The still pose of a character: it only sets a sprite.
/// </summary>
public interface ICharaFlipAnimeIdle
{
	void SetSprite();
}
