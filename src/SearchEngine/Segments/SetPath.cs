/*
 * Base directory whose data folder LoadDics scans; null counts as empty.
 */
namespace SearchEngine.Segments
{
    public class SetPath
    {
        public static string Path;
    }
}
