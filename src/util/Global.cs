namespace util
{
    public class Global
    {
        public enum ViewMode { HOME, SELF_INTERACTION = HOME, viewModeFriend }

        public static ViewMode currentViewMode = ViewMode.HOME;

        // Asset size and animation quality the server picks dog and item resources by.
        public static string sizeString = "320_480";
        public static string animQualityString = "high";
    }
}
