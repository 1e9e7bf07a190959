using UnityEngine;
using EduUtils.GameUtil;
using EduUtils.Sound;

/// <summary>
/// The machine game: the ball waits until the hand is pushed (HandController), which also ends
/// the player's changes through canClick.
/// </summary>
public class TheIncredibleMachine : MainGameScript
{
    public bool canClick = true;
    public Rigidbody2D ballRigidBody2D;
    public AudioClip clickClip;

    private SoundManager sManager;
    private SoundClip clickSound;

    void Start()
    {
        ballRigidBody2D.simulated = false;

        SoundManager.reset();
        sManager = SoundManager.getInstance();
        clickSound = sManager.addSound(clickClip, "SFX");
    }

    public void DoClickSound()
    {
        sManager.Play(clickSound);
    }
}
