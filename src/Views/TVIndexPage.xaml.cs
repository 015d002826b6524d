/*
 * Shows channels from the shared ChannelsViewModel, logs a Google Analytics view and event when
 * built, and opens a TVBrowserPage for the tapped channel's index.
 */
using System;
using System.Linq;
using ElnoRel.Models;
using ElnoRel.ViewModel;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Plugin.GoogleAnalytics;
using Microsoft.AppCenter;
using Microsoft.AppCenter.Analytics;

namespace ElnoRel.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TVIndexPage : ContentPage
    {
        private ChannelsViewModel vm;
        public TVIndexPage()
        {
            InitializeComponent();            

            // Tracker Page View
            GoogleAnalytics.Current.Tracker.SendView("VideoIndexPage");

            // Tracking Event
            GoogleAnalytics.Current.Tracker.SendEvent("App", "Video Index Page");          

            // The singleton is reused, so every instance of this page binds to the same channel
            // data.
            vm = ChannelsViewModel.Instance;
            BindingContext = vm;
        }

        async void OnCollectionViewSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Clearing SelectedItem below re-raises this handler with an empty selection, which
            // this guard skips.
            if (e.CurrentSelection.Count == 0)
                return;

            var selectedItem = e.CurrentSelection[0] as ChannelsModel;
            ((CollectionView)sender).SelectedItem = null;

            // Navigates to the details page.
            await Navigation.PushAsync(new TVBrowserPage(selectedItem.Index));
        }

        /// <summary>
        /// Returning true consumes the hardware back press, so this page is not popped.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return true;
        }

    }

}
