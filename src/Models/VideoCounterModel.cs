namespace ElnoRel.Models
{
    /// <summary>
    /// The view counter's request.
    /// </summary>
    public class VideoCounterModel
    {
        public string Auth { get; set; }
        public string VideoID { get; set; }
    }

    /// <summary>
    /// The server's answer to a post.
    /// </summary>
    public class ResponseModel
    {
        public bool Posted { get; set; }
    }
}
