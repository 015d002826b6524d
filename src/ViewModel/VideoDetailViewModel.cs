/*
 * Holds the video a detail page shows and the address it plays from. Its command stops whatever
 * the shared media player is playing.
 */
using System.Windows.Input;
using ElnoRel.Models;
using MediaManager;
using Xamarin.Forms;

namespace ElnoRel.ViewModel
{
    public class VideoDetailViewModel : BaseViewModel
    {
        public VideoDetailViewModel()
        {
            StopCommand = new Command(async () => await CrossMediaManager.Current.Stop());
        }

        public ICommand StopCommand { get; }

        VideoAPIModel videoData;
        public VideoAPIModel VideoData
        {
            get { return videoData; }
            set { SetProperty(ref videoData, value); }
        }

        public string VideoSource { get; set; }
    }
}
