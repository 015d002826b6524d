/*
 * Code-behind for a compiled XAML settings page whose button handler leaves the page by popping
 * the shell's navigation stack.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ElnoRel.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SettingsPage : ContentPage
    {
        public SettingsPage()
        {
            InitializeComponent();
        }

        void Button_Clicked(object sender, EventArgs e)
        {
            // The pop is not awaited, so the handler returns before navigation completes.
            Shell.Current.Navigation.PopAsync();
        }
    }
}
