using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Raycaster布グラフィック
/// </summary>
public class NonDrawingGraphic : Graphic 
{
    /// <summary>
    /// These empty overrides mean the graphic is never queued for a rebuild. It still receives
    /// raycasts but produces no mesh or material.
    /// </summary>
    public override void SetMaterialDirty()
    {
        return;
    }

    public override void SetVerticesDirty()
    {
        return;
    }

    /// <summary>
    /// Probably not necessary since the chain of calls `Rebuild()`->`UpdateGeometry()`->`DoMeshGeneration()`->`OnPopulateMesh()` won't happen; so here really just as a fail-safe.
    /// </summary>
    /// <param name="vh"></param>
    protected override void OnPopulateMesh(VertexHelper vh)
    { vh.Clear(); }
}
