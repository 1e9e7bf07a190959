using UnityEngine;

/// <summary>
/// A piece of the crush board. The game's pieces override what happens to them.
/// </summary>
public class CrushCandyElement : MonoBehaviour
{
    public bool matchable = true;
    public bool isBlocking = false;
    public int type;

    public virtual void Explode()
    {
    }

    public virtual void Selected()
    {
    }

    public virtual void UnSelected()
    {
    }

    // True when the piece leaves the board on reaching the bottom.
    public virtual bool BottomedOut()
    {
        return false;
    }
}
