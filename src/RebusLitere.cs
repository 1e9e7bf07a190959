/*
 * Runs a word-grid puzzle: the player toggles cells of a randomly chosen grid, and whenever the
 * selected readable cells spell a word shown by one of the book images, with no stray selected
 * cells left over, the book images start pulsing and clicking the matching one scores it. putQ
 * sets up the grid and the book pictures, GridCellClicked toggles cells and detects a formed word
 * through GetAllGridWords, and BookImageClicked checks the clicked book against the same scan. A
 * wrong book click costs a life and ends the game at zero; the fourth found word plays an effect
 * whose completion ends the game as won.
 */
using System.Collections;
using System.Collections.Generic;
using EduUtils;
using EduUtils.Events;
using EduUtils.GameUtil;
using EduUtils.Interface;
using EduUtils.Sound;
using EduUtils.Visual;
using DG.Tweening;
using UnityEngine;

public class RebusLitere : MainGameScript
{
    public LifeHUD lifeHud;

    public AudioClip goodFX;
    public AudioClip badFX;
    public AudioClip clickFX;

    /// <summary>
    /// Minimum run length counted as a word; it also limits where a run may start, because a start
    /// later than the line length minus this value leaves too few cells.
    /// </summary>
    public int smallestWordLettersCount = 5;
    /// <summary>
    /// Alpha given to a used book image and its background; other code treats alpha exactly 1 as
    /// still unused, so this value must stay below 1.
    /// </summary>
    public float usedAlphaValue = 0.58f;

    public ParticleSystemCleaner goodEffectPrefab;

    /// <summary>
    /// Candidate grids indexed [row][column]; each cell has an ObjectSequence whose child index 1
    /// means selected and 0 unselected, plus a LetterController.
    /// </summary>
    public GridRep[] grids;

    /// <summary>
    /// Each book image's current child index picks which bookImageParts entry for that book
    /// supplies its word.
    /// </summary>
    public ObjectSequence[] bookImages;

    /// <summary>
    /// Indexed [book][book child index]; putQ sets the picked entry's child index to the grid
    /// index, and that child's name up to the first underscore is the expected word.
    /// </summary>
    public MultiDimensionalSpriteArray[] bookImageParts;

    public Color letterBackgroundColor;
    public Color letterColor;

    /// <summary>
    /// Master input gate: false until putQ finishes, and set false again when the game ends either
    /// way.
    /// </summary>
    public bool canClick = false;

    public float bookImagesScaleTime = 0.3f;
    public float bookImagesScaleValue = 0.8f;

    private int currentGridIndex;
    private Randomizer rndGrid;
    private Randomizer rndImage;

    private int wordsFound;

    /// <summary>
    /// Keeps AnimateBookImages looping; it is set true only when a grid click forms a book's word,
    /// and the loop is ended by StopAllCoroutines, not by clearing this flag.
    /// </summary>
    private bool isWordFormed;
    /// <summary>
    /// Books already penalised for the current grid layout, so repeated wrong clicks on one image
    /// cost a single life; emptied on every grid click and in putQ.
    /// </summary>
    private List<ObjectSequence> alreadyClicked;

    /// <summary>
    /// Set true when the pulsing starts after a formed word and false after a correct book click.
    /// </summary>
    private bool canBookImageClick;

    private SoundManager sManager;

    private SoundClip goodFXClip;
    private SoundClip badFXClip;
    private SoundClip clickFXClip;

    private void Start()
    {
        SoundManager.reset();
        sManager = SoundManager.getInstance();

        goodFXClip = sManager.addSound(goodFX, "SFX");
        badFXClip = sManager.addSound(badFX, "SFX");

        clickFXClip = sManager.addSound(clickFX, "SFX");

        foreach (ObjectSequence bookImage in bookImages)
        {
            // Book images get their click handler once here; grid cells are hooked in putQ after a
            // grid has been picked.
            bookImage.gameObject.GetOrAddComponent<SequenceMouseEvent>().MouseEvent += BookImageClicked;
        }

        rndGrid = new Randomizer(grids, false);
        // The book randomizer is built on the first book's children, so every book image is
        // expected to have the same number of children.
        rndImage = new Randomizer(bookImages[0].children, false);

        putQ();
    }
 
    /// <summary>
    /// Scores a click on a book image: the book's word is looked up among the current grid words,
    /// and it counts only if that word is spelled and no other selected, readable cell remains on
    /// the grid.
    /// </summary>
    private void BookImageClicked(ObjectSequence target, MouseEventType type)
    {
        // Ignored unless a word has just been formed and this image has not already cost a life
        // for the current layout.
        if (type == MouseEventType.Click && canClick && canBookImageClick && !alreadyClicked.Contains(target))
        {
            int bookIndex = System.Array.IndexOf(bookImages, target);
            int bookPartIndex = (int)target.CurrentChildIndex;

            // The word is the part sprite's name up to the first underscore, so any suffix after
            // an underscore is dropped.
            string currentBookWord = bookImageParts[bookIndex][bookPartIndex].CurrentChild.name.Split('_')[0];

            foreach (KeyValuePair<string, List<GridPoint>> gridWord in GetAllGridWords())
            {
                if (gridWord.Key == currentBookWord)
                {
                    // Stray check: any selected, readable cell outside this word's points fails
                    // the click; cells flagged dontChangeReadProperty are exempt and may stay
                    // selected.
                    bool wordFormed = true;

                    for (int i = 0; i < grids[currentGridIndex].Length; i++)
                    {
                        // Leaves the row loop once the inner loop has found a stray cell.
                        if (!wordFormed)
                        {
                            break;
                        }

                        for (int j = 0; j < grids[currentGridIndex][i].elements.Length; j++)
                        {
                            if (!gridWord.Value.Contains(new GridPoint(i, j)))
                            {
                                GameObject item = grids[currentGridIndex][i][j];
                                LetterController letterController = item.GetComponent<LetterController>();
                                if (item.GetComponent<ObjectSequence>().CurrentChildIndex == 1 && letterController.canBeRead && !letterController.dontChangeReadProperty)
                                {
                                    wordFormed = false;
                                    break;
                                }
                            }
                        }
                    }

                    if (!wordFormed)
                    {
                        Debug.Log("BAD CLICK");

                        sManager.Play(badFXClip);

                        // Recorded so this image cannot cost a second life until the grid changes.
                        alreadyClicked.Add(target);

                        // decreaseLifes returns the lives left; reaching 0 locks input and ends
                        // the game with die(0).
                        if (lifeHud.decreaseLifes() == 0)
                        {
                            canClick = false;
                            Debug.Log("END GAME BAD");
                            die(0);
                        }

                        return;
                    }
                    else
                    {
                        // Runs while the target still has full alpha, so its scale is restored to
                        // one before it is faded below.
                        ResetBookImages();

                        Debug.Log("GOOD CLICK");

                        sManager.Play(goodFXClip);

                        canBookImageClick = false;

                        wordsFound++;

                        // Unsubscribed so a scored image never reacts again, even after later grid
                        // changes.
                        target.gameObject.GetComponent<SequenceMouseEvent>().MouseEvent -= BookImageClicked;

                        SpriteRenderer renderer = target.CurrentChild.GetComponent<SpriteRenderer>();
                        // Fading below alpha 1 is what excludes this image from later pulsing and
                        // scale resets.
                        renderer.color = new Color(renderer.color.r, renderer.color.g, renderer.color.b, usedAlphaValue);

                        SpriteRenderer bookBackgroundRenderer = target.transform.parent.GetChild(0).gameObject.GetComponent<SpriteRenderer>();
                        bookBackgroundRenderer.color = new Color(bookBackgroundRenderer.color.r, bookBackgroundRenderer.color.g, bookBackgroundRenderer.color.b, usedAlphaValue);

                        // Walks the points by the word's character count, which relies on each
                        // cell adding exactly one character after the letter-name mapping in
                        // GetAllGridWords.
                        for (int i = 0; i < gridWord.Key.Length; i++)
                        {
                            GameObject item = grids[currentGridIndex][gridWord.Value[i].x][gridWord.Value[i].y];
                            LetterController letterController = item.GetComponent<LetterController>();

                            // Cells flagged dontChangeReadProperty stay readable and can belong to
                            // later words; the others now end any run that reaches them in later
                            // scans.
                            if (!letterController.dontChangeReadProperty)
                            {
                                letterController.canBeRead = false;
                            }

                            ObjectSequence seq = item.GetComponent<ObjectSequence>();
                            // Recolouring leaves the cell's renderer non-white, which
                            // GridCellClicked treats as a marker: the next click on that cell only
                            // restores white.
                            seq.CurrentChild.GetComponent<SpriteRenderer>().color = letterBackgroundColor;
                            seq.CurrentChild.transform.GetChild(0).gameObject.GetComponent<ObjectSequence>().CurrentChild.GetComponent<SpriteRenderer>().color = letterColor;
                        }

                        // Four correct books win: input locks, and the game ends in GoodEffectDone
                        // once the particle effect reports completion.
                        if (wordsFound >= 4)
                        {
                            canClick = false;
                            ParticleSystemCleaner goodEffect = ParticleSystemCleaner.Instantiate(goodEffectPrefab, Vector3.zero, Quaternion.identity);
                            goodEffect.ParticleSystemDone += GoodEffectDone;
                        }

                        return;
                    }
                }
            }

            // Reached when no grid word equals the book's word; the penalty is the same as for a
            // stray-cell failure.
            Debug.Log("BAD CLICK");

            sManager.Play(badFXClip);

            alreadyClicked.Add(target);

            if (lifeHud.decreaseLifes() == 0)
            {
                canClick = false;
                Debug.Log("END GAME BAD");
                die(0);
            }
        }
    }

    private void GoodEffectDone(ParticleSystemEvent target)
    {
        Debug.Log("END GAME GOOD");
        die(1);
    }

    /// <summary>
    /// Scans every row, then every column, of the current grid and maps each spelled word to its
    /// cell points. In each line only the first selected readable cell that can still begin a long
    /// enough run is taken; letters are appended while cells stay selected and readable, and the
    /// run is kept if it reaches smallestWordLettersCount. With 7 columns and a minimum of 5,
    /// starts are tried at columns 0 to 2; a run covering columns 1 to 5 has 5 cells and is kept,
    /// one covering 1 to 4 is dropped, and later runs in that line are never tried.
    /// </summary>
    private Dictionary<string, List<GridPoint>> GetAllGridWords()
    {
        Dictionary<string, List<GridPoint>> dictionar = new Dictionary<string, List<GridPoint>>();

        for (int i = 0; i < grids[currentGridIndex].Length; i++)
        {
            int startIndex = -1;

            // The <= bound lets a start sit exactly where a minimum-length run would end on the
            // last column.
            for (int j = 0; j <= grids[currentGridIndex][i].elements.Length - smallestWordLettersCount; j++)
            {
                GameObject item = grids[currentGridIndex][i][j];
                if (item.GetComponent<ObjectSequence>().CurrentChildIndex == 1 && item.GetComponent<LetterController>().canBeRead)
                {
                    startIndex = j;
                    break;
                }
            }

            if (startIndex >= 0)
            {
                List<GridPoint> gridPositions = new List<GridPoint>();

                string word = "";
                for (int j = startIndex; j < grids[currentGridIndex][i].elements.Length; j++)
                {
                    GameObject item = grids[currentGridIndex][i][j];
                    ObjectSequence objSeq = item.GetComponent<ObjectSequence>();
                    // A run ends at the first unselected or unreadable cell, or at the end of the
                    // row.
                    if (!item.GetComponent<LetterController>().canBeRead || objSeq.CurrentChildIndex == 0)
                    {
                        break;
                    }

                    //GET THE INSIDE TRANSFORM SPRITE LETER AND ADD IT TO THE WORD

                    gridPositions.Add(new GridPoint(i, j));

                    // The letter is the current child name of the nested ObjectSequence under the
                    // cell's current child; two names are mapped below so that each cell adds a
                    // single character.
                    string letter = objSeq.CurrentChild.transform.GetChild(0).gameObject.GetComponent<ObjectSequence>().CurrentChild.name;


                    //FIXES T AND A LETTERS!
                    if (letter == "TA")
                    {
                        letter = "T";
                    }

                    if (letter == "AA")
                    {
                        letter = "A";
                    }

                    word += letter;
                }

                // Dictionary.Add throws on a repeated key, so no two kept runs on the grid may
                // spell the same word.
                if (gridPositions.Count >= smallestWordLettersCount)
                {
                    dictionar.Add(word, gridPositions);
                }
            }
        }

        // Columns reuse the row logic with indices swapped; the column count comes from row 0, so
        // all rows are expected to share its length.
        for (int i = 0; i < grids[currentGridIndex][0].elements.Length; i++)
        {
            int startIndex = -1;

            for (int j = 0; j <= grids[currentGridIndex].Length - smallestWordLettersCount; j++)
            {
                GameObject item = grids[currentGridIndex][j][i];
                if (item.GetComponent<ObjectSequence>().CurrentChildIndex == 1 && item.GetComponent<LetterController>().canBeRead)
                {
                    startIndex = j;
                    break;
                }
            }

            if (startIndex >= 0)
            {
                List<GridPoint> gridPositions = new List<GridPoint>();

                string word = "";
                for (int j = startIndex; j < grids[currentGridIndex].Length; j++)
                {
                    GameObject item = grids[currentGridIndex][j][i];
                    ObjectSequence objSeq = item.GetComponent<ObjectSequence>();
                    if (!item.GetComponent<LetterController>().canBeRead || objSeq.CurrentChildIndex == 0)
                    {
                        break;
                    }

                    // Points are stored as (row, column), as in the row pass, so BookImageClicked
                    // can index the grid the same way for both directions.
                    gridPositions.Add(new GridPoint(j, i));

                    //GET THE INSIDE TRANSFORM SPRITE LETER AND ADD IT TO THE WORD

                    string letter = objSeq.CurrentChild.transform.GetChild(0).gameObject.GetComponent<ObjectSequence>().CurrentChild.name;

                    //FIXES T AND A LETTER
                    if (letter == "TA")
                    {
                        letter = "T";
                    }

                    if (letter == "AA")
                    {
                        letter = "A";
                    }

                    word += letter;
                }

                if (gridPositions.Count >= smallestWordLettersCount)
                {
                    dictionar.Add(word, gridPositions);
                }
            }
        }

        return dictionar;
    }

    /// <summary>
    /// Sets up a round: picks and shows a random grid, hooks its cells, syncs each cell's two
    /// sprite sequences, and deals a random picture to each book with its word chosen for this
    /// grid.
    /// </summary>
    private void putQ()
    {
        alreadyClicked = new List<ObjectSequence>();

        currentGridIndex = rndGrid.getRandom(false);

        grids[currentGridIndex].gameObject.SetActive(true);

        for (int i = 0; i < grids[currentGridIndex].Length; i++)
        {
            for (int j = 0; j < grids[currentGridIndex][i].elements.Length; j++)
            {
                grids[currentGridIndex][i][j].gameObject.GetOrAddComponent<SequenceMouseEvent>().MouseEvent += GridCellClicked;

                ObjectSequence preferredLetterSprite = grids[currentGridIndex][i][j].transform.GetChild(0).GetChild(0).gameObject.GetComponent<ObjectSequence>();

                ObjectSequence parentSpriteSequence = grids[currentGridIndex][i][j].transform.GetChild(1).GetChild(0).gameObject.GetComponent<ObjectSequence>();

                // Copies the child index of the first child's sequence into the second child's
                // sequence, so both show the same entry.
                parentSpriteSequence.setCurrentChildIndex((int)preferredLetterSprite.CurrentChildIndex);
            }
        }

        int randomedBook = 0;
        for (int i = 0; i < bookImages.Length; i++)
        {
            randomedBook = rndImage.getRandom(false);

            bookImages[i].setCurrentChildIndex(randomedBook);
            // The part sequence's child is chosen by grid index, so the same book picture expects
            // a different word on each grid.
            bookImageParts[i][randomedBook].setCurrentChildIndex(currentGridIndex);
        }

        // Input opens only after setup is complete.
        canClick = true;
    }

    /// <summary>
    /// Toggles a grid cell, then re-scans the grid and starts the book pulsing if any book's word
    /// is now spelled with no stray selected cells.
    /// </summary>
    private void GridCellClicked(ObjectSequence target, MouseEventType type)
    {
        if (type == MouseEventType.Click && canClick)
        {

            sManager.Play(clickFXClip);

            // Any grid change clears penalised books so they can be tried again.
            alreadyClicked = new List<ObjectSequence>();

            SpriteRenderer renderer = target.CurrentChild.GetComponent<SpriteRenderer>();

            // A non-white renderer marks a cell recoloured by a found word; this click only
            // restores white to the cell and its letter and does not toggle it.
            if (renderer.color != Color.white)
            {
                renderer.color = Color.white;
                target.CurrentChild.transform.GetChild(0).gameObject.GetComponent<ObjectSequence>().CurrentChild.GetComponent<SpriteRenderer>().color = Color.white;
                return;
            }

            // Flips between unselected (0) and selected (1).
            target.setCurrentChildIndex(target.CurrentChildIndex == 0 ? 1 : 0);

            // Stops any current pulsing before the new grid state is evaluated.
            ResetBookImages();

            isWordFormed = false;

            Dictionary<string, List<GridPoint>> dictionar = GetAllGridWords();

            // Stops at the first book whose word is formed; the stray-cell check inside is the
            // same one BookImageClicked applies.
            for (int i = 0; i < bookImages.Length && !isWordFormed; i++)
            {
                int bookPartIndex = (int)bookImages[i].CurrentChildIndex;
                string currentBookWord = bookImageParts[i][bookPartIndex].CurrentChild.name.Split('_')[0];

                foreach (KeyValuePair<string, List<GridPoint>> gridWord in dictionar)
                {
                    if (gridWord.Key == currentBookWord)
                    {
                        bool wordFormed = true;

                        for (int j = 0; j < grids[currentGridIndex].Length && wordFormed; j++)
                        {
                            for (int k = 0; k < grids[currentGridIndex][j].elements.Length; k++)
                            {
                                if (!gridWord.Value.Contains(new GridPoint(j, k)))
                                {
                                    GameObject item = grids[currentGridIndex][j][k];
                                    LetterController letterController = item.GetComponent<LetterController>();
                                    if (item.GetComponent<ObjectSequence>().CurrentChildIndex == 1 && letterController.canBeRead && !letterController.dontChangeReadProperty)
                                    {
                                        wordFormed = false;
                                        break;
                                    }
                                }
                            }
                        }

                        if (wordFormed)
                        {
                            isWordFormed = true;
                            // Pulsing, and with it canBookImageClick, begins only here.
                            StartCoroutine(AnimateBookImages());
                            break;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Stops every coroutine on this component, which ends AnimateBookImages, kills tweens on the
    /// book parents, and restores scale one only for unused, full-alpha books.
    /// </summary>
    private void ResetBookImages()
    {
        StopAllCoroutines();

        foreach (ObjectSequence item in bookImages)
        {
            item.transform.parent.DOKill();
            if (item.CurrentChild.GetComponent<SpriteRenderer>().color.a == 1)
            {
                item.transform.parent.localScale = Vector3.one;
            }
        }
    }

    /// <summary>
    /// Pulses every unused book between bookImagesScaleValue and full scale, one tween per
    /// bookImagesScaleTime: with 0.8 and 0.3 the parents tween to 0.8, then 1, then 0.8 again every
    /// 0.3 seconds, until ResetBookImages stops it.
    /// </summary>
    private IEnumerator AnimateBookImages()
    {
        canBookImageClick = true;

        float scaleValue = bookImagesScaleValue;
        while (isWordFormed)
        {

            foreach (ObjectSequence item in bookImages)
            {
                if (item.CurrentChild.GetComponent<SpriteRenderer>().color.a == 1)
                {
                    item.transform.parent.DOScale(new Vector3(scaleValue, scaleValue, scaleValue), bookImagesScaleTime).SetEase(Ease.Linear);
                }
            }

            // Compares against the same field value it was set from, so the target scale
            // alternates exactly between the two values.
            scaleValue = scaleValue == bookImagesScaleValue ? 1 : bookImagesScaleValue;

            yield return new WaitForSeconds(bookImagesScaleTime);
        }
    }
}
