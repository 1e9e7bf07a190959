/*
 * Runs one grid puzzle level in which the player steers a bomb with a list of commands, each made
 * of a step count and a direction. Clicking a number and an arrow fills the current command slot,
 * in either order. Once both are shown, input locks and the bomb tweens to the target cell, or to
 * a point off the grid if the move leaves it. Cells passed on the way are tinted, and touching a
 * blocked cell makes the bomb explode. Results leave through two events: DoSound with 0 for an
 * error, 1 for the finish, 2 for a click and 3 for an explosion, and XPilotLevelDone with 1 for
 * reaching the finish and 0 for any failure.
 */
using UnityEngine;
using EduUtils.Visual;
using EduUtils.Events;
using UnityEngine.Events;
using DG.Tweening;
using EduUtils.GameUtil;

public class XPilot : MonoBehaviour
{
    /// <summary>
    /// Passed as the second argument of TimeCalculator, whose calcTime gives the tween durations
    /// between two positions.
    /// </summary>
    public float timeCalcSpeed = 0.1f;

    public ParticleSystemCleaner bombEffectPrefab;
    public ObjectSequence[] numbersToClick;
    public ObjectSequence[] arrowsToClick;
    public ObjectSequence[] commandNumbers;
    public ObjectSequence[] commandArrows;

    /// <summary>
    /// World coordinates the bomb flies to when a move leaves the grid: top and down are y values,
    /// right and left are x values.
    /// </summary>
    public float outOfGridTop = 10;
    public float outOfGridRight = 10;
    public float outOfGridDown = -10;
    public float outOfGridLeft = -10;
    /// <summary>
    /// Child indexes on grid cell sequences: finishSequenceIndex marks the goal and
    /// emptySequenceIndex a free cell; any other index is a blocked cell.
    /// </summary>
    public uint finishSequenceIndex = 7;

    public Transform bomb;
    public GridRep grid;
    public UnityEngine.Color usedCellColor;
    public uint emptySequenceIndex;

    public event UnityAction<int> DoSound;
    public event UnityAction<int> XPilotLevelDone;

    /// <summary>
    /// Gates number and arrow clicks; it is cleared while a move runs and set again by putQ.
    /// </summary>
    public bool canClick;
    /// <summary>
    /// Index of the command slot being filled. It indexes commandNumbers and commandArrows
    /// together, so both arrays need one entry per allowed move.
    /// </summary>
    private int currentCommandCount = 0;
    /// <summary>
    /// Row (bombX) and column (bombY) of the bomb, read as grid[bombX][bombY]; up and down change
    /// the row, right and left the column.
    /// </summary>
    [ReadOnly]
    public int bombX;
    [ReadOnly]
    public int bombY;

    private TimeCalculator timeCalc;

	void Start ()
    {
		foreach(ObjectSequence numberSeq in numbersToClick)
        {
            numberSeq.gameObject.GetOrAddComponent<SequenceMouseEvent>().MouseEvent += this.NumberClicked;
        }

        foreach(ObjectSequence arrowsSeq in arrowsToClick)
        {
            arrowsSeq.gameObject.GetOrAddComponent<SequenceMouseEvent>().MouseEvent += this.ArrowClicked;
        }

        bomb.gameObject.GetOrAddComponent<ColliderEventSystem>().TriggerEntered += this.BombTriggerEntered;

        /*shuffle arrows*/
        System.Random rand = new System.Random();
        // A Fisher–Yates shuffle of on-screen positions only: the array order, and so each arrow's
        // index, stays the same. With three arrows, k is drawn from 0..2 and swapped with slot 2,
        // then drawn from 0..1 and swapped with slot 1.
        int n = arrowsToClick.Length;
        while(n > 1)
        {
            int k = rand.Next(n--);
            Vector3 zVec = arrowsToClick[n].transform.position;
            arrowsToClick[n].transform.position = arrowsToClick[k].transform.position;
            arrowsToClick[k].transform.position = zVec;
        }

        /*retrieve position*/
        string[] bombIndexes = bomb.parent.name.Split('_');
        // The start cell comes from the bomb's parent name, whose second and third
        // underscore-separated parts are the row and column; a parent named a_2_3 gives bombX 2
        // and bombY 3.
        this.bombX = int.Parse(bombIndexes[1]);
        this.bombY = int.Parse(bombIndexes[2]);

        this.timeCalc = new TimeCalculator(1.0f, this.timeCalcSpeed);


        // Opens input for the first command.
        putQ();
	}

    /// <summary>
    /// Fires for every cell the bomb's trigger touches during a tween, so a blocked cell along the
    /// path is hit as well as one at the end.
    /// </summary>
    void BombTriggerEntered(ColliderEventSystem eventTarget, Collider2D other)
    {
        ObjectSequence otherSeq = other.gameObject.GetComponent<ObjectSequence>();
        if(otherSeq != null)
        {
            /*means bomb has fallen into a block*/
            if(otherSeq.CurrentChildIndex != this.emptySequenceIndex && otherSeq.CurrentChildIndex != this.finishSequenceIndex)
            {
                // Killing the tween without completing it keeps BombMoveDone from running, so the
                // explosion is the only outcome of this move.
                bomb.DOKill();

                Debug.Log("LAND HIT");
                if(DoSound != null)
                {
                    DoSound(3);
                }

                bomb.gameObject.SetActive(false);
                ParticleSystemCleaner auxEffect = Instantiate<ParticleSystemCleaner>
                                                (bombEffectPrefab, bomb.position, Quaternion.identity);
                auxEffect.ParticleSystemDone += this.BombEffectDone;
            }
            else
            {
                // Free cells and the goal cell that the bomb passes are tinted to show the path
                // taken.
                otherSeq.CurrentChild.GetComponent<SpriteRenderer>().color = this.usedCellColor;
            }
        }
    }

    void ArrowClicked(ObjectSequence target, MouseEventType type)
    {
        if(type == MouseEventType.CLICK)
        {
            if(!canClick)
            {
                return;
            }
            // The clicked arrow's index, used only to leave its own highlight alone in the loop
            // below.
            int arrowIndex = System.Array.IndexOf<ObjectSequence>(this.arrowsToClick, target);

            if(DoSound != null)
            {
                DoSound(2);
            }
            // Only one arrow stays highlighted: the others go back to full opacity and the clicked
            // one drops to half.
            for (int i = 0; i < arrowsToClick.Length; ++i)
            {
                if (i != arrowIndex)
                {
                    SpriteRenderer tempSpriteRender = arrowsToClick[i].CurrentChild.GetComponent<SpriteRenderer>();
                    if (tempSpriteRender.color.a != 1.0f)
                    {
                        tempSpriteRender.color = new Color(tempSpriteRender.color.r, tempSpriteRender.color.g, tempSpriteRender.color.b, 1.0f);
                    }
                }
            }
            SpriteRenderer spriteRender = target.CurrentChild.GetComponent<SpriteRenderer>();
            spriteRender.color = new Color(spriteRender.color.r, spriteRender.color.g, spriteRender.color.b, 0.5f);

            // The command slot shows the same child index as the clicked arrow, and MoveBomb later
            // parses that child's name.
            this.commandArrows[currentCommandCount].setCurrentChildIndex((int)target.CurrentChildIndex);
            this.commandArrows[currentCommandCount].gameObject.SetActive(true);
            // The move starts only when this slot's number is already shown; otherwise the player
            // still has to pick one.
            if(this.commandNumbers[currentCommandCount].gameObject.activeSelf)
            {
                canClick = false;
                MoveBomb();
            }
        }
    }

    void NumberClicked(ObjectSequence target, MouseEventType type)
    {
        if(type == MouseEventType.CLICK)
        {
            if (!canClick)
            {
                return;
            }
            int numberIndex = System.Array.IndexOf<ObjectSequence>(this.numbersToClick, target);

            if (DoSound != null)
            {
                DoSound(2);
            }
            for (int i = 0; i < numbersToClick.Length; ++i)
            {
                if (i != numberIndex)
                {
                    SpriteRenderer tempSpriteRender = numbersToClick[i].CurrentChild.GetComponent<SpriteRenderer>();
                    if (tempSpriteRender.color.a != 1.0f)
                    {
                        tempSpriteRender.color = new Color(tempSpriteRender.color.r, tempSpriteRender.color.g, tempSpriteRender.color.b, 1.0f);
                    }
                }
            }
            SpriteRenderer spriteRender = target.CurrentChild.GetComponent<SpriteRenderer>();
            spriteRender.color = new Color(spriteRender.color.r, spriteRender.color.g, spriteRender.color.b, 0.5f);
            
            // Clicking another number before choosing an arrow only overwrites this slot's number.
            this.commandNumbers[currentCommandCount].setCurrentChildIndex((int)target.CurrentChildIndex);
            this.commandNumbers[currentCommandCount].gameObject.SetActive(true);
            if (this.commandArrows[currentCommandCount].gameObject.activeSelf)
            {
                canClick = false;
                MoveBomb();
            }
        }

    }

    void MoveBomb()
    {
        // The arrow child's name holds a multiplier in part 0 and the direction in part 2. The
        // distance is (number index + 1) × multiplier, so number index 2 with multiplier 1 moves
        // three cells; at row 1, up then gives row 1 − 3 = −2, which is off the grid.
        string[] splitName = this.commandArrows[currentCommandCount].CurrentChild.name.Split('_');
        int multiplier = int.Parse(splitName[0]);
        string direction = splitName[2];

        switch (direction)
        {
            case "up":
                this.bombX -= ((int)this.commandNumbers[currentCommandCount].CurrentChildIndex + 1) * multiplier;
                if(this.bombX >= 0)
                {
                    GoodMoveBomb();
                }
                else
                {
                    // The flight keeps the bomb's x and goes to the top y value.
                    BadMoveBomb(this.bomb.position.x, this.outOfGridTop);
                }
                break;
            case "right":
                this.bombY += ((int)this.commandNumbers[currentCommandCount].CurrentChildIndex + 1) * multiplier;
                // The column limit is the length of the bomb's current row, so rows can differ in
                // length.
                if (this.bombY < grid[bombX].elements.Length)
                {
                    GoodMoveBomb();
                }
                else
                {
                    BadMoveBomb(this.outOfGridRight, this.bomb.position.y);
                }
                break;
            case "down":
                this.bombX += ((int)this.commandNumbers[currentCommandCount].CurrentChildIndex + 1) * multiplier;
                if (this.bombX < grid.Length)
                {
                    GoodMoveBomb();
                }
                else
                {
                    BadMoveBomb(this.bomb.position.x, this.outOfGridDown);
                }
                break;
            case "left":
                this.bombY -= ((int)this.commandNumbers[currentCommandCount].CurrentChildIndex + 1) * multiplier;
                if (this.bombY >= 0)
                {
                    GoodMoveBomb();
                }
                else
                {
                    BadMoveBomb(this.outOfGridLeft, this.bomb.position.y);
                }
                break;
        }
        
    }

    void GoodMoveBomb()
    {
        // Setting parent keeps the world position, so the local tween to zero starts where the
        // bomb is and ends centred on the target cell; the duration comes from the world distance.
        bomb.parent = grid[this.bombX][this.bombY].transform;
        float goodMoveTime = timeCalc.calcTime(this.bomb.position, this.grid[this.bombX][this.bombY].transform.position);
        bomb.DOLocalMove(Vector3.zero, goodMoveTime).SetEase(Ease.Linear).OnComplete(BombMoveDone);
    }

    void BadMoveBomb(float outOfGridX, float outOfGridY)
    {
        // Detached so that DOMove works in world coordinates toward the off-grid point.
        bomb.parent = null;
        Vector3 goTo = new Vector3(outOfGridX, outOfGridY, 0);
        float badMoveTime = timeCalc.calcTime(this.bomb.position, goTo);

        bomb.DOMove(goTo, badMoveTime).SetEase(Ease.Linear).OnComplete(BombIsOutOfGrid);
    }

    void BombMoveDone()
    {
        // A finished move clears all highlights so the next command starts with nothing selected.
        for (int i = 0; i < arrowsToClick.Length; ++i)
        {
            SpriteRenderer tempSpriteRender = this.arrowsToClick[i].CurrentChild.GetComponent<SpriteRenderer>();
            if (tempSpriteRender.color.a != 1.0f)
            {
                tempSpriteRender.color = new Color(tempSpriteRender.color.r, tempSpriteRender.color.g, tempSpriteRender.color.b, 1.0f);
            }
        }

        for (int i = 0; i < numbersToClick.Length; ++i)
        {
            SpriteRenderer tempSpriteRender = this.numbersToClick[i].CurrentChild.GetComponent<SpriteRenderer>();
            if (tempSpriteRender.color.a != 1.0f)
            {
                tempSpriteRender.color = new Color(tempSpriteRender.color.r, tempSpriteRender.color.g, tempSpriteRender.color.b, 1.0f);
            }
        }

        // The cell reached decides the outcome: goal, blocked or free.
        uint gridElementIndex = this.grid[this.bombX][this.bombY].GetComponent<ObjectSequence>().CurrentChildIndex;
        if (gridElementIndex == this.finishSequenceIndex)
        {
            Debug.Log("FOUND FINISH");
            if (DoSound != null)
            {
                DoSound(1);
            }
            InstantiateNextLevel();
        }
        else if(gridElementIndex != this.emptySequenceIndex)
        {
            // A blocked destination whose trigger did not already end the tween is handled here
            // the same way as in BombTriggerEntered.
            Debug.Log("LAND HIT");
            if(DoSound != null)
            {
                DoSound(3);
            }
            bomb.gameObject.SetActive(false);
            ParticleSystemCleaner auxEffect = Instantiate<ParticleSystemCleaner>
                                            (bombEffectPrefab, bomb.position, Quaternion.identity);
            auxEffect.ParticleSystemDone += this.BombEffectDone;
        }
        else
        {
            // A free cell moves on to the next slot; when no slots remain, the level fails.
            currentCommandCount++;
            if(currentCommandCount >= commandArrows.Length)
            {
                Debug.Log("RAN OUT OF MOVES");
                /*error melody*/
                if(DoSound != null)
                {
                    DoSound(0);
                }
                /*disable everything, wait some time and call restartLevel()*/
                foreach(ObjectSequence commandNumber in this.commandNumbers)
                {
                    // Exceptions from an entry are swallowed so the remaining entries are still
                    // hidden.
                    try
                    {
                        commandNumber.gameObject.SetActive(false);
                    }
                    catch
                    {

                    }
                }
                foreach(ObjectSequence commandArrow in this.commandArrows)
                {
                    try
                    {
                        commandArrow.gameObject.SetActive(false);
                    }
                    catch
                    {

                    }
                }
                /*call restart*/
                if (XPilotLevelDone != null)
                {
                    // A result of 0 makes the level manager rebuild this level after a delay.
                    XPilotLevelDone(0);
                }

            }
            else
            {
                /*put question*/
                putQ();
            }
        }
    }
    
    /// <summary>
    /// Makes the won level inert before the manager slides it away. It hides the commands, removes
    /// the input handlers, turns off the bomb and cell colliders, hides the arrows, and then raises
    /// XPilotLevelDone(1).
    /// </summary>
    void InstantiateNextLevel()
    {
        /*remove commands*/
        foreach(ObjectSequence commandNumber in this.commandNumbers)
        {
            try
            {
                commandNumber.gameObject.SetActive(false);
            }
            catch
            {

            }
        }
        foreach(ObjectSequence commandArrow in this.commandArrows)
        {
            try
            {
                commandArrow.gameObject.SetActive(false);
            }
            catch
            {

            }
        }

        /*remove listeners*/
        /*unsubscribe to event anyway - safety measure*/
        foreach (ObjectSequence numberSeq in numbersToClick)
        {
            // Removing a handler that was never added leaves the event unchanged.
            numberSeq.gameObject.GetOrAddComponent<SequenceMouseEvent>().MouseEvent -= this.NumberClicked;
        }

        foreach (ObjectSequence arrowsSeq in arrowsToClick)
        {
            arrowsSeq.gameObject.GetOrAddComponent<SequenceMouseEvent>().MouseEvent -= this.ArrowClicked;
        }

        bomb.gameObject.GetOrAddComponent<ColliderEventSystem>().TriggerEntered -= this.BombTriggerEntered;
        
        /*disable colliders*/
        try
        {
            // With the bomb's collider and physics off, no trigger contacts happen while the grid
            // is moved.
            bomb.gameObject.GetComponent<BoxCollider2D>().enabled = false;
        }
        catch
        {

        }
        try
        {
            bomb.gameObject.GetComponent<Rigidbody2D>().simulated = false;
        }
        catch
        {

        }
        for(int i = 0; i < this.grid.Length; ++i)
        {
            for(int j = 0; j < this.grid[i].elements.Length; ++j)
            {
                try
                {
                    this.grid[i][j].GetComponent<BoxCollider2D>().enabled = false;
                }
                catch
                {

                }
            }
        }

        foreach(ObjectSequence arrow in this.arrowsToClick)
        {
            arrow.gameObject.SetActive(false);
        }

        /*call level done*/
        if(XPilotLevelDone != null)
        {
            XPilotLevelDone(1);
        }
    }

    /// <summary>
    /// Called when the explosion particles finish, so the failure is reported only after the effect
    /// has played.
    /// </summary>
    void BombEffectDone(ParticleSystemEvent target)
    {
        /*remove commands*/
        foreach (ObjectSequence commandNumber in this.commandNumbers)
        {
            try
            {
                commandNumber.gameObject.SetActive(false);
            }
            catch
            {

            }
        }
        foreach (ObjectSequence commandArrow in this.commandArrows)
        {
            try
            {
                commandArrow.gameObject.SetActive(false);
            }
            catch
            {

            }
        }

        if(XPilotLevelDone != null)
        {
            XPilotLevelDone(0);
        }
    }

    /// <summary>
    /// Runs when the off-grid flight tween completes.
    /// </summary>
    void BombIsOutOfGrid()
    {
        Debug.Log("BOMB OUT OF GRID");
        /*error melody*/
        if (DoSound != null)
        {
            DoSound(0);
        }

        /*disable all commands*/
        foreach (ObjectSequence commandNumber in this.commandNumbers)
        {
            try
            {
                commandNumber.gameObject.SetActive(false);
            }
            catch
            {

            }
        }
        foreach (ObjectSequence commandArrow in this.commandArrows)
        {
            try
            {
                commandArrow.gameObject.SetActive(false);
            }
            catch
            {

            }
        }

        /*reposition bomb in initial position*/
        bomb.parent = grid[0][0].transform;

        //call restart
        if (XPilotLevelDone != null)
        {
            XPilotLevelDone(0);
        }
    }

    /// <summary>
    /// Only reopens input; the next command goes into the slot that currentCommandCount points to.
    /// </summary>
    void putQ()
    {
        this.canClick = true;
    }
}
