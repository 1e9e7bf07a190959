using System.Collections;
using UnityEngine;
using EduUtils.Visual;

/// <summary>
/// Shows a number of up to three digits without leading zeros, so 0 shows an empty display.
/// </summary>
public class NumberDisplay : MonoBehaviour
{
    public ObjectSequence[] digits; // hundreds, tens, units
    public ObjectSequence light; // 0 off, 1 on
    public float blinkTime = 0.25f;
    public int numberBlinks = 3;

    private int number;

    public int getNumber()
    {
        return number;
    }

    public void setNumber(int value)
    {
        number = value;
        showNumber(true);
    }

    public void setLight(int on)
    {
        light.setCurrentChildIndex(on);
    }

    // Both blinks run as coroutines and return how long they take.
    public float blinkLight(int times)
    {
        StartCoroutine(blink(times, false, null));
        return times * 2 * blinkTime;
    }

    // Shows value, blinks it, then shows result.
    public float blinkNumber(int value, GameObject result)
    {
        setNumber(value);
        StartCoroutine(blink(numberBlinks, true, result));
        return numberBlinks * 2 * blinkTime;
    }

    private IEnumerator blink(int times, bool blinkDigits, GameObject result)
    {
        for (int i = 0; i < times * 2; i++)
        {
            if (blinkDigits)
                showNumber(i % 2 == 1);
            else
                setLight(i % 2);
            yield return new WaitForSeconds(blinkTime);
        }
        if (result != null)
            result.SetActive(true);
    }

    private void showNumber(bool visible)
    {
        for (int i = 0, place = 100; i < digits.Length; i++, place /= 10)
        {
            bool shown = visible && number >= place;
            digits[i].gameObject.SetActive(shown);
            if (shown)
                digits[i].setCurrentChildIndex(number / place % 10);
        }
    }
}
