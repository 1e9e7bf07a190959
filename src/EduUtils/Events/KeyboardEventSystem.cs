/*
 * Provides a lazily created keyboard poller that survives scene loads and raises KeyDown and KeyUp
 * for the keys registered with addKey. addMap lets another physical key stand in for a registered
 * key: check tests the key itself, then every mapping whose target is that key. reset destroys the
 * object, so the next getInstance builds a fresh one with no keys, maps or handlers.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace EduUtils.Events
{
    public enum KeyboardEventType
    {
        KeyDown,
        KeyUp
    }

    /// <summary>
    /// Polls its keys each frame. A mapped key counts as the key it is mapped to.
    /// </summary>
    public class KeyboardEventSystem : MonoBehaviour
    {
        private static KeyboardEventSystem instance;

        public event UnityAction<KeyboardEventType, KeyCode> KeyBoardEvent;
        /// <summary>
        /// A key added twice is polled twice, so it raises each event twice per frame.
        /// </summary>
        private readonly List<KeyCode> keys = new List<KeyCode>();
        private readonly Dictionary<KeyCode, KeyCode> maps = new Dictionary<KeyCode, KeyCode>();

        public static KeyboardEventSystem getInstance()
        {
            if (instance == null)
            {
                GameObject go = new GameObject("KeyboardEventSystem");
                DontDestroyOnLoad(go);
                instance = go.AddComponent<KeyboardEventSystem>();
            }
            return instance;
        }

        public static void reset()
        {
            if (instance != null)
                Destroy(instance.gameObject);
            instance = null;
        }

        public void addKey(params KeyCode[] newKeys)
        {
            keys.AddRange(newKeys);
        }

        public void addMap(KeyCode from, KeyCode to)
        {
            // Each source maps to one target, and mapping the same source again replaces that
            // target; several sources may share one target.
            maps[from] = to;
        }

        public bool isPressed(KeyCode key)
        {
            return check(key, Input.GetKey);
        }

        void Update()
        {
            foreach (KeyCode key in keys)
            {
                // A key and a mapped source pressed in the same frame raise one KeyDown, since
                // check stops at its first match. The event always reports the registered key,
                // never the source.
                if (check(key, Input.GetKeyDown))
                    raise(KeyboardEventType.KeyDown, key);
                if (check(key, Input.GetKeyUp))
                    raise(KeyboardEventType.KeyUp, key);
            }
        }

        private bool check(KeyCode key, System.Func<KeyCode, bool> state)
        {
            if (state(key))
                return true;
            foreach (KeyValuePair<KeyCode, KeyCode> map in maps)
                if (map.Value == key && state(map.Key))
                    return true;
            return false;
        }

        private void raise(KeyboardEventType type, KeyCode key)
        {
            if (KeyBoardEvent != null)
                KeyBoardEvent(type, key);
        }
    }
}
