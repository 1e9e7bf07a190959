/*
 * Drives the series of XPilot levels. It creates each level from the levels array, listens to its
 * DoSound and XPilotLevelDone events, plays sounds, and takes lives through a LifeHUD. A failed
 * level is destroyed and rebuilt from the same prefab after levelDelay seconds. A won level slides
 * sideways while the next one slides into its place, and the new level's events are connected only
 * when that slide ends. Running past the last level calls die(1), and losing the last life calls
 * die(0).
 */
using UnityEngine;
using DG.Tweening;

using EduUtils.GameUtil;
using EduUtils.Interface;
using EduUtils.Sound;

public class XPilotLevelManager : MainGameScript
{
    public float levelDelay = 1.0f;
    /// <summary>
    /// Passed to DOMoveX as the slide duration in seconds.
    /// </summary>
    public float gridMoveSpeed = 2;

    public LifeHUD lifeHud;

    public AudioClip clickFX;
    public AudioClip goodFX;
    public AudioClip badFX;
    public AudioClip bamfFX;

    public XPilot[] levels;

    public int currentLevelIndex = 0;
    [ReadOnly]
    public XPilot currentLevel;
    [ReadOnly]
    public XPilot lastLevel;

    [ReadOnly]
    public bool canClick = true;

    private SoundManager sManager;

    private SoundClip clickFXClip;
    private SoundClip goodFXClip;
    private SoundClip badFXClip;
    private SoundClip bamfFXClip;

    void Start()
    {
        // The manager is reset before the instance is fetched; then each clip is registered under
        // SFX, and the returned handle is kept for Play.
        SoundManager.reset();
        sManager = SoundManager.getInstance();

        clickFXClip = sManager.addSound(clickFX, "SFX");
        goodFXClip = sManager.addSound(goodFX, "SFX");
        badFXClip = sManager.addSound(badFX, "SFX");
        bamfFXClip = sManager.addSound(bamfFX, "SFX");

        this.restartLevel();
    }

    void addNextLevel()
    {
        if (currentLevelIndex >= levels.Length)
        {
            //end game good
            Debug.Log("End game good!");
            die(1);
            return;
        }
        this.lastLevel = this.currentLevel;
        // lastLevel holds the won level until StartNewLevel destroys it.
        currentLevel = Instantiate<XPilot>(levels[currentLevelIndex]);
        currentLevel.gameObject.SetActive(true);
        // The new grid starts with its x set to the column where the bomb finished in the old
        // grid, taken from that column's first row.
        currentLevel.grid.transform.position = 
            new Vector3(this.lastLevel.grid[0][this.lastLevel.bombY].transform.position.x,
            this.currentLevel.grid.transform.position.y, 0);

        float lastLevelGridX = this.lastLevel.grid.transform.position.x;
        // The old grid moves left by the distance from the start of the bomb's row to the bomb's
        // cell. Example: with the old grid at x 0, cell [bombX][0] at x −2 and the bomb's cell at
        // x 3, the distance is 5, so the old grid goes to −5 while the new grid, placed at x 3,
        // slides to 0.
        float currentLevelGridX = this.lastLevel.grid.transform.position.x - Vector3.Distance(
            this.lastLevel.grid[this.lastLevel.bombX][0].transform.position,
            this.lastLevel.grid[this.lastLevel.bombX][this.lastLevel.bombY].transform.position
        );
        this.lastLevel.grid.transform.DOMoveX(currentLevelGridX, this.gridMoveSpeed).SetEase(Ease.Linear);
        this.currentLevel.grid.transform.DOMoveX(lastLevelGridX, this.gridMoveSpeed).SetEase(Ease.Linear).OnComplete(this.StartNewLevel);
        /*Start new level when finish moving to the new position*/
    }

    void StartNewLevel()
    {
        // Handlers are removed before Destroy so the old level no longer calls into this manager.
        if(this.lastLevel != null)
        {
            this.lastLevel.XPilotLevelDone -= this.levelDone;
            this.lastLevel.DoSound -= this.DoSound;
            Destroy(this.lastLevel.gameObject);
        }
        this.currentLevel.XPilotLevelDone += this.levelDone;
        this.currentLevel.DoSound += this.DoSound;
        canClick = true;
    }

    void restartLevel()
    {
        if (currentLevelIndex >= levels.Length)
        {
            //end game good
            Debug.Log("End game good!");
            die(1);
            return;
        }

        // A failed level is discarded and rebuilt from its prefab, so all of its state starts
        // fresh.
        if(this.currentLevel != null)
        {
            Destroy(currentLevel.gameObject);
        }
        currentLevel = Instantiate<XPilot>(levels[currentLevelIndex]);
        currentLevel.gameObject.SetActive(true);
        currentLevel.XPilotLevelDone += this.levelDone;
        currentLevel.DoSound += this.DoSound;
        canClick = true;
    }

    /// <summary>
    /// result &gt; 0 means win: go to the next level. Otherwise reload the same level after
    /// levelDelay.
    /// </summary>
    void levelDone(int result)
    {
        canClick = false;
        if(result > 0)
        {
            currentLevelIndex++;
            /*Move currentLevel to left and add new level*/
            addNextLevel();
        }
        else
        {
            // Invoke finds the method by its name, so renaming restartLevel breaks the delayed
            // retry.
            Invoke("restartLevel", levelDelay);
        }
    }

    /// <summary>
    /// Maps the codes raised by XPilot; any code other than 0, 1 or 2 is treated as an explosion.
    /// </summary>
    void DoSound(int soundType)
    {
        if(soundType == 1) // good, found key
        {
            this.sManager.Play(goodFXClip);
        }
        else if(soundType == 0) // bad
        {
            this.sManager.Play(badFXClip);
            // Errors and explosions each cost one life; reaching zero ends the game with die(0).
            if(this.lifeHud.decreaseLifes() == 0)
            {
                this.canClick = false;
                Debug.Log("END GAME BAD");
                die(0);
            }
        }
        else if(soundType == 2) // click
        {
            this.sManager.Play(clickFXClip);
        }
        else
        {
            this.sManager.Play(bamfFXClip);
            if (this.lifeHud.decreaseLifes() == 0)
            {
                this.canClick = false;
                Debug.Log("END GAME BAD");
                die(0);
            }
        }
    }
}
