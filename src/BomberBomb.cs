/*
 * After explodeDelay seconds, the bomb on currentParent walks the grid up, down, left and right
 * for up to length pads. It sets fire on every pad it reaches and kills the characters on those
 * pads and on its own pad. Each flame particle system either gets a start speed scaled to its
 * reach or has its emission turned off. A coroutine then hides the sprite, raises BombDone, turns
 * reached Green pads into Open, clears the fire and destroys the bomb.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;


public class BomberBomb : MonoBehaviour
{

    /// <summary>
    /// Matches the grid's neighbour getters, so getFlameLength can walk any direction with the same
    /// loop.
    /// </summary>
    private delegate BomberPad DirectionDelegate(BomberPad pad);

    public ParticleSystem explosionEmitter;
    public ParticleSystem flameUp, flameDown, flameLeft, flameRight;
    public GameObject bombSprite;
    public PadGrid grid;
    public BomberPad currentParent;
    public int length = 3;
    public float burnDelay = 0.4f;
    public float hideBombDelay = 0.2f;
    public float destroyDelay = 0.6f;
    public float explodeDelay = 3; //Seconds

    public event UnityAction ExplodeSound;
    public event UnityAction BombDone;


    void Start()
    {
        StartCoroutine(delayExplosion());
    }

    IEnumerator delayExplosion()
    {
        yield return new WaitForSeconds(explodeDelay);
        Explode();
    }

    void Explode()
    {
        if (ExplodeSound != null)
            ExplodeSound();

        // The order here must match the order in which the flames are added below, because index i
        // pairs each particle system with its pad list.
        ParticleSystem[] directions = new[] { flameUp, flameDown, flameLeft, flameRight };
        List<List<BomberPad>> flames = new List<List<BomberPad>>();
        flames.Add(getFlameLength(grid.getAbove)); //UP
        flames.Add(getFlameLength(grid.getBelow)); //DOWN
        flames.Add(getFlameLength(grid.getToLeft)); //LEFT
        flames.Add(getFlameLength(grid.getToRight)); //RIGHT

        for (int i = 0; i < flames.Count; i++)
        {
            // An empty list means the flame reaches nothing in that direction, so its emission is
            // turned off but the object is still activated.
            if (flames[i].Count == 0)
            {
                var emission = directions[i].emission;
                emission.enabled = false;
            }
            else
            {
                //the flame thrower has fixed speed and we need to adjust it to the path length
                var main = directions[i].main;
                // The speed grows with the reach, e.g. 3 pads give a startSpeed of 6.
                main.startSpeed = 2 * flames[i].Count;
            }

            directions[i].gameObject.SetActive(true);
        }

        foreach (List<BomberPad> directionPads in flames)
        {
            foreach (BomberPad pad in directionPads)
            {
                var characters = pad.getCharacters();
                // Fire is set on every reached pad, even an empty one, so a character that
                // finishes a move onto it during the burn dies in BomberCharacter.doMove.
                pad.hasFire = true;
                if (characters.Length != 0)
                {
                    foreach (BomberCharacter character in characters)
                        character.Kill();
                }
            }
        }

        // The bomb's own pad is not in any flame list, so its characters are killed here, and
        // hasFire is never set on it.
        if (currentParent.getCharacters().Length != 0)
        {
            foreach (BomberCharacter character in currentParent.getCharacters())
                character.Kill();
        }

        StartCoroutine(doFinalize(flames));
        explosionEmitter.gameObject.SetActive(true);
    }

    IEnumerator doFinalize(List<List<BomberPad>> flames)
    {
        // Timeline from the explosion: the sprite hides after hideBombDelay; pads change burnDelay
        // later; the bomb is destroyed destroyDelay after that (0.2 + 0.4 + 0.6 = 1.2 s by
        // default).
        yield return new WaitForSeconds(hideBombDelay);
        bombSprite.SetActive(false);

        if (BombDone != null)
            BombDone();
        
        yield return new WaitForSeconds(burnDelay);

        foreach (List<BomberPad> directionPads in flames)
        {
            foreach (BomberPad pad in directionPads)
            {
                // A Green pad ends a flame and becomes Open here, so later flames pass it and
                // characters can step on it, since moves accept only Open pads.
                if (pad.padType == BomberPad.PadType.Green)
                    pad.padType = BomberPad.PadType.Open;
            }
        }

        foreach (List<BomberPad> directionPads in flames)
        {
            foreach (BomberPad pad in directionPads)
            {
                pad.hasFire = false;
            }
        }


        yield return new WaitForSeconds(destroyDelay);

        Destroy(gameObject);
    }


    /// <summary>
    /// Steps from currentParent up to length times. A Gray pad stops the walk without being added,
    /// while a Green pad is added and then stops it. For example, length 3 with Open then Green
    /// returns both pads.
    /// </summary>
    List<BomberPad> getFlameLength(DirectionDelegate directionGetter)
    {
        List<BomberPad> pads = new List<BomberPad>();
        BomberPad cPad = currentParent;

        for (int i = 0; i < length; i++)
        {
            cPad = directionGetter(cPad);
            if (cPad != null)
            {
                if (cPad.padType != BomberPad.PadType.Gray)
                {
                    pads.Add(cPad);
                    if (cPad.padType == BomberPad.PadType.Green)
                        return pads;
                }
                else
                    return pads;
            }
        }

        return pads;
    }
}
