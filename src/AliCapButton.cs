/*
 * Turns a menu object into a chapter or intro button. Objects named cap1 or intro answer a click
 * in four steps. They freeze the AliEye parts in a fixed pose, then slide the hand sprite up to
 * the button. When that tween ends, the hand animator is enabled, and its handEvent callback later
 * starts navigation to a chapter (cap1) or the intro movie (intro). Every other object is grayed
 * and, when clicked, asks the scene's MainInterface to show its buy box. The call order is
 * HandleMouseEvent, openCap, then doClick or doIntroClick on tween completion, then doneClick or
 * doneIntroClick from handEvent.
 */
using EduUtils.Events;
using DG.Tweening;
using EduUtils.Interface;
using EduUtils.Common;
using EduUtils.Visual;
using UnityEngine;
using EduUtils.Interface.Events;
using static EduUtils.Interface.MovieConfig;
using EduUtils.GameUtil;

public class AliCapButton : MonoBehaviour{
    public AliEye eyes;
    public float handXScale = 1.0f;//use this individually for each cap button
    public TweenCallbackHelper handEvent = null ;
    public Animator hand;
    private MouseEventSystem mouseEventSystem;
    private Animator buttonAnimator;
    public bool isIntroOffline = false;
    private void Start () {
       
        buttonAnimator = GetComponent<Animator>();
        // Only these two exact names get the handler that opens content, so a renamed object falls
        // into the grayscale branch.
        if (gameObject.name == "cap1" || gameObject.name == "intro") //trebuie mereu gameless!
        {
            mouseEventSystem = this.gameObject.GetOrAddComponent<MouseEventSystem>(); //recomand acestvel folosit!=pentru id si target special
            MouseEventProccessor.Instance.captureMouseMouveEvents = true; //setam asta pt a primi evenimentele specifice:cursoritem
            mouseEventSystem.MouseEvent += HandleMouseEvent;

        }
        else
        {
            // GetOrAddComponent reuses a grayscale effect already on the object instead of adding
            // a second one.
            this.gameObject.GetOrAddComponent<_2dxFX_GrayScale>();
            mouseEventSystem = this.gameObject.GetOrAddComponent<MouseEventSystem>(); //recomand acestvel folosit!=pentru id si target special
            MouseEventProccessor.Instance.captureMouseMouveEvents = true; //setam asta pt a primi evenimentele specifice:cursoritem
            mouseEventSystem.MouseEvent += showDemoMessage;
        }
    }

    private void showDemoMessage(GameObject target, MouseEventType type)
    {
        // Only CLICK events reach the buy box; other mouse event types pass through with no
        // effect.
        if (type == MouseEventType.CLICK)
        {
            MainInterface currentMainInterface=FindObjectOfType<MainInterface>();            
            currentMainInterface.showBuyBox(target,type);
        }

    }

    private void showBuyBox(GameObject target, MouseEventType type)
    {
       
    }

    /**
     * this is optinal, to handle the specific event for this gameobject
     */
    private void HandleMouseEvent (GameObject target, MouseEventType type) {
        if (type == MouseEventType.CLICK) {
            // Disabled first because AliEye.Update would otherwise turn the parts toward the mouse
            // again on the next frame and undo the fixed pose set below.
            this.eyes.enabled = false;
            eyes.rotatingPart[0].eulerAngles = new Vector3(0.0f, 0.0f, -74.514f);
            eyes.rotatingPart[1].eulerAngles = new Vector3(0.0f, 0.0f, -74.514f);
            foreach (Transform t in eyes.staticParts) {
                t.eulerAngles = new Vector3(0.0f, 0.0f, 0.0f);
            }
            this.openCap();
            
        }
    }

    private void openCap() {
        // Both branches place the hand half a unit beside the button, scaled by handXScale, at a
        // fixed y, then tween it up to the button's y in 0.5 s. For example, button x 2 with
        // handXScale -1 puts the hand at x 1.5, mirrored by the negative scale. Only the
        // completion callback differs.
        if (this.name != "intro")
        {
            hand.transform.position = new Vector3(this.transform.position.x + (0.5f) * handXScale, -3.46f, 0.0f);
            hand.transform.DOMoveY(this.transform.position.y, 0.5f).SetEase(Ease.Linear).OnComplete(this.doClick);
            hand.transform.localScale = new Vector3(handXScale, 1.0f, 1.0f);
        }
        else
        {
            hand.transform.position = new Vector3(this.transform.position.x + (0.5f) * handXScale, -3.46f, 0.0f);
            hand.transform.DOMoveY(this.transform.position.y, 0.5f).SetEase(Ease.Linear).OnComplete(this.doIntroClick);
            hand.transform.localScale = new Vector3(handXScale, 1.0f, 1.0f);
        }
       
        
    }

    private void doClick() {       
        // The hand animator runs after the tween; its TweenEventTarget callback then opens the
        // chapter. The handler is taken off first, so clicking again adds no second one.
        hand.enabled = true;
        buttonAnimator.Play("click");
        handEvent.TweenEventTarget -= doneClick;
        handEvent.TweenEventTarget += doneClick;
    }

    /// <summary>
    /// Works like doClick but does not play the button's click animation.
    /// </summary>
    private void doIntroClick()
    {
        hand.enabled = true;
        handEvent.TweenEventTarget -= doneIntroClick;
        handEvent.TweenEventTarget += doneIntroClick;
    }

    private void doneIntroClick(TweenCallbackHelper helper)
    {
        MovieType currentType = MovieType.NORMAL;
        // The streaming-assets movie type is chosen only on a mobile platform with isIntroOffline
        // set; everywhere else NORMAL is used.
        if (Application.isMobilePlatform && isIntroOffline)
        {
            currentType = MovieType.STREAMING_ASSETS;
        }

        MovieConfig.Create("intro.mp4", "Interface", "Interface", true, true, false, false, true, currentType); //streamingAsset pentru capturare
        NavigationEventParams targetMovie = new NavigationEventParams(NavigationEventParams.EventType.START, NavigationEventParams.NavigationTargetType.MOVIE);
        NavigationEventSystem.getInstance().dispatchNavivigationStartEvent(targetMovie);
    }

    private void doneClick(TweenCallbackHelper helper) {
        // The chapter index is the number after cap minus one, so cap3 would give 2. With the
        // handler wiring in Start, only cap1 reaches here, giving 0. A name without a number would
        // make int.Parse throw.
        EduUtils.Interface.InterfacePlayList.ActionList.currentChapterIndex = int.Parse(this.gameObject.name.Replace("cap", "")) - 1;
        EduUtils.Interface.InterfacePlayList.ActionList.currentChapter.Reset(); //pentru scroll
        NavigationEventParams targetGame = new NavigationEventParams(NavigationEventParams.EventType.START, NavigationEventParams.NavigationTargetType.CAPITOL);
        NavigationEventSystem.getInstance().dispatchNavivigationStartEvent(targetGame);

    }



}
