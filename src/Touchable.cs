using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Invisible Graphic used to capture input.
/// </summary>
public class Touchable : Graphic
{
    /// <summary>
    /// Accepting every point lets this element catch all touches inside its rect.
    /// </summary>
    public override bool Raycast(Vector2 sp, Camera eventCamera)
    {
        return true;
    }

    /// <summary>
    /// Emitting no vertices keeps the graphic invisible while still raycastable.
    /// </summary>
    protected override void OnFillVBO(List<UIVertex> vbo)
    {

    }
}
