namespace ElnoRel.Models
{
    /// <summary>
    /// A downloaded video file as MyDownloadsPage lists it.
    /// </summary>
    public class VideoFileModel
    {
        public string _id { get; set; }
        public string FileName { get; set; }
        public string FileSize { get; set; }
        public string FullPath { get; set; }
        public bool IsDownloading { get; set; }
    }
}
