/*
 * Lays out the machine scene. It adds floor and wall colliders, a ball whose Rigidbody2D goes to
 * TheIncredibleMachine, and two parts linked back to it. A hand gets a body and push force 300. A
 * magnet gets an on/off button, two hidden lights and an inactive trigger zone. A shape gets a
 * hidden highlight. Part and Hidden bundle steps that repeat.
 */
using UnityEngine;

namespace Example.Scenes
{
    /// <summary>The machine: parts to drag, the hand that starts the ball, a magnet and a shape on a floor.</summary>
    public static class IncredibleMachineScene
    {
        public static void Build()
        {
            Kit.Camera();
            // The floor is 14 by 1 at y -4.5, so its top is at y -4; the wall is 0.5 by 2 at x
            // 6.25.
            Kit.Box(Kit.Sprite("floor", null, 0, -4.5f), 14, 1);
            Kit.Box(Kit.Sprite("wall", null, 6.25f, -3), 0.5f, 2);

            // The ball is on the foreground2 layer, above foreground1 parts such as the fan.
            GameObject ball = Kit.Sprite("ball", null, 3, 4, "foreground2");
            Kit.Box(ball, 0.5f, 0.5f);
            TheIncredibleMachine machine = Kit.Obj("machine").AddComponent<TheIncredibleMachine>();
            machine.ballRigidBody2D = ball.AddComponent<Rigidbody2D>();
            machine.clickClip = Kit.Clip("click");

            Part("plank", -2, 0, 2, 0.4f, "foreground2", machine);
            GameObject fan = Part("fan", -2, 2.5f, 1, 1, "foreground1", machine);
            Kit.Sprite("fanBlade", fan.transform, 0, 0.3f, "foreground2");

            GameObject handObj = Kit.Sprite("hand", null, -5.5f, -3.5f, "foreground2");
            Kit.Box(handObj);
            HandController hand = handObj.AddComponent<HandController>();
            hand.mainScript = machine;
            hand.thisRigidbody2D = handObj.AddComponent<Rigidbody2D>();
            hand.pushForce = 300;

            MagnetController magnet = Kit.Sprite("magnet", null, 3, 2, "foreground1").AddComponent<MagnetController>();
            // The button sequence's children are off, then on, and the button gets its own
            // collider.
            magnet.button = Kit.Seq("magnetButton", null, 5.5f, 3.5f, "off", "on");
            Kit.Box(magnet.button.gameObject);
            magnet.lights = new[] { Hidden("light1", magnet.transform, -0.5f, 0.5f), Hidden("light2", magnet.transform, 0.5f, 0.5f) };
            // The zone starts inactive at (3, 1), just below the maget at (3, 2), and its 2 by 1
            // collider is a trigger.
            magnet.effectZone = Kit.Obj("magnetZone", null, 3, 1, false);
            Kit.Box(magnet.effectZone, 2, 1, true);

            GameObject shape = Kit.Button("shape", null, -4.5f, 2);
            shape.AddComponent<FormController>().highlight = Hidden("shapeHighlight", shape.transform, 0, 0);
        }

        /// <summary>
        /// Each part is a sprite with a box of the given size and an ElementController pointing
        /// back at the machine.
        /// </summary>
        static GameObject Part(string name, float x, float y, float w, float h, string layer, TheIncredibleMachine machine)
        {
            GameObject part = Kit.Sprite(name, null, x, y, layer);
            Kit.Box(part, w, h);
            part.AddComponent<ElementController>().mainScript = machine;
            return part;
        }

        static GameObject Hidden(string name, Transform parent, float x, float y)
        {
            GameObject go = Kit.Sprite(name, parent, x, y);
            go.SetActive(false);
            return go;
        }
    }
}
