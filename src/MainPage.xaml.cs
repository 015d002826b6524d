/*
 * Xamarin.Forms page whose constructor only builds its layout from XAML.
 */
using System.ComponentModel;
using Xamarin.Forms;


namespace ElnoRel
{
	[DesignTimeVisible(false)]
	public partial class MainPage : ContentPage
	{
		public MainPage()
		{
			// Creates the controls declared in the page's XAML markup.
			InitializeComponent();
		}
	}

}
