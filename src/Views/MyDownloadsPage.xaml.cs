/*
 * Shows the user's downloaded videos from a shared view model, opens a finished one for offline
 * playback when tapped, and deletes a video after confirmation. Deleting removes the file and the
 * first matching download record from the app database, then reloads the list.
 */
using ElnoRel.Models;
using ElnoRel.ViewModel;
using System;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace ElnoRel.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MyDownloadsPage : ContentPage, INotifyPropertyChanged
    {
        MyDownloadsViewModel vm;

        public MyDownloadsPage()
        {
            // The view model is a shared instance, so its collection is emptied before the reload.
            vm = MyDownloadsViewModel.Instance;
            vm.VideoData = new System.Collections.ObjectModel.ObservableCollection<VideoFileModel>();
            InitializeComponent();
            NavigationPage.SetBackButtonTitle(this, "Back");

            BindingContext = vm;
            vm.ReloadData();
            // The list is bound to whatever collection VideoData holds at this moment, so it is
            // set again after each reload.
            MyListView.ItemsSource = vm.VideoData;
        }

        async void Handle_ItemTapped(object sender, Xamarin.Forms.ItemTappedEventArgs e)
        {
            if (e.Item == null)
                return;

            VideoFileModel MyItem = (VideoFileModel)e.Item;
            // Tapping a video that is still downloading does nothing.
            if(MyItem.IsDownloading)
            {
                return;
            }
            await Navigation.PushAsync(new OffLineVideoPage(MyItem.FullPath));

            //Deselect Item
            ((ListView)sender).SelectedItem = null;
        }

        private async void Delete_Clicked(object sender, EventArgs e)
        {
            Button Item = (Button)sender;
            bool isAnswer = await DisplayAlert("Delete", "Are you sure you want to delete this video from downloads?", "Yes", "No");
            if(isAnswer)
            {
                // The button's command parameter carries the file's full path, which is also used
                // to find the matching list entry by FullPath.
                string FilePath = Item.CommandParameter.ToString();
                if (System.IO.File.Exists(FilePath))
                {
                    System.IO.File.Delete(Item.CommandParameter.ToString());
                    VideoFileModel currentVideo = vm.VideoData.FirstOrDefault(x => x.FullPath.Equals(Item.CommandParameter.ToString()));
                    var res = await App.Database.GetVideoDownloadingAsync(currentVideo._id);
                    // Only the first download record found for the video's _id is deleted.
                    if(res.Count>0)
                    {
                        var currentVid = res[0];
                        await App.Database.DeleteideoDownloadingAsync(currentVid);
                    }
                    // The list is refreshed only when the file existed and was deleted.
                    vm.ReloadData();
                    MyListView.ItemsSource = vm.VideoData;
                }
            }
        }
    }
}
