/*
 * Wanders on its own. It picks a random direction that has a neighbour, keeps moving that way
 * while moves succeed, and picks again when one fails. Moves pass checkFire, so it won't step onto
 * burning pads. Any HumanBomber sharing its pad is killed. On death it plays the manager's good
 * sound through the BomberGameManager found on the object named "SCRIPT".
 */
using EduUtils.Common;
using UnityEngine;

public class BomberEnemy : BomberCharacter
{
    private delegate bool HasChildInDirectionDelegate(BomberPad pad);

    private delegate bool MoveDelegate(bool checkFire);

    /// <summary>
    /// Both arrays use the index order up, down, left, right; currentDirection indexes both, and -1
    /// means no direction.
    /// </summary>
    private HasChildInDirectionDelegate[] directionChecks;
    private MoveDelegate[] directionMove;
    private int currentDirection = -1;
    private BomberGameManager mainScript;
    
    protected override void Start()
    {
        mainScript = GameObject.Find("SCRIPT").GetComponent<BomberGameManager>();
        directionChecks = new HasChildInDirectionDelegate[]
            { grid.hasAbove, grid.hasBelow, grid.hasToLeft, grid.hasToRight };
        directionMove =
            new MoveDelegate[] { MoveUp, MoveDown, MoveLeft, MoveRight };
        chooseDirection();
        base.Start();
        
        grid.registerEnemy(this);
        
    }

    void chooseDirection()
    {
        // Tries the four indices in random order and takes the first one with a neighbour. This
        // checks only that a neighbour exists, not its pad type, so the chosen move can still fail
        // in Update.
        int[] numbers = {0, 1, 2, 3}; //Reffers to indexes of array above
        ArrayUtils.randomize(ref numbers);
        foreach (int n in numbers)
        {
            if (directionChecks[n](currentPosition))
            {
                currentDirection = n;
                return;
            }
        }

        currentDirection = -1;
    }

    void Update()
    {
        if (isDead)
            return;
        
        BomberCharacter[] characters = currentPosition.getCharacters();
        // More than one character on this pad means someone shares it; only HumanBomber characters
        // are killed, never other enemies.
        if (characters.Length > 1)
        {
            foreach (var character in characters)
            {
                if (character is HumanBomber)
                    character.Kill();
            }
        }
        
        if (currentDirection != -1 && canMove)
        {
            // A move is tried only after the previous one ends. On failure the walk animation
            // stops and a new direction is chosen, to be tried next frame.
            if (!directionMove[currentDirection](true))
            {
                getCurrentState().enabled = false;
                chooseDirection();
            }
            else
                getCurrentState().enabled = true;
        }
        else if (currentDirection == -1)
        {
            chooseDirection();
        }
    }

    public override void Kill()
    {
        if (isDead)
            return;
        // The isDead guard keeps the sound from playing twice.
        mainScript.sManager.Play(mainScript.goodFXClip);
        base.Kill();
    }
}
