using SQLite;

namespace ElnoRel.Models
{
    /// <summary>
    /// The record of a downloaded video, keyed by the video's _id.
    /// </summary>
    public class DownloadSettingsModel
    {
        [PrimaryKey]
        public string Id { get; set; }
        public string Title { get; set; }
        public bool IsDownloading { get; set; }
    }
}
