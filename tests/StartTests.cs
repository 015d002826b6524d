/*
 * Checks the app's first state: one flyout item holds the four tabs, four other flyout items form
 * the menu, the radio page is titled with the station name, and the analytics start message was
 * sent.
 */
using System.Linq;
using ElnoRel.Views;
using Microsoft.AppCenter.Analytics;
using Xamarin.Forms;
using Xunit;

namespace ElnoRel.Tests
{
    public class StartTests
    {
        [Fact]
        public void TheAppStartsOnTheRadioTabWithFourTabsAndFourMenuItems()
        {
            var phone = TheApp.Phone;
            var home = phone.Shell.Items.OfType<FlyoutItem>().Single();
            Assert.Equal(new[] { "Radio", "CYVORA TV", "Live Stream", "Search" }, home.Items.Select(tab => tab.Title));
            Assert.Equal(new[] { "About", "Contact Us", "Statement of Faith", "Video Downloads" },
                phone.Shell.Items.Where(item => item != home).Select(item => item.Title));
            Assert.Equal(App.STATION_NAME, phone.Shows<RadioPlayerPage>().Title);
            Assert.Contains("AppCenter started: Analytics, Crashes", Analytics.Sent);
        }
    }
}
