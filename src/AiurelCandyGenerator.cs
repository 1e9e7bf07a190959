/*
 * Hands out candy prefabs drawn by a semi-random randomizer over 1 to the prefab count, shifted to
 * a zero-based index; Awake must run before getElement, and given counts each handout.
 */
using UnityEngine;
using System;
using EduUtils.GameUtil;

[System.Serializable]
public class AiurelCandyGenerator : ICandyGenerator {
	public CrushCandyElement[] candiePrefabs;
	public int given=0;

	private Randomizer candyRandom;
    public void Awake()
    {
        candyRandom=Randomizer.CreateRandomizer<RandomizerRules.SemiRandom>(1,candiePrefabs.Length);
    }

    public override CrushCandyElement getElement()
    {
        given++;
        return candiePrefabs[candyRandom.getRandom()-1];
    }


}
