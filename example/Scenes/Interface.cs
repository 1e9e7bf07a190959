/*
 * Builds the menu scene. It puts an EDUCam on the camera and replaces the static InterfacePlayList
 * chapter list with one playlist of twelve scene names. It adds the eyes, a hand whose Animator is
 * disabled, and MainInterface with a hidden buy box. It then adds four chapter buttons, and each
 * button's AliCapButton is given the same eyes, hand and hand event.
 */
using System.Collections.Generic;
using EduUtils.Common;
using EduUtils.Interface;
using UnityEngine;

namespace Example.Scenes
{
    /// <summary>The menu: chapter buttons, the intro button, the eyes, the hand and the buy box.</summary>
    public static class InterfaceScene
    {
        public static void Build()
        {
            Kit.Camera().gameObject.AddComponent<EDUCam>();
            // This static list is reassigned on every build, replacing any earlier value.
            InterfacePlayList.ActionList.chapters = new List<InterfacePlayList.PlayList>
            {
                new InterfacePlayList.PlayList("Bomber", "TileMahjong", "XPilot", "QuestionAndAnswer", "RebusLitere", "SwapPuzzle",
                    "RocketCoordinate", "IncredibleMachine", "Fruits", "Crush", "Desert", "Platformer")
            };

            GameObject face = Kit.Obj("AliEye", null, 0, 3.5f);
            AliEye eyes = face.AddComponent<AliEye>();
            eyes.rotatingPart = new[] { Kit.Sprite("eyeLeft", face.transform, -0.4f, 0).transform, Kit.Sprite("eyeRight", face.transform, 0.4f, 0).transform };
            eyes.staticParts = new[] { Kit.Sprite("face", face.transform).transform };

            GameObject handObject = Kit.Sprite("hand", null, 0, -3.46f, "Default", 5);
            Animator hand = handObject.AddComponent<Animator>();
            // The hand's Animator starts disabled.
            hand.enabled = false;
            TweenCallbackHelper handEvent = handObject.AddComponent<TweenCallbackHelper>();

            GameObject main = Kit.Obj("MainInterface");
            GameObject buyBox = Kit.Sprite("buyBox", main.transform, 0, 0, "Default", 10);
            buyBox.SetActive(false);
            main.AddComponent<MainInterface>().buyBox = buyBox;

            string[] names = { "cap1", "cap2", "cap3", "intro" };
            // cap1 to cap3 sit in a row at y 1, and intro sits below at (0, -2).
            float[] xs = { -4, 0, 4, 0 }, ys = { 1, 1, 1, -2 };
            for (int i = 0; i < names.Length; i++)
            {
                GameObject button = Kit.Button(names[i], null, xs[i], ys[i], 2.5f, 1.5f);
                button.AddComponent<Animator>();
                AliCapButton cap = button.AddComponent<AliCapButton>();
                cap.eyes = eyes;
                cap.hand = hand;
                cap.handEvent = handEvent;
                // Only cap3 at x 4 gets -1; cap1 at -4 and cap2 and intro at 0 get 1.
                cap.handXScale = xs[i] > 0 ? -1f : 1f;
            }
        }
    }
}
