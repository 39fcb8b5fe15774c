namespace Mod.Inventory
{
    /// <summary>
    /// Base of the items the player keeps.
    /// </summary>
    public abstract class InventoryItem
    {
        protected InventoryItem(ItemType type, bool isConsumable)
        {
        }
    }
}
