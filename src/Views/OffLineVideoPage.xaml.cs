/*
 * Plays a local video file: the page binds a new VideoPlayerViewModel, points its VideoSource at
 * the given file path and sets a fixed title.
 */
using ElnoRel.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ElnoRel.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OffLineVideoPage : ContentPage
    {
        VideoPlayerViewModel vm;
        public OffLineVideoPage(string source)
        {
            InitializeComponent();
            NavigationPage.SetBackButtonTitle(this, "Back");
            vm = new VideoPlayerViewModel();
            BindingContext = vm;
            vm.VideoSource = FormsVideoLibrary.VideoSource.FromFile(source);
            vm.PageTitle = "Video Viewer";
        }
    }
}
