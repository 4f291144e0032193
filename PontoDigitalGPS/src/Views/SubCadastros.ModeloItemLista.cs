/*
 * Supplies the parameterless constructor and the item templates for the page's two lists. The
 * record-view list reuses the ItemSubCadastroTemplate card. The registered-items list uses a card
 * of caption/value rows with a Selecionar button. Small helpers build each row and each bound
 * label.
 */
using System.Net.Http;
using Ponto_Digital_GPS.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Ponto_Digital_GPS.Views
{
    public partial class SubCadastros : ContentPage
    {
		/// <summary>
		/// Only builds the layout and sets no BindingContext itself, so the bindings stay empty
		/// until a context is assigned.
		/// </summary>
		public SubCadastros ()
		{
			InitializeComponent ();
		}

		// Conteúdo dos modelos de item das duas listas de InitializeComponent (SubCadastros.Layout)
		private static object CreateListaDadosItemTemplate () => new ItemSubCadastroTemplate ().LoadDataTemplate ();
		/// <summary>
		/// A new DataTemplate is built on every call and its content is created at once, which
		/// gives one fresh view per item.
		/// </summary>
		private static object CreateListaItensItemTemplate () => CreateItemTemplate ().CreateContent ();

		private static DataTemplate CreateItemTemplate ()
		{
			return new DataTemplate (() =>
			{
				var linhas = new StackLayout
				{
					Spacing = 0,
					Padding = new Thickness (10)
				};
				// Each row pairs a gray label bound to a caption path with a black label bound to
				// an item field. All three rows resolve against the item.
				linhas.Children.Add (CreateLinha ("StringCampoDescricao", "descricao"));
				linhas.Children.Add (CreateLinha ("StringCampoValor01", "valor"));
				linhas.Children.Add (CreateLinha ("StringCampoValor02", "valor2"));

				var botao = new Button
				{
					Text = "Selecionar",
					Margin = new Thickness (2),
					CornerRadius = 20,
					BackgroundColor = Color.Green
				};
				// The command is resolved from the ancestor SubCadastrosViewModel context, and "."
				// passes the tapped item as the parameter.
				botao.SetBinding (Button.CommandProperty, new Binding ("DadosSubCadastrosItemTapped",
					source: new RelativeBindingSource (RelativeBindingSourceMode.FindAncestorBindingContext, typeof (SubCadastrosViewModel))));
				botao.SetBinding (Button.CommandParameterProperty, ".");

				var moldura = new Frame
				{
					HorizontalOptions = LayoutOptions.End,
					CornerRadius = 20,
					Padding = new Thickness (2),
					BackgroundColor = Color.DarkBlue,
					Content = botao
				};
				// Column 2 is the star-width column. With HorizontalOptions End, the button sits
				// against the card's right edge.
				Grid.SetColumn (moldura, 2);

				var grade = new Grid
				{
					Margin = new Thickness (0, 0, 0, 0),
					ColumnDefinitions =
					{
						new ColumnDefinition { Width = GridLength.Auto },
						new ColumnDefinition { Width = GridLength.Auto },
						new ColumnDefinition { Width = GridLength.Star }
					}
				};
				grade.Children.Add (moldura);
				linhas.Children.Add (grade);

				var cartao = new Frame
				{
					IsClippedToBounds = true,
					BackgroundColor = Color.White,
					Padding = new Thickness (0),
					BorderColor = Color.Blue,
					Margin = new Thickness (5, 5, 5, 0),
					CornerRadius = 20,
					Content = linhas
				};

				var raiz = new StackLayout ();
				raiz.Children.Add (cartao);
				return raiz;
			});
		}

		private static StackLayout CreateLinha (string campoTitulo, string campoValor)
		{
			var linha = new StackLayout { Orientation = StackOrientation.Horizontal };
			linha.Children.Add (CreateLabel (campoTitulo, Color.Gray));
			linha.Children.Add (CreateLabel (campoValor, Color.Black));
			return linha;
		}

		/// <summary>
		/// Label.Text binds one-way by default, so these labels only display values.
		/// </summary>
		private static Label CreateLabel (string caminho, Color cor)
		{
			var label = new Label
			{
				FontSize = 12,
				VerticalOptions = LayoutOptions.Center,
				HorizontalTextAlignment = TextAlignment.Start,
				TextColor = cor
			};
			label.SetBinding (Label.TextProperty, caminho);
			return label;
		}
	}
}
