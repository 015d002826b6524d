/*
 * Radio playback screen bound to a shared view-model instance, which it points at a fixed stream
 * URL while marking the app's media info as radio. Play disables three shell tabs and Stop
 * re-enables them.
 */
using ElnoRel.ViewModel;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace ElnoRel.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RadioPlayerPage : ContentPage
    {
        RadioPageViewModel vm;
        public RadioPlayerPage()
        {
            vm = RadioPageViewModel.RadioInstance;
            vm.MediaURL = "https://stream.radio-station.example/1";
            App.MediaInfo = "Radio";
            BindingContext = vm;
            // Must precede SetIsPlaying below, because InitializeComponent assigns the XAML-named
            // uvMeter field.
            InitializeComponent();

            NavigationPage.SetBackButtonTitle(this, "Back");
            vm.SetIsPlaying(uvMeter);
            Application.Current.MainPage.SetValue(NavigationPage.BarBackgroundColorProperty, Color.Black);
        }
        protected override void OnAppearing()
        {
            // Re-sets MediaInfo on every appearance, not only when the page is constructed.
            base.OnAppearing(); App.MediaInfo = "Radio";
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true consumes the hardware back press, so the page is not popped.
            return true;
        }

        private void PlayImageButton_Clicked(object sender, EventArgs e)
        {
            Shell.Current.FindByName<Tab>("LiveTab").IsEnabled = false;
            Shell.Current.FindByName<Tab>("TVIndexTab").IsEnabled = false;
            Shell.Current.FindByName<Tab>("SearchTab").IsEnabled = false;
        }

        private void StopImageButton_Clicked(object sender, EventArgs e)
        {
            // Restores the same three tabs that Play disabled.
            Shell.Current.FindByName<Tab>("LiveTab").IsEnabled = true;
            Shell.Current.FindByName<Tab>("TVIndexTab").IsEnabled = true;
            Shell.Current.FindByName<Tab>("SearchTab").IsEnabled = true;
        }
    }
}
