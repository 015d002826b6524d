/*
 * Lists the .mp4 files of the app's data folder by name and totals their size. Each file is joined
 * with the download record whose id is the file name without its extension. ReloadData is also the
 * body of RefreshCommand and ends by clearing IsRefreshing.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows.Input;
using ElnoRel.Models;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace ElnoRel.ViewModel
{
    /// <summary>
    /// The downloaded videos: the .mp4 files in the app's data folder, titled from their download records.
    /// </summary>
    public class MyDownloadsViewModel : BaseViewModel
    {
        public static MyDownloadsViewModel Instance { get; } = new MyDownloadsViewModel();

        public MyDownloadsViewModel()
        {
            RefreshCommand = new Command(ReloadData);
        }

        public ObservableCollection<VideoFileModel> VideoData { get; set; } = new ObservableCollection<VideoFileModel>();

        public ObservableCollection<VideoFileModel> Items => VideoData;

        public ICommand RefreshCommand { get; }

        bool isRefreshing;
        public bool IsRefreshing
        {
            get { return isRefreshing; }
            set { SetProperty(ref isRefreshing, value); }
        }

        string totalBytesText;
        public string TotalBytesText
        {
            get { return totalBytesText; }
            set { SetProperty(ref totalBytesText, value); }
        }

        /// <summary>
        /// Refills VideoData in place, so a list showing it follows.
        /// </summary>
        public async void ReloadData()
        {
            // The files are read and ordered once, so the list and the total below describe the
            // same snapshot.
            var files = new DirectoryInfo(FileSystem.AppDataDirectory).GetFiles("*.mp4").OrderBy(f => f.Name).ToList();
            var videos = new List<VideoFileModel>();
            foreach (var file in files)
            {
                var id = Path.GetFileNameWithoutExtension(file.Name);
                // This runs one query per file. A file with no record still appears, titled by its
                // file name and marked as not downloading.
                var records = await App.Database.GetVideoDownloadingAsync(id);
                videos.Add(new VideoFileModel
                {
                    _id = id,
                    FileName = records.Count > 0 ? records[0].Title : file.Name,
                    FileSize = Size(file.Length),
                    FullPath = file.FullName,
                    IsDownloading = records.Count > 0 && records[0].IsDownloading
                });
            }
            // The same collection instance is refilled because VideoData is a plain auto-property,
            // so a new collection would raise no change notification. Items and any binding also
            // keep the same reference.
            var data = VideoData;
            data.Clear();
            foreach (var video in videos)
                data.Add(video);
            TotalBytesText = "Downloads: " + Size(files.Sum(f => f.Length));
            IsRefreshing = false;
        }

        static string Size(long bytes)
        {
            // Divides by 1048576 and keeps two decimals; for example, 5242880 bytes gives "5.00
            // MB" and 0 bytes gives "0.00 MB".
            return (bytes / 1048576.0).ToString("0.00") + " MB";
        }
    }
}
