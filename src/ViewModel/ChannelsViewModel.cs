/*
 * Loads the channel list into a shared instance. The constructor runs RefreshCommand, which
 * fetches the list from App.TV_CHANNEL_API and swaps in a new collection, so ChannelsData raises
 * change notification.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;
using ElnoRel.Models;
using Xamarin.Forms;

namespace ElnoRel.ViewModel
{
    /// <summary>
    /// The TV channels.
    /// </summary>
    public class ChannelsViewModel : BaseViewModel
    {
        public static ChannelsViewModel Instance { get; } = new ChannelsViewModel();

        public ChannelsViewModel()
        {
            RefreshCommand = new Command(async () =>
            {
                IsBusy = true;
                ChannelsData = new ObservableCollection<ChannelsModel>(await GetAsync<List<ChannelsModel>>(App.TV_CHANNEL_API));
                IsBusy = false;
            });
            // Execute starts the async lambda and returns at its first await. The constructor
            // therefore ends before the channels arrive, and ChannelsData stays empty until then.
            RefreshCommand.Execute(null);
        }

        public ICommand RefreshCommand { get; }

        ObservableCollection<ChannelsModel> channelsData = new ObservableCollection<ChannelsModel>();
        public ObservableCollection<ChannelsModel> ChannelsData
        {
            get { return channelsData; }
            set { SetProperty(ref channelsData, value); }
        }
    }
}
