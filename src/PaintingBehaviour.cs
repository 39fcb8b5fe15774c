using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The easel's canvas and its choice of pictures.
/// </summary>
public class PaintingBehaviour : MonoBehaviour
{
    [SerializeField]
    private Renderer m_canvas;

    [SerializeField]
    private Text m_title;

    [SerializeField]
    private Text m_content;

    /// <summary>
    /// Puts the first of the pictures to paint on the canvas and shows the title and content
    /// texts.
    /// </summary>
    public void SetTextures(Texture2D[] textures, string title, string content)
    {
        if (m_canvas != null && textures.Length > 0)
            m_canvas.material.mainTexture = textures[0];
        if (m_title != null)
            m_title.text = title;
        if (m_content != null)
            m_content.text = content;
    }
}
