/*
 * View model of the report viewer (VisualizaemNavegador.xaml binds HtmlSource); StringHtmlSource
 * keeps the same HTML as text for saving, PDF/PNG and sharing.
 */
using Xamarin.Forms;

namespace Ponto_Digital_GPS.ViewModels
{
    public class VisualizaemNavegadorModel : BaseViewModel
    {
        HtmlWebViewSource htmlsource;
        string stringhtmlsource = "";
        public HtmlWebViewSource HtmlSource { get => htmlsource; set => SetProperty(ref htmlsource, value); }
        public string StringHtmlSource { get => stringhtmlsource; set => SetProperty(ref stringhtmlsource, value); }
    }
}
