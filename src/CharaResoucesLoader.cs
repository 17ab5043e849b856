/*
 * Loads character assets from Resources. For example, ID 3 reads "Chara/CharaID3", and the sprite
 * and play-animation assets come from paths stored in that data. Resources.Load returns null when
 * no asset exists at a path.
 */
using UnityEngine;

public class CharaResoucesLoader
{
	static readonly string RESOUCES_ROOT = "Chara";

	public static CharaAnimeData GetData (int CharaID) {

		return Resources.Load<CharaAnimeData>(string.Format("{0}/CharaID{1}" , RESOUCES_ROOT , CharaID));
	}

	public static CharaSpriteData GetSpriteData (CharaAnimeData data) {
		return Resources.Load<CharaSpriteData>(data.SpriteResourcesPath);
	}

	public static CharaPlayAnimeData GetPlayAnimeData (CharaAnimeDataPlayInfo info) {
		return Resources.Load<CharaPlayAnimeData>(info.ResourcesPath);
	}
}
