/*
 * Drives scene changes from one Navigator kept across loads. The start event either loads the
 * current chapter's scene at once or plays the current movie. The movie's end then loads
 * MovieConfig.current.sceneAfter. isLoading is true from a LoadLevel call until the next
 * sceneLoaded callback.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Video;
using EduUtils.Interface.Events;

namespace EduUtils.Interface.Navigation
{
    /// <summary>
    /// Made on first use on a kept object. Loads scenes, and on the start event opens the current
    /// chapter's scene or plays the MovieConfig movie and then loads the scene after it.
    /// </summary>
    public class Navigator : MonoBehaviour
    {
        private static Navigator instance;

        public bool isLoading;
        private VideoPlayer player;

        public string currentScene
        {
            get { return SceneManager.GetActiveScene().name; }
        }

        public static Navigator getInstance()
        {
            if (instance == null)
            {
                GameObject keeper = new GameObject("Navigator");
                DontDestroyOnLoad(keeper);
                instance = keeper.AddComponent<Navigator>();
                instance.player = keeper.AddComponent<VideoPlayer>();
                instance.player.loopPointReached += instance.MovieEnded;
                // By the time NavigationEventSystem.getInstance calls here it has already stored
                // its instance, so this subscription reaches that same system and no second one is
                // made.
                NavigationEventSystem.getInstance().NavigationStart += instance.NavigationStarted;
            }
            return instance;
        }

        public void LoadLevel(string name)
        {
            isLoading = true;
            // SceneLoaded removes itself on the first load, so each LoadLevel listens for exactly
            // one sceneLoaded.
            SceneManager.sceneLoaded += SceneLoaded;
            SceneManager.LoadScene(name);
        }

        private void SceneLoaded(Scene scene, LoadSceneMode mode)
        {
            SceneManager.sceneLoaded -= SceneLoaded;
            isLoading = false;
        }

        private void NavigationStarted(NavigationEventParams navigationParams)
        {
            if (navigationParams.targetType == NavigationEventParams.NavigationTargetType.CAPITOL)
            {
                LoadLevel(InterfacePlayList.ActionList.currentChapter.currentScene);
                return;
            }
            // MovieConfig.current must have been set by MovieConfig.Create before a MOVIE start
            // event arrives.
            MovieConfig movie = MovieConfig.current;
            // A STREAMING_ASSETS file is looked up under the streaming assets folder, so file
            // "intro.mp4" gives streamingAssetsPath + "/intro.mp4". Other types use file as the
            // URL as given.
            player.url = movie.type == MovieConfig.MovieType.STREAMING_ASSETS ? Application.streamingAssetsPath + "/" + movie.file : movie.file;
            player.Play();
        }

        private void MovieEnded(VideoPlayer source)
        {
            LoadLevel(MovieConfig.current.sceneAfter);
        }
    }
}
