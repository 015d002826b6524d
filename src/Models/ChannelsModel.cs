/*
 * Plain data for one TV channel, filled from the channel list's JSON.
 */
namespace ElnoRel.Models
{
    public class ChannelsModel
    {
        public int Index { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string ImageURL { get; set; }
    }
}
