namespace EduUtils.Interface
{
    /// <summary>
    /// The movie the Navigator plays next and the scene it loads after it.
    /// </summary>
    public class MovieConfig
    {
        public enum MovieType
        {
            NORMAL,
            STREAMING_ASSETS
        }

        public static MovieConfig current;

        public string file;
        public string sceneAfter;
        public MovieType type;

        // Arguments 3 to 8 are the player's options; nothing here uses them.
        public static MovieConfig Create(string file, string sceneAfter, string arg3, bool arg4, bool arg5, bool arg6, bool arg7, bool arg8, MovieType type)
        {
            current = new MovieConfig();
            current.file = file;
            current.sceneAfter = sceneAfter;
            current.type = type;
            return current;
        }
    }
}
