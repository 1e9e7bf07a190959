using UnityEngine;

/// <summary>
/// One kind of fruit of a FruitTypeController: the whole fruit, the puff shown when it is sliced
/// and the halves that fly apart.
/// </summary>
[System.Serializable]
public class FruitController
{
    public GameObject fullFruit;
    public GameObject puffEffect;
    public GameObject[] halfFruits;
}
