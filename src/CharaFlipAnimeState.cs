/// <summary>
/// State of an ICharaFlipAnime. The default, None, is a new animation that has not played yet;
/// the executer drops animations that are Compelted or ObjectIsDestroyed.
/// </summary>
public enum CharaFlipAnimeState
{
	None,
	Play,
	Pause,
	Compelted,
	ObjectIsDestroyed,
}
