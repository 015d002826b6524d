/*
 * Checks the TV, search and notification paths. The channel list loads and reloads on a pull, a
 * channel lists its videos grouped by playlist, and a video shows its details and opens the web
 * player. Search matches regardless of case. A push notification asks before opening its video,
 * opens it at once when opened is set, or shows a plain alert with Ok when it names no video.
 */
using System.Collections.Generic;
using System.Linq;
using ElnoRel.ViewModel;
using ElnoRel.Views;
using Plugin.FirebasePushNotification;
using Xunit;

namespace ElnoRel.Tests
{
    public class TVTests
    {
        [Fact]
        public void TheTVTabListsTheChannelsAndPullingReloadsThem()
        {
            var phone = TheApp.Phone;
            phone.Tab("CYVORA TV");
            phone.Shows<TVIndexPage>();
            var vm = ChannelsViewModel.Instance;
            Assert.True(phone.WaitUntil(() => vm.ChannelsData.Count == 3 && !vm.IsBusy));
            Assert.Contains("- Sunday Services | Sermons and worship from our Sunday gatherings.", phone.Texts());

            // The list is emptied first, so that only the refresh can bring the three channels
            // back.
            vm.ChannelsData.Clear();
            phone.Refresh();
            Assert.True(phone.WaitUntil(() => vm.ChannelsData.Count == 3 && !vm.IsBusy));
        }

        [Fact]
        public void AChannelShowsItsVideosByPlaylistAndAVideoItsDetailsAndPlayer()
        {
            var phone = TheApp.Phone;
            phone.Tab("CYVORA TV");
            Assert.True(phone.WaitUntil(() => ChannelsViewModel.Instance.ChannelsData.Count == 3));
            phone.Select("Sunday Services");
            var vm = (RTNVideosViewModel)phone.Shows<TVBrowserPage>().BindingContext;
            Assert.True(phone.WaitUntil(() => vm.VideoData.Count == 2 && !vm.IsBusy));
            Assert.Equal(new[] { "Hope in Hard Times", "The Lord's Prayer" }, vm.VideoData.Select(group => group.Name));
            Assert.Equal(new[] { "v101", "v102" }, vm.VideoData[0].Items.Select(video => video._id));
            vm.VideoData.Clear();
            phone.Refresh();
            Assert.True(phone.WaitUntil(() => vm.VideoData.Count == 2 && !vm.IsBusy));

            // The details page opened from Strength for Today must show this video's view count,
            // name and description.
            var video = TheApp.Video("v102");
            phone.Select("Strength for Today");
            phone.Shows<VideoDetailPage>();
            Assert.Equal(new[] { "Number of Views :", video.NoViews.ToString(), video.Name, video.Description },
                phone.Texts().Where(text => !text.StartsWith("[") && !text.StartsWith("==")));
            // Tap also finds image buttons by their picture's file name, which is how the play
            // button is reached.
            phone.Tap("VideoPlayBtn");
            phone.Shows<PlayWebVideoPage>();
        }

        [Fact]
        public void SearchListsTheMatchingVideosAndClearingTheTextClearsThem()
        {
            var phone = TheApp.Phone;
            phone.Tab("Search");
            var vm = (SearchViewModel)phone.Shows<SearchPage>().BindingContext;
            // The query is in upper case, so finding Amazing Grace shows that matching ignores
            // case.
            phone.Search("GRACE");
            Assert.True(phone.WaitUntil(() => vm.VideoData.Count == 1));
            Assert.Equal("Amazing Grace (Live)", vm.VideoData[0].Name);

            phone.Select("Amazing Grace (Live)");
            Assert.Equal("v201", ((VideoDetailViewModel)phone.Shows<VideoDetailPage>().BindingContext).VideoData._id);
            phone.Back();
            // An empty text in the search box must clear the results without pressing search.
            phone.Enter("Search videos...", "");
            Assert.Empty(vm.VideoData);
        }

        [Fact]
        public void AReceivedNotificationOfAVideoAsksAndWatchNowOpensIt()
        {
            var phone = TheApp.Phone;
            var notification = new Dictionary<string, object> { ["title"] = "New video", ["body"] = "Watch it", ["Video"] = "v202" };
            CrossFirebasePushNotification.Current.Deliver(notification);
            var alert = phone.WaitAlert();
            Assert.Equal(("New video", "Watch it", "Watch Now", "Cancel"), (alert.Title, alert.Message, alert.Accept, alert.Cancel));
            alert.SetResult(false);
            // Cancel must leave the current page; if no detail page appears within 500 ms, the
            // check passes.
            Assert.False(phone.WaitUntil(() => phone.CurrentPage is VideoDetailPage, 500));

            CrossFirebasePushNotification.Current.Deliver(notification);
            phone.WaitAlert().SetResult(true);
            Assert.Equal("v202", ((VideoDetailViewModel)phone.Shows<VideoDetailPage>().BindingContext).VideoData._id);
        }

        [Fact]
        public void AnOpenedNotificationOfAVideoOpensItWithoutAsking()
        {
            var phone = TheApp.Phone;
            // With opened set, the video page must open without an alert being queued.
            CrossFirebasePushNotification.Current.Deliver(new Dictionary<string, object> { ["title"] = "New", ["body"] = "Watch", ["Video"] = "v101" }, opened: true);
            Assert.Equal("v101", ((VideoDetailViewModel)phone.Shows<VideoDetailPage>().BindingContext).VideoData._id);
            Assert.Empty(phone.Alerts);
        }

        [Fact]
        public void ANotificationWithoutAVideoIsShownWithOk()
        {
            var phone = TheApp.Phone;
            CrossFirebasePushNotification.Current.Deliver(new Dictionary<string, object> { ["title"] = "Tonight", ["body"] = "Prayer at eight" });
            var alert = phone.WaitAlert();
            // With no video named, the alert has no accept button, only Ok.
            Assert.Equal(("Tonight", "Prayer at eight", null, "Ok"), (alert.Title, alert.Message, alert.Accept, alert.Cancel));

            // A missing title or body must come through as null rather than failing, whether or
            // not the notification was opened.
            CrossFirebasePushNotification.Current.Deliver(new Dictionary<string, object> { ["body"] = "Prayer at eight" });
            alert = phone.WaitAlert();
            Assert.Equal((null, "Prayer at eight"), (alert.Title, alert.Message));
            CrossFirebasePushNotification.Current.Deliver(new Dictionary<string, object> { ["title"] = "Tonight" }, opened: true);
            alert = phone.WaitAlert();
            Assert.Equal(("Tonight", null), (alert.Title, alert.Message));
        }
    }
}
