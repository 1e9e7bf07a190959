/*
 * MDPadArray fixes the generic multidimensional array to pads so it can be serialized. PadGrid is
 * a level's pad grid: it relays human and enemy registration as events and answers the win and
 * enemy queries.
 */
using EduUtils.Common;
using EduUtils.GameUtil;
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class MDPadArray : MultiDimensionalArray<BomberPad> {

    public MDPadArray(int size) : base(size) { }
}

public class PadGrid : GridRepGenereic<BomberPad, MDPadArray> {
    
    public event UnityEngine.Events.UnityAction<HumanBomber> HumanRegistered;
    public BomberPad[] goodPads;

    public event UnityEngine.Events.UnityAction<BomberEnemy> EnemyRegistered;

    /// <summary>
    /// Entries are only added here, so getEnemyCount counts every enemy ever registered.
    /// hasEnemiesAlive relies on destroyed Unity objects comparing equal to null.
    /// </summary>
    private System.Collections.Generic.List<BomberEnemy> enemies = new System.Collections.Generic.List<BomberEnemy>();

    

    public void registerHuman(HumanBomber human) {
        if(HumanRegistered != null) {
            HumanRegistered(human);
        }
    }

    public void registerEnemy(BomberEnemy enemy) {
        this.enemies.Add(enemy);
        if (EnemyRegistered != null) {
            EnemyRegistered(enemy);
        }
    }

    public int getEnemyCount() {
        return this.enemies.Count;
    }

    public bool hasGreenLeft() {
        foreach (BomberPad item in this) {
            if(item.padType == BomberPad.PadType.Green) {
                return true;
            }
        }
        return false;
    }

    public bool hasGoodChild() {
        // True as soon as any HumanBomber is a child of any good pad; an empty goodPads gives
        // false.
        foreach (var goodPad in this.goodPads) {
            foreach (var character in goodPad.getCharacters()) {
                if (character is HumanBomber) {
                    return true;
                }
            }
            
        }
        return false;
    }

    public bool hasEnemiesAlive() {
        foreach (var item in this.enemies) {
            if(item != null) {
                return true;
            }
        }
        return false;
    }
}
