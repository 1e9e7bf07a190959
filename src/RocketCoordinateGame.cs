/*
 * Runs a three-digit number-entry quiz on one of two coordinate boards picked at random: ports
 * show the board's numbers, and each port click appends that port's digit to the current display.
 * Once a display reaches three digits the answer is checked after the door animation; a correct
 * one shows its result and moves to the next display and question, while a wrong one costs a life
 * and resets the same question. putQ prepares each question, the win is signalled from moveResult
 * after the questions run out, and running out of lives ends the game lost.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using EduUtils.Events;
using EduUtils.GameUtil;
using EduUtils.Interface;
using EduUtils.Sound;
using EduUtils.Visual;
using DG.Tweening;
using UnityEngine;

public class RocketCoordinateGame : MainGameScript
{
    public LifeHUD lifeHud;
    public bool canClick = true;

    public AudioClip goodFX;
    public AudioClip badFX;
    public AudioClip clickFX;
    public AudioClip[] speechFX;

    public GameObject relistenButton;

    public GameObject[] resultObjects;
    /// <summary>
    /// Indexed by question and passed to the display's blinkNumber together with the matching
    /// resultObjects entry.
    /// </summary>
    public int[] resultNumbers;

    public string[] debugTexts;

    public CoordinateBoard[] boards;
    public NumberPort[] ports;
    public NumberDisplay[] dispalys;


    private CoordinateBoard currentBoard;
    /// <summary>
    /// Ports used in the current attempt; each supplies only one digit until putQ reopens them.
    /// </summary>
    private List<NumberPort> closedPorts = new List<NumberPort>();
    private NumberDisplay currentDisplay;

    /// <summary>
    /// Current question; it also selects the display, answer, result and speech clip.
    /// </summary>
    private int qIndex = 0;

    /// <summary>
    /// Set by putQ once qIndex passes the last question; moveResult reads it to end the game.
    /// </summary>
    private bool gameEndedGood = false;

    private SoundManager sManager;

    private SoundClip goodFXClip;
    private SoundClip badFXClip;
    private SoundClip clickFXClip;
    private SoundClip[] speechFXClip;

    /// <summary>
    /// The current question's spoken clip, replayed by the relisten button.
    /// </summary>
    private AudibleSound reListenSound;

    void Start()
    {
        SoundManager.reset();
        sManager = SoundManager.getInstance();

        goodFXClip = sManager.addSound(goodFX, "SFX");
        badFXClip = sManager.addSound(badFX, "SFX");

        clickFXClip = sManager.addSound(clickFX, "SFX");

        speechFXClip = new SoundClip[speechFX.Length];

        for (int i = 0; i < speechFX.Length; i++)
        {
            speechFXClip[i] = sManager.addSound(speechFX[i], "VOICE");
        }

        relistenButton.GetOrAddComponent<MouseEventSystem>().MouseEvent += RelistenButtonClicked;

        // Even odds between the first two boards; any further entries are never chosen.
        currentBoard = Random.Range(0f, 1f) < 0.5f ? boards[0] : boards[1];

        Debug.Log(currentBoard.boardName);

        for (int i = 0; i < ports.Length; i++)
        {
            // Port i shows the board's i-th number, so the board must list at least as many
            // numbers as there are ports.
            ports[i].setNumber(currentBoard.numbers[i]);
            ports[i].openDoor();

            ports[i].gameObject.AddComponent<SequenceMouseEvent>().MouseEvent += portClick;
        }

        putQ(true);

    }

    private void RelistenButtonClicked(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.Click && canClick)
        {
            if (reListenSound != null)
            {
                if (!reListenSound.isPlaying)
                {
                    reListenSound.Play();
                }
            }
            else
            {
                // qTypes are 1-based: type 1 uses speechFXClip[0].
                reListenSound = sManager.Play(speechFXClip[currentBoard.qTypes[qIndex] - 1]);
            }
        }
    }

    private void portClick(ObjectSequence target, MouseEventType type)
    {
        if (type == MouseEventType.Click && canClick)
        {
            NumberPort port = target.gameObject.GetComponent<NumberPort>();

            // A closed port has already given a digit in this attempt.
            if (closedPorts.Contains(port))
            {
                return;
            }

            // A leading zero is refused, so three accepted digits always give a value from 100 to
            // 999.
            if (currentDisplay.getNumber() == 0 && target.CurrentChildIndex == 0)
            {
                return;
            }

            // Once the value reaches 100, further clicks are ignored until putQ resets the
            // display, which also blocks input while the answer is being checked.
            if (currentDisplay.getNumber() < 100)
            {
                sManager.Play(clickFXClip);

                float animationTime = port.closeDoor();

                // Appends the digit taken from the port's child index: clicks on 3, then 4, then 7
                // give 3, 34 and 347.
                currentDisplay.setNumber(currentDisplay.getNumber() * 10 + (int)target.CurrentChildIndex);

                closedPorts.Add(port);

                int newNumber = currentDisplay.getNumber();

                if (newNumber >= 100)
                {
                    StartCoroutine(DoGoodOrBadAnswerStuff(newNumber, animationTime));
                }
            }
        }
    }

    private IEnumerator DoGoodOrBadAnswerStuff(int currentNumber, float waitTime)
    {
        // Waits for the door animation of the last port to finish before judging.
        yield return new WaitForSeconds(waitTime);

        if (currentNumber == currentBoard.answers[qIndex])
        {
            Debug.Log("good answer, do next question");

            sManager.Play(goodFXClip);

            // Started before qIndex changes, so it receives this question's result number and
            // object.
            StartCoroutine(moveResult(currentDisplay, resultNumbers[qIndex], resultObjects[qIndex]));

            qIndex++;
            currentDisplay.setLight(0);

            // After the last question this call only sets gameEndedGood; moveResult is still
            // waiting, so it sees the flag when it resumes.
            putQ();
        }
        else
        {
            Debug.Log("Bad answer!");

            sManager.Play(badFXClip);

            if (lifeHud.decreaseLifes() == 0)
            {
                canClick = false;
                Debug.Log("END GAME BAD");
                die(0);
            }
            else
            {
                // After the blink, putQ(false) reopens the ports and resets the same display
                // without replaying the question.
                StartCoroutine(blinkBadAnswer());
            }
        }
    }

    private IEnumerator moveResult(NumberDisplay display, int number, GameObject result)
    {
        yield return new WaitForSeconds(display.blinkNumber(number, result));
        // Ends the game only for the result started after the final question, and only when its
        // result number is 1.
        if (gameEndedGood && number == 1)
        {
            Debug.Log("end game good!");
            die(1);
        }
    }

    private IEnumerator blinkBadAnswer()
    {
        yield return new WaitForSeconds(currentDisplay.blinkLight(8));
        putQ(false);
    }

    /// <summary>
    /// Prepares question qIndex: optionally restarts its speech, reopens every closed port, and
    /// zeroes and lights the matching display; past the last question it only flags the win.
    /// </summary>
    private void putQ(bool sayQuestion = true)
    {
        if (qIndex >= currentBoard.qTypes.Length)
        {
            gameEndedGood = true;
            return;
        }

        if (sayQuestion)
        {
            if (reListenSound != null && reListenSound.isPlaying)
            {
                reListenSound.Stop();
            }
            reListenSound = sManager.Play(speechFXClip[currentBoard.qTypes[qIndex] - 1]);
            Debug.Log(debugTexts[currentBoard.qTypes[qIndex] - 1] + " (" + currentBoard.answers[qIndex] + ")");
        }

        foreach (NumberPort item in closedPorts)
        {
            item.openDoor();
        }

        closedPorts = new List<NumberPort>();
        // Each question uses its own display, so dispalys needs an entry per question.
        currentDisplay = dispalys[qIndex];
        currentDisplay.setNumber(0);
        currentDisplay.setLight(1);
    }
}
