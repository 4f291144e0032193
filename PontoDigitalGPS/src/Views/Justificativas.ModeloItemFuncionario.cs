/*
 * Builds the card for one employee in a selection list, showing the codigo, nome, setor, barras,
 * cpf, municipio and bairro fields, with a select button at the bottom right. Every label goes
 * through BindTo, which sets a plain Binding, so upper-case caption paths such as STRINGSETOR also
 * resolve on the card's own BindingContext rather than on a separately chosen source. The select
 * button finds SelecionaFuncionarioItemTapped on the nearest ancestor whose BindingContext is a
 * JustificativasViewModel and passes the employee record as its parameter.
 */
using Ponto_Digital_GPS.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Ponto_Digital_GPS.Views
{
	
	public partial class Justificativas : ContentPage
	{
		/// <summary>
		/// Static and stateless. Each call returns a new view tree, unlike LoadDataTemplate, which
		/// needs the page through root.
		/// </summary>
		private static View CreateFuncionarioItemTemplate ()
		{
			// The inner BindTo sets the command and the outer one sets the "." parameter, so the
			// command receives the employee record. The transparent label shares the button's grid
			// cell and supplies its caption, since the button has no Text binding.
			var selecionarFrame = new Frame
			{
				HorizontalOptions = LayoutOptions.End,
				CornerRadius = 20,
				Padding = 2,
				BackgroundColor = Color.DarkBlue,
				Content = new Grid
				{
					Children =
					{
						BindTo(
							BindTo(
								new Button
								{
									TextTransform = TextTransform.Uppercase,
									Margin = new Thickness(2),
									CornerRadius = 20,
									BackgroundColor = Color.Green
								},
								Button.CommandProperty,
								new Binding("SelecionaFuncionarioItemTapped",
									source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestorBindingContext, typeof(JustificativasViewModel)))),
							Button.CommandParameterProperty,
							new Binding(".")),
						BindTo(new Label
						{
							BackgroundColor = Color.Transparent
						}, Label.TextProperty, "SELECIONARFUNCIONARIO")
					}
				}
			};
			// Column 2 is the star column of the bottom grid, so the frame gets all the width left
			// over by the two Auto columns, which have no children. HorizontalOptions End then
			// pushes the frame to the right edge.
			Grid.SetColumn(selecionarFrame, 2);

			return new StackLayout
			{
				Children =
				{
					new Frame
					{
						// Clips the contents to the frame's rounded outline, which matters because
						// Padding is zero.
						IsClippedToBounds = true,
						BackgroundColor = Color.White,
						Padding = 0,
						BorderColor = Color.Blue,
						Margin = new Thickness(5,5,5,0),
						CornerRadius = 20,
						Content = new StackLayout
						{
							Spacing = 0,
							Padding = new Thickness(10),
							Children =
							{
								new FlexLayout
								{
									Children =
									{
										BindTo(new Label
										{
											FontSize = 12,
											VerticalOptions = LayoutOptions.Center,
											HorizontalTextAlignment = TextAlignment.Start,
											TextColor = Color.Gray
										}, Label.TextProperty, "FUNCIONARIOCODIGO"),
										BindTo(new Label
										{
											FontSize = 12,
											Margin = new Thickness(10, 0 ,10, 0),
											VerticalOptions = LayoutOptions.Center,
											HorizontalTextAlignment = TextAlignment.Start,
											TextColor = Color.Gray
										}, Label.TextProperty, "codigo")
									}
								},
								BindTo(new Label
								{
									FontSize = 12,
									FontAttributes = FontAttributes.Bold,
									VerticalOptions = LayoutOptions.Center,
									HorizontalTextAlignment = TextAlignment.Start,
									TextColor = Color.Black
								}, Label.TextProperty, "nome"),
								BindTo(new Label
								{
									VerticalTextAlignment = TextAlignment.Center,
								}, Label.TextProperty, "STRINGSETOR"),
								BindTo(new Label
								{
									VerticalTextAlignment = TextAlignment.Center,
								}, Label.TextProperty, "setor"),
								new FlexLayout
								{
									Children =
									{
										BindTo(new Label
										{
											HorizontalTextAlignment =TextAlignment.Start,
											VerticalTextAlignment = TextAlignment.Center,
										}, Label.TextProperty, "STRINGCODIGOBARRAS"),
										BindTo(new Label
										{
											HorizontalTextAlignment =TextAlignment.Start,
											VerticalTextAlignment = TextAlignment.Center,
										}, Label.TextProperty, "barras")
									}
								},
								new FlexLayout
								{
									Children =
									{
										BindTo(new Label
										{
											VerticalTextAlignment = TextAlignment.Center,
										}, Label.TextProperty, "STRINGCPF"),
										BindTo(new Label
										{
											LineBreakMode = LineBreakMode.TailTruncation,
											VerticalTextAlignment = TextAlignment.Center,
										}, Label.TextProperty, "cpf")
									}
								},
								new FlexLayout
								{
									Children =
									{
										BindTo(new Label
										{
											VerticalTextAlignment = TextAlignment.Center,
										}, Label.TextProperty, "STRINGMUNICIPIO"),
										BindTo(new Label
										{
											LineBreakMode = LineBreakMode.TailTruncation,
											VerticalTextAlignment = TextAlignment.Center,
										}, Label.TextProperty, "municipio")
									}
								},
								new FlexLayout
								{
									Children =
									{
										BindTo(new Label
										{
											VerticalTextAlignment = TextAlignment.Center,
										}, Label.TextProperty, "STRINGBAIRRO"),
										BindTo(new Label
										{
											VerticalTextAlignment = TextAlignment.Center,
											LineBreakMode = LineBreakMode.TailTruncation,
										}, Label.TextProperty, "bairro")
									}
								},
								
								new Grid
								{
									Margin = new Thickness(0),
									ColumnDefinitions = 
									{
										new ColumnDefinition {  Width = new GridLength(0, GridUnitType.Auto)},
										new ColumnDefinition {  Width = new GridLength(0, GridUnitType.Auto)},
										new ColumnDefinition {  Width = new GridLength(1, GridUnitType.Star)},
									},
									Children =
									{
										selecionarFrame
									}
								}
							}
						}
					}
				}
			};
		}

		/// <summary>
		/// Convenience overload that wraps a path in a default Binding, which resolves against the
		/// element's inherited BindingContext.
		/// </summary>
		private static T BindTo<T> (T bindable, BindableProperty property, string path) where T : BindableObject
		{
			return BindTo(bindable, property, new Binding(path));
		}

		/// <summary>
		/// Returns the object it was given so that calls can be nested, as the select button does
		/// to set both its command and its parameter.
		/// </summary>
		private static T BindTo<T> (T bindable, BindableProperty property, BindingBase binding) where T : BindableObject
		{
			bindable.SetBinding(property, binding);
			return bindable;
		}
	}
}
