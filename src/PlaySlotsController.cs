/*
 * Manages play slots where merged items are lent out as room items that characters play with for
 * coins. Awake numbers each slot from 1, loads its saved data and registers it with the speed-up
 * manager; after the first frame, saved placements are rebuilt. Dropping a merge item on a play
 * slot creates a play item, records the source merge slot as borrowed and hands the merge item to
 * SlotsController.RentItem; clicking either item sends the play item back and returns the merge
 * item. Update pairs idle play items with nearby characters, and the play-animation events start
 * and stop coin payouts that raise OnAddCoin.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Valsara.Mediation;
using UnityEngine;

public class PlaySlotsController : ItemDropOnSprite
{
    #region UnityInspecter Fields

    [SerializeField]
    protected MergeSlotsController SlotsController;
    [SerializeField]
    private CharaSpawner CharaSpawner;
    [SerializeField]
    private SpeedUpManager SpeedUpManager;
    [SerializeField]
    private FieldTextProvider textProvider;

    #endregion

    /// <summary>
    /// Starts with an empty handler so it can be raised without a null check; it receives the coin
    /// amount of each payout.
    /// </summary>
    public event Action<long> OnAddCoin = coin => { };

    #region Fields

    private List<PlayItem> Items = new List<PlayItem>();

    #endregion

    #region Properties

    public int ItemCount => Items.Count;

    #endregion

    #region Methods

    protected override void Awake()
    {
        base.Awake();

        for (var i = 0; i < ItemSlots.Length; i++)
        {
            var slot = ItemSlots[i];

            // Slot IDs are 1-based, matching the IDs used by saved play slot data and by
            // GetSlotById.
            var id = i + 1;

            slot.SetSlotID(id);

            slot.SetData(SaveManager.GameData.ProgressData.GetPlaySlotData(id));

            slot.SetTouchController(UserTouchController);

            var playSlot = ItemSlots[i].GetComponent<PlaySlot>();
            playSlot.SetTextProvider(textProvider);

            SpeedUpManager.AddSpeedUpContent(playSlot);
        }

        ItemsProvider.OnTouchMove += item =>
        {
            // Merge slot 1's bounds act as a threshold: dragging an item above its top edge
            // highlights every play slot that has data but no item, and dragging below it clears
            // all highlights.
            var bounds = SlotsController.GetSlotById(1).GetBounds();

            if (bounds.max.y < item.GetPos().y)
            {
                foreach (var slot in ItemSlots)
                {
                    if (slot.GetData() != null && slot.GetData().Item == null)
                    {
                        slot.FocusSlot(true);
                    }
                }
            }
            else
            {
                foreach (var slot in ItemSlots)
                {
                    slot.FocusSlot(false);
                }
            }
        };

        ItemsProvider.OnItemTouchEnd += _ =>
        {
            foreach (var slot in ItemSlots)
            {
                slot.FocusSlot(false);
            }
        };
    }

    private IEnumerator Start()
    {
        // Wait for initializing.
        yield return new WaitForEndOfFrame();
        RestoreItem();
    }

    private void RestoreItem()
    {
        foreach (var slot in ItemSlots)
        {
            var slotData = slot.GetData();

            if (slotData?.ItemData != null)
            {
                // Restored placements pass no position, so the play item appears at its slot, and
                // no sound is played.
                PlaceItem(slotData.ItemData.Id, slotData.Id, slotData.BorrowedSlotId, false);
            }
        }
    }

    private void Update()
    {
        // Each frame, play items without a character get the nearest one from CharaSpawner.
        // Handlers are added only when a character is assigned, since HasChara then keeps that
        // item out of this branch.
        if (Items.Count > 0 && CharaSpawner.HasChara)
        {
            for (var i = 0; i < Items.Count; i++)
            {
                if(Items[i] != null)
                {
                    if(!Items[i].HasChara)
                    {
                        var chara = CharaSpawner.GetCloseDistanceChara(Items[i]);
                        if (chara != null)
                        {
                            Items[i].SetCharaAndPlay(chara);
                            Items[i].OnStartPlayAnime += _OnStartPlayAnime;
                            Items[i].OnEndPlayAnime += _OnEndPlayAnime;
                        }
                    }
                }
            }
        }
    }

    #region Drop Item on Sprite

    protected override void DropOnSprite()
    {
        // The merge slot currently holding the dragged item is the one being borrowed from; its ID
        // becomes the play slot's BorrowedSlotId.
        var slot = SlotsController.GetSlotFromItem(CurrentItems.DrugItem);

        PlaceItem(
            CurrentItems.DrugItem.GetData().Id,
            CurrentItems.TargetSlot.GetData().Id,
            slot.GetData().Id,
            CurrentItems.DrugItem.GetPos()
        );
    }

    #endregion Drop Item on Sprite

    #region Place Item

    /// <summary>
    /// This overload passes Vector3.zero, which the full overload treats as "use the slot
    /// position".
    /// </summary>
    private void PlaceItem(int itemId, int playSlotId, int mergeSlotId, bool playSound = true)
    {
        PlaceItem(itemId, playSlotId, mergeSlotId, Vector3.zero, playSound);
    }

    private void PlaceItem(int itemId, int playSlotId, int mergeSlotId, Vector3 playItemPosition, bool playSound = true)
    {
        //　プレイ向けアイテム作成
        var playItem = ItemsProvider.CreateItemInRoom(itemId);
        AddItem(playItem);

        // アイテムを配置するスロット
        var playSlot = GetSlotById(playSlotId);

        // 元にするマージしたアイテムの取得
        var mergeSlot = SlotsController.GetSlotById(mergeSlotId);
        // Recording the borrowed merge slot ID in saved slot data lets RestoreItem recreate the
        // pairing later; it is reset to 0 when the item is returned.
        playSlot.GetData().BorrowedSlotId = mergeSlotId;

        // Set item into room at normal times. Set to slot position case during restore.
        if (playItemPosition != Vector3.zero)
        {
            // A real drop exactly at the world origin is also placed at the slot position.
            playItem.SetPos(playItemPosition);
        }
        else
        {
            playItem.SetPos(playSlot.GetPos());
        }

        playSlot.SetItemAndMoveToSlotPos(playItem);

        // スロットサイズの縮小
        var mergeItem = mergeSlot.GetData().Item;
        // The merge item stays findable through GetSlotFromItem, and its slot position is where
        // the play item flies back to on recall.
        SlotsController.RentItem(mergeItem);

        // SE virtualpetstore_sounds
        if(playSound)
        {
            SoundManager.PlaySE("set_item");
        }

        // Clicking the lent merge item recalls the play item: it animates back to the merge item's
        // slot, and on arrival the merge item is returned, the borrow record is cleared, the slot
        // is emptied and the play item is dropped from Items. The null check skips the recall once
        // the play item is gone.
        mergeItem.OnClickOnce += _ =>
        {
            if (playItem != null)
            {
                // SE virtualpetstore_sounds
                SoundManager.PlaySE("throw");

                playItem.MoveToDestroy(
                    SlotsController.GetSlotFromItem(mergeItem).GetPos(),
                    () =>
                    {
                        SlotsController.ReturnItem(mergeItem);

                        playSlot.GetData().BorrowedSlotId = 0;

                        playSlot.SetItem(null);
                        RemoveItem(playItem);
                    }
                );
            }
        };


        // Clicking the play item itself runs the same recall sequence.
        playItem.OnClickOnce += _ =>
        {
            // SE virtualpetstore_sounds
            SoundManager.PlaySE("throw");

            playItem.MoveToDestroy(
                SlotsController.GetSlotFromItem(mergeItem).GetPos(),
                () =>
                {
                    SlotsController.ReturnItem(mergeItem);

                    playSlot.GetData().BorrowedSlotId = 0;

                    playSlot.SetItem(null);
                    RemoveItem(playItem);
                }
            );
        };
    }

    #endregion Place Item

    #region Add & Remove Play Item

    /// <summary>
    /// Fills the first entry that compares equal to null before appending, so the list does not
    /// grow while such entries exist.
    /// </summary>
    private void AddItem(PlayItem item)
    {
        for (var i = 0; i < Items.Count; i++)
        {
            if (Items[i] == null)
            {
                Items[i] = item;
                return;
            }
        }

        Items.Add(item);
    }

    private void RemoveItem(PlayItem item)
    {
        Items.Remove(item);
    }

    #endregion Add & Remove Play Item

    /// <summary>
    /// Finds the slot holding the item that started playing, subscribes to its coin event and
    /// starts periodic payouts using that item's play_get_coin_interval and play_get_coin from
    /// progress data. The search stops at the first match, and a matching slot without a PlaySlot
    /// also ends it.
    /// </summary>
    private void _OnStartPlayAnime(PlayItem item)
    {
        for (int i = 0; i < ItemSlots.Length; i++)
        {
            if(ItemSlots[i].GetData().Item == item)
            {
                var pSlot = ItemSlots[i].GetComponent<PlaySlot>();
                if (pSlot == null)
                {
                    break;
                }

                pSlot.OnCoinAnime += OnAddCoinAnime;

                // Start Add Coin.
                int itemID = ItemSlots[i].GetData().Item.GetData().Id;

                ItemDetails.Detial itemDetail = SaveManager.GameData.ProgressData.GetItemDetailById(itemID);
                pSlot.StartAddCoin(itemDetail.play_get_coin_interval, itemDetail.play_get_coin);
                break;
            }
        }
    }

    /// <summary>
    /// Reverse of _OnStartPlayAnime: stops the coin effect, unsubscribes and increments the item's
    /// play count in progress data. The count is recorded even if the slot has no PlaySlot.
    /// </summary>
    private void _OnEndPlayAnime(PlayItem item)
    {
        if (item == null)
        {
            return;
        }

        for (int i = 0; i < ItemSlots.Length; i++)
        {
            if (ItemSlots[i] == null)
            {
                continue;
            }

            if (ItemSlots[i].GetData().Item == item)
            {
                var pSlot = ItemSlots[i].GetComponent<PlaySlot>();
                if (pSlot != null)
                {
                    pSlot.StopCoinParticle();
                    pSlot.OnCoinAnime -= OnAddCoinAnime;
                }

                SaveManager.GameData.ProgressData.IncreaseDiscoveredItemPlayCountById(item.GetData().Id);

                break;
            }
        }
    }

    /// <summary>
    /// Forwards each coin payout to OnAddCoin listeners and plays the coin sound.
    /// </summary>
    private void OnAddCoinAnime(long coin)
    {
        OnAddCoin(coin);

        // SE
        SoundManager.PlaySE("drop_down_money");
    }

    /// <summary>
    /// Matches on the ID in slot data; returns null when no slot has it.
    /// </summary>
    public ItemSlot GetSlotById(int slotId)
    {
        foreach (var slot in ItemSlots)
        {
            if(slot.GetData().Id == slotId)
            {
                return slot;
            }
        }

        return null;
    }

    public List<int> GetPlacedItemIds()
    {
        var result = new List<int>();

        foreach (var slot in ItemSlots)
        {
            // A slot is counted only when its item object still exists and the saved item ID is
            // positive.
            if (!NullExtensions.IsNullOrDestroyed(slot.GetData().Item) && slot.GetData().ItemData.Id > 0)
            {
                result.Add(slot.GetData().ItemData.Id);
            }
        }

        return result;
    }

    #endregion Methods
}
