/*
 * Static registry that creates and owns each character's animation pieces. On first use
 * GetController creates one GameObject carrying CharaFlipAnime and CharaFlipAnimeExecuter. It then
 * builds idle and walk animations from a character ID's resources and records the item IDs that
 * character has play data for. Walk and play animations are added to the executer. Controllers are
 * looked up by reference in a shared list; removed entries become null and AddController reuses
 * those slots. Destroying the host GameObject clears all static state, so the next GetController
 * starts again.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CharaFlipAnime : MonoBehaviour
{

	private static CharaFlipAnime Instance;
	private static CharaFlipAnimeExecuter Executer;

	private static List<ControllerContents> Controllers = new List<ControllerContents>();
	/// <summary>
	/// Both values are read when an animation is built; WalkSpeed is copied into the walk data at
	/// creation.
	/// </summary>
	public static float PlayDuration;
	public static float WalkSpeed;

	void OnDestroy()
	{
		Instance = null;
		Executer = null;
		Controllers.Clear();
	}

	public static CharaFlipAnimeController GetController(int charaID, SpriteRenderer renderer)
	{

		if (Instance == null)
		{
			Instance = new GameObject("CharaFlipAnime", typeof(CharaFlipAnime), typeof(CharaFlipAnimeExecuter)).GetComponent<CharaFlipAnime>();

			Executer = Instance.GetComponent<CharaFlipAnimeExecuter>();
		}


		var c = new ControllerContents();


		c.CharaID = charaID;
		c.Controller = new CharaFlipAnimeController();


		var CharaData = CharaResoucesLoader.GetData(charaID);
		var spriteData = CharaResoucesLoader.GetSpriteData(CharaData);

		c.IdleAnime = new CharaFlipAnimeIdle(renderer, spriteData.IdleSprites);

		var walkAnimedata = new CharaFlipWalkAnimeData
		{
			Renderer = renderer,
			GoDownSprites = spriteData.WalkGoDownSprites,
			GoUpSprites = spriteData.WalkGoUpSprites,
			Speed = WalkSpeed
		};

		c.WalkAnime = new CharaFlipWalkAnime(walkAnimedata);

		// Only walk and play animations are added to the executer; the idle animation is not.
		Executer.Add(c.WalkAnime);

		c.Controller.Initarize(c.IdleAnime, c.WalkAnime);

		AddController(c);


		c.CanISetItems = new List<int>();

		// An item counts as playable by this character when its ID appears in any PlayInfos entry.
		for (int i = 0; i < CharaData.PlayInfos.Length; i++)
		{
			c.CanISetItems.Add(CharaData.PlayInfos[i].ItemID);
		}

		return c.Controller;
	}

	/// <summary>
	/// The controller must already be registered, since the entry found for it is dereferenced. The
	/// first PlayInfos entry matching the item's ID is used; if none matches, the freshly
	/// constructed PlayInfo is passed on. Each call replaces the entry's PlayAnime.
	/// </summary>
	public static CharaFlipPlayAnime GetCharaFlipPlayAnime(CharaFlipAnimeController controller, Item item, Action endAnimeAction)
	{
		var c = GetController(controller);


		var CharaData = CharaResoucesLoader.GetData(c.CharaID);

		CharaAnimeDataPlayInfo PlayInfo = new CharaAnimeDataPlayInfo();

		for (int i = 0; i < CharaData.PlayInfos.Length; i++)
		{
			if (CharaData.PlayInfos[i].ItemID == item.GetData().Id)
			{
				PlayInfo = CharaData.PlayInfos[i];
				break;
			}
		}

		var PlayAnimeData = CharaResoucesLoader.GetPlayAnimeData(PlayInfo);

		var data = new CharaFlipPlayAnimeData
		{
			Renderer = item.Renderer,
			Sprites = PlayAnimeData.Sprites,
			Speed = PlayAnimeData.Speed,
			StartIntervalLoopCount = PlayAnimeData.StartIntervalLoopCount,
			Interval = PlayAnimeData.IntervalTime,
			AnimeTime = PlayDuration,
			EndAnimeAction = endAnimeAction
		};
		


		c.PlayAnime = new CharaFlipPlayAnime(data);
		Executer.Add(c.PlayAnime);

		return c.PlayAnime;
	}


	public static bool HasPlayAnime(Item item, CharaFlipAnimeController controller)
	{
		var c = GetController(controller);

		for(int i = 0;i < c.CanISetItems.Count; i++)
		{
			if(c.CanISetItems[i] == item.GetData().Id)
			{
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Reuses the existing idle and walk animations, swapping their sprites, so their executer
	/// registration stays. The playable item list is rebuilt for the new ID.
	/// </summary>
	public static void ChangeChara(int charaID,CharaFlipAnimeController controller)
	{
		var c = GetController(controller);
		c.CharaID = charaID;

		var CharaData = CharaResoucesLoader.GetData(charaID);
		var spriteData = CharaResoucesLoader.GetSpriteData(CharaData);
		c.IdleAnime.UpdateSprite(spriteData.IdleSprites);
		c.WalkAnime.UpdateSprites(spriteData.WalkGoDownSprites , spriteData.WalkGoUpSprites);

		c.CanISetItems.Clear();

		for (int i = 0; i < CharaData.PlayInfos.Length; i++)
		{
			c.CanISetItems.Add(CharaData.PlayInfos[i].ItemID);
		}
	}


	public static void DestroyFlipAnime(ICharaFlipAnime anime)
	{
		// Executer is null once the host GameObject has been destroyed, so removal is skipped
		// then.
		if (Executer != null)
		{
			Executer.Remove(anime);
		}
	}

	/// <summary>
	/// A controller that is not registered is ignored.
	/// </summary>
	public static void DestroyController(CharaFlipAnimeController controller)
	{
		var c = GetController(controller);
		if (c != null)
		{
			if (c.PlayAnime != null)
			{
				DestroyFlipAnime(c.PlayAnime);
			}

			if (c.WalkAnime != null)
			{
				DestroyFlipAnime(c.WalkAnime);
			}

			RemoveController(c);
		}
	}

	static ControllerContents GetController(CharaFlipAnimeController controller)
	{

		// Matches by reference and skips null slots left by RemoveController.
		for (int i = 0; i < Controllers.Count; i++)
		{
			if (Controllers[i] != null && Controllers[i].Controller != null && Controllers[i].Controller == controller)
			{
				return Controllers[i];
			}
		}


		return null;
	}

	static void AddController(ControllerContents controller)
	{

		// A duplicate entry is ignored. Otherwise the first slot IsNullOrDestroyed reports is
		// reused before the list grows.
		var find = Controllers.Find(_obj => _obj == controller);
		if (find != null) return;

        for (int i = 0; i < Controllers.Count; i++) {
            if (Controllers[i].IsNullOrDestroyed()) {
                Controllers[i] = controller;
                return;
            } 
        }

        Controllers.Add(controller);
	}

	static void RemoveController(ControllerContents controller)
	{
		int index = Controllers.FindIndex(_obj => _obj == controller);
		if (index > -1)
		{
			// Leaves a null slot instead of shrinking the list; AddController fills it later.
			Controllers[index] = null;
		}
	}

	/// <summary>
	/// Bundles a controller with its character ID, playable item IDs and the animations built for
	/// it.
	/// </summary>
	class ControllerContents
	{
		public int CharaID;
		public List<int> CanISetItems;

		public CharaFlipAnimeController Controller;

		public CharaFlipAnimeIdle IdleAnime;
		public CharaFlipWalkAnime WalkAnime;
		public CharaFlipPlayAnime PlayAnime;
	}
}
