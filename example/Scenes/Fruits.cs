/*
 * Builds three falling fruits. Each has a collider, a Rigidbody2D with gravity scale 0.3, and a
 * FruitTypeController with one FruitController per kind: apple, pear and orange. Each kind holds a
 * full sprite, an inactive puff object and two hidden halves whose bodies are not simulated.
 */
using EduUtils.Visual;
using UnityEngine;

namespace Example.Scenes
{
    /// <summary>Fruits falling from above the view; the pointer passing over one slices it.</summary>
    public static class FruitsScene
    {
        static readonly string[] Kinds = { "apple", "pear", "orange" };

        public static void Build()
        {
            Kit.Camera();
            for (int f = 0; f < 3; f++)
            {
                // Fruit f starts at x -3, 0 or 3 and y 6, 7 or 8, above the size-5 view.
                GameObject fruit = Kit.Obj("fruit" + f, null, -3 + f * 3, 6 + f);
                Kit.Box(fruit);
                fruit.AddComponent<Rigidbody2D>().gravityScale = 0.3f;
                FruitTypeController type = fruit.AddComponent<FruitTypeController>();
                type.fruits = new FruitController[Kinds.Length];
                for (int k = 0; k < Kinds.Length; k++)
                {
                    Transform kind = Kit.Obj(Kinds[k], fruit.transform).transform;
                    // FruitController is created with new, not added as a component.
                    type.fruits[k] = new FruitController
                    {
                        fullFruit = Kit.Sprite("full", kind),
                        puffEffect = Kit.Obj("puff", kind, 0, 0, false),
                        halfFruits = new[] { Half("halfLeft", kind, -0.2f), Half("halfRight", kind, 0.2f) }
                    };
                }
                // Fruit 0 gets child index 0, fruit 1 gets 1 and fruit 2 gets 2, matching the kind
                // objects in order.
                fruit.AddComponent<ObjectSequence>().setCurrentChildIndex(f);
            }
        }

        static GameObject Half(string name, Transform kind, float x)
        {
            // Halves sit 0.2 to the left and right of the kind's centre.
            GameObject half = Kit.Sprite(name, kind, x);
            half.AddComponent<Rigidbody2D>().simulated = false;
            half.SetActive(false);
            return half;
        }
    }
}
