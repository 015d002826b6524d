/*
 * Loads one channel's videos from App.TV_VIDEO_API and groups them into one PlaylistModel per
 * distinct Playlist value. The constructor starts the load, so VideoData is empty until the
 * request completes.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using ElnoRel.Models;
using Xamarin.Forms;

namespace ElnoRel.ViewModel
{
    /// <summary>
    /// The videos of one channel, one group per playlist.
    /// </summary>
    public class RTNVideosViewModel : BaseViewModel
    {
        public RTNVideosViewModel(int id)
        {
            RefreshCommand = new Command(async () =>
            {
                IsBusy = true;
                var videos = await GetAsync<List<VideoAPIModel>>(App.TV_VIDEO_API + "?channel=" + id);
                // GroupBy keeps each playlist in the order it first appears in the reply. For
                // example, three videos with Playlist "News" form one group of three, and a null
                // Playlist forms a group of its own.
                VideoData = new ObservableCollection<PlaylistModel>(videos.GroupBy(v => v.Playlist)
                    .Select(g => new PlaylistModel { Name = g.Key, Items = g.ToList() }));
                IsBusy = false;
            });
            RefreshCommand.Execute(null);
        }

        public ICommand RefreshCommand { get; }

        ObservableCollection<PlaylistModel> videoData = new ObservableCollection<PlaylistModel>();
        public ObservableCollection<PlaylistModel> VideoData
        {
            get { return videoData; }
            set { SetProperty(ref videoData, value); }
        }
    }
}
