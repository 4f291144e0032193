/*
 * Header view built from its XAML layout, exposing a Title bindable property through the
 * Xamarin.Forms property store.
 */
namespace Ponto_Digital_GPS.Views
{
	[Xamarin.Forms.Xaml.XamlCompilationAttribute(Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
	public partial class Cabecalho_Principal : Xamarin.Forms.ContentView
	{
		/// <summary>
		/// Defaults to an empty string; the TwoWay default mode means bindings without an explicit
		/// mode write changes back to their source.
		/// </summary>
		public static readonly Xamarin.Forms.BindableProperty TitleProperty = Xamarin.Forms.BindableProperty.Create("Title", typeof(string), typeof(Ponto_Digital_GPS.Views.Cabecalho_Principal), "", Xamarin.Forms.BindingMode.TwoWay, default(Xamarin.Forms.BindableProperty.ValidateValueDelegate), default(Xamarin.Forms.BindableProperty.BindingPropertyChangedDelegate), default(Xamarin.Forms.BindableProperty.BindingPropertyChangingDelegate), default(Xamarin.Forms.BindableProperty.CoerceValueDelegate), default(Xamarin.Forms.BindableProperty.CreateDefaultValueDelegate));
		
		public Cabecalho_Principal()
		{
			// Builds the logo and label from the XAML; the label reads Title from the inherited
			// binding context.
			InitializeComponent();
		}

		public string Title {
			set {
				SetValue(TitleProperty, value);
			}
			get {
				return (string)GetValue(TitleProperty);
			}
		}
	}
}
