using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows.Input;
using ElnoRel.Models;
using Xamarin.Forms;

namespace ElnoRel.ViewModel
{
    /// <summary>
    /// Searches the videos; Update fetches one video and sends it to be shown.
    /// </summary>
    public class SearchViewModel : BaseViewModel
    {
        public static SearchViewModel Instance { get; } = new SearchViewModel();

        public SearchViewModel()
        {
            PerformSearch = new Command<string>(async text =>
            {
                VideoData = new ObservableCollection<VideoAPIModel>(
                    await GetAsync<List<VideoAPIModel>>(App.TV_VIDEO_API + "?search=" + Uri.EscapeDataString(text)));
            });
        }

        public ICommand PerformSearch { get; }

        ObservableCollection<VideoAPIModel> videoData = new ObservableCollection<VideoAPIModel>();
        public ObservableCollection<VideoAPIModel> VideoData
        {
            get { return videoData; }
            set { SetProperty(ref videoData, value); }
        }

        /// <summary>
        /// Sends the video as the "Video" message, on which the App opens its VideoDetailPage.
        /// </summary>
        public async Task Update(string videoId)
        {
            var video = await GetAsync<VideoAPIModel>(App.TV_VIDEO_API + "/" + Uri.EscapeDataString(videoId));
            MessagingCenter.Send<object, VideoAPIModel>(this, "Video", video);
        }
    }
}
