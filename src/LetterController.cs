/*
 * Per-cell flags that RebusLitere reads in its grid word scans and stray-cell checks.
 */
using EduUtils.GameUtil;
using UnityEngine;

public class LetterController : MonoBehaviour
{
    public bool dontChangeReadProperty;
    public bool canBeRead = true;

}
