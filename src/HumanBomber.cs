/*
 * The player's bomber. On Start it registers with its grid and takes over the shared keyboard
 * system with arrows, WASD, Space and P. It drops bombs on Space and moves in one direction per
 * frame from the held keys. bombCount tracks bombs still alive: it rises when one is placed and
 * falls when that bomb's BombDone fires.
 */
using EduUtils.Events;
using UnityEngine;

public class HumanBomber : BomberCharacter {

    private KeyboardEventSystem kBoard;
    public int maxBombCount = 2;
    public BomberBomb bombPrefab;
    private int bombCount = 0;

    private BomberGameManager mainScript;

    protected override void Start() {
        base.Start();
        grid.registerHuman(this);
        
        KeyboardEventSystem.reset();

        this.kBoard = KeyboardEventSystem.getInstance();
        this.kBoard.addKey(
            KeyCode.UpArrow, KeyCode.DownArrow,
            KeyCode.LeftArrow, KeyCode.RightArrow,
            KeyCode.Space
        );

        // Pairs each letter with an arrow key or Space, so W, A, S, D and P act as the keys they
        // are mapped to.
        this.kBoard.addMap(KeyCode.A, KeyCode.LeftArrow);
        this.kBoard.addMap(KeyCode.S, KeyCode.DownArrow);
        this.kBoard.addMap(KeyCode.D, KeyCode.RightArrow);
        this.kBoard.addMap(KeyCode.W, KeyCode.UpArrow);
        this.kBoard.addMap(KeyCode.P, KeyCode.Space);

        this.kBoard.KeyBoardEvent += KBoard_KeyBoardEvent;

        // Needs a scene object named SCRIPT that carries the BomberGameManager.
        this.mainScript = GameObject.Find("SCRIPT").GetComponent<BomberGameManager>();
    }

    private void KBoard_KeyBoardEvent(KeyboardEventType keyboardEventType, KeyCode keyCode) {
        // A bomb is placed only on Space key-down, when the current pad holds no bomb and fewer
        // than maxBombCount are alive. With the default 2, a third press while two are live does
        // nothing.
        if(keyboardEventType == KeyboardEventType.KeyDown &&
           keyCode == KeyCode.Space && 
           !this.currentPosition.hasBomb() &&
           bombCount < maxBombCount
        ) {
            this.mainScript.sManager.Play(this.mainScript.putBombFXClip);
            BomberBomb bomb = Instantiate(bombPrefab);

            bomb.transform.parent = this.currentPosition.transform;
            bomb.transform.localPosition = Vector3.zero;
            bomb.grid = this.grid;
            bomb.currentParent = this.currentPosition;
            bomb.BombDone       += Bomb_BombDone;
            bomb.ExplodeSound   += Bomb_ExplodeSound;

            bombCount ++;
        }
    }

    private void Bomb_ExplodeSound() {
        this.mainScript.sManager.Play(this.mainScript.explodeFXClip);
    }

    private void Bomb_BombDone() {
        this.bombCount --;
        //security check in case the number gets buggy
        if(this.bombCount < 0) {
            this.bombCount = 0;
        } 
    }

    private void Update() {
        // Checked in the order down, up, left, right; the first held key wins, so at most one move
        // is tried per frame.
        if (kBoard.isPressed(KeyCode.DownArrow)) {
            MoveDown();
            return;
        }

        if (kBoard.isPressed(KeyCode.UpArrow)) {
            MoveUp();
            return;
        }


        if (kBoard.isPressed(KeyCode.LeftArrow)) {
            MoveLeft();
            return;
        }

        if (kBoard.isPressed(KeyCode.RightArrow)) {
            MoveRight();
            return;
        }
    }

    /// <summary>
    /// Code 0 plays the bad sound and takes a life before the base kill runs, once per death.
    /// </summary>
    public override void Kill() {
        if (isDead)
            return;
        this.mainScript.CurrentLevel_DoSound(0);
        base.Kill();
    }
}
