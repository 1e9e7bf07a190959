/*
 * Runs toAsk rounds of a buzzer quiz between the player and the Ali side. putQ picks a question
 * and a slot for the correct answer, then slides the panels in. StartRound starts the clock and
 * schedules Ali's buzz at a random time; the player buzzes with the red button. A first wrong
 * answer from either side gives the other a payback turn, and a second ends the round. Correct
 * answers add pointsToGive. Wrong player answers and timeouts cost lives, and zero lives ends the
 * game with die(0). After the last round the scores decide. Steps chain through Invoke and DOTween
 * OnComplete, and CancelInvoke drops pending Ali actions.
 */
using DG.Tweening;
using EduUtils.Events;
using EduUtils.GameUtil;
using EduUtils.Interface;
using EduUtils.Sound;
using EduUtils.Visual;
using UnityEngine;

public class QuestionAndAnswer : MainGameScript
{
    public LifeHUD lifeHud;

    public AudioClip goodFX,badFX,clickFX;
    public ParticleSystemCleaner goodEffectPrefab;
    public float redButtonYMoveAmount = 0.5f;
    /// <summary>
    /// Seconds for one full turn of the clock arrow; finishing the turn calls RanOutOfTime.
    /// </summary>
    public float clockTime = 60; //60 second
    /// <summary>
    /// StartRound draws Ali's buzz delay uniformly between min and max seconds; with the defaults
    /// of 20 to 60 and clockTime 60, Ali can buzz up to the end of the clock.
    /// </summary>
    public float aliReactionTimeMin = 20;
    public float aliReactionTimeMax = 60;
    
    public ObjectSequence aliHead;
    public ObjectSequence question;
    public ObjectSequence[] answers;
    /// <summary>
    /// Indexed by answer slot, then by question index; putQ shows child 0 as the correct text and
    /// children 1 or 2 as wrong ones.
    /// </summary>
    public MultiDimensionalSpriteArray[] answerSequences; //q, a
    public float questionPanelX = -6.34f;
    public float answerPanelsX = 6.37f;

    public Transform aliHandTransform;
    public GameObject redButton;
    public Transform redButtonTransform;

    public ObjectSequence[] aliScoreNumbers;
    public ObjectSequence[] playerScoreNumbers;

    public ObjectSequence playerLightBulb;
    public ObjectSequence aliLightBulb;

    public int pointsToGive = 600;
    
    public int toAsk = 7;
    private int asked;
    private int currentQuestionIndex, goodAnswerIndex;
    private Randomizer rndQuestion, rndAnswer;
    public Transform clockArrow;
    public Vector3 answerBoxShrinkScale;

    private float redButtonInitialY, aliHandInitialY;
    private float answersOutOfScreenX,questionOutOfScreenX;

    public bool canClick,canRedButtonClick;

    /// <summary>
    /// Panels already answered wrongly this round; clicks on them are ignored, and putQ resets the
    /// list.
    /// </summary>
    private System.Collections.Generic.List<ObjectSequence> alreadyClicked;
    private int playerScore, aliScore;
    private int aliAnswerIndex;
    /// <summary>
    /// Slot the player answered wrongly, excluded from Ali's payback pick; -1 means none.
    /// </summary>
    private int badPlayerAnswer = -1;
    /// <summary>
    /// Set once either side answers wrongly in the round, so the next wrong answer ends it; putQ
    /// clears it.
    /// </summary>
    private bool isAliPayBackTurn;
    
    private SoundManager sManager;
    private SoundClip goodFXClip, badFXClip, clickFXClip;
    void Start()
    {
        SoundManager.reset();
        sManager = SoundManager.getInstance();
        goodFXClip = sManager.addSound(goodFX, "SFX");
        badFXClip = sManager.addSound(badFX, "SFX");
        clickFXClip = sManager.addSound(clickFX, "SFX");
        
        foreach (ObjectSequence os in answers)
        {
            os.gameObject.GetOrAddComponent<SequenceMouseEvent>().MouseEvent += AnswerClicked;
        }
        redButton.GetOrAddComponent<MouseEventSystem>().MouseEvent += RedButtonClicked;
        rndQuestion = new Randomizer(question.children, false);
        rndAnswer = new Randomizer(answerSequences[0][0].children, false);
        redButtonInitialY = redButtonTransform.position.y;
        aliHandInitialY = aliHandTransform.position.y;
        // Starting scene positions serve as off-screen spots, used to reset panels in EndTurn and
        // to slide away the panels Ali rejects.
        answersOutOfScreenX = answers[0].transform.position.x; //All are in same pos
        questionOutOfScreenX = question.transform.position.x;
        putQ();
    }

    void RedButtonClicked(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.CLICK)
        {
            if (canRedButtonClick)
            {
                // Cancels the scheduled AliPressButton, so Ali cannot buzz after the player.
                CancelInvoke();
                canRedButtonClick = false;
                sManager.Play(clickFXClip);
                // The press goes down over 0.1 s and back up after a 0.11 s delay, so the two
                // tweens don't overlap; PlayerTurn runs once the button is back up.
                redButtonTransform.DOMoveY(redButtonTransform.position.y - redButtonYMoveAmount, 0.1f).SetEase(Ease.Linear).OnComplete(
                    (()=>{
                        playerLightBulb.setCurrentChildIndex(1);
                    })
                    );
                redButtonTransform.DOMoveY(redButtonInitialY, 0.1f).SetDelay(0.11f).SetEase(Ease.Linear).OnComplete(PlayerTurn);
            }
        }
    }

    private void PlayerTurn()
    {
        aliHead.setCurrentChildIndex(1);
        canClick = true;
    }

    void AnswerClicked(ObjectSequence target, MouseEventType type)
    {
        if (type == MouseEventType.CLICK)
        {
            // canClick is true only during a player turn, and each wrongly answered panel can be
            // tried only once.
            if (canClick && !alreadyClicked.Contains(target))
            {
                canClick = false;
                int index = System.Array.IndexOf(answers, target);
                if (index == goodAnswerIndex)
                {
                    Debug.Log("GOOD CLICK");
                    sManager.Play(goodFXClip);
                    // Killing the clock tween keeps RanOutOfTime from firing; EndTurn comes later,
                    // when the effect's particles finish.
                    clockArrow.DOKill();
                    playerScore += pointsToGive;
                    UpdateScoreSequences(playerScoreNumbers, playerScore);
                    Instantiate(goodEffectPrefab, target.transform.position, Quaternion.identity).ParticleSystemDone += GoodEffectDone;
                }
                else
                {
                    Debug.Log("BAD CLICK");
                    sManager.Play(badFXClip);
                    alreadyClicked.Add(target);
                    int life = lifeHud.decreaseLifes();
                    if (life == 0)
                    {
                        CancelInvoke();
                        Debug.Log("END GAME BAD");
                        die(0);
                        return;
                    }
                    // A first wrong answer gives Ali a payback turn after 1 s and remembers the
                    // bad slot; a wrong answer in payback ends the round.
                    if (!isAliPayBackTurn)
                    {
                        canRedButtonClick = false;
                        canClick = false;
                        badPlayerAnswer = index;
                        Invoke("AliPayBack", 1);
                    }
                    else
                    {
                        clockArrow.DOKill();
                        Invoke("EndTurn", 1);
                    }
                }
            }
        }
    }

    private void AliPayBack()
    {
        playerLightBulb.setCurrentChildIndex(0);
        isAliPayBackTurn = true;
        AliPressButton();
    }

    void GoodEffectDone(ParticleSystemEvent target)
    {
        EndTurn();
    }
    

    /// <summary>
    /// Shows the score one decimal digit a sprite, the last sprite holding the units.
    /// </summary>
    void UpdateScoreSequences(ObjectSequence[] scoreNumbers, int score)
    {
        // Example: score 1200 on four sprites runs i = 3, 2, 1, 0 with digits 0, 0, 2, 1 and shows
        // 1200; higher digits that don't fit are dropped.
        for (int i = scoreNumbers.Length - 1; i >= 0; i--, score /= 10)
            scoreNumbers[i].setCurrentChildIndex(score % 10);
    }
    
    private void putQ()
    {
        // Counts the round being started, so EndTurn's asked >= toAsk check ends the game after
        // the last one.
        asked++;
        alreadyClicked = new System.Collections.Generic.List<ObjectSequence>();
        isAliPayBackTurn = false;
        playerLightBulb.setCurrentChildIndex(0);
        aliLightBulb.setCurrentChildIndex(0);
        // Refills the pool once exhausted, so questions repeat only after all have been used.
        if (!rndQuestion.randomRule.hasNumbersLeft())
            rndQuestion.randomRule.Reset();
        currentQuestionIndex = rndQuestion.getRandom(false);
        question.setCurrentChildIndex(currentQuestionIndex);
        Debug.Log("currentQuestionIndex: " + currentQuestionIndex);
        if (!rndAnswer.randomRule.hasNumbersLeft())
            rndAnswer.randomRule.Reset();
        goodAnswerIndex = rndAnswer.getRandom(false);
        Debug.Log("goodAnswerIndex: " + goodAnswerIndex);

        System.Collections.Generic.List<int> addedNumbers = new System.Collections.Generic.List<int>();

        for (int i = 0; i < answers.Length; i++)
        {
            answers[i].setCurrentChildIndex(currentQuestionIndex);

            if (i == goodAnswerIndex)
                answerSequences[goodAnswerIndex][currentQuestionIndex].setCurrentChildIndex(0);
            else
            {
                int rnd;
                do
                {
                    // The integer Random.Range excludes 3, so each wrong slot gets text 1 or 2,
                    // each used once.
                    rnd = Random.Range(1, 3);
                } while (addedNumbers.Contains(rnd));
                addedNumbers.Add(rnd);
                answerSequences[i][currentQuestionIndex].setCurrentChildIndex(rnd);
            }
        }
        foreach (ObjectSequence os in answers)
            os.transform.DOMoveX(answerPanelsX, 1).SetEase(Ease.Linear);
        // StartRound waits until the question has slid in, 1 s.
        question.transform.DOMoveX(questionPanelX, 1).SetEase(Ease.Linear).OnComplete(StartRound);
    }

    void StartRound()
    {
        canRedButtonClick = true;
        // The arrow is reset so the -360 turn over clockTime starts from zero; FastBeyond360
        // allows the full turn.
        clockArrow.rotation = Quaternion.identity; //Reset
        clockArrow.DORotate(new Vector3(0,0,-360), clockTime, RotateMode.FastBeyond360).SetEase(Ease.Linear).OnComplete(RanOutOfTime);
        float timer = Random.Range(aliReactionTimeMin, aliReactionTimeMax);
        Invoke("AliPressButton", timer);
    }

    void AliPressButton()
    {
        canRedButtonClick = false;
        canClick = false;
        sManager.Play(clickFXClip);
        
        // In payback Ali answers at once with no hand animation, and the clock is stopped for
        // good.
        if (isAliPayBackTurn)
        {
            clockArrow.DOKill();
            aliLightBulb.setCurrentChildIndex(1);
            AliTurn();
        }
        else{
            // The clock is only paused; StartPlayerPayBack resumes it if Ali answers wrongly.
            clockArrow.DOPause();
            // The hand rises by half the move, drops half below its start, then returns: 0.1 s,
            // then 0.2 s after 0.11 s, then 0.1 s after 0.32 s.
            float divideAmount = redButtonYMoveAmount * 0.5f;
            aliHandTransform.DOMoveY(aliHandTransform.position.y + divideAmount, 0.1f).SetEase(Ease.Linear);
            aliHandTransform.DOMoveY(aliHandInitialY - divideAmount, 0.2f).SetDelay(0.11f).SetEase(Ease.Linear).OnComplete(
                (()=>{
                    aliLightBulb.setCurrentChildIndex(1);
                })
            );
            aliHandTransform.DOMoveY(aliHandInitialY, 0.1f).SetDelay(0.32f).SetEase(Ease.Linear).OnComplete(AliTurn);
        }
    }

    void AliTurn()
    {
        aliHead.setCurrentChildIndex(2); //Aggrassive 
        float timer = 0;
        float timeout = 0.3f;
        // Each panel shrinks and then restores in turn, 0.3 s per step, so with three panels timer
        // reaches 1.8 s.
        foreach (ObjectSequence os in answers)
        {
            os.transform.DOScale(answerBoxShrinkScale, timeout).SetEase(Ease.Linear).SetDelay(timer);
            timer += timeout;
            os.transform.DOScale(Vector3.one, timeout).SetEase(Ease.Linear).SetDelay(timer);
            timer += timeout;
        }

        if (isAliPayBackTurn)
        {
            do
            {
                // The integer range gives 0 to 2; in payback the slot the player got wrong is
                // never picked.
                aliAnswerIndex = Random.Range(0, 3);
            } while (aliAnswerIndex == badPlayerAnswer);
            badPlayerAnswer = -1;
        }
        else
            aliAnswerIndex = Random.Range(0, 3);
        
        for (int i = 0; i < answers.Length; i++)
        {
        
            // After the highlight the other panels slide away, leaving Ali's pick; the answer is
            // checked 1 s after they start moving.
            if(i != aliAnswerIndex)
                answers[i].transform.DOMoveX(answersOutOfScreenX, 1).SetEase(Ease.Linear).SetDelay(timer);
        }
        Invoke("CheckAliAnswer", timer + 1);
    }

    private void CheckAliAnswer()
    {
        if (aliAnswerIndex == goodAnswerIndex)
        {
            // Clears pending callbacks before scheduling EndTurn.
            CancelInvoke();
            Debug.Log("ALI GOOD CLICK");
            sManager.Play(goodFXClip);
            clockArrow.DOKill();
            aliScore += pointsToGive;
            UpdateScoreSequences(aliScoreNumbers, aliScore);
            // No ParticleSystemDone handler here; EndTurn is scheduled by the Invoke below.
            Instantiate(goodEffectPrefab, answers[aliAnswerIndex].transform.position, Quaternion.identity);
            Invoke("EndTurn", 2);
        }
        else
        {
            Debug.Log("ALI BAD CLICK");
            sManager.Play(badFXClip);
            aliHead.setCurrentChildIndex(1);
            if(!isAliPayBackTurn){
                // Stops any slide-outs, brings every panel back, and gives the player the payback
                // turn after 1 s.
                isAliPayBackTurn = true;
                foreach (ObjectSequence os in answers)
                {
                    os.transform.DOKill();
                    os.transform.DOMoveX(answerPanelsX, 1).SetEase(Ease.Linear);
                }
                Invoke("StartPlayerPayBack", 1);
            }
            else
                Invoke("EndTurn", 2);
        }
    }

    private void StartPlayerPayBack()
    {
        aliLightBulb.setCurrentChildIndex(0);
        playerLightBulb.setCurrentChildIndex(1);
        canRedButtonClick = false;
        // The player answers directly without the red button, and the paused clock resumes.
        canClick = true;
        clockArrow.DOPlay();
    }

    void EndTurn()
    {
        aliHead.setCurrentChildIndex(0);
        if (asked >= toAsk)
        {
            // A tie counts as a win for the player.
            if (playerScore >= aliScore)
            {
                Debug.Log("END GAME GOOD");
                die(1);
            }
            else
            {
                Debug.Log("END GAME BAD");
                die(0);
            }
            return;
        }

        // Panels are snapped off-screen so putQ slides them in from the same start each round.
        question.transform.position = new Vector3(questionOutOfScreenX, question.transform.position.y, 0); //We dont want them in same position before animation start
        foreach(ObjectSequence os in answers)
            os.transform.position = new Vector3(answersOutOfScreenX, os.transform.position.y, 0);
        putQ();
    }

    void RanOutOfTime()
    {
        Debug.Log("RAN OUT OF TIME");
        sManager.Play(badFXClip);
        // A timeout costs a life; with lives left the round ends with no score.
        int life = lifeHud.decreaseLifes();
        if (life == 0)
        {
            canClick = false;
            CancelInvoke();
            Debug.Log("END GAME BAD");
            die(0);
            return;
        }
        canClick = false;
        EndTurn();
    }

}
