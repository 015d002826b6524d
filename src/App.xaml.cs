/*
 * Sets up the app's shared state and event wiring. Static fields hold endpoints and playback and
 * download status, and a lazily created database stores video records. The constructor installs
 * the shell page and subscribes to in-app video messages, Firebase push events and media position
 * changes. The lifecycle overrides start App Center, ask about an active download when the app
 * goes to the background, and announce resume. ProgressChanged serves as a download progress
 * handler and finalises the database record when a download reaches 100%.
 */
using Plugin.FirebasePushNotification;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Microsoft.AppCenter;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using System;
using ElnoRel.ViewModel;
using MediaManager;
using Plugin.GoogleAnalytics;
using ElnoRel.Data;
using System.IO;
using System.Net;
using ElnoRel.Models;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;
using MediaManager.Playback;
using ElnoRel.Views;

namespace ElnoRel
{
    public partial class App : Application
    {
        public const string Stream_URL = "https://stream.station.example/1";
        public const string INFO_URL = "https://stream.station.example/status-json.xsl";
        public const string MP3_API = "https://station.example/api/Mp3";

        public const string WEB_SITE = "https://tvchannel.example";
        public const string STATION_NAME = "Sample FM Broadcast";

        public static double screenWidth;
        public static double screenHeight;
        public static int BUZZ_DURATION = 100;

        public const string TV_CHANNEL_API = "https://tvchannel.example/api/Channels";
        public const string TV_VIDEO_API = "https://tvchannel.example/api/Video";

        public static string LiveStreamUrl = "https://tvstream.tvchannel.example/hls/stream.m3u8";
        /// <summary>
        /// Compared against "Radio" by the PositionChanged handler, so any other value makes
        /// playback stop.
        /// </summary>
        public static string MediaInfo = "Radio";
        public static bool IsDisapearing = false;
        public static string LastMessage = "";
        /// <summary>
        /// Set elsewhere. It is cleared either by ProgressChanged at completion or by OnSleep when
        /// the user answers "No".
        /// </summary>
        public static bool IsDownloading = false;
        public static int Progress = 0;
        /// <summary>
        /// Key used by ProgressChanged to find the record of the file being downloaded, so it must
        /// be set before progress reaches 100.
        /// </summary>
        public static string DownloadingFile = string.Empty;

        static VideoItemDatabase database;

        public static VideoItemDatabase Database
        {
            get
            {
                // Created on first access as video.db3 under LocalApplicationData, and the same
                // instance is returned from then on.
                if (database == null)
                {
                    database = new VideoItemDatabase(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "video.db3"));
                }
                return database;
            }
        }

        public App()
        {
            InitializeComponent();
            MainPage = new MainShell();
            

            // Any sender publishing a VideoAPIModel under "Video" gets a detail page pushed.
            // Navigation is marshalled to the main thread because senders may run on any thread.
            Xamarin.Forms.MessagingCenter.Subscribe<object, VideoAPIModel>(this, "Video", (s, a) =>
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    
                    await Application.Current.MainPage.Navigation.PushAsync(new VideoDetailPage(a));

                });
                
            });

            CrossFirebasePushNotification.Current.OnNotificationReceived += (s, p) =>
            {
                var device = DeviceInfo.Platform;
                // FirstOrDefault on the key/value pairs yields a default pair with a null Value
                // when the key is absent. The later ?.ToString() calls then pass null as the title
                // or message.
                var titleTag = p.Data.FirstOrDefault(t => t.Key == "aps.alert.title");
                var messageTag = p.Data.FirstOrDefault(t => t.Key == "aps.alert.body");
                // iOS payloads carry the alert under "aps.alert.title"/"aps.alert.body", while
                // other platforms use "title"/"body". The platform is chosen by checking whether
                // its text contains "iOS".
                if(device.ToString().Contains("iOS"))
                {
                    titleTag = p.Data.FirstOrDefault(t => t.Key == "aps.alert.title");
                    messageTag = p.Data.FirstOrDefault(t => t.Key == "aps.alert.body");
                }
                else
                {
                    titleTag = p.Data.FirstOrDefault(t => t.Key == "title");
                    messageTag = p.Data.FirstOrDefault(t => t.Key == "body");
                }

               
                var videoTag = p.Data.FirstOrDefault(t => t.Key == "Video");
                // A payload with a "Video" entry gets a Watch Now/Cancel prompt. Any other payload
                // just gets an Ok alert.
                if (videoTag.Value != null)
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        // The body text is kept in LastMessage before the prompt appears, so it is
                        // stored whether or not the user accepts.
                        LastMessage = messageTag.Value?.ToString();
                        if (await Application.Current.MainPage.DisplayAlert(titleTag.Value?.ToString(), messageTag.Value?.ToString(), "Watch Now", "Cancel"))
                        {
                            // Runs only when DisplayAlert returns true, which happens when "Watch
                            // Now" is chosen. The "Video" value is passed as text to the search
                            // view model.
                            await SearchViewModel.Instance.Update(videoTag.Value.ToString());
                        }
                    });
                }
                else
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {

                        await Application.Current.MainPage.DisplayAlert(titleTag.Value?.ToString(), messageTag.Value?.ToString(),"Ok");

                    });
                }
                foreach (var data in p.Data)
                {
                    
                }
            };

            CrossFirebasePushNotification.Current.OnNotificationOpened += (s, p) =>
            {
                var device = DeviceInfo.Platform;
                var titleTag = p.Data.FirstOrDefault(t => t.Key == "aps.alert.title");
                var messageTag = p.Data.FirstOrDefault(t => t.Key == "aps.alert.body");
                if (device.ToString().Contains("iOS"))
                {
                    titleTag = p.Data.FirstOrDefault(t => t.Key == "aps.alert.title");
                    messageTag = p.Data.FirstOrDefault(t => t.Key == "aps.alert.body");
                }
                else
                {
                    titleTag = p.Data.FirstOrDefault(t => t.Key == "title");
                    messageTag = p.Data.FirstOrDefault(t => t.Key == "body");
                }
                var videoTag = p.Data.FirstOrDefault(t => t.Key == "Video");
                // When the user opens a notification, no prompt is shown. The video update starts
                // straight away on a thread-pool task, while non-video notifications still show an
                // Ok alert on the main thread.
                if (videoTag.Value != null)
                {
                    Task.Run(async () =>
                    {
                        await SearchViewModel.Instance.Update(videoTag.Value.ToString());
                    });
                }
                else
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {

                        await Application.Current.MainPage.DisplayAlert(titleTag.Value?.ToString(), messageTag.Value?.ToString(), "Ok");

                    });
                }
                foreach (var data in p.Data)
                {
                    
                }
            };

            CrossFirebasePushNotification.Current.OnNotificationAction += (s, p) =>
            {
                if (!string.IsNullOrEmpty(p.Identifier))
                {
                }
            };

            CrossFirebasePushNotification.Current.OnNotificationDeleted += (s, p) =>
            {
            };

            CrossMediaManager.Current.PositionChanged += (sender, e) =>
            {
                // Raised on every position update, so any non-radio media is stopped as soon as it
                // reports progress.
                if(!MediaInfo.Equals("Radio"))
                {
                    CrossMediaManager.Current.Stop();
                    
                }
            };
        }

        protected override void OnStart()
        {

            AppCenter.Start("ios=" + "<APPCENTER_IOS_SECRET>;" +
                            "android=" + "<APPCENTER_ANDROID_SECRET>;",
                            typeof(Analytics), typeof(Crashes));
            

            // Analytics is registered by AppCenter.Start on the line above, and this call then
            // enables it.
            Analytics.SetEnabledAsync(true);

        }

        protected override void OnSleep()
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                // Only matters while a download is in progress. "Yes" returns with IsDownloading
                // still true, and "No" only clears the flag.
                if (IsDownloading)
                {
                    if (await Application.Current.MainPage.DisplayAlert("Downloading", "Putting the App into background mode will stop the current video to download! Wait until finished?", "Yes", "No"))
                    {
                        return;
                    }
                    else
                    {
                        IsDownloading = false;
                    }


                }
            });
        }
        protected override void OnResume()
        {
            // MessagingCenter matches subscribers by argument type. This string message under
            // "Video" reaches <object,string> subscribers, not the VideoAPIModel handler in the
            // constructor.
            Xamarin.Forms.MessagingCenter.Send<object, string>("videoStatus", "Video", nameof(OnResume));
            IsDisapearing = true;

        }

        /// <summary>
        /// Its signature fits the WebClient download progress event. Because it is async void,
        /// exceptions from the database calls are not returned to whoever raised the event.
        /// </summary>
        public static async void ProgressChanged(object sender, DownloadProgressChangedEventArgs e)
        {
            // Display the progress on the console.
            Console.WriteLine("     -->    {0}%.", e.ProgressPercentage);
            Progress = e.ProgressPercentage;



            // The final step only runs at exactly 100. For example, a report of 99 just stores 99
            // in Progress, and the report of 100 then clears the record and resets Progress to 0.
            if (e.ProgressPercentage == 100)
            {

                var video_list = await Database.GetVideoDownloadingAsync(DownloadingFile);
                if (video_list.Count > 0)
                {
                    // Only the first matching record is marked as no longer downloading. An empty
                    // result skips the save but still resets the static state.
                    var video_obj = video_list[0];
                    video_obj.IsDownloading = false;
                    await Database.SaveVideoDownloadingAsync(video_obj);

                }

                Progress = 0;
                IsDownloading = false;
                // The alert is sent to the main thread because progress events may arrive on a
                // worker thread.
                Device.BeginInvokeOnMainThread(async () =>
                {

                    await Application.Current.MainPage.DisplayAlert("Download", "Download Complete", "Ok");

                });

            }
        }


    }
}
