using UnityEngine;

/// <summary>
/// The start of the game scene. It creates nothing; it only joins the scene's parts. The scene
/// wakes it after AppManager and GameMasterData and before everything else, so the progress data
/// exists when the slot controllers wake.
/// </summary>
public class GameSceneController : MonoBehaviour
{
    #region UnityInspecter Fields

    [SerializeField]
    private ItemsProvider ItemsProvider;
    [SerializeField]
    private MergeSlotsController MergeSlotsController;
    [SerializeField]
    private PlaySlotsController PlaySlotsController;
    [SerializeField]
    private CoinSpawner CoinSpawner;

    #endregion

    /// <summary>
    /// The item being dragged, known from the drag start.
    /// </summary>
    private Item DragItem;

    private void Awake()
    {
        SaveManager.GameData.InitializeProgressData();
        CharaFlipAnime.WalkSpeed = GameMasterData.GameSetting.CharaWalkSpeed;
        CharaFlipAnime.PlayDuration = GameMasterData.GameSetting.CharaPlayDuration;
    }

    private void Start()
    {
        ItemsProvider.ActiveItems();
        MergeSlotsController.ActiveSlots();
        ItemsProvider.OnStartMove += item => DragItem = item;
        MergeSlotsController.OnSlotTouchEnd += OnSlotTouchEnd;
        PlaySlotsController.OnAddCoin += CoinSpawner.Spawn;

        ProgressDataManager progress = SaveManager.GameData.ProgressData;
        progress.OnUpdateLevel += OnUpdateLevel;

        long welcomeCoin = progress.WelcomeGetCoin(SaveManager.AppData.ReOpenAppTimeElapsed);
        if (welcomeCoin > 0)
        {
            WelcomeGameDialog.CreateAndShow(welcomeCoin, CoinSpawner.Spawn);
        }

        if (SoundManager.IsEnableBGM)
        {
            BGMPlayer.Play();
        }
    }

    private void OnDestroy()
    {
        // The save data outlives the scene, so it must not keep a handler of this one.
        SaveManager.GameData.ProgressData.OnUpdateLevel -= OnUpdateLevel;
    }

    private void OnUpdateLevel(bool isReleased)
    {
        LevelUpDialog.CreateAndShow(isReleased, null);
    }

    /// <summary>
    /// A drag released over a board slot moves, swaps or merges. Equal items merge into the target,
    /// and the dragged item leaves its slot and is destroyed. An item that cannot level up, or a
    /// target that is not Free (boxed or rented), leaves the dragged item to go back.
    /// </summary>
    private void OnSlotTouchEnd(ItemSlot slot)
    {
        Item item = DragItem;
        DragItem = null;
        Item target = slot.GetData().Item;
        if (item == null || target == item || MergeSlotsController.GetSlotFromItem(item) == null
            || (target != null && target.CurrentState != Item.ItemState.Free))
        {
            return;
        }

        if (MergeSlotsController.TradeOrMove(slot, item) == MergeSlotsController.TradeItemResult.Merge
            && ItemsProvider.LevelUpItem(target))
        {
            MergeSlotsController.GetSlotFromItem(item).RemoveItem();
            Destroy(item.gameObject);
        }
    }
}
