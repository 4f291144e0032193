/*
 * Code-behind that builds this page from its compiled XAML layout.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Ponto_Digital_GPS.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class VisualizaSaldoBancoHoras : ContentPage
	{
		public VisualizaSaldoBancoHoras()
		{
			// Without this call the page shows none of its declared labels.
			InitializeComponent();
		}
	}
}
