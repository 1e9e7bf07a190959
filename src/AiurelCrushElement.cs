/*
 * Candy element that shakes while selected and swaps its sprite for an explosion animation when it
 * explodes. For types above 4, reaching the bottom sends it along a path while it shrinks, and it
 * destroys itself at the end. Awake caches the sprite renderer that Explode needs. Selected starts
 * looping shake tweens that only UnSelected stops.
 */
using UnityEngine;
using DG.Tweening;

public class AiurelCrushElement : CrushCandyElement {
	public GameObject explosionObject;
	public Animator explosionAnimation;
	public ExplosionEvent explosionEvent;
	private SpriteRenderer sRenderer;
    private Tweener shakePosition;
    private Tweener shakeRotation;

	void Awake () {
		sRenderer = gameObject.GetComponent<SpriteRenderer>();
	}

	/// <summary>
	/// The object itself stays active; only its sprite is hidden while the explosion child object
	/// and its animator play.
	/// </summary>
	public override void Explode() {
		matchable = false;
		isBlocking = true;
		sRenderer.enabled = false;
		explosionObject.SetActive(true);
		explosionAnimation.enabled = true;
	}
    #region Animation
    public override void Selected()
    {
        // A loop count of -1 repeats forever, so both shakes keep running until UnSelected kills
        // them.
        shakePosition=transform.DOShakePosition(0.5f, new Vector3(0f,0.08f), 1, 200, false, true).SetEase(Ease.Linear).SetLoops(-1); 
        shakeRotation=transform.DOShakeRotation(0.2f, new Vector3(0,0,10), 1, 200, true).SetEase(Ease.Linear).SetLoops(-1); 
        
    }
    public override void UnSelected()
    {
        if(shakePosition!=null)
         {
             // Rewinding to the start before killing puts the element back at its pre-shake
             // position and rotation rather than wherever the shake left it.
             shakePosition.Goto(0,false);
             shakePosition.Kill(complete:true);
         }
         if(shakeRotation!=null)
         {
             shakeRotation.Goto(0,false);
             shakeRotation.Kill(complete:true);
         }
         // Clearing the references makes a repeated UnSelected call do nothing.
         shakePosition=null;
         shakeRotation=null;
    }
    public override bool BottomedOut()
    {
        // Types 4 and below return false and are left to the caller; higher types leave the board
        // with an animation and return true.
        if(type>4)
        {	Vector3[] wall1={new Vector3(-0.7458082f,-4.819166f,0f),new Vector3(-4.991108f ,-5.028747f ,0f),new Vector3(-7.89f    ,-3.87f     ,0f)};
            Vector3[] wall2={new Vector3(-0.7458082f,-4.819166f,0f),new Vector3(-4.991108f ,-5.028747f ,0f),new Vector3(-7.89f    ,-3.87f     ,0f)};
            Vector3[] wall3={new Vector3(-0.7458082f,-4.819166f,0f),new Vector3(-4.991108f ,-5.028747f ,0f),new Vector3(-7.89f    ,-3.87f     ,0f)};
            Vector3[] wall4={new Vector3(-0.7458082f,-4.819166f,0f),new Vector3(-4.991108f ,-5.028747f ,0f),new Vector3(-7.89f    ,-3.87f     ,0f)};
            Vector3[] wall5={new Vector3(-0.7458082f,-4.819166f,0f),new Vector3(-4.991108f ,-5.028747f ,0f),new Vector3(-7.89f    ,-3.87f     ,0f)};
            Vector3[] wall6={new Vector3(-0.7458082f,-4.819166f,0f),new Vector3(-4.991108f ,-5.028747f ,0f),new Vector3(-7.89f    ,-3.87f     ,0f)};
            Vector3[] wall7={new Vector3(-0.7458082f,-4.819166f,0f),new Vector3(-4.991108f ,-5.028747f ,0f),new Vector3(-7.89f    ,-3.87f     ,0f)};
            Vector3[] wall8={new Vector3(-0.7458082f,-4.819166f,0f),new Vector3(-4.991108f ,-5.028747f ,0f),new Vector3(-7.89f    ,-3.87f     ,0f)};
            // Types 5..12 take paths 1..8; higher types go out of range.
            Vector3[][] walls={wall1,wall2,wall3,wall4,wall5,wall6,wall7,wall8};
            // Detached so that a moving parent no longer carries the element while it flies off.
            transform.parent=null;
            transform.DOMove(new Vector3(0f,-3.65f),0.7f);
            // The move, path and shrink tweens start together; the path finishes after two seconds
            // and destroys the object, the same moment the scale tween reaches zero.
            transform.DOPath(walls[type-5], 2.0f, PathType.CatmullRom, PathMode.TopDown2D, 10).OnComplete(doneMove);
            transform.DOScale(Vector3.zero,2f).SetEase(Ease.Linear);
            return true;
        }
        return false;
    }
    #endregion

    /// <summary>
    /// Completion callback of the path tween; it removes the element from the scene.
    /// </summary>
    void doneMove()
    {
        Destroy(gameObject);
    }
}
