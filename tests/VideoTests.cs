/*
 * Exercises video playback, view counting, resume, downloads and the live stream through the
 * shared app from TheApp, driving it with taps, navigation and lifecycle calls and checking pages,
 * alerts, printed output, the local database and the server. Each test first opens a video's
 * detail page and taps play, then waits for the player page to be current and playing. The app is
 * one instance shared by every test, run one at a time, so any global setting a test changes must
 * be put back afterwards.
 */
using System;
using System.IO;
using ElnoRel.Models;
using ElnoRel.Views;
using FormsVideoLibrary;
using Host;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xunit;

namespace ElnoRel.Tests
{
    public class VideoTests
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so each test gets the app back on the Radio
        /// tab with its alerts and printed output cleared.
        /// </summary>
        readonly Phone phone = TheApp.Phone;

        /// <summary>Opens the video's details and taps play.</summary>
        void Open(VideoAPIModel video)
        {
            phone.Do(async () => await phone.Shell.Navigation.PushAsync(new VideoDetailPage(video)));
            phone.Tap("VideoPlayBtn");
        }

        /// <summary>Opens the video and waits until it plays.</summary>
        PlayWebVideoPage Play(VideoAPIModel video)
        {
            Open(video);
            var page = phone.Shows<PlayWebVideoPage>();
            // While the video buffers, a loading page can cover this page, so the wait also
            // requires this page to be current again.
            Assert.True(phone.WaitUntil(() => phone.CurrentPage == page && Player(page).Status == VideoStatus.Playing));
            return page;
        }

        static VideoPlayer Player(Page page) => page.FindByName<VideoPlayer>("videoPlayer");

        [Fact]
        public void AVideoIsCountedShowsLoadingWhileItBuffersAndPlays()
        {
            // The count is read before playing, so the server's own count is the baseline that the
            // check below expects to rise by one.
            var views = TheApp.Video("v103").NoViews;
            var page = Play(TheApp.Video("v103"));
            Assert.Contains("== Loading (LoadingPage)", TheApp.Printed);
            Assert.Equal("https://tvchannel.example/media/v103.mp4", Player(page).Source.Uri);
            Assert.Equal(views + 1, TheApp.Video("v103").NoViews);
            Assert.Empty(phone.Alerts);
        }

        [Fact]
        public void LeavingAVideoSavesItsPositionAndTheNextPlayResumesThere()
        {
            var page = Play(TheApp.Video("v104"));
            phone.Do(() => Player(page).Position = TimeSpan.FromMinutes(3));
            phone.Back();
            // Positions are stored as a tick-count string: 3 minutes is 1,800,000,000 ticks.
            Assert.True(phone.WaitUntil(() => App.Database.GetVideoItemAsync("v104").Result.Exists(item => item.Position == TimeSpan.FromMinutes(3).Ticks.ToString())));

            var again = Play(TheApp.Video("v104"));
            // The check uses at least 3 minutes rather than exactly 3, because playback moves on
            // once it resumes.
            Assert.True(phone.WaitUntil(() => Player(again).Position >= TimeSpan.FromMinutes(3)));
        }

        [Fact]
        public void WithoutNetworkTheViewIsNotCountedAndTheVideoStillPlays()
        {
            var views = TheApp.Video("v101").NoViews;
            // Turning network access off covers both the alert and the unchanged view count. The
            // finally block turns it back on, because later tests share this app.
            Connectivity.NetworkAccess = NetworkAccess.None;
            try
            {
                Open(TheApp.Video("v101"));
                Assert.Equal("No Network! Try Again once connected.", phone.WaitAlert().Message);
                var page = phone.Shows<PlayWebVideoPage>();
                Assert.True(phone.WaitUntil(() => Player(page).Status == VideoStatus.Playing));
                Assert.Equal(views, TheApp.Video("v101").NoViews);
            }
            finally
            {
                Connectivity.NetworkAccess = NetworkAccess.Internet;
            }
        }

        [Fact]
        public void AnAnswerWithoutPostedIsShownAndTheVideoStillPlays()
        {
            // The model is built in the test, not fetched, so the server has no record for it; its
            // media link still lets the player start.
            var missing = new VideoAPIModel { _id = "gone", Name = "Gone", Playlist = "None", DirectoryHTML = "https://tvchannel.example/media/gone.mp4" };
            Open(missing);
            var alert = phone.WaitAlert();
            Assert.Equal(("Error", "404 - Not Found"), (alert.Title, alert.Message));
            var page = phone.Shows<PlayWebVideoPage>();
            Assert.True(phone.WaitUntil(() => phone.CurrentPage == page && Player(page).Status == VideoStatus.Playing));
        }

        [Fact]
        public void ResumingTheAppBuffersAndPlaysTheVideoAgain()
        {
            var page = Play(TheApp.Video("v102"));
            phone.Sleep();
            Assert.Equal(VideoStatus.Paused, Player(page).Status);
            // After resume, the loading page shows at once, then the player page returns; the
            // longer wait allows for buffering again.
            phone.Do(phone.App.SendResume);
            Assert.IsType<LoadingPage>(phone.CurrentPage);
            Assert.True(phone.WaitUntil(() => phone.CurrentPage == page && Player(page).Status == VideoStatus.Playing, 15000));
        }

        [Fact]
        public void ADownloadIsAskedKeptForOfflineAndSaidComplete()
        {
            var video = TheApp.Video("v201");
            Play(video);
            phone.Tap("Download");
            var ask = phone.WaitAlert();
            Assert.Equal(("Download", "Yes", "No"), (ask.Title, ask.Accept, ask.Cancel));
            // This answers Yes to the Download question.
            ask.SetResult(true);
            Assert.Equal("Download Complete", phone.WaitAlert().Message);

            var file = Path.Combine(FileSystem.AppDataDirectory, "v201.mp4");
            // The check waits for the saved file to reach its full 65536 bytes, then expects
            // exactly one record, no longer marked as downloading.
            Assert.True(phone.WaitUntil(() => new FileInfo(file).Length == 65536));
            var record = Assert.Single(App.Database.GetVideoDownloadingAsync("v201").Result);
            Assert.Equal((video.Name, false), (record.Title, record.IsDownloading));
            Assert.False(App.IsDownloading);
        }

        [Fact]
        public void WhileADownloadRunsASecondIsRefusedAndSleepingWarns()
        {
            Play(TheApp.Video("v202"));
            // Setting the flag makes the app act as if a download were already running, without
            // starting a real one.
            App.IsDownloading = true;
            phone.Tap("Download");
            Assert.Equal("Already Downloading a video file", phone.WaitAlert().Message);

            phone.Sleep();
            var warning = phone.WaitAlert();
            Assert.Equal("Downloading", warning.Title);
            // Answering this warning with false must clear the flag, which the wait below checks.
            warning.SetResult(false);
            Assert.True(phone.WaitUntil(() => !App.IsDownloading));
        }

        [Fact]
        public void TheLiveStreamTabPlaysTheLiveStream()
        {
            phone.Tab("Live Stream");
            var page = phone.Shows<LiveStreamPage>();
            Assert.True(phone.WaitUntil(() => Player(page).Status == VideoStatus.Playing));
            Assert.Equal(App.LiveStreamUrl, Player(page).Source.Uri);
        }
    }
}
