namespace Mod.Inventory
{
    /// <summary>
    /// Base of the items the player keeps.
    /// </summary>
    public abstract class InventoryItem
    {
        public ItemType Type;
        public bool IsConsumable;

        protected InventoryItem(ItemType type, bool isConsumable)
        {
            Type = type;
            IsConsumable = isConsumable;
        }
    }
}
