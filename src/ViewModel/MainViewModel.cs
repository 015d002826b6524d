/*
 * NavigateCommand closes the flyout and then asks the current Shell to go to the route string it
 * receives. RegisterRoutes maps four route names to their page types. It has to run before any of
 * those names are navigated to.
 */
using System.Windows.Input;
using ElnoRel.Views;
using Xamarin.Forms;

namespace ElnoRel.ViewModel
{
    /// <summary>
    /// The Shell's flyout menu: its routes and the command its items run.
    /// </summary>
    public class MainViewModel : BaseViewModel
    {
        public static MainViewModel Instance { get; } = new MainViewModel();

        public MainViewModel()
        {
            NavigateCommand = new Command<string>(async route =>
            {
                Shell.Current.FlyoutIsPresented = false;
                await Shell.Current.GoToAsync(route);
            });
        }

        public ICommand NavigateCommand { get; }

        public void RegisterRoutes()
        {
            Routing.RegisterRoute("about", typeof(SettingsPage));
            Routing.RegisterRoute("contact", typeof(ContactPage));
            Routing.RegisterRoute("articles", typeof(ArticlesPage));
            Routing.RegisterRoute("downloads", typeof(MyDownloadsPage));
        }
    }
}
