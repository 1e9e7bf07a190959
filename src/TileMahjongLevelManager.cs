/*
 * Plays a sequence of tile levels. Start registers the three effect clips and spawns the first
 * level. Each level's done event advances the index, and after levelDelay seconds addNextLevel
 * destroys the old level and instantiates the next. Sound code 1 plays the good clip, 0 plays the
 * bad clip and costs a life, and any other code plays the click clip. The game ends with die(1)
 * after the last level, or die(0) when lives reach zero.
 */
using UnityEngine;
using UnityEngine.Events;
using EduUtils.Interface;
using EduUtils.Visual;
using EduUtils.GameUtil;
using EduUtils.Sound;

public class TileMahjongLevelManager : MainGameScript
{
    public float levelDelay = 1;
    public LifeHUD lifeHUD;

    public AudioClip goodFX;
    public AudioClip badFX;
    public AudioClip clickFX;

    public TileMahjong[] levels;
    public int currentLevelIndex;

    [ReadOnly]
    public TileMahjong currentLevel;

    [ReadOnly]
    public bool canClick = true;

    private SoundManager sManager;
    private SoundClip goodFXClip;
    private SoundClip badFXClip;
    private SoundClip clickFXClip;
    // Use this for initialization
    void Start()
    {
        SoundManager.reset();
        sManager = SoundManager.getInstance();

        goodFXClip = sManager.addSound(goodFX, "SFX");
        badFXClip = sManager.addSound(badFX, "SFX");
        clickFXClip = sManager.addSound(clickFX, "SFX");

        addNextLevel();
    }

    void addNextLevel()
    {
        if (currentLevelIndex >= levels.Length)
        {
            Debug.Log("End game good!");
            die(1);
            return;
        }

        if(currentLevel != null)
        {
            Destroy(currentLevel.gameObject);
        }

        currentLevel = Instantiate(levels[currentLevelIndex]);
        currentLevel.gameObject.SetActive(true);
        currentLevel.TileMahjongLevelDone += levelDone;
        currentLevel.DoSound += DoSound;

        canClick = true;
    }

    private void levelDone()
    {
        canClick = false;
        currentLevelIndex++;
        // Invoke finds the method by its string name, so renaming addNextLevel breaks this delayed
        // call.
        Invoke("addNextLevel", levelDelay);
    }

    private void DoSound(int soundType)
    {
        if (soundType == 1)
        {
            sManager.Play(goodFXClip);
        }
        else if (soundType == 0)
        {
            sManager.Play(badFXClip);

            if (lifeHUD.decreaseLifes() == 0)
            {
                canClick = false;
                Debug.Log("END GAME BAD");
                die(0);
            }
        }
        else
        {
            sManager.Play(clickFXClip);
        }
    }
}
