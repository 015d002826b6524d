/*
 * Drives a video search screen: the page creates its own SearchViewModel as binding context, runs
 * its PerformSearch command when the search button is pressed, and empties the results once the
 * search text is cleared. Tapping a result opens a VideoDetailPage for that video.
 */
using ElnoRel.Models;
using ElnoRel.ViewModel;
using System;
using System.Collections.ObjectModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ElnoRel.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SearchPage : ContentPage
    {
        SearchViewModel vm;

        public SearchPage()
        {
            InitializeComponent();
            vm = new SearchViewModel();
            BindingContext = vm;
            vm.VideoData = new ObservableCollection<VideoAPIModel>();
        }

        private async void OnCollectionViewSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (e.CurrentSelection.Count == 0)
                return;

            // Clearing the selection raises this handler again with an empty selection, which the
            // count check above ignores, and lets the same item be tapped again.
            var videoModel = (VideoAPIModel)e.CurrentSelection[0];
            ((CollectionView)sender).SelectedItem = null;

            await Navigation.PushAsync(new VideoDetailPage(videoModel));
        }

        private void SearchBar_SearchButtonPressed(object sender, EventArgs e)
        {
            vm.PerformSearch.Execute(null);
        }

        private void searchBar_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Replacing the whole collection, rather than clearing it, gives the bound list a new
            // empty source.
            if (e.NewTextValue == string.Empty)
            {
                vm.VideoData = new ObservableCollection<VideoAPIModel>();
            }
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true marks the hardware back press as handled, so this page is not popped.
            return true;
        }
    }
}
