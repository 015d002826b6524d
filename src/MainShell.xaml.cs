using ElnoRel.ViewModel;
using ElnoRel.Views;
using Xamarin.Forms;

namespace ElnoRel
{
    public partial class MainShell : Shell
    {
        public MainViewModel vm;
        public MainShell()
        {
            // Shell uses the shared view-model instance, so its NavigateCommand and route table
            // are common to the whole app.
            vm = MainViewModel.Instance;
            InitializeComponent();

            // Register routes now that Shell has been instantiated
            vm.RegisterRoutes();

            // Set last so the menu items' NavigateCommand bindings resolve once routes are
            // registered.
            BindingContext = vm;
        }
    }
}
