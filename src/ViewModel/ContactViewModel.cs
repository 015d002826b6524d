/*
 * Posts the bound Contact as JSON to the site's Contact API and reports the outcome in an alert on
 * the main page.
 */
using System.Windows.Input;
using ElnoRel.Models;
using Xamarin.Forms;

namespace ElnoRel.ViewModel
{
    /// <summary>
    /// The contact form, posted to the station.
    /// </summary>
    public class ContactViewModel : BaseViewModel
    {
        public static ContactViewModel Instance { get; } = new ContactViewModel();

        public ContactViewModel()
        {
            PostCommand = new Command(async () =>
            {
                IsBusy = true;
                var response = await PostAsync(App.WEB_SITE + "/api/Contact", Contact);
                IsBusy = false;
                // A reply containing the text "Posted" counts as success. Any other reply, such as
                // a status line like "500 - Internal Server Error", is shown as it came.
                await Application.Current.MainPage.DisplayAlert("Contact Us",
                    response.Contains("Posted") ? "Thank you for your message." : response, "Ok");
            });
        }

        public ContactModel Contact { get; } = new ContactModel();

        public ICommand PostCommand { get; }
    }
}
