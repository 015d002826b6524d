/*
 * Bindable state for a video page: the source to play, the page title and the playback position.
 * Each raises change notification only when set to a new value.
 */
using System;
using FormsVideoLibrary;

namespace ElnoRel.ViewModel
{
    public class VideoPlayerViewModel : BaseViewModel
    {
        VideoSource videoSource;
        public VideoSource VideoSource
        {
            get { return videoSource; }
            set { SetProperty(ref videoSource, value); }
        }

        string pageTitle;
        public string PageTitle
        {
            get { return pageTitle; }
            set { SetProperty(ref pageTitle, value); }
        }

        TimeSpan videoPos;
        public TimeSpan VideoPos
        {
            get { return videoPos; }
            set { SetProperty(ref videoPos, value); }
        }
    }
}
