namespace FormsVideoLibrary
{
    /// <summary>
    /// What a VideoPlayer plays: a web address or a file on the device.
    /// </summary>
    public class VideoSource
    {
        public string Uri { get; private set; }
        public string File { get; private set; }

        public static VideoSource FromUri(string uri)
        {
            return new VideoSource { Uri = uri };
        }

        public static VideoSource FromFile(string file)
        {
            return new VideoSource { File = file };
        }

        public override string ToString()
        {
            return Uri ?? File;
        }
    }
}
