using System.Collections.Generic;

namespace ElnoRel.Models
{
    /// <summary>
    /// One playlist of a channel: the strip of its videos on TVBrowserPage.
    /// </summary>
    public class PlaylistModel
    {
        public string Name { get; set; }
        public List<VideoAPIModel> Items { get; set; }
    }
}
