/*
 * Lists the videos for one id through a view model bound as the page context, and opens a detail
 * page for each tapped video.
 */
using ElnoRel.ViewModel;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ElnoRel.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TVBrowserPage : ContentPage
    {
        private RTNVideosViewModel vm;

        public TVBrowserPage(int Id)
        {
            InitializeComponent();

            vm = new RTNVideosViewModel(Id);

            BindingContext = vm;

            NavigationPage.SetBackButtonTitle(this, "Back");
        }

        private async void OnCollectionViewSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Clearing the selection below raises this event again with nothing selected, and this
            // check ends that second call. The reset also lets the same video be tapped again.
            if (e.CurrentSelection.Count == 0)
                return;

            var item = (Models.VideoAPIModel)e.CurrentSelection[0];

            ((CollectionView)sender).SelectedItem = null;

            await Navigation.PushAsync(new VideoDetailPage(item));
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
        }
    }
}
