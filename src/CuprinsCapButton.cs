/*
 * Grays every child Image of a chapter button when MainInterface.ownsGame is false, except on the
 * buttons named cap1 and intro, which keep their colors.
 */
using EduUtils.Events;
using DG.Tweening;
using EduUtils.Interface;
using EduUtils.Common;
using EduUtils.Visual;
using UnityEngine;
using EduUtils.Interface.Events;
using UnityEngine.UI;

public class CuprinsCapButton : MonoBehaviour
{

    private Image[] _capImages;
    public void Start() {
        _capImages = this.GetComponentsInChildren<Image>();
        if (!MainInterface.ownsGame && gameObject.name != "cap1" && gameObject.name != "intro") {
            for (int i = 0; i < _capImages.Length; i++) {
                _capImages[i].color = Color.gray;
            }
        
        }
    }
}
