/*
 * Looks up configured items by exact GameObject name and switches on child objects of a given
 * transform by index.
 */
using UnityEngine;

public class DesertController : MonoBehaviour
{
    public Transform leftShelfTransform;

    public GameObject[] leftShelfItems;
    public GameObject[] items;

    public GameObject GetItemByName(string itemNameToCheck)
    {
        // Returns the first item whose name matches exactly, or null when none does.
        GameObject returnObject = null;

        foreach (GameObject item in items)
            if (item.name == itemNameToCheck)
            {
                returnObject = item;
                break;
            }

        return returnObject;
    }

    public void SetActiveStarOrPlanet(Transform item, int index)
    {
        item.GetChild(index).gameObject.SetActive(true);
    }
}
