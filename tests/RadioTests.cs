/*
 * Checks the radio tab. Play starts the station stream, shows what is on, animates the meter and
 * disables the other tabs until Stop. Playing while the app is in video mode must stop the player.
 */
using System.Linq;
using ElnoRel.ViewModel;
using ElnoRel.Views;
using MediaManager;
using Xamarin.Forms;
using Xunit;

namespace ElnoRel.Tests
{
    public class RadioTests
    {
        [Fact]
        public void PlayStartsTheStationShowsWhatIsOnAndLocksTheOtherTabsUntilStop()
        {
            var phone = TheApp.Phone;
            var page = phone.Shows<RadioPlayerPage>();
            var vm = RadioPageViewModel.RadioInstance;
            var meter = page.FindByName<Image>("uvMeter");
            var otherTabs = phone.Shell.CurrentItem.Items.Skip(1).ToList();

            phone.Tap("Play");
            Assert.True(phone.WaitUntil(() => vm.NowPlaying == "Morning Worship - Great Is Thy Faithfulness" && !vm.IsBusy));
            Assert.True(CrossMediaManager.Current.IsPlaying());
            Assert.Equal(vm.MediaURL, CrossMediaManager.Current.Queue.Current.MediaUri);
            Assert.True(meter.IsAnimationPlaying);
            // A page built afterwards also starts with its meter animating, so the playing state
            // is not held by one page alone.
            Assert.True(new RadioPlayerPage().FindByName<Image>("uvMeter").IsAnimationPlaying);
            Assert.All(otherTabs, tab => Assert.False(tab.IsEnabled));

            phone.Tap("Stop");
            Assert.True(phone.WaitUntil(() => !CrossMediaManager.Current.IsPlaying()));
            Assert.False(meter.IsAnimationPlaying);
            Assert.All(otherTabs, tab => Assert.True(tab.IsEnabled));
        }

        [Fact]
        public void APositionChangeWhileAVideoIsShownStopsThePlayer()
        {
            var phone = TheApp.Phone;
            App.MediaInfo = "Video";
            try
            {
                CrossMediaManager.Current.Play(App.Stream_URL);
                Assert.True(phone.WaitUntil(() => !CrossMediaManager.Current.IsPlaying(), 3000));
            }
            finally
            {
                // Restored so that later tests see radio mode again.
                App.MediaInfo = "Radio";
            }
        }
    }
}
