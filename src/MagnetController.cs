/*
 * Runs a magnet that can be turned on and off: a two-state button switches an effect zone and a
 * set of blinking lights. While the magnet is on, a collider whose name contains ball and that
 * enters the zone has its rigidbody's vertical position frozen, so it can move only sideways.
 * Turning the magnet off unfreezes that ball and drops the reference to it. The blink coroutine
 * runs while isMagnetOn is true, and the off branch also stops it at once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using EduUtils.Visual;
using EduUtils.Events;
using UnityEngine.Events;
using DG.Tweening;
using EduUtils.GameUtil;

public class MagnetController : MonoBehaviour
{
    public float blinkLightsSpeed = 0.2f;

    public ObjectSequence button;
    public GameObject[] lights;
    public GameObject effectZone;

    Rigidbody2D ballRigidBody2D;
    Coroutine lightsCoroutine;

    bool isMagnetOn = false;
	void Start ()
    {
        this.effectZone.GetOrAddComponent<ColliderEventSystem>().TriggerEntered += this.MagnetZoneEntered;

        this.button.gameObject.GetOrAddComponent<SequenceMouseEvent>().MouseEvent += this.ButtonClicked;
    }

    void ButtonClicked(ObjectSequence target, MouseEventType type)
    {
        if(type == MouseEventType.CLICK)
        {
            // Child index 0 is the off state and 1 is the on state; each click switches to the
            // other one.
            if(target.CurrentChildIndex == 0)
            {
                this.effectZone.SetActive(true);
                target.setCurrentChildIndex(1);
                this.isMagnetOn = true;
                lightsCoroutine = StartCoroutine(BlinkLights());
            }
            else
            {
                this.isMagnetOn = false;
                if(lightsCoroutine != null)
                {
                    StopCoroutine(lightsCoroutine);
                    lightsCoroutine = null;
                }

                // Blinking can leave some lights on, so every light is switched off here.
                foreach(GameObject light in lights)
                {
                    light.SetActive(false);
                }

                this.effectZone.SetActive(false);
                target.setCurrentChildIndex(0);

                if(this.ballRigidBody2D != null)
                {
                    this.ballRigidBody2D.constraints = RigidbodyConstraints2D.None;
                    this.ballRigidBody2D = null;
                }
            }
        }
    }

    void MagnetZoneEntered(ColliderEventSystem eventTarget, Collider2D other)
    {
        // The button's shown state decides whether the magnet is on here, not the isMagnetOn flag.
        if(this.button.CurrentChildIndex == 0)
        {
            return;
        }
        if(other.name.Contains("ball"))
        {
            ballRigidBody2D = other.attachedRigidbody;
            if(ballRigidBody2D.constraints != RigidbodyConstraints2D.FreezePositionY)
            {
                // Setting the constraints to FreezePositionY alone also removes any other freezes
                // the ball had, such as a rotation freeze.
                ballRigidBody2D.constraints = RigidbodyConstraints2D.FreezePositionY;
            }
        }
    }


    IEnumerator BlinkLights()
    {
        while(this.isMagnetOn)
        {
            // Each light flips its own state, so lights that start in opposite states keep
            // alternating.
            foreach(GameObject light in lights)
            {
                light.SetActive(!light.activeSelf);
            }

            yield return new WaitForSeconds(this.blinkLightsSpeed);
        }
    }
}
