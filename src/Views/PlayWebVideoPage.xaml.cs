/*
 * Streams a remote video, resumes it from a stored position and saves that position when the page
 * is really left. While the constructor's view-count request runs, IsBusy holds back a background
 * task that waits before seeking and playing. OnAppearing covers the first load with a modal
 * loading page and sets App.IsDisapearing so OnDisappearing skips saving meanwhile. Player status
 * arrives as "Video" messages that set the title and, off iOS, restart playback after a resume. A
 * toolbar button starts one offline download to app storage on its own thread.
 */
using ElnoRel.Models;
using ElnoRel.ViewModel;
using FormsVideoLibrary;
using Microsoft.AppCenter.Analytics;
using MediaManager;
using Plugin.GoogleAnalytics;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ElnoRel.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PlayWebVideoPage : ContentPage
    {
        /// <summary>
        /// The item being played; its _id keys the saved position, the counter post and the
        /// download file name.
        /// </summary>
        VideoAPIModel videoAPIModel;
        VideoPlayerViewModel vm;
        /// <summary>
        /// Created once on first appearing and pushed again on resume, so the same loading page is
        /// reused.
        /// </summary>
        LoadingPage popPage;
        string localPath;
        bool _result;
        public PlayWebVideoPage(VideoAPIModel model)
        {
            videoAPIModel = model;
            InitializeComponent();
            NavigationPage.SetBackButtonTitle(this, "Back");
            vm = new VideoPlayerViewModel();
            BindingContext = vm;
            vm.VideoSource = FormsVideoLibrary.VideoSource.FromUri(model.DirectoryHTML);
            // Sets IsBusy before its first await, so the task below waits until the counter
            // request fails or a Playing message arrives.
            UpdateCounter(model._id);
            GoogleAnalytics.Current.Tracker.SendView("VideoPlayPage");
            GoogleAnalytics.Current.Tracker.SendEvent("AppVideo", "Play", model.Name); //Track Video Plays
            Analytics.TrackEvent("Video View", new Dictionary<string, string> { { "Category", "Video" }, { "FileName", model.Name }, { "Playlist", model.Playlist} });
            // Runs off the UI thread so the polling delay doesn't block the page; UI calls go back
            // through BeginInvokeOnMainThread.
            Task.Run(async () =>
            {
                var savedItems = await App.Database.GetVideoItemAsync(videoAPIModel._id);
                while (this.IsBusy)
                {
                    await Task.Delay(500);
                }

                if (savedItems.Count > 0)
                {
                    // Resumes from the saved playback position.
                    TimeSpan vPos = TimeSpan.FromTicks(Int64.Parse(savedItems[0].Position));
                    // Position is stored as a tick count string, so "900000000" becomes 90
                    // seconds.
                    vm.VideoPos = vPos;
                    Device.BeginInvokeOnMainThread(videoPlayer.Play);
                    App.IsDisapearing = false;
                }
                else
                {
                    Device.BeginInvokeOnMainThread(videoPlayer.Play);
                    App.IsDisapearing = false;
                }

                Device.BeginInvokeOnMainThread(() =>
                {
                    Navigation.PopModalAsync(false);
                    vm.PageTitle = "Hello";
                });
            });
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            App.MediaInfo = "Video";
            // Only the first appearance pushes the loading page; App.IsDisapearing marks that it
            // is shown, and OnDisappearing skips saving while it is set.
            if (popPage == null)
            {
                popPage = new LoadingPage();
                await Navigation.PushModalAsync(popPage);
                App.IsDisapearing = true;
            }
            // Unsubscribing first keeps a single handler even though OnAppearing runs each time
            // the page returns.
            MessagingCenter.Unsubscribe<object, string>(this, "Video");
            MessagingCenter.Subscribe<object, string>(this, "Video", (s, a) =>
            {
                    // Each status message becomes the page title; one containing Playing ends the
                    // constructor's wait loop.
                    vm.PageTitle = a;
                    if (a.Contains("Playing"))
                    {
                        IsBusy = false;
                    }
                    if (a.Equals("OnResume"))
                    {
                        // Only non-iOS platforms re-show the loading page and restart playback
                        // here; on iOS an OnResume message just returns.
                        if(!DeviceInfo.Platform.ToString().Contains("iOS"))
                        {
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                await Navigation.PushModalAsync(popPage);
                                App.IsDisapearing = true;
                            });
                            vm.PageTitle = "Video Buffering";
                            Device.BeginInvokeOnMainThread(async () =>
                           {
                               // Reloads the saved position, waits 2 seconds after seeking before
                               // Play, then keeps the loading page up 5 more seconds before
                               // popping it.
                               var savedItems = await App.Database.GetVideoItemAsync(videoAPIModel._id);

                               if (savedItems.Count > 0)
                               {
                                   // Resumes from the saved playback position.
                                   TimeSpan vPos = TimeSpan.FromTicks(Int64.Parse(savedItems[0].Position));
                                   vm.VideoPos = vPos;
                                   await Task.Delay(2000);
                                   videoPlayer.Play();
                               }
                               else
                               {
                                   videoPlayer.Play();
                               }

                               await Task.Delay(5000);
                               await Navigation.PopModalAsync(true);
                               App.IsDisapearing = false;
                           });
                        }

                        return;
                    }
            });
            vm.PageTitle = "Video Buffering";
            // On iOS the first queued media item is removed when the queue has one, an item for
            // this video is added, then its metadata is set and the notification refreshed.
            if(DeviceInfo.Platform.ToString().Contains("iOS"))
            {
                try
                {
                    if (CrossMediaManager.Current.Queue.MediaItems.Count > 0 && CrossMediaManager.Current.Queue.Count > 0)
                        {
                        CrossMediaManager.Current.Queue.RemoveAt(0);
                        }

                        MediaManager.Library.MediaItem mediaItem = new MediaManager.Library.MediaItem
                        {
                            Title = videoAPIModel.Name,
                            ImageUri = videoAPIModel.ImageURLHTML,
                            MediaUri = videoAPIModel.DirectoryHTML
                        };

                      CrossMediaManager.Current.Queue.Add(mediaItem);

                      CrossMediaManager.Current.Queue.Current.IsMetadataExtracted = false;
                      CrossMediaManager.Current.Queue.Current.ImageUri = videoAPIModel.ImageURLHTML;
                      CrossMediaManager.Current.Queue.Current.Title = videoAPIModel.Name;
                      CrossMediaManager.Current.Queue.Current.Artist = "Example Channel Video";
                      await CrossMediaManager.Current.Extractor.UpdateMediaItem(mediaItem);
                      CrossMediaManager.Current.Notification.UpdateNotification();
                }
                catch (Exception e)
                {
                    // Any exception from the queue or extractor is written to the console and the
                    // page carries on.
                    Console.WriteLine(e.Message);
                }
            }
        }

        protected override async void OnDisappearing()
        {
            base.OnDisappearing();
            // Skipped while a loading page covers this one, so the subscription and position
            // survive the modal push.
            if (App.IsDisapearing)
                return;

            MessagingCenter.Unsubscribe<object, string>(this, "Video");
            // Saved as a tick string, the same format the constructor and the resume handler parse
            // back.
            await App.Database.SaveVideoAsync(new VideoItem { Name = videoAPIModel.Name, VideoID = videoAPIModel._id, Description = videoAPIModel.Description, Position = vm.VideoPos.Ticks.ToString()});
        }

        /// <summary>
        /// Checks connectivity first, posts on a worker thread because PostRequestJson blocks, and
        /// treats any reply without Posted as error text for the user.
        /// </summary>
        private async void UpdateCounter(string id)
        {
            IsBusy = true;
            var authKey = EncryptionHelper.Encrypt("YOUR_API_AUTH_KEY");
            var json = JsonConvert.SerializeObject(new VideoCounterModel { Auth = authKey, VideoID = id });
            var endpoint = "https://media.example/api/Video";
            var noNetwork = (Connectivity.NetworkAccess != NetworkAccess.Internet);
            if (noNetwork)
            {
                await Application.Current.MainPage.DisplayAlert("Network", "No Network! Try Again once connected.", "Ok");
                IsBusy = false;
                return;
            }
            var response = await Task.Run(() => PostRequestJson(endpoint, json));
            // PostRequestJson returns error text instead of throwing, so a reply like "404 - Not
            // Found" fails this check and is shown as is.
            if (!response.Contains("Posted"))
            {
                await Application.Current.MainPage.DisplayAlert("Error", response, "Ok");
                IsBusy = false;
                return;
            }
            var parsedResponse = JsonConvert.DeserializeObject<ResponseModel>(response);
        }

        /// <summary>
        /// Synchronous POST of a JSON body that returns the response body on success, or error text
        /// on a WebException so that exception never reaches the caller.
        /// </summary>
        public string PostRequestJson(string endpoint, string json)
        {
            var result = string.Empty;
            using (var client = new WebClient())
            {
                try
                {
                    client.UseDefaultCredentials = true;
                    client.Headers.Add("Content-Type:application/json"); //content type  
                    client.Headers.Add("Accept:application/json");
                    Uri uri = new Uri(endpoint);
                    result = client.UploadString(uri, "POST", json);

                }
                catch (WebException webEx)
                {
                    // A protocol error carries an HTTP response, so its code and description form
                    // the text, e.g. "500 - Internal Server Error"; other failures such as
                    // timeouts return the exception message.
                    if (webEx.Status == WebExceptionStatus.ProtocolError)
                    {
                        var response = webEx.Response as HttpWebResponse;
                        var statusCode = (int)response.StatusCode;
                        var error = response.StatusDescription;
                        return statusCode.ToString() + " - " + error;
                    }
                    else
                    {
                        return webEx.Message;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Allows one download at a time across the app via App.IsDownloading, asks for
        /// confirmation, then starts the download on a new thread.
        /// </summary>
        private async void ToolbarItem_Clicked(object sender, EventArgs e)
        {
            if (App.IsDownloading)
            {
                await this.DisplayAlert("Downloading", "Already Downloading a video file" , "Ok");
                return;
            }
                    
            if (await this.DisplayAlert("Download", "Download video to watch offline? This video will appear in your downloaded videos when complete. If you close the app the download will stop.", "Yes", "No"))
            {
                Thread backgroundThread = new Thread(new ThreadStart(BackgroundMethod));
                backgroundThread.Start();
            }
        }

        private void BackgroundMethod()
        {
            // Set first so a second tap is refused while this download runs; a
            // DownloadSettingsModel with IsDownloading true is saved as well.
            App.IsDownloading = true;
            App.DownloadingFile = videoAPIModel._id;
            DownloadSettingsModel model = new DownloadSettingsModel() { IsDownloading = true, Id = videoAPIModel._id, Title = videoAPIModel.Name };
            App.Database.SaveVideoDownloadingAsync(model);
            // The file is named after the video id, e.g. an id of abc gives abc.mp4 in the app
            // data directory.
            localPath = Path.Combine(FileSystem.AppDataDirectory, videoAPIModel._id + ".mp4");
            var remotePath = videoAPIModel.DirectoryHTML;
            try
            {
                using (var client = new WebClient())
                {
                    // Progress goes to App.ProgressChanged; DownloadFileAsync returns at once, so
                    // the catch only sees errors raised while starting it, such as a malformed
                    // URI.
                    client.DownloadProgressChanged += new DownloadProgressChangedEventHandler(App.ProgressChanged); //Set Download Progress Update
                    client.DownloadFileAsync(new Uri(remotePath), localPath);
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }
        }

        private void Completed(object sender, AsyncCompletedEventArgs e)
        {
        }
    }
}
