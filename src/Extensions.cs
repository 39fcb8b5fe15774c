using UnityEngine;

/// <summary>Extension methods the world scripts call on arrays.</summary>
public static class ArrayExtensions
{
    /// <summary>A random element, or the default value of an empty array.</summary>
    public static T Pick<T>(this T[] array)
    {
        if (array == null || array.Length == 0)
            return default(T);
        return array[Random.Range(0, array.Length)];
    }
}

/// <summary>Extension methods the layout scripts call on rect transforms.</summary>
public static class RectTransformExtensions
{
    /// <summary>
    /// The screen positions of the rect's corners: bottom-left, top-left, top-right, bottom-right.
    /// </summary>
    public static Vector3[] GetScreenCorners(this RectTransform rectTransform, Camera camera)
    {
        Vector3[] corners = new Vector3[4];
        rectTransform.GetWorldCorners(corners);
        for (int i = 0; i < corners.Length; i++)
            corners[i] = RectTransformUtility.WorldToScreenPoint(camera, corners[i]);
        return corners;
    }
}
