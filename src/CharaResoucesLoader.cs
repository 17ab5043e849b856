using UnityEngine;

/// <summary>
/// Loads character assets from Resources, e.g. "Chara/CharaID3". Resources.Load returns null when
/// an asset is missing.
/// </summary>
public class CharaResoucesLoader
{
	static readonly string RESOUCES_ROOT = "Chara";

	public static CharaAnimeData GetData (int CharaID) {

		var data = Resources.Load<CharaAnimeData>(string.Format("{0}/CharaID{1}" , RESOUCES_ROOT , CharaID));

		return data;
	}

	public static CharaSpriteData GetSpriteData (CharaAnimeData data) {
		var spriteData = Resources.Load<CharaSpriteData>(data.SpriteResourcesPath);
		return spriteData;
	}

	public static CharaPlayAnimeData GetPlayAnimeData (CharaAnimeDataPlayInfo info) {
		var AnimeData = Resources.Load<CharaPlayAnimeData>(info.ResourcesPath);
		return AnimeData;
	}
}
