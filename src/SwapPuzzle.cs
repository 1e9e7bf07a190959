/*
 * Runs a swap puzzle. Each round one grid is shown with six of its pictures moved to side slots,
 * and their cells are filled by pictures taken from other grids. The player swaps pictures back
 * until the send button finds every cell at its recorded position. Start loads the sounds, hooks
 * up the send button, builds the grid and side-slot randomizers and calls putQ to lay out a round.
 * PictureClicked moves pictures and SendButtonClicked judges the grid. NextRound restores every
 * moved picture before the next putQ, or ends the game when no grid is left.
 */
using UnityEngine;
using EduUtils.Visual;
using DG.Tweening;
using EduUtils.Events;
using System;
using EduUtils.Common;
using System.Collections.Generic;
using EduUtils.GameUtil;
using EduUtils.Sound;
using EduUtils.Interface;

public class SwapPuzzle : MainGameScript {
    
    //definitions
    #region Public Variables
    //UI
    public LifeHUD lifeHud;
    //SOUND
    public AudioClip goodFX;
    public AudioClip badFX;
    public AudioClip clickFX;
    //GAME ELEMENTS
    public GridRep[] grids;
    public GameObject sendButton;
    /// <summary>
    /// Side slots where removed good pictures wait; rndPicturePosition picks among them and is
    /// reset every round.
    /// </summary>
    public Transform[] goodPicturePositions;
    public Transform rightDownCorner;
    //GAME STATUS
    public bool canClick = false;
    #endregion

    #region Private Variables
    private Randomizer rndPicturePosition;
    private Randomizer rndGrid;
    /// <summary>
    /// Index into grids of the grid being solved this round; putQ sets it and every other handler
    /// reads it.
    /// </summary>
    private int goodGridIndex;
    /// <summary>
    /// At most one of these two is set at a time, because a click that would select one while the
    /// other is set swaps the two pictures instead.
    /// </summary>
    private ObjectSequence sidePictureSelected;
    private ObjectSequence normalPictureSelected;
    //SOUND
    private SoundManager sManager;
    private SoundClip goodFXClip;
    private SoundClip badFXClip;
    private SoundClip clickFXClip;
    #endregion

    #region Unity Events
    private void Start() {
        #region Preload Sounds
        SoundManager.reset();
        sManager = SoundManager.getInstance();
        goodFXClip = sManager.addSound(goodFX, "SFX");
        badFXClip = sManager.addSound(badFX, "SFX");
        clickFXClip = sManager.addSound(clickFX, "SFX");
        #endregion

        sendButton.GetOrAddComponent<MouseEventSystem>().MouseEvent += SendButtonClicked;

        // NextRound ends the game as soon as rndGrid reports no numbers left.
        rndGrid=new Randomizer(grids,false);
        rndPicturePosition=new Randomizer(goodPicturePositions,false);
        putQ();
    }
    #endregion
    #region Events
    private void SendButtonClicked(GameObject target,MouseEventType type)
    {
       // Both flags must be set: canClick is false while a result animation runs, and
       // canSendButtonClick is false after a failed send until the player makes another swap.
       if(type==MouseEventType.CLICK&&canClick&&canSendButtonClick)
        {
            canClick=false;
            // The grid counts as solved only if each good cell sits at the position putQ recorded;
            // the break leaves only the inner loop, and the outer condition then ends the scan.
            bool goodGridCompleted=true;
            for(int i=0;i<grids[goodGridIndex].Length&&goodGridCompleted;i++)
                for(int j=0;j<grids[goodGridIndex][i].elements.Length;j++)
                {
                    // Swaps copy positions exactly, so a picture put back into its own cell
                    // compares equal to its recorded position.
                    if(grids[goodGridIndex][i][j].transform.position!=(grids[goodGridIndex][i][j].GetComponent<PictureController>().originalPosition))
                       {
                        goodGridCompleted=false;
                        break;
                       }
                }
            if(goodGridCompleted)
            {
                Debug.Log("GRID IS GOOD");
                sManager.Play(goodFXClip);
                for(int i=0;i<grids[goodGridIndex].Length;i++)
                    for(int j=0;j<grids[goodGridIndex][i].elements.Length;j++)
                    {
                        // On success every good cell and every filler flies to the corner while
                        // shrinking to zero.
                        grids[goodGridIndex][i][j].transform.DOMove(rightDownCorner.position,clickAnimTime).SetEase(Ease.Linear);
                        grids[goodGridIndex][i][j].transform.DOScale(Vector3.zero,clickAnimTime).SetEase(Ease.Linear);
                    }
                foreach(ObjectSequence o in badPictures)
                {
                    o.transform.DOMove(rightDownCorner.position,clickAnimTime).SetEase(Ease.Linear);
                    o.transform.DOScale(Vector3.zero,clickAnimTime).SetEase(Ease.Linear);
                }
                // The extra 0.51 seconds lets the fly-out tweens finish before NextRound resets
                // positions and scales; canClick stays false until putQ sets it again.
                Invoke("NextRound",clickAnimTime+0.51f);
            }
            else
                {
                    // This blocks resending the same layout; PictureClicked sets it back to true
                    // after the next swap.
                    canSendButtonClick=false;
                    Debug.Log("GRID IS BAD");
                    sManager.Play(badFXClip);
                    // decreaseLifes returns the lives left; at zero the game ends, and neither the
                    // shake nor the click re-enable runs.
                    if(lifeHud.decreaseLifes()==0)
                    {
                        canClick=false;
                        Debug.Log("END GAME BAD");
                        die(MISSION_COMPLETE.MISSION_FAILED);
                        return;
                    }
                    for(int i=0;i<grids[goodGridIndex].Length;i++)
                        for(int j=0;j<grids[goodGridIndex][i].elements.Length;j++)
                        {
                            grids[goodGridIndex][i][j].transform.DOShakePosition(clickAnimTime,1.0f,10,90.0f,false,true).SetEase(Ease.Linear);
                            grids[goodGridIndex][i][j].transform.DOShakeRotation(clickAnimTime,90.0f,10,90.0f,true).SetEase(Ease.Linear);
                            grids[goodGridIndex][i][j].transform.DOShakeScale(clickAnimTime,1.0f,10,90.0f,true).SetEase(Ease.Linear);
                        }
                    foreach(ObjectSequence o in badPictures)
                    {
                        o.transform.DOShakePosition(clickAnimTime,1.0f,10,90.0f,false,true).SetEase(Ease.Linear);
                        o.transform.DOShakeRotation(clickAnimTime,90.0f,10,90.0f,true).SetEase(Ease.Linear);
                        o.transform.DOShakeScale(clickAnimTime,1.0f,10,90.0f,true).SetEase(Ease.Linear);
                    }
                    // Clicks come back only after the shake, so no picture can be moved during the
                    // animation.
                    Invoke("BadClickAnimDone",clickAnimTime);

                }
            
        }
    }

    private void NextRound()
    {
        if(!rndGrid.randomRule.hasNumbersLeft())        
        {
            Debug.Log("END GAME GOOD");
            die(MISSION_COMPLETE.MISSION_COMPLETE);
            return;
        }
        // The finished grid is hidden, and each cell is unhooked, moved back to its recorded
        // position and rescaled, which undoes both putQ's shuffle and the fly-out shrink.
        grids[goodGridIndex].gameObject.SetActive(false);
        for(int i=0;i<grids[goodGridIndex].Length;i++)
                for(int j=0;j<grids[goodGridIndex][i].elements.Length;j++)
                {
                    grids[goodGridIndex][i][j].GetOrAddComponent<SequenceMouseEvent>().MouseEvent-=PictureClicked;
                    PictureController pc=grids[goodGridIndex][i][j].GetComponent<PictureController>();
                    grids[goodGridIndex][i][j].transform.position=pc.originalPosition;
                    pc.isSidePicture=false;
                    pc.isBadPicture=false;
                    grids[goodGridIndex][i][j].transform.localScale=Vector3.one;
                }
        foreach(ObjectSequence o in badPictures)
        {
            o.gameObject.GetOrAddComponent<SequenceMouseEvent>().MouseEvent-=PictureClicked;
            PictureController pc=o.GetComponent<PictureController>();
            o.transform.position=pc.originalPosition;
            // Assigning the parent this way keeps world position, so the position restored on the
            // line before survives the reparenting.
            o.transform.parent=pc.originalParent;
            pc.isSidePicture=false;
            pc.isBadPicture=false;
            o.transform.localScale=Vector3.one;
            pc.originalParent=null;
        }
        badPictures.Clear();
        // A picture still selected at send is undimmed and let go, so the next round starts with
        // no selection.
        foreach(ObjectSequence o in new[]{sidePictureSelected,normalPictureSelected})
            if(o!=null)
            {
                SpriteRenderer rend=o.CurrentChild.GetComponent<SpriteRenderer>();
                rend.color=new Color(rend.color.r,rend.color.g,rend.color.b,1f);
            }
        sidePictureSelected=normalPictureSelected=null;
        // Resetting lets the next round draw from every side slot again.
        rndPicturePosition.randomRule.Reset();
        putQ();
    }

    private void BadClickAnimDone()
    {
        canClick=true;
    }

    private void putQ()
    {
        // Hooking clicks and recording each cell's starting position must happen before any
        // picture is moved below, because SendButtonClicked treats these positions as the solved
        // layout.
        goodGridIndex=rndGrid.getRandom();
        grids[goodGridIndex].gameObject.SetActive(true);
        int rndX, rndY;
        ObjectSequence taken=null,put=null;
        int number;
        for (int i = 0; i < grids[goodGridIndex].Length; i++)
            for (int j = 0; j < grids[goodGridIndex][i].elements.Length; j++) 
            {
                grids[goodGridIndex][i][j].GetOrAddComponent<SequenceMouseEvent>().MouseEvent += PictureClicked;
                PictureController pc = grids[goodGridIndex][i][j].GetOrAddComponent<PictureController>();
                pc.originalPosition = grids[goodGridIndex][i][j].transform.position;
            }
        // Six good cells are swapped out per round, so the chosen grid needs at least six cells
        // and grids needs at least two entries, or the redraw loops below never end.
        for (int i = 0; i < 6; i++) {
            rndX = UnityEngine.Random.Range(0, grids[goodGridIndex].Length);
            rndY = UnityEngine.Random.Range(0, grids[goodGridIndex][0].elements.Length);
            taken = grids[goodGridIndex][rndX][rndY].GetComponent<ObjectSequence>(); 
            // Redraw until the cell has not already been removed, so no good picture is sent to a
            // side slot twice.
            while(goodPicturesRemoved.Contains(taken))
            {
                rndX = UnityEngine.Random.Range(0, grids[goodGridIndex].Length);
                rndY = UnityEngine.Random.Range(0, grids[goodGridIndex][0].elements.Length);
                taken = grids[goodGridIndex][rndX][rndY].GetComponent<ObjectSequence>();
            }
            goodPicturesRemoved.Add(taken);
            // Draw a cell from any other grid and skip pictures already used as fillers; when the
            // draw lands on the good grid, put is left unchanged and the || returns before
            // Contains runs.
            do {
                number = UnityEngine.Random.Range(0, grids.Length);
                if (number != goodGridIndex) {
                    rndX = UnityEngine.Random.Range(0, grids[number].Length);
                    rndY = UnityEngine.Random.Range(0, grids[number][0].elements.Length);
                    put = grids[number][rndX][rndY].GetComponent<ObjectSequence>();
                }
            } while (number == goodGridIndex || badPictures.Contains(put));
            badPictures.Add(put); 
            PictureController pcBad = put.GetComponent<PictureController>();
            pcBad.isBadPicture = true;
            pcBad.originalParent = put.transform.parent;
            pcBad.originalPosition = put.transform.position;
            // The filler is detached so it can sit in the good grid's cell; NextRound reparents it
            // from originalParent.
            put.transform.parent = null;
            put.transform.position = taken.transform.position;
            put.gameObject.GetOrAddComponent<SequenceMouseEvent>().MouseEvent += PictureClicked;
            // Here number only holds the side-slot index; the removed good picture waits in that
            // slot, flagged as a side picture.
            taken.transform.position = goodPicturePositions[(number=rndPicturePosition.getRandom())].position;
            taken.GetComponent<PictureController>().isSidePicture=true;
        }
        taken=null;put=null;
        // Clicks open only once all six swaps are laid out.
        canClick=true;
    }

    /// <summary>
    /// Each accepted click plays the click sound and then applies the selection rules. A selected
    /// picture is marked by dimming its current child's sprite to half alpha, and it returns to
    /// full alpha when released.
    /// </summary>
    private void PictureClicked(ObjectSequence target,MouseEventType type)
    {
        if(type==MouseEventType.CLICK && canClick)
        {
            sManager.Play(clickFXClip);
            //try to change side and normal things round
            if(target.gameObject.GetComponent<PictureController>().isSidePicture)//side picture
            {
                if(normalPictureSelected!=null)
                {
                    Vector3 recv=target.transform.position;
                    target.transform.position=normalPictureSelected.transform.position;
                    target.GetComponent<PictureController>().isSidePicture=false;
                    normalPictureSelected.transform.position=recv;
                    normalPictureSelected.GetComponent<PictureController>().isSidePicture=true;
                    SpriteRenderer rend=normalPictureSelected.CurrentChild.GetComponent<SpriteRenderer>();
                    rend.color=new Color(rend.color.r,rend.color.g,rend.color.b,1f);
                    normalPictureSelected=null;
                    // Any swap re-enables sending, including one made after a failed send.
                    canSendButtonClick=true;
                }
                else
                if(sidePictureSelected==null)
                {
                    sidePictureSelected=target;
                    SpriteRenderer rend=sidePictureSelected.CurrentChild.GetComponent<SpriteRenderer>();
                    rend.color=new Color(rend.color.r,rend.color.g,rend.color.b,0.5f);
                }
                else
                if(sidePictureSelected==target)
                {
                    SpriteRenderer rend=sidePictureSelected.CurrentChild.GetComponent<SpriteRenderer>();
                    rend.color=new Color(rend.color.r,rend.color.g,rend.color.b,1f);
                    sidePictureSelected=null;
                }
                else
                {
                    SpriteRenderer rend=sidePictureSelected.CurrentChild.GetComponent<SpriteRenderer>();
                    rend.color=new Color(rend.color.r,rend.color.g,rend.color.b,1f);
                    sidePictureSelected=target;      
                    rend=target.CurrentChild.GetComponent<SpriteRenderer>();
                    rend.color=new Color(rend.color.r,rend.color.g,rend.color.b,0.5f);
                }
            }
            else //normal picture
            {
                // Mirror of the side branch: a grid picture clicked while a side picture is
                // selected trades places and side flags with it.
                if(sidePictureSelected!=null)
                {
                    Vector3 recv=target.transform.position;
                    target.transform.position=sidePictureSelected.transform.position;
                    target.GetComponent<PictureController>().isSidePicture=true;
                    sidePictureSelected.transform.position=recv;
                    sidePictureSelected.GetComponent<PictureController>().isSidePicture=false;
                    SpriteRenderer rend=sidePictureSelected.CurrentChild.GetComponent<SpriteRenderer>();
                    rend.color=new Color(rend.color.r,rend.color.g,rend.color.b,1f);
                    sidePictureSelected=null;
                    canSendButtonClick=true;
                }
                else
                if(normalPictureSelected==null)
                {
                    normalPictureSelected=target;
                    SpriteRenderer rend=normalPictureSelected.CurrentChild.GetComponent<SpriteRenderer>();
                    rend.color=new Color(rend.color.r,rend.color.g,rend.color.b,0.5f);

                }
                else
                if(normalPictureSelected==target)
                {
                    SpriteRenderer rend=normalPictureSelected.CurrentChild.GetComponent<SpriteRenderer>();
                    rend.color=new Color(rend.color.r,rend.color.g,rend.color.b,1f);
                    normalPictureSelected=null;
                }
                else
                {
                    // Two grid pictures swap places directly; both stay non-side, so their flags
                    // are left unchanged.
                    Vector3 recv=target.transform.position;
                    target.transform.position=normalPictureSelected.transform.position;
                    normalPictureSelected.transform.position=recv;
                    SpriteRenderer rend=normalPictureSelected.CurrentChild.GetComponent<SpriteRenderer>();
                    rend.color=new Color(rend.color.r,rend.color.g,rend.color.b,1f);
                    normalPictureSelected=null;
                    canSendButtonClick=true;
                }
                
            }
        }
        
    }
    #endregion
    /// <summary>
    /// Good cells already sent to a side slot, checked so putQ never picks the same one twice.
    /// </summary>
    List<ObjectSequence> goodPicturesRemoved=new List<ObjectSequence>();
    /// <summary>
    /// Pictures from other grids placed into the good grid this round; they are animated with it,
    /// and NextRound restores and clears them.
    /// </summary>
    List<ObjectSequence> badPictures=new List<ObjectSequence>();
    /// <summary>
    /// Length in seconds of the success and failure tweens, and of the wait before clicks return
    /// after a failed send.
    /// </summary>
    public float clickAnimTime=0.5f;
/// <summary>
/// Starts true, so the first send is allowed before any swap.
/// </summary>
public bool canSendButtonClick=true;
}
