/*
 * Holds a result count and its rendered result text.
 */
namespace WebCode
{
    public class SearchResult
    {
        public int Count;
        public string Result;
    }
}
