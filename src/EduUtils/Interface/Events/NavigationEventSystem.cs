/*
 * Builds one event hub on an object kept across scene loads, the first time getInstance is called.
 * Dispatching its start event reaches the Navigator, which getInstance creates and which
 * subscribes itself.
 */
using UnityEngine;
using UnityEngine.Events;
using EduUtils.Interface.Navigation;

namespace EduUtils.Interface.Events
{
    /// <summary>
    /// Made on first use on a kept object, with the Navigator that listens to it.
    /// </summary>
    public class NavigationEventSystem : MonoBehaviour
    {
        private static NavigationEventSystem instance;

        public event UnityAction<NavigationEventParams> NavigationStart;

        public static NavigationEventSystem getInstance()
        {
            if (instance == null)
            {
                GameObject keeper = new GameObject("NavigationEventSystem");
                DontDestroyOnLoad(keeper);
                instance = keeper.AddComponent<NavigationEventSystem>();
                // instance is stored before this call because Navigator.getInstance subscribes
                // through NavigationEventSystem.getInstance. If it were stored after, that call
                // would build a second system.
                Navigator.getInstance();
            }
            return instance;
        }

        public void dispatchNavivigationStartEvent(NavigationEventParams navigationParams)
        {
            // With no listener the event is null, and the dispatch does nothing.
            if (NavigationStart != null)
                NavigationStart(navigationParams);
        }
    }
}
