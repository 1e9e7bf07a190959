/*
 * Keeps in the static ActionList the chapters as lists of scene names. An index marks the current
 * chapter, and each chapter has an index to its current scene; the Navigator reads
 * currentChapter.currentScene.
 */
using System.Collections.Generic;

namespace EduUtils.Interface
{
    /// <summary>
    /// The chapters the menu opens, each a list of scene names given by the menu scene.
    /// </summary>
    public class InterfacePlayList
    {
        public class PlayList
        {
            public List<string> scenes;
            public int currentIndex;

            public PlayList(params string[] scenes)
            {
                this.scenes = new List<string>(scenes);
            }

            public string currentScene
            {
                // Throws if currentIndex is outside the list, as it is for an empty playlist.
                get { return scenes[currentIndex]; }
            }

            public void Reset()
            {
                currentIndex = 0;
            }
        }

        public static InterfacePlayList ActionList = new InterfacePlayList();

        public List<PlayList> chapters = new List<PlayList>();
        public int currentChapterIndex;

        public PlayList currentChapter
        {
            get { return chapters[currentChapterIndex]; }
        }
    }
}
