/*
 * Binds a new VideoPlayerViewModel to the page, then points it at the app's live stream address
 * with a fixed title. The values are set after binding, so change notification carries them to the
 * view.
 */
using ElnoRel.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ElnoRel.Views
{
    /// <summary>
    /// The Live Stream tab: plays the channel's live stream.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LiveStreamPage : ContentPage
    {
        VideoPlayerViewModel vm;
        public LiveStreamPage()
        {
            InitializeComponent();
            vm = new VideoPlayerViewModel();
            BindingContext = vm;
            vm.VideoSource = FormsVideoLibrary.VideoSource.FromUri(App.LiveStreamUrl);
            vm.PageTitle = "Live Stream";
        }
    }
}
