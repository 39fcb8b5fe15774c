// Missing game class rebuilt from its callers: the painting scene's design choice item (prefab type only).
using UnityEngine;

public class PaintingDesignSelection : MonoBehaviour
{
}
