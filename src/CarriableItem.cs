/// <summary>
/// An item that can be carried, made from a prefab.
/// </summary>
[System.Serializable]
public class CarriableItem
{
    public CarriableItem(string id, string category, string prefabPath)
    {
    }
}
