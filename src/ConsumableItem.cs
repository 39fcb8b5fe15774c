/*
 * Abstract inventory item base that passes a fixed true to InventoryItem.
 */
using Mod.Inventory;
using Newtonsoft.Json;
using UnityEngine;

public abstract class ConsumableItem : InventoryItem
{
    /// <summary>
    /// Subclasses choose only the item type; the second base argument is fixed.
    /// </summary>
    public ConsumableItem(ItemType type) : base(type, true)
    {
    }
}
