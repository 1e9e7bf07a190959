using UnityEngine;
using UnityEngine.UI;

namespace Example.Scenes
{
    /// <summary>The contents: a button for each chapter and the intro, each with its images.</summary>
    public static class CuprinsScene
    {
        public static void Build()
        {
            Kit.Camera();
            string[] names = { "cap1", "cap2", "intro" };
            for (int i = 0; i < names.Length; i++)
            {
                GameObject button = Kit.Obj(names[i], null, 0, 2 - 2 * i);
                Kit.Obj("picture", button.transform).AddComponent<Image>();
                Kit.Obj("title", button.transform, 0, -0.6f).AddComponent<Image>();
                button.AddComponent<CuprinsCapButton>();
            }
        }
    }
}
