/*
 * A carriable item with topping and filling flags, plus a mixingColor that defaults to white.
 */
using UnityEngine;

[System.Serializable]
public class Ingredient :  CarriableItem
{
    public bool isTopping;
    public bool isFilling;
    public Color mixingColor = Color.white;

    public Ingredient( string id, string category, string prefabPath) : base(id, category, prefabPath) { }
}
