/*
 * PlayCommand starts MediaURL on the shared media player, marks the radio as playing, then reads
 * the current title from the stream server's status JSON. StopCommand stops playback and clears
 * the flag. SetIsPlaying syncs a page's flag and VU meter with the player's actual state.
 */
using System.Windows.Input;
using MediaManager;
using Newtonsoft.Json.Linq;
using Xamarin.Forms;

namespace ElnoRel.ViewModel
{
    /// <summary>
    /// The radio player: plays and stops the station's stream and shows what is on air.
    /// </summary>
    public class RadioPageViewModel : BaseViewModel
    {
        public static RadioPageViewModel RadioInstance { get; } = new RadioPageViewModel();

        public RadioPageViewModel()
        {
            PlayCommand = new Command(async () =>
            {
                IsBusy = true;
                await CrossMediaManager.Current.Play(MediaURL);
                // The flag is set before the title request, so the page shows the radio as playing
                // while NowPlaying is still loading.
                IsRadioPlaying = true;
                var status = await GetAsync<JObject>(App.INFO_URL);
                // Expects icestats.source to be an object with a title. If icestats or source is
                // missing, indexing the resulting null throws.
                NowPlaying = (string)status["icestats"]["source"]["title"];
                IsBusy = false;
            });
            StopCommand = new Command(async () =>
            {
                await CrossMediaManager.Current.Stop();
                IsRadioPlaying = false;
            });
        }

        public string Title => App.STATION_NAME;
        public string MediaURL { get; set; }
        public string ImageURL { get; set; }
        public string ImageTopURL { get; set; }
        public ICommand PlayCommand { get; }
        public ICommand StopCommand { get; }

        string nowPlaying;
        public string NowPlaying
        {
            get { return nowPlaying; }
            set { SetProperty(ref nowPlaying, value); }
        }

        bool isRadioPlaying;
        public bool IsRadioPlaying
        {
            get { return isRadioPlaying; }
            set { SetProperty(ref isRadioPlaying, value); }
        }

        /// <summary>
        /// The VU meter of a new page shows whether the radio plays now.
        /// </summary>
        public void SetIsPlaying(Image meter)
        {
            IsRadioPlaying = CrossMediaManager.Current.IsPlaying();
            meter.IsAnimationPlaying = IsRadioPlaying;
        }
    }
}
