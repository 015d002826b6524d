/*
 * Builds a page that shows a remote statement in a web view, logs analytics on construction and
 * ignores the hardware back button.
 */
using Plugin.GoogleAnalytics;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ElnoRel.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ArticlesPage : ContentPage
    {
        public ArticlesPage()
        {
            InitializeComponent();

            // Replaces the XAML title; set before SendEvent below, which sends Title as the event label.
            Title = "Statement of Faith";

            webView.Source = "https://ministry.example/MobileStatementOfFaith";
            // Labels the back button shown on pages pushed above this one.
            NavigationPage.SetBackButtonTitle(this, "Back");
            GoogleAnalytics.Current.Tracker.SendView("StatementPage");
            GoogleAnalytics.Current.Tracker.SendEvent("App", "StatementPage", Title, 0);
        }

        #region
        /// <summary>
        /// Returning true marks the press handled, so the hardware back button never pops this
        /// page.
        /// </summary>
        protected override bool OnBackButtonPressed() { return true; }
        #endregion
    }
}
