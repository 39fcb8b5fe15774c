/// <summary>
/// An item that can be carried, made from a prefab.
/// </summary>
[System.Serializable]
public class CarriableItem
{
    public string id;
    public string category;
    public string prefabPath;

    public CarriableItem(string id, string category, string prefabPath)
    {
        this.id = id;
        this.category = category;
        this.prefabPath = prefabPath;
    }
}
