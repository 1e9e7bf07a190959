using UnityEngine;
using UnityStandardAssets._2D;

namespace Example.Scenes
{
    /// <summary>A character on a floor: arrows move it, Space jumps, Left Ctrl crouches.</summary>
    public static class PlatformerScene
    {
        public static void Build()
        {
            Kit.Camera();
            Kit.Box(Kit.Sprite("floor", null, 0, -4.5f), 14, 1);
            GameObject character = Kit.Sprite("character", null, -4, -3.5f);
            Kit.Box(character);
            character.AddComponent<Rigidbody2D>();
            character.AddComponent<PlatformerCharacter2D>();
            character.AddComponent<Platformer2DUserControl>();
        }
    }
}
