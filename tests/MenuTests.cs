/*
 * Drives the phone through the flyout menu. Each menu item opens its page, and the contact form
 * posts and thanks the user. The downloads page lists the saved videos with their total size in
 * its title, plays one offline, and deletes one after a confirmation.
 */
using System.IO;
using ElnoRel.Models;
using ElnoRel.ViewModel;
using ElnoRel.Views;
using FormsVideoLibrary;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xunit;

namespace ElnoRel.Tests
{
    public class MenuTests
    {
        [Fact]
        public void EachMenuItemOpensItsPage()
        {
            var phone = TheApp.Phone;
            phone.Menu("About");
            phone.Shows<SettingsPage>();
            // The About page has its own Go Back button, and it leads to the radio tab rather than
            // one step back.
            phone.Tap("Go Back");
            phone.Shows<RadioPlayerPage>();

            phone.Menu("Contact Us");
            phone.Shows<ContactPage>();
            phone.Back();
            phone.Menu("Statement of Faith");
            Assert.Equal("Statement of Faith", phone.Shows<ArticlesPage>().Title);
            phone.Back();
            phone.Menu("Video Downloads");
            phone.Shows<MyDownloadsPage>();
        }

        [Fact]
        public void ContactUsPostsTheFormAndThanks()
        {
            var phone = TheApp.Phone;
            phone.Menu("Contact Us");
            phone.Shows<ContactPage>();
            phone.Enter("First Name", "Ann");
            phone.Enter("Email", "ann@example.org");
            phone.Enter("Message", "Please pray for us.");
            phone.Tap("Submit");
            Assert.Equal("Thank you for your message.", phone.WaitAlert().Message);
            Assert.False(ContactViewModel.Instance.IsBusy);
            Assert.Equal("Ann", ContactViewModel.Instance.Contact.FirstName);
        }

        [Fact]
        public void VideoDownloadsListsTheVideosPlaysOneOfflineAndDeletesIt()
        {
            var phone = TheApp.Phone;
            // Old mp4 files are removed first, so the size in the title counts only the files
            // written here.
            foreach (var old in Directory.GetFiles(FileSystem.AppDataDirectory, "*.mp4"))
                File.Delete(old);
            var done = Path.Combine(FileSystem.AppDataDirectory, "v104.mp4");
            // 1048576 bytes is 1024 × 1024, shown as 1.00 MB; the 524288 bytes added below make
            // 1.50 MB, and deleting this file leaves 0.50 MB.
            File.WriteAllBytes(done, new byte[1048576]);
            App.Database.SaveVideoDownloadingAsync(new DownloadSettingsModel { Id = "v104", Title = "Give Us This Day" }).Wait();
            phone.Menu("Video Downloads");
            var page = phone.Shows<MyDownloadsPage>();
            Assert.True(phone.WaitUntil(() => page.Title == "Downloads: 1.00 MB"));

            File.WriteAllBytes(Path.Combine(FileSystem.AppDataDirectory, "v103.mp4"), new byte[524288]);
            // This record is still downloading, so selecting it below must leave the downloads
            // page on top instead of opening a player.
            App.Database.SaveVideoDownloadingAsync(new DownloadSettingsModel { Id = "v103", Title = "Our Father in Heaven", IsDownloading = true }).Wait();
            phone.Refresh();
            Assert.True(phone.WaitUntil(() => page.Title == "Downloads: 1.50 MB"));
            Assert.Contains("- Video | Give Us This Day | 1.00 MB | [Delete]", phone.Texts());

            phone.Select("Our Father in Heaven");
            Assert.Same(page, phone.CurrentPage);
            phone.Select("Give Us This Day");
            var player = phone.Shows<OffLineVideoPage>().FindByName<VideoPlayer>("videoPlayer");
            Assert.True(phone.WaitUntil(() => player.Status == VideoStatus.Playing));
            Assert.Equal(done, player.Source.File);
            phone.Back();

            // Tap picks the second element that shows [Delete]; the file and record checks below
            // show that it is this file's row. Refusing the alert must leave the file in place.
            phone.Tap("Delete", 2);
            phone.WaitAlert().SetResult(false);
            Assert.True(File.Exists(done));
            phone.Tap("Delete", 2);
            phone.WaitAlert().SetResult(true);
            Assert.True(phone.WaitUntil(() => page.Title == "Downloads: 0.50 MB"));
            Assert.False(File.Exists(done));
            Assert.Empty(App.Database.GetVideoDownloadingAsync("v104").Result);
        }
    }
}
