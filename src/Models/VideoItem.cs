using SQLite;

namespace ElnoRel.Models
{
    /// <summary>
    /// The saved playback position of a video, one row per VideoID.
    /// </summary>
    public class VideoItem
    {
        [PrimaryKey, AutoIncrement]
        public int ID { get; set; }
        public string VideoID { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        /// <summary>Ticks of the position, as text.</summary>
        public string Position { get; set; }
    }
}
