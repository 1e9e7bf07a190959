/*
 * Pushes a hand body once on click to start the ball moving. A CLICK event, accepted only while
 * canClick is set, blocks later clicks here and in mainScript, plays a click sound, turns on the
 * ball's physics, and switches the hand from kinematic to dynamic with a rightward force. When its
 * collider touches something, its velocity is set to zero.
 */
using UnityEngine;
using EduUtils.Events;

public class HandController : MonoBehaviour 
{
    public TheIncredibleMachine mainScript;

    public Rigidbody2D thisRigidbody2D;
    public float pushForce = 5f;

    public bool canClick = true;

	// Use this for initialization
	void Start ()
    {
        thisRigidbody2D.isKinematic = true;
        this.gameObject.GetOrAddComponent<MouseEventSystem>().MouseEvent += this.HandClicked;
        this.gameObject.GetOrAddComponent<ColliderEventSystem>().ColliderEntered += this.HandColliderEntered;
    }
		

    void HandColliderEntered(ColliderEventSystem eventTarget, Collider2D other)
    {
        thisRigidbody2D.velocity = Vector3.zero;
    }


    void HandClicked(GameObject target, MouseEventType type)
    {
        if(type == MouseEventType.CLICK)
        {
            if(this.canClick == false)
            {
                return;
            }
            this.HandPushed();
        }
    }

    public void HandPushed()
    {
        // Nothing in this class sets canClick back to true, so each instance pushes only once.
        canClick = false;
        mainScript.canClick = false;
        mainScript.DoClickSound();
        mainScript.ballRigidBody2D.simulated = true;
        thisRigidbody2D.isKinematic = false;
        thisRigidbody2D.AddForce(Vector2.right * this.pushForce);
    }
}
