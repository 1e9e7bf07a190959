using UnityEngine;

/// <summary>
/// Hands out the crush board's pieces.
/// </summary>
public abstract class ICandyGenerator : MonoBehaviour
{
    public abstract CrushCandyElement getElement();
}
