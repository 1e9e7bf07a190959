/*
 * Runs one tile-matching level. Start parents each tile into a cell of its layer's grid, gives
 * each tile that has a partner the same random design as that partner, subscribes clicks on both
 * layers, and then putQ opens the board for input. Clicks go through DoClickStuff, which keeps the
 * first pick in clickedTile and compares it with the next one. A match needs equal symbol values
 * and adjacent even/odd picture indices; matched tiles are hidden, and a removed layer-1 tile
 * unlocks the layer-0 tile in the same cell. TileMahjongLevelDone fires when the tile count
 * reaches zero.
 */
using UnityEngine;
using UnityEngine.Events;
using EduUtils.Events;
using EduUtils.Visual;
using EduUtils.GameUtil;

public class TileMahjong : MonoBehaviour
{
    public ParticleSystemCleaner goodEffectPrefab;

    /// <summary>
    /// Grids are indexed [x][y]; each tile is reparented to the cell named by its TileController,
    /// which is how a removed layer-1 tile finds the layer-0 tile beneath it.
    /// </summary>
    public GridRep gridLayer0;
    public GridRep gridLayer1;

    /// <summary>
    /// tiles0, tileLayer0Sequences and tileLayer0Controllers are parallel arrays: index i in each
    /// must describe the same tile, because Start and DoClickStuff look them up by a shared index.
    /// </summary>
    public GameObject[] tiles0;
    public ObjectSequence[] tileLayer0Sequences;
    public TileController[] tileLayer0Controllers;

    /// <summary>
    /// Same parallel-array layout as layer 0.
    /// </summary>
    public GameObject[] tiles1;
    public ObjectSequence[] tileLayer1Sequences;
    public TileController[] tileLayer1Controllers;

    /// <summary>
    /// Stays false until putQ runs at the end of Start, and is set false again when the level is
    /// cleared.
    /// </summary>
    public bool canClick = false;

    /// <summary>
    /// First tile of a pending pair, or null when nothing is selected; clickedHighlight is its
    /// child 2, shown while it is selected.
    /// </summary>
    private GameObject clickedTile;
    private GameObject clickedHighlight;

    public event UnityAction TileMahjongLevelDone;
    /// <summary>
    /// Codes sent here: 0 for a failed pair, 1 for a match, 2 for a first selection.
    /// </summary>
    public event UnityAction<int> DoSound;

    /// <summary>
    /// Tiles left to clear; putQ sets it and each match lowers it by 2.
    /// </summary>
    private int numberOfTiles;


    //tile desing vars
    private Randomizer rndTileSymbol;
    private Randomizer rndTileWord;
    private Randomizer rndTileBg;
    private Randomizer rndTileDecoration;
    /// <summary>
    /// Background index shared by every paired tile in the level.
    /// </summary>
    private int bgColor;


    // Use this for initialization
    void Start()
    {
        // Randomizers are sized from the first layer-0 tile, so every tile must share its child
        // layout: 0 symbol pictures, 1 word pictures, 2 highlight, 3 background, 4 and 5
        // decoration. The symbol and word ranges use half the child count because pictures come in
        // adjacent pairs, one per tile of a pair.
        rndTileSymbol = new Randomizer(1, tiles0[0].transform.GetChild(0).gameObject.GetComponent<ObjectSequence>().children.Length / 2, false);
        rndTileWord = new Randomizer(1, tiles0[0].transform.GetChild(1).gameObject.GetComponent<ObjectSequence>().children.Length / 2, false);
        rndTileBg = new Randomizer(tiles0[0].transform.GetChild(3).gameObject.GetComponent<ObjectSequence>().children, false);
        rndTileDecoration = new Randomizer(tiles0[0].transform.GetChild(4).gameObject.GetComponent<ObjectSequence>().children, false);
        // Redraws until the result is nonzero, so background index 0 is never chosen.
        do
        {
            bgColor = rndTileBg.getRandom(false);
        } while (bgColor == 0);
        
        // The loop runs over the controller array's length, so tiles0 and tileLayer0Sequences need
        // at least as many entries.
        for (int i = 0; i < tileLayer0Controllers.Length; i++)
        {
            // Unclickable tiles also lose their collider, so they get no pointer input until
            // DoClickStuff re-enables it after the tile above is matched.
            tiles0[i].GetOrAddComponent<MouseEventSystem>().MouseEvent += Tile0Clicked;
            if(tileLayer0Controllers[i].clickable == false)
            {
                tiles0[i].GetComponent<BoxCollider2D>().enabled = false;
            }
            // DoClickStuff later relies on this parenting to find this tile under a removed
            // layer-1 tile.
            tiles0[i].transform.parent = gridLayer0[tileLayer0Controllers[i].x][tileLayer0Controllers[i].y].transform;
            TilePair tilePair = tiles0[i].GetComponent<TilePair>();
            // Setup runs from the tile that holds a partner reference and writes the same values
            // to both tiles; a tile with a null reference is set up only if another tile names it
            // as its partner.
            if (tilePair.tilePair != null)
            {
                // Random.Range with ints excludes the upper bound, so this is 0 or 1: 0 shows
                // symbol pictures (child 0), 1 shows word pictures (child 1). The value is stored
                // as symbol for the first matching check.
                int random = Random.Range(0, 2);

                tileLayer0Sequences[i].setCurrentChildIndex(random);
                tileLayer0Controllers[i].symbol = random;

                tilePair.tilePair.gameObject.GetComponent<ObjectSequence>().setCurrentChildIndex(random);
                tilePair.tilePair.symbol = random;

                tiles0[i].transform.GetChild(3).gameObject.GetComponent<ObjectSequence>().setCurrentChildIndex(bgColor);
                tilePair.tilePair.transform.GetChild(3).gameObject.GetComponent<ObjectSequence>().setCurrentChildIndex(bgColor);

                if (!rndTileDecoration.randomRule.hasNumbersLeft())
                {
                    rndTileDecoration.randomRule.Reset();
                }
                // Both decoration slots (children 4 and 5) on both tiles get the same index, so
                // the pair looks alike apart from its picture.
                int decoIndex = rndTileDecoration.getRandom(false);
                tiles0[i].transform.GetChild(4).gameObject.GetComponent<ObjectSequence>().setCurrentChildIndex(decoIndex);
                tiles0[i].transform.GetChild(5).gameObject.GetComponent<ObjectSequence>().setCurrentChildIndex(decoIndex);
                tilePair.tilePair.transform.GetChild(4).gameObject.GetComponent<ObjectSequence>().setCurrentChildIndex(decoIndex);
                tilePair.tilePair.transform.GetChild(5).gameObject.GetComponent<ObjectSequence>().setCurrentChildIndex(decoIndex);

                int changer;
                if (random == 0)
                {
                    if (!rndTileSymbol.randomRule.hasNumbersLeft())
                    {
                        rndTileSymbol.randomRule.Reset();
                    }
                    // Example: a draw of 3 gives changer 4, so this tile shows picture 4 and its
                    // partner shows picture 5. DoClickStuff accepts that even/odd adjacency as a
                    // match.
                    changer = (rndTileSymbol.getRandom(false)-1)*2; //-1 for numbers, *2 for spacing
                }
                else
                {
                    if (!rndTileWord.randomRule.hasNumbersLeft())
                    {
                        rndTileWord.randomRule.Reset();
                    }
                    changer = (rndTileWord.getRandom(false)-1)*2; //same here
                }
                // CurrentChild is the symbol or word sequence chosen by random above.
                tileLayer0Sequences[i].CurrentChild.GetComponent<ObjectSequence>().setCurrentChildIndex(changer);
                ObjectSequence childObjSeq;
                // Picks the partner's child 0 or 1 to mirror this tile's choice.
                if (random == 0)
                {
                    childObjSeq = tilePair.tilePair.gameObject.transform.GetChild(0).gameObject.GetComponent<ObjectSequence>();
                }
                else
                {
                    childObjSeq = tilePair.tilePair.gameObject.transform.GetChild(1).gameObject.GetComponent<ObjectSequence>();
                }
                childObjSeq.setCurrentChildIndex(changer+1);
            }
        }


        // Layer 1 repeats the layer-0 setup using the same randomizers, bgColor and reset checks.
        for (int i = 0; i < tileLayer1Controllers.Length; i++)
        {
            tiles1[i].GetOrAddComponent<MouseEventSystem>().MouseEvent += Tile1Clicked;
            tiles1[i].transform.parent = gridLayer1[tileLayer1Controllers[i].x][tileLayer1Controllers[i].y].transform;

            TilePair tilePair = tiles1[i].GetComponent<TilePair>();
            if (tilePair.tilePair != null)
            {
                int random = Random.Range(0, 2);

                tileLayer1Sequences[i].setCurrentChildIndex(random);
                tileLayer1Controllers[i].symbol = random;

                tilePair.tilePair.gameObject.GetComponent<ObjectSequence>().setCurrentChildIndex(random);
                tilePair.tilePair.symbol = random;

                tiles1[i].transform.GetChild(3).gameObject.GetComponent<ObjectSequence>().setCurrentChildIndex(bgColor);
                tilePair.tilePair.transform.GetChild(3).gameObject.GetComponent<ObjectSequence>().setCurrentChildIndex(bgColor);

                if (!rndTileDecoration.randomRule.hasNumbersLeft())
                {
                    rndTileDecoration.randomRule.Reset();
                }
                int decoIndex = rndTileDecoration.getRandom(false);
                tiles1[i].transform.GetChild(4).gameObject.GetComponent<ObjectSequence>().setCurrentChildIndex(decoIndex);
                tiles1[i].transform.GetChild(5).gameObject.GetComponent<ObjectSequence>().setCurrentChildIndex(decoIndex);
                tilePair.tilePair.transform.GetChild(4).gameObject.GetComponent<ObjectSequence>().setCurrentChildIndex(decoIndex);
                tilePair.tilePair.transform.GetChild(5).gameObject.GetComponent<ObjectSequence>().setCurrentChildIndex(decoIndex);

                int changer;
                if (random == 0)
                {
                    if (!rndTileSymbol.randomRule.hasNumbersLeft())
                    {
                        rndTileSymbol.randomRule.Reset();
                    }
                    changer = (rndTileSymbol.getRandom(false) - 1) * 2; //-1 for numbers, *2 for spacing
                }
                else
                {
                    if (!rndTileWord.randomRule.hasNumbersLeft())
                    {
                        rndTileWord.randomRule.Reset();
                    }
                    changer = (rndTileWord.getRandom(false) - 1) * 2; //same here
                }
                tileLayer1Sequences[i].CurrentChild.GetComponent<ObjectSequence>().setCurrentChildIndex(changer);
                ObjectSequence childObjSeq;
                if (random == 0)
                {
                    childObjSeq = tilePair.tilePair.gameObject.transform.GetChild(0).gameObject.GetComponent<ObjectSequence>();
                }
                else
                {
                    childObjSeq = tilePair.tilePair.gameObject.transform.GetChild(1).gameObject.GetComponent<ObjectSequence>();
                }
                childObjSeq.setCurrentChildIndex(changer + 1);
            }
        }


        // Called last, so input opens only after every tile is placed and designed.
        putQ();
    }

    /// <summary>
    /// Separate handlers tell DoClickStuff which layer's arrays hold the target. Only CLICK events
    /// pass, and only while canClick is true.
    /// </summary>
    private void Tile0Clicked(GameObject target, MouseEventType type)
    {
        if (canClick == false)
            return;

        if (type == MouseEventType.CLICK)
        {
            DoClickStuff(0, target);
        }
    }

    private void Tile1Clicked(GameObject target, MouseEventType type)
    {
        if (canClick == false)
            return;

        if (type == MouseEventType.CLICK)
        {
            DoClickStuff(1, target);
        }
    }

    private void DoClickStuff(int layerIndex, GameObject target)
    {
        int layerObjectIndex = System.Array.IndexOf((layerIndex == 0) ? tiles0 : tiles1, target);
        TileController[] tileControllers = (layerIndex == 0) ? tileLayer0Controllers : tileLayer1Controllers;

        // Unclickable tiles are ignored, and any current selection stays in place.
        if (tileControllers[layerObjectIndex].clickable == false)
        {
            return;
        }

        // First pick: store it, play sound 2 and show its highlight (child 2).
        if (clickedTile == null)
        {
            if (DoSound != null)
            {
                DoSound(2);
            }
            clickedTile = target;

            clickedHighlight = clickedTile.transform.GetChild(2).gameObject;

            clickedHighlight.SetActive(true);
        }
        else
        {
            // Clicking the selected tile again deselects it without a sound.
            if (clickedTile == target)
            {
                clickedHighlight.SetActive(false);
                clickedTile = null;
            }
            else
            {
                TileController clicked, selected;
                clicked = clickedTile.GetComponent<TileController>();
                selected = target.GetComponent<TileController>();
                // A symbol tile (0) never pairs with a word tile (1). A mismatch plays sound 0 and
                // clears the selection.
                if (clicked.symbol != tileControllers[layerObjectIndex].symbol) //They have to be the same tile(fish tiles, etc..)
                {
                    if(DoSound != null)
                    {
                        DoSound(0);
                    }
                    Debug.Log("The tile types are different");
                    clickedHighlight.SetActive(false);
                    clickedTile = null;
                }
                else
                {
                    // Each tile's current symbol-or-word child sequence holds its picture index.
                    ObjectSequence seq0 = clickedTile.GetComponent<ObjectSequence>().CurrentChild.GetComponent<ObjectSequence>();
                    ObjectSequence seq1 = target.GetComponent<ObjectSequence>().CurrentChild.GetComponent<ObjectSequence>();

                    bool isBadMatch=false;
                    // Pictures pair as (0,1), (2,3) and so on. A first pick of 4 needs 5, and a
                    // first pick of 5 needs 4, so the order of the two clicks does not matter.
                    if(seq0.CurrentChildIndex % 2 == 0) //if a number is even than look for one more than it, and visa versa with odds
                    {
                        if (seq1.CurrentChildIndex != seq0.CurrentChildIndex + 1)
                        {
                            isBadMatch = true;
                        }
                    }
                    else
                    {
                        if (seq1.CurrentChildIndex != seq0.CurrentChildIndex - 1)
                        {
                            isBadMatch = true;
                        }
                    }

                    if (isBadMatch)
                    {
                        Debug.Log("The tile pictures are different");
                        if (DoSound != null)
                        {
                            DoSound(0);
                        }
                        clickedHighlight.SetActive(false);
                        clickedTile = null;
                    }
                    else
                    {
                        Debug.Log("GOOD MATCH");
                        if(DoSound != null)
                        {
                            DoSound(1);
                        }

                        // Both tiles are deactivated, not destroyed. The layer-0 tile under each
                        // removed layer-1 tile becomes clickable and gets its collider back.
                        target.SetActive(false); //show goodness

                        // The layer-0 tile is found as child 0 of the grid cell at the same x and
                        // y.
                        if (selected.layer==1 && gridLayer0[selected.x][selected.y].transform.childCount > 0)
                        {
                            GameObject obj = gridLayer0[selected.x][selected.y].transform.GetChild(0).gameObject;
                            obj.GetComponent<TileController>().clickable = true;
                            obj.GetComponent<BoxCollider2D>().enabled = true;
                        }
                        clickedTile.SetActive(false); //show goodness

                        if (clicked.layer==1 && gridLayer0[clicked.x][clicked.y].transform.childCount>0)
                        {
                            GameObject obj = gridLayer0[clicked.x][clicked.y].transform.GetChild(0).gameObject;
                            obj.GetComponent<TileController>().clickable = true;
                            obj.GetComponent<BoxCollider2D>().enabled = true;
                        }
                        // Effects spawn at the positions of the now inactive tiles, before
                        // clickedTile is cleared.
                        Instantiate(goodEffectPrefab,clickedTile.transform.position,Quaternion.identity);
                        Instantiate(goodEffectPrefab, target.transform.position, Quaternion.identity);
                        clickedTile = null;

                        numberOfTiles -= 2;

                        if(numberOfTiles <= 0)
                        {
                            // Input closes before the event, so no further clicks reach the
                            // cleared board.
                            canClick = false;
                            Debug.Log("CHANGE LEVEL");
                            LevelDone();
                        }
                    }
                }
            }
        }
    }


    private void putQ()
    {
        // Example: 10 layer-0 tiles and 6 layer-1 tiles start the count at 16, which reaches 0
        // after 8 matches.
        numberOfTiles = tiles0.Length + tiles1.Length;
        canClick = true;
    }


    /// <summary>
    /// Raises TileMahjongLevelDone only when it has subscribers.
    /// </summary>
    private void LevelDone()
    {
        if(TileMahjongLevelDone != null)
        {
            TileMahjongLevelDone();
        }
    }
}
