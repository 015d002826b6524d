/*
 * Shows the contact screen bound to ContactViewModel.Instance, logs a Google Analytics view on
 * construction, and swallows back presses.
 */
using ElnoRel.ViewModel;
using Plugin.GoogleAnalytics;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ElnoRel.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ContactPage : ContentPage
    {
        ContactViewModel vm;
        public ContactPage()
        {
            InitializeComponent();

            vm = ContactViewModel.Instance;
            BindingContext = vm;

            Title = "Contact Us";

            // Sent from the constructor, so it counts page creations rather than each appearance.
            GoogleAnalytics.Current.Tracker.SendView("ContactPage");
            GoogleAnalytics.Current.Tracker.SendEvent("App", "ContactPage");

            NavigationPage.SetBackButtonTitle(this, "Back");
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true marks the hardware back press as handled, so it never pops this page.
            return true;
        }

    }
}
