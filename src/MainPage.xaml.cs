using System.ComponentModel;
using Xamarin.Forms;
using System.CodeDom.Compiler;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.Xaml.Diagnostics;
using Xamarin.Forms.Xaml.Internals;
using System.Runtime.CompilerServices;


namespace ElnoRel
{
	[DesignTimeVisible(false)]
	public partial class MainPage : ContentPage
	{
		public MainPage()
		{
			// Loads the layout from MainPage.xaml; its controls exist only after this call.
			InitializeComponent();
		}
	}

}
