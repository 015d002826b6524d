namespace ElnoRel.Models
{
    /// <summary>
    /// A video as the TV channel's API serves it.
    /// </summary>
    public class VideoAPIModel
    {
        public string _id { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string Playlist { get; set; }
        public string DirectoryHTML { get; set; }
        public string ImageURLHTML { get; set; }
        public int NoViews { get; set; }
    }
}
