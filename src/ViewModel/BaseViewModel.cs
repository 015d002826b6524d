/*
 * Gives every view model change notification through SetProperty and a busy flag. It also offers
 * static helpers that fetch or post JSON over one shared HttpClient. Subclasses call GetAsync or
 * PostAsync from their commands and set IsBusy around them.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Net.Http;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace ElnoRel.ViewModel
{
    /// <summary>
    /// Property change notification, IsBusy and the JSON requests the view models make.
    /// </summary>
    public class BaseViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// A single static client serves all view models, so connections are reused rather than
        /// opened for each request.
        /// </summary>
        protected static readonly HttpClient client = new HttpClient();

        bool isBusy;
        public bool IsBusy
        {
            get { return isBusy; }
            set { SetProperty(ref isBusy, value); }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected bool SetProperty<T>(ref T backingStore, T value, [CallerMemberName] string propertyName = "")
        {
            // Equal values raise no PropertyChanged and return false; for example, setting IsBusy
            // to true twice notifies only once.
            if (EqualityComparer<T>.Default.Equals(backingStore, value))
                return false;
            backingStore = value;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            return true;
        }

        protected static async Task<T> GetAsync<T>(string url)
        {
            return JsonConvert.DeserializeObject<T>(await client.GetStringAsync(url));
        }

        /// <summary>
        /// Posts the value as JSON and answers the server's reply, or its status where it has none.
        /// </summary>
        protected static async Task<string> PostAsync(string url, object value)
        {
            var content = new StringContent(JsonConvert.SerializeObject(value), Encoding.UTF8, "application/json");
            using (var response = await client.PostAsync(url, content))
            {
                var text = await response.Content.ReadAsStringAsync();
                // An empty body falls back to the status, so a 404 with no body gives "404 - Not
                // Found". A failed status that has a body returns the body, and neither case
                // throws.
                return text.Length > 0 ? text : (int)response.StatusCode + " - " + response.ReasonPhrase;
            }
        }
    }
}
