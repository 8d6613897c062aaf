/*
 * JSON shapes for ShareText and ShareFile. FileContent is written as text to a cache file before
 * it is shared.
 */
namespace QualaRex.Browser.Parameters
{
    public class ShareFile
    {
        public string Title { get; set; }
        public string FileName { get; set; }
        public string FileContent { get; set; }
    }

    public class ShareText
    {
        public string Text { get; set; }
        public string Title { get; set; }
    }
}
