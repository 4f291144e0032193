/*
 * Builds the card for one employee in a list: a stack of caption and value rows bound to the
 * item's codigo, nome, setor, barras, cpf, municipio and bairro, ending in a "Selecionar" button.
 * The button binds its command to SelecionaFuncionarioItemTapped on the nearest ancestor whose
 * binding context is a FeriasViewModel and passes the employee item itself. That is how a pick
 * from the list reaches the view model. Each call returns a new, independent view tree.
 */
using Ponto_Digital_GPS.ViewModels;
using Xamarin.Forms;

namespace Ponto_Digital_GPS.Views {
    public partial class Ferias : ContentPage {
        private sealed partial class ItemFuncionarioTemplate {
            /// <summary>
            /// Returns object rather than a view type, which matches the Func&lt;object&gt; factory
            /// that DataTemplate accepts. Its bindings carry no source, so every value comes from
            /// the item the template is applied to.
            /// </summary>
            internal object LoadDataTemplate() {
                var codigoTitulo = new Label {
                    FontSize = 12,
                    Text = "Funcionário Código: ",
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalTextAlignment = TextAlignment.Start,
                    TextColor = Color.Gray
                };
                var codigoValor = new Label {
                    FontSize = 12,
                    Margin = new Thickness(10, 0, 10, 0),
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalTextAlignment = TextAlignment.Start,
                    TextColor = Color.Gray
                };
                codigoValor.SetBinding(Label.TextProperty, new Binding("codigo"));
                // Caption and value share one FlexLayout row, so they sit side by side.
                var codigoLinha = new FlexLayout();
                codigoLinha.Children.Add(codigoTitulo);
                codigoLinha.Children.Add(codigoValor);

                var nomeValor = new Label {
                    FontSize = 12,
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalTextAlignment = TextAlignment.Start,
                    TextColor = Color.Black
                };
                // The name gets its own row, with no caption.
                nomeValor.SetBinding(Label.TextProperty, new Binding("nome"));

                // Unlike the other fields, setor's caption and value are two separate stack rows,
                // so the value sits under "Setor:" rather than beside it.
                var setorTitulo = new Label {
                    Text = "Setor:",
                    VerticalTextAlignment = TextAlignment.Center
                };
                var setorValor = new Label {
                    VerticalTextAlignment = TextAlignment.Center
                };
                setorValor.SetBinding(Label.TextProperty, new Binding("setor"));

                var barrasTitulo = new Label {
                    Text = "Código de Barras:",
                    HorizontalTextAlignment = TextAlignment.Start,
                    VerticalTextAlignment = TextAlignment.Center
                };
                var barrasValor = new Label {
                    HorizontalTextAlignment = TextAlignment.Start,
                    VerticalTextAlignment = TextAlignment.Center
                };
                barrasValor.SetBinding(Label.TextProperty, new Binding("barras"));
                var barrasLinha = new FlexLayout();
                barrasLinha.Children.Add(barrasTitulo);
                barrasLinha.Children.Add(barrasValor);

                var cpfTitulo = new Label {
                    Text = "CPF: ",
                    VerticalTextAlignment = TextAlignment.Center
                };
                // Tail truncation keeps long CPF, municipio and bairro values to one line, cut
                // with an ellipsis.
                var cpfValor = new Label {
                    LineBreakMode = LineBreakMode.TailTruncation,
                    VerticalTextAlignment = TextAlignment.Center
                };
                cpfValor.SetBinding(Label.TextProperty, new Binding("cpf"));
                var cpfLinha = new FlexLayout();
                cpfLinha.Children.Add(cpfTitulo);
                cpfLinha.Children.Add(cpfValor);

                var municipioTitulo = new Label {
                    Text = "Município: ",
                    VerticalTextAlignment = TextAlignment.Center
                };
                var municipioValor = new Label {
                    LineBreakMode = LineBreakMode.TailTruncation,
                    VerticalTextAlignment = TextAlignment.Center
                };
                municipioValor.SetBinding(Label.TextProperty, new Binding("municipio"));
                var municipioLinha = new FlexLayout();
                municipioLinha.Children.Add(municipioTitulo);
                municipioLinha.Children.Add(municipioValor);

                var bairroTitulo = new Label {
                    Text = "Bairro: ",
                    VerticalTextAlignment = TextAlignment.Center
                };
                var bairroValor = new Label {
                    VerticalTextAlignment = TextAlignment.Center,
                    LineBreakMode = LineBreakMode.TailTruncation
                };
                bairroValor.SetBinding(Label.TextProperty, new Binding("bairro"));
                var bairroLinha = new FlexLayout();
                bairroLinha.Children.Add(bairroTitulo);
                bairroLinha.Children.Add(bairroValor);

                var botaoSelecionar = new Button {
                    Text = "Selecionar",
                    Margin = new Thickness(2),
                    CornerRadius = 20,
                    BackgroundColor = Color.Green
                };
                // Inside a template the BindingContext is the employee, so the command is found by
                // walking up to the nearest ancestor whose BindingContext is a FeriasViewModel.
                botaoSelecionar.SetBinding(Button.CommandProperty, new Binding(
                    "SelecionaFuncionarioItemTapped",
                    source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestorBindingContext, typeof(FeriasViewModel))));
                // "." passes the whole employee item as the command parameter.
                botaoSelecionar.SetBinding(Button.CommandParameterProperty, new Binding("."));

                // The dark-blue frame with 2 units of padding gives the button a border, and End
                // alignment pushes it to the right.
                var botaoMoldura = new Frame {
                    HorizontalOptions = LayoutOptions.End,
                    CornerRadius = 20f,
                    Padding = new Thickness(2),
                    BackgroundColor = Color.DarkBlue,
                    Content = botaoSelecionar
                };
                // Column 2 is the Star column, so the button frame gets the remaining width and,
                // with End alignment, sits at the right edge. Columns 0 and 1 are Auto and empty,
                // so they collapse to nothing.
                Grid.SetColumn(botaoMoldura, 2);

                var grade = new Grid {
                    Margin = new Thickness(0, 0, 0, 0)
                };
                grade.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                grade.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                grade.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                grade.Children.Add(botaoMoldura);

                // Spacing 0 packs the rows tightly; this 10-unit padding replaces the card frame's
                // padding, which is set to 0.
                var conteudo = new StackLayout {
                    Spacing = 0,
                    Padding = new Thickness(10)
                };
                conteudo.Children.Add(codigoLinha);
                conteudo.Children.Add(nomeValor);
                conteudo.Children.Add(setorTitulo);
                conteudo.Children.Add(setorValor);
                conteudo.Children.Add(barrasLinha);
                conteudo.Children.Add(cpfLinha);
                conteudo.Children.Add(municipioLinha);
                conteudo.Children.Add(bairroLinha);
                conteudo.Children.Add(grade);

                // IsClippedToBounds clips the content to the rounded corners; the bottom margin of
                // 0 leaves only the 5-unit top margin between stacked cards.
                var cartao = new Frame {
                    IsClippedToBounds = true,
                    BackgroundColor = Color.White,
                    Padding = new Thickness(0),
                    BorderColor = Color.Blue,
                    Margin = new Thickness(5, 5, 5, 0),
                    CornerRadius = 20f,
                    Content = conteudo
                };

                // The card is wrapped in an outer StackLayout, which is the root handed back to
                // the caller.
                var raiz = new StackLayout();
                raiz.Children.Add(cartao);
                return raiz;
            }
        }
    }
}
