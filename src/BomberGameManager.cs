/*
 * Runs a bomber game. It registers four sound effects, shows the levels array one level at a time,
 * and moves on once the human stands on a good pad. Each new PadGrid reports its human, whose
 * finished death respawns from the pad at [0][0], and its enemies, which arm the win check polled
 * in Update. Losing all lives calls die(0); clearing the last level calls die(1).
 */
using EduUtils.Interface;
using UnityEngine;
using EduUtils.Sound;
using UnityEngine.SceneManagement;
using EduUtils.Interface.Events;
using EduUtils.GameUtil;
using EduUtils.Visual;

/**
* This class is the main script of the level.
* It renders the levels one after another and moves on
* when the human reaches one of the good pads.
* Also this script holds a reference to the SoundManager
*/
public class BomberGameManager : MainGameScript {

    [HideInInspector]
    public SoundManager sManager;
    [HideInInspector]
    public SoundClip putBombFXClip;
    [HideInInspector]
    public SoundClip explodeFXClip;
    [HideInInspector]
    public SoundClip goodFXClip;
    [HideInInspector]
    public SoundClip badFXClip;
    
    public LifeHUD lifeHUD;

    /* Clips relative to the coresponding sounds in the sound manager*/
    public AudioClip putBombFX;
    public AudioClip explodeFX;
    public AudioClip goodFX;
    public AudioClip badFX;

    /* Registering the spectified sound clips */
    private void Start () {
        SoundManager.reset();
        sManager = SoundManager.getInstance();
        
        putBombFXClip = sManager.addSound(putBombFX, "SFX");
        explodeFXClip = sManager.addSound(explodeFX, "SFX");
        goodFXClip = sManager.addSound(goodFX, "SFX");
        badFXClip = sManager.addSound(badFX, "SFX");

        renderLevel();
    }

    public PadGrid[] levels;
    public int levelIndex = 0;
    private PadGrid currentLevel = null;

    private void renderLevel() {

        if (currentLevel != null) {
            Destroy(currentLevel.gameObject);
        }

        // Activated explicitly, so a level stored inactive in levels still appears.
        currentLevel = Instantiate(levels[levelIndex]);
        currentLevel.gameObject.SetActive(true);

        currentLevel.HumanRegistered    += CurrentLevel_HumanRegistered;
        currentLevel.EnemyRegistered    += CurrentLevel_EnemyRegistered;
    }

    /// <summary>
    /// The codes are: 1 plays the good sound; 0 plays the bad sound and takes a life; 2 plays the
    /// bomb-placed sound; any other value plays the explosion sound and also takes a life.
    /// HumanBomber.Kill sends 0.
    /// </summary>
    public void CurrentLevel_DoSound(int soundType) {

        if (soundType == 1) {
            sManager.Play(goodFXClip);
            return;
        }

        if (soundType == 0) {
            sManager.Play(badFXClip);
            if (lifeHUD.decreaseLifes() == 0) {
                Debug.Log("END GAME BAD");
                this.die(0);
            }
            return;
        }

        if (soundType == 2) {
            sManager.Play(putBombFXClip);
            return;
        }

        //explode fx + life
        sManager.Play(explodeFXClip);
        if (lifeHUD.decreaseLifes() == 0) {
            Debug.Log("END GAME BAD");
            this.die(0);
        }
    }

    private void CurrentLevel_EnemyRegistered(BomberEnemy arg0) {
        // Only an enemy registering sets this, so a level where no enemy registers is never left
        // through the win check.
        this.checkWin = true;
    }

    private void CurrentLevel_HumanRegistered(HumanBomber human) {
        human.DeathAnimComplete += Human_DeathAnimComplete;
    }

    private void Human_DeathAnimComplete(BomberCharacter human) {
        human.DeathAnimComplete -= Human_DeathAnimComplete;
        // Spawns whatever pad [0][0] holds in spawnHere; a new HumanBomber registers itself in
        // Start, which adds this handler again.
        currentLevel[0][0].Spawn();
    }

    private bool checkWin = false;
    private void Update () {
        if(currentLevel != null) {
            if (this.checkWin && currentLevel.hasGoodChild()) {
            // Cleared before moving on, so the next level needs its own enemy before it can count
            // as won. With three levels, winning index 2 makes it 3, which is not below 3, so
            // die(1) runs.
            this.checkWin = false;
            levelIndex ++;
            if(levelIndex < levels.Length) {
                renderLevel();
            } else {
                Debug.Log("end game good!");
                this.die(1);
            }
        }
        }
        
    }
}
