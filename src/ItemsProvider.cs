/*
 * Creates Item instances from prefabs, loads each item's sprite from Resources by its numeric ID,
 * and relays item touch events to listeners. Item IDs form a chain in which ID n levels up to n +
 * 1 until the number of item detail entries is reached; LevelUpItem performs that step and records
 * the discovery in the save data. Touch start, move and end are forwarded only between ActiveItems
 * and DisableItems, while a click marks the item as discovered regardless of that flag.
 */
using Valsara.Extensions;
using System;
using UnityEngine;

public class ItemsProvider : MonoBehaviour
{
    [SerializeField]
    private UserTouchController UserTouchController;
    [SerializeField]
    private Item ItemPrefab;
    [SerializeField]
    private Item PresentItemPrefab;
    [SerializeField]
    private Item ItemInRoomPrefab;
    private const string ITEM_RESOURCES_ROOT = "Items/";
    /// <summary>
    /// Each event starts with an empty handler, so it can be invoked without a null check.
    /// </summary>
    public event Action<Item> OnStartMove = (Item a) => { };
    public event Action<Item> OnTouchMove = (Item a) => { };
    public event Action<Item> OnItemTouchEnd = (Item a) => { };
    private int latestItemLevel;

    private bool isActiveItems;

    private void Awake()
    {
        // The highest item ID is the number of item detail entries.
        latestItemLevel = GameMasterData.ItemDetails.Contents.Count;
    }

    public void ActiveItems()
    {
        isActiveItems = true;
    }
    public void DisableItems()
    {
        isActiveItems = false;
    }
    public Item CreateItemInBox()
    {
        // A present box is tried only when GameCalc allows it and the tutorial is complete; when
        // no present item data is available, a normal box item is created instead.
        if (GameCalc.IsPresent() && TutorialManager.IsCompleteTutrial)
        {
            Item presentItem = CreatePresentItemBox();
            if (presentItem != null)
            {
                return presentItem;
            }
        }

        ItemDataModel itemData = GameCalc.GetItemDataForNormalBoxAtRandom();
        return CreateItem(ItemPrefab, itemData.Id, true);
    }

    public Item CreatePresentItemBox()
    {
        ItemDataModel itemData = GameCalc.GetItemDataForPresentBoxAtRandom();
        if(itemData == null)
        {
            return null;
        }

        Item item = CreateItem(PresentItemPrefab, itemData.Id, true);
        // The present item calls back through OnUpGradeItemOnce to get data, with its sprite, for
        // the ID it upgrades to.
        item.GetComponent<PresentMergeItem>().OnUpGradeItemOnce += OnUpGradeItemOnce;
        return item;
    }

    public Item LoadItem(int itemID)
    {
        return CreateItem(ItemPrefab, itemID, false);
    }
    public Item BuyItem(int itemID)
    {
        return CreateItem(ItemPrefab, itemID, true);
    }
    public PlayItem CreateItemInRoom(int itemID)
    {
        return CreateItem(ItemInRoomPrefab, itemID, false).GetComponent<PlayItem>();
    }
    /// <summary>
    /// An ID has a next level while it is below latestItemLevel; with 10 entries, ID 9 can become
    /// 10 but ID 10 cannot.
    /// </summary>
    public bool HasNextLevel(Item item)
    {
        return item.GetData().Id < latestItemLevel;
    }
    public bool HasNextLevel(int itemID)
    {
        return itemID < latestItemLevel;
    }
    /// <summary>
    /// At the highest level this returns false and leaves the item untouched; otherwise it swaps in
    /// data for ID + 1, marks that ID discovered and increments its merge count.
    /// </summary>
    public bool LevelUpItem(Item item)
    {
        if (!HasNextLevel(item))
        {
            return false;
        }
        int nextItemID = item.GetData().Id + 1;
        ItemDataModel data = new ItemDataModel()
        {
            Id = nextItemID,
            CurrentSprite = LoadItemSprite(nextItemID)
        };
        item.SetDataAndLoad(data);
        SaveManager.GameData.ProgressData.AddDiscoveredItemById(nextItemID);
        SaveManager.GameData.ProgressData.IncreaseDiscoveredItemMergeCountById(nextItemID);

        return true;
    }

    private Item CreateItem(Item prefab, int itemID, bool inBox)
    {
        Item item = Instantiate(prefab, Vector3.zero, Quaternion.identity);
        ItemDataModel data = CreateData(itemID);
        // Box items (drawn or bought) receive SetData only, while loaded and room items receive
        // SetDataAndLoad.
        if (inBox)
        {
            item.SetData(data);
        }
        else
        {
            item.SetDataAndLoad(data);
        }
        item.SetTouchController(UserTouchController);

        // Every created item routes its events through this provider, so the isActiveItems gate in
        // the handlers below applies to all of them.
        item.OnClickOnce += OnClickOnce;
        item.OnTouchStart += OnTouchStart;
        item.OnTouchMove += _OnTouchMove;
        item.OnTouchEnd += OnTouchEnd;
        return item;
    }

    private ItemDataModel CreateData(int itemID)
    {
        return new ItemDataModel()
        {
            Id = itemID,
            CurrentSprite = LoadItemSprite(itemID)
        };
    }
    private void OnUpGradeItemOnce(PresentMergeItem item, int nextItemID)
    {
        item.UpGradeItem(CreateData(nextItemID));
    }
    private void OnClickOnce(Item item)
    {
        SaveManager.GameData.ProgressData.AddDiscoveredItemById(item.GetData().Id);
    }

    private void OnTouchStart(Item item)
    {
        if (isActiveItems)
        {
            OnStartMove(item);
        }
    }

    private void _OnTouchMove(Item item)
    {
        if (isActiveItems)
        {
            OnTouchMove(item);
        }
    }
    
    private void OnTouchEnd(Item item)
    {
        if (isActiveItems)
        {
            OnItemTouchEnd(item);
        }
    }

    /// <summary>
    /// Sprites sit under the Items/ resources folder and are named by ID, for example Items/3 for
    /// ID 3.
    /// </summary>
    public static Sprite LoadItemSprite(int targetLevel)
    {
        return Resources.Load<Sprite>($"{ITEM_RESOURCES_ROOT}{targetLevel}");
    }
}
