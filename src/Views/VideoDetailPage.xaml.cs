/*
 * Shows one video's details: the constructor sends an analytics view and event, builds a view
 * model holding the given model with its DirectoryHTML as the video source, and binds it to the
 * page. Three tap or click handlers push a playback page for the same video; a fourth runs the
 * view model's stop command, then pops back.
 */
using System;
using ElnoRel.Models;
using ElnoRel.ViewModel;
using Microsoft.AppCenter.Analytics;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ElnoRel.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VideoDetailPage : ContentPage
    {
        /// <summary>
        /// Set only in the constructor; every handler reads VideoData or StopCommand from it.
        /// </summary>
        VideoDetailViewModel vm;

        public VideoDetailPage(VideoAPIModel model)
        {
            InitializeComponent();
            NavigationPage.SetBackButtonTitle(this, "Back");

            Plugin.GoogleAnalytics.GoogleAnalytics.Current.Tracker.SendView("VideoDetailPage");
            // The event label joins playlist and name, so "Intro" and "Part 1" give "Intro - Part
            // 1"; a null model throws here.
            Plugin.GoogleAnalytics.GoogleAnalytics.Current.Tracker.SendEvent("App", "DetailPage", model.Playlist + " - " + model.Name, 0);

            vm = new VideoDetailViewModel();
            BindingContext = vm;

            vm.VideoData = model;
            // Must follow the VideoData assignment, since it reads DirectoryHTML from that model.
            vm.VideoSource = vm.VideoData.DirectoryHTML;
        }

        async void Play(System.Object sender, EventArgs e)
        {
            await Navigation.PushAsync(new PlayWebVideoPage(vm.VideoData));
        }

        async void OnTapGestureRecognizerBtnTapped(object sender, EventArgs args)
        {
            await Navigation.PushAsync(new PlayWebVideoPage(vm.VideoData));
        }

        async void OnTapGestureRecognizerTapped(object sender, EventArgs args)
        {
            await Navigation.PushAsync(new PlayWebVideoPage(vm.VideoData));
        }

        async void ImageButton_Clicked(System.Object sender, System.EventArgs e)
        {
            // The stop command runs with a null parameter before the page leaves the navigation
            // stack.
            vm.StopCommand.Execute(null);
            await Navigation.PopAsync();
        }
    }
}
