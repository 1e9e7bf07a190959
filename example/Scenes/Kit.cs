using EduUtils.GameUtil;
using EduUtils.Visual;
using UnityEngine;

namespace Example.Scenes
{
    /// <summary>What a scene file needs to lay out objects as the Unity editor would: no logic.</summary>
    public static class Kit
    {
        /// <summary>An object under the parent at the local point, active or not.</summary>
        public static GameObject Obj(string name, Transform parent = null, float x = 0, float y = 0, bool active = true)
        {
            var go = new GameObject(name);
            go.transform.SetParent(parent, false);
            go.transform.localPosition = new Vector3(x, y, 0);
            go.SetActive(active);
            return go;
        }

        /// <summary>An object with a blank placeholder sprite on the sorting layer.</summary>
        public static GameObject Sprite(string name, Transform parent = null, float x = 0, float y = 0, string layer = "Default", int order = 0)
        {
            GameObject go = Obj(name, parent, x, y);
            SpriteRenderer r = go.AddComponent<SpriteRenderer>();
            r.sortingLayerName = layer;
            r.sortingOrder = order;
            return go;
        }

        /// <summary>A sprite the pointer can land on.</summary>
        public static GameObject Button(string name, Transform parent = null, float x = 0, float y = 0, float w = 1, float h = 1)
        {
            GameObject go = Sprite(name, parent, x, y);
            Box(go, w, h);
            return go;
        }

        public static BoxCollider2D Box(GameObject go, float w = 1, float h = 1, bool trigger = false)
        {
            BoxCollider2D box = go.AddComponent<BoxCollider2D>();
            box.size = new Vector2(w, h);
            box.isTrigger = trigger;
            return box;
        }

        /// <summary>An ObjectSequence whose children are blank sprites with the given names.</summary>
        public static ObjectSequence Seq(string name, Transform parent, float x, float y, params string[] states)
        {
            GameObject go = Obj(name, parent, x, y);
            foreach (string state in states)
            {
                Sprite(state, go.transform);
            }
            return go.AddComponent<ObjectSequence>();
        }

        /// <summary>The main camera, orthographic, looking at the origin.</summary>
        public static Camera Camera(float size = 5f)
        {
            GameObject go = Obj("Main Camera");
            go.transform.position = new Vector3(0, 0, -10);
            Camera cam = go.AddComponent<Camera>();
            cam.orthographicSize = size;
            return cam;
        }

        /// <summary>The holder of prefabs: inactive, so nothing under it runs until cloned.</summary>
        public static Transform Prefabs()
        {
            return Obj("prefabs", null, 0, 0, false).transform;
        }

        /// <summary>A LifeHUD with its life icons.</summary>
        public static LifeHUD Lives(int count, float x = -7, float y = 4.5f)
        {
            GameObject hud = Obj("LifeHUD", null, x, y);
            var icons = new GameObject[count];
            for (int i = 0; i < count; i++)
            {
                icons[i] = Sprite("life" + i, hud.transform, i * 0.6f, 0);
            }
            LifeHUD lives = hud.AddComponent<LifeHUD>();
            lives.lifes = icons;
            return lives;
        }

        public static AudioClip Clip(string name, float length = 0.5f)
        {
            return new AudioClip(name, length);
        }

        public static ParticleSystem Particles(string name, Transform parent, float duration = 1f)
        {
            ParticleSystem ps = Obj(name, parent).AddComponent<ParticleSystem>();
            ps.duration = duration;
            return ps;
        }

        /// <summary>An effect prefab: one particle system under a cleaner that reports when it is done.</summary>
        public static ParticleSystemCleaner Effect(string name, Transform prefabs, string particles, float duration = 1f)
        {
            GameObject effect = Obj(name, prefabs);
            Particles(particles, effect.transform, duration);
            return effect.AddComponent<ParticleSystemCleaner>();
        }
    }
}
