/*
 * Base for characters that move one pad at a time on the grid. Each Move method needs a neighbour
 * in that direction, canMove and a living character. gotoNewParent then accepts only an Open pad
 * without a bomb, optionally without fire, and starts a DOTween move. One of the four facing
 * animators is active at a time to show the direction faced. Kill stops the move, shows the dead
 * object, fades it out over 4 seconds, then raises DeathAnimComplete and destroys the character.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;

public abstract class BomberCharacter : MonoBehaviour
{
    public PadGrid grid;
    /// <summary>
    /// The pad the character counts as standing on; doMove switches it halfway through a move.
    /// </summary>
    public BomberPad currentPosition;

    public Animator frontState;
    public Animator backState;
    public Animator leftState;
    public Animator rightState;
    public GameObject dead;
    /// <summary>
    /// Blocks every move and makes Kill run only once.
    /// </summary>
    public bool isDead;

    /// <summary>
    /// Used as the tween duration in seconds, so a larger value means a slower move.
    /// </summary>
    public float moveSpeed = 1f;
    public bool canMove = true;
    
    public event UnityAction<BomberCharacter> DeathAnimComplete;
    
    protected virtual void Start()
    {
        frontState.gameObject.SetActive(true);
        backState.gameObject.SetActive(false);
        leftState.gameObject.SetActive(false);
        rightState.gameObject.SetActive(false);
    }

    /// <summary>
    /// Returns true only when a move actually starts, and only then turns the facing to the back
    /// animator. Passing checkFire refuses pads that are burning.
    /// </summary>
    public bool MoveUp(bool checkFire = false)
    {
        if (grid.hasAbove(currentPosition) && canMove && !isDead)
        {
            BomberPad newParent = grid.getAbove(currentPosition);

            if (gotoNewParent(newParent, checkFire))
            {
                frontState.gameObject.SetActive(false);
                backState.gameObject.SetActive(true);
                leftState.gameObject.SetActive(false);
                rightState.gameObject.SetActive(false);
                return true;
            }
        }

        return false;
    }

    public bool MoveDown(bool checkFire = false)
    {
        if (grid.hasBelow(currentPosition) && canMove && !isDead)
        {
            BomberPad newParent = grid.getBelow(currentPosition);

            if (gotoNewParent(newParent, checkFire))
            {
                frontState.gameObject.SetActive(true);
                backState.gameObject.SetActive(false);
                leftState.gameObject.SetActive(false);
                rightState.gameObject.SetActive(false);
                return true;
            }
        }

        return false;
    }

    public bool MoveLeft(bool checkFire = false)
    {
        if (grid.hasToLeft(currentPosition) && canMove && !isDead)
        {
            BomberPad newParent = grid.getToLeft(currentPosition);

            if (gotoNewParent(newParent, checkFire))
            {
                frontState.gameObject.SetActive(false);
                backState.gameObject.SetActive(false);
                leftState.gameObject.SetActive(true);
                rightState.gameObject.SetActive(false);
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Returns the first active animator in the order back, front, left, right, or null if none is
    /// active; Kill uses the result without a null check.
    /// </summary>
    protected Animator getCurrentState()
    {
        Animator[] animators = new[] { backState, frontState, leftState, rightState };

        foreach (Animator animator in animators)
        {
            if (animator.gameObject.activeSelf)
                return animator;
        }

        return null;
    }

    public bool MoveRight(bool checkFire = false)
    {
        if (grid.hasToRight(currentPosition) && canMove && !isDead)
        {
            BomberPad newParent = grid.getToRight(currentPosition);

            if (gotoNewParent(newParent, checkFire))
            {
                frontState.gameObject.SetActive(false);
                backState.gameObject.SetActive(false);
                leftState.gameObject.SetActive(false);
                rightState.gameObject.SetActive(true);
                return true;
            }
        }

        return false;
    }

    private bool gotoNewParent(BomberPad newParent, bool checkFire)
    {
        // Only Open pads are walkable, and a pad holding a bomb is refused even when Open.
        if (newParent.padType == BomberPad.PadType.Open && !newParent.hasBomb())
        {
            if (checkFire && newParent.hasFire)
                return false;

            // canMove is cleared before the coroutine starts, so any Move call is rejected until
            // doMove finishes.
            canMove = false;
            StartCoroutine(doMove(newParent));
            return true;
        }

        return false;
    }

    private IEnumerator doMove(BomberPad newParent)
    {
        Tween tween = transform.DOMove(newParent.transform.position, moveSpeed).SetEase(Ease.Linear);

        // The loop checks once per frame. Past 50 % of the tween, the field and the transform
        // parent switch to the destination; the inequality makes the switch happen once.
        while (tween.IsPlaying())
        {
            yield return new WaitForEndOfFrame();
            if (tween.ElapsedPercentage() > 0.5f)
            {
                if (currentPosition != newParent)
                {
                    currentPosition = newParent;
                    transform.parent = newParent.transform;
                }
            }
        }

        canMove = true;

        // The destination may have caught fire during the walk, so arriving on a burning pad kills
        // the character.
        if (currentPosition.hasFire)
            Kill();
    }

    public virtual void Kill()
    {
        if (isDead)
            return;

        // Stops a move tween in progress; doMove's loop then ends and the body stays where it
        // died, detached from any pad.
        DOTween.Kill(transform);
        isDead = true;
        getCurrentState().gameObject.SetActive(false);
        dead.SetActive(true);
        transform.parent = null;

        // Fades alpha to 0 linearly over 4 seconds and calls doneDead when the fade finishes.
        dead.GetComponent<SpriteRenderer>().DOColor(new Color(1, 1, 1, 0), 4).SetEase(Ease.Linear).OnComplete(doneDead);
    }

    /// <summary>
    /// Listeners are notified before the object is destroyed.
    /// </summary>
    void doneDead()
    {
        if (DeathAnimComplete != null)
            DeathAnimComplete(this);

        Destroy(gameObject);
    }
}
