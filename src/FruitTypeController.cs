/*
 * Turns a falling fruit into a sliceable target. When the pointer enters it, the chosen fruit
 * variant is swapped for its halves, which get random pushes; FruitSliced reports the object's
 * name, and the object is destroyed after destroyTimeAfterSlice seconds. Start reads which variant
 * to use from the ObjectSequence's current child index, so fruits must be ordered like that
 * sequence's children. A fruit that falls below y = -20 without being sliced is destroyed at once,
 * and isEnd keeps the two destroy paths from both running.
 */
using UnityEngine;

using UnityEngine.Events;
using EduUtils.Events;
using EduUtils.Visual;

public class FruitTypeController : MonoBehaviour
{
    public UnityAction<string> FruitSliced;

    public FruitController[] fruits;

    public float splitForce = 800;
    public float destroyTimeAfterSlice = 5;

    private int selectedFruitIndex;
    private MouseEventSystem thisMouseEventSystem;

    private Rigidbody2D thisRigidbody2D;
    private Transform thisTransform;
    private bool canClick = true;
    private bool isEnd = false;

    // Use this for initialization
    void Start()
    {
        MouseEventProccessor.Instance.captureMouseMouveEvents = true;

        thisTransform = transform;

        thisRigidbody2D = gameObject.GetComponent<Rigidbody2D>();
        thisMouseEventSystem = gameObject.GetOrAddComponent<MouseEventSystem>();
        thisMouseEventSystem.MouseEvent += FruitClicked;

        selectedFruitIndex = (int)gameObject.GetComponent<ObjectSequence>().CurrentChildIndex;
    }

    private void FruitClicked(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.ENTER)
        {
            if (canClick)
            {
                // Unsubscribing first means later ENTER events cannot slice the same fruit twice.
                thisMouseEventSystem.MouseEvent -= FruitClicked;
                thisRigidbody2D.simulated = false;


                fruits[selectedFruitIndex].fullFruit.SetActive(false);
                fruits[selectedFruitIndex].puffEffect.SetActive(true);

                foreach (GameObject halfFruit in fruits[selectedFruitIndex].halfFruits)
                {
                    halfFruit.SetActive(true);
                    Rigidbody2D halfFruitRB = halfFruit.GetComponent<Rigidbody2D>();
                    halfFruitRB.simulated = true;
                    // Each component is in [-1, 1], so with splitForce 800 the push is at most
                    // about 1131 (800 × √2).
                    halfFruitRB.AddForce(new Vector2(Random.Range(-1f, 1f), Random.Range(-1f, 1f)) * splitForce);
                }

                isEnd = true;
                if (FruitSliced != null)
                {
                    FruitSliced(gameObject.name);
                }
                Invoke("DestroyFruit", destroyTimeAfterSlice);
            }
        }
    }

    void DestroyFruit()
    {
        Destroy(gameObject);
    }
    // Update is called once per frame
    void Update()
    {
        if (isEnd)
        {
            return;
        }
        if (thisTransform.position.y < -20f)
        {
            isEnd = true;
            DestroyFruit();
        }
    }
}
