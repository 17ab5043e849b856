/*
 * Creates and maintains the character population. Start spawns 5–8 characters on the field and
 * arms the spawn timer. Update then adds one every SPAWN_INTERVAL seconds while below the cap, and
 * each item drop adds one regardless of the cap. Each character's ID comes from a random placed
 * item. New characters enter from a side edge, join the speed-up manager, start wandering, and
 * leave Charas through OnDestroyChara. GetCloseDistanceChara chooses which idle character goes to
 * an item.
 */
using System.Collections.Generic;
using Valsara;
using UnityEngine;

public class CharaSpawner : MonoBehaviour {
 	[SerializeField]
	private Transform CharasRoot;

	[SerializeField]
	private Chara CharaPrefab;
	[SerializeField]
	private Chara ReaCharaPrefab;

	[SerializeField]
	private PlaySlotsController SlotsController;

	[SerializeField]
	private SpeedUpManager SpeedUpManager;

	//初期生成の数
	static readonly int MIN_START_CHARA = 5;
	static readonly int MAX_START_CHARA = 8;
	//生成する最大数
	static readonly int MAX_CHARA = 12;

	static readonly float SPAWN_INTERVAL = 2;

	public List<Chara> Charas {get; private set;}
	public bool HasChara {get { return Charas.Count > 0; }}

	[SerializeField]
	private CharaMoveArea charaMoveArea;

	private float currentInterval;

	private void Awake ()
	{
		Charas = new List<Chara>();
	}

	private void Start ()
	{
		SlotsController.OnDrop += OnDrop;
		// Random.Range with ints excludes its maximum, hence the +1 to get 5..8.
		CreateCharaOnField(UnityEngine.Random.Range(MIN_START_CHARA , MAX_START_CHARA + 1));
		StartAutoSpawn();
	}

	private void Update ()
	{
		if(IsMaxChara() == false)
		{
			currentInterval -= Time.deltaTime;
			if(currentInterval <= 0)
			{
				LandCreateChara();
				currentInterval = SPAWN_INTERVAL;
			}
		}
	}

	bool IsMaxChara () {
		// The cap grows with placed items: for example, 3 items allow 15 characters.
		return MAX_CHARA + SlotsController.ItemCount <= Charas.Count;
	}

	void CreateCharaOnField (int charaCount) {
		for (int i = 0; i < charaCount; i++) {
			// Create already started a walk from the edge; SetOnFieldPos moves the character into
			// the field and restarts wandering with a random delay.
			LandCreateChara().SetOnFieldPos();
		}
	}


	/// <summary>
	/// Considers only Ready characters with a play animation for the item, ranked by squared
	/// distance. The nearest character with an ID above 1 wins over the nearest overall. A stored
	/// minimum of 0 marks "none yet".
	/// </summary>
	public Chara GetCloseDistanceChara (Item item) {
		float minDist = 0;
		float minRareDist = 0;
		Chara charaTarget = null;
		Chara rareCharaTarget = null;

		for(int i = 0;i < Charas.Count;i++)
		{
			if((Charas[i].CurrentState == Chara.State.Ready) && (Charas[i].HasPlayAnime(item)) )
			{
				Vector3 dist = (Charas[i].transform.position - item.GetPos());
				var sqr = dist.sqrMagnitude;
				if(minDist <= 0 || minDist > sqr)
				{
					minDist = sqr;
					charaTarget = Charas[i];

				}

				if(Charas[i].CharaID > 1)
				{
					if(minRareDist <= 0 || minRareDist > sqr)
					{
						minRareDist = sqr;
						rareCharaTarget = Charas[i];

					}
				}
			}
		}

		return rareCharaTarget != null ? rareCharaTarget : charaTarget;
	}


	void StartAutoSpawn ()
	{
		currentInterval = SPAWN_INTERVAL;
	}

	private Chara LandCreateChara () {
		
		// ID 1 is used unless a positive item ID is picked.
		int charaID = 1;


		int itemId = SlotsController.GetPlacedItemIds().RandomAt();

		if(itemId > 0)
		{
			 var itemData = SaveManager.GameData.ProgressData.GetShopItemDataModelById(itemId);
			var model = GameCalc.GetCharaDataModelAtRandom(itemData.Id);
			charaID = model.Id;
		}

		return Create(charaID);
	}

	private Chara Create (int charaID) {
		// Returns whether this ID is newly unlocked; the sound and balloon appear only for new IDs
		// above 1.
		bool isNew = SaveManager.GameData.ProgressData.ReleaseCharaByIdIfNeeded(charaID);

		if(isNew && charaID > 1)
		{
			SoundManager.PlaySE("new_chara");
		}
		Chara createdChara = Instantiate(charaID > 1? ReaCharaPrefab : CharaPrefab , CharasRoot , false);
		createdChara.transform.position = GetStartPos(createdChara.CharaRender);
		createdChara.SetChara(charaID , charaID > 1 && isNew , charaMoveArea);
		createdChara.OnDestroyChara += CharaDestroyed;
		SpeedUpManager.AddSpeedUpContent(createdChara);
		// A zero delay makes the character walk from its entry point toward a goal at once.
		createdChara.StartAutoMove(0);

		

		Charas.Add(createdChara);
		return createdChara;
	}

	private void OnDrop (ItemDropOnSprite.ItemStateResult result)
	{
		LandCreateChara();
	}

	private Vector3 GetStartPos (SpriteRenderer targetRenderer) {
		Vector3 pos = Vector3.zero;
		Vector2 offset = targetRenderer.sprite.GetOffset();
		// Ints exclude the maximum, so side is 0..2: 0 enters at the left edge, 1 and 2 at the
		// right, so the right is chosen two times in three. The y is random across the area's
		// height.
		int side = UnityEngine.Random.Range(0 , 3);
		


		if(side == 0)
		{
			pos = new Vector3(charaMoveArea.LeftTop.x - offset.x , UnityEngine.Random.Range(charaMoveArea.LeftTop.y , charaMoveArea.RightBottom.y) , 0);
		}
		else
		{
			pos = new Vector3(charaMoveArea.RightBottom.x + offset.x , UnityEngine.Random.Range(charaMoveArea.LeftTop.y , charaMoveArea.RightBottom.y) , 0);
		}

		return pos;
	}


	void CharaDestroyed (Chara chara) {
		Charas.Remove(chara);
	}
}
