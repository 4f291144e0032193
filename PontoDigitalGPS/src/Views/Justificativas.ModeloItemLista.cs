/*
 * Builds, in code, the item template for the justification list: each item becomes a rounded card
 * showing the employee, the start and end dates, the description and a select button. Value labels
 * bind to properties of the list item, while caption texts and the button's command bind to the
 * JustificativasViewModel found up the visual tree through ViewModelSource. Pressing the button
 * runs the view model's JustificativaSelecionadaItemTapped command with the tapped item as its
 * parameter.
 */
namespace Ponto_Digital_GPS.Views
{
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    using Ponto_Digital_GPS.Models;
    using Ponto_Digital_GPS.ViewModels;


    public partial class Justificativas : ContentPage
    {
        /// <summary>
        /// The factory lambda runs once for each cell the list creates, so every item gets its own
        /// control tree. The method is static and reads no page state.
        /// </summary>
        private static DataTemplate CreateItemTemplate()
        {
            return new DataTemplate(() =>
            {
                var rotuloFuncionario = new Label
                {
                    FontSize = 12d,
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalTextAlignment = TextAlignment.Start,
                    TextColor = Color.Gray
                };
                // Inside a list cell the BindingContext is the item, so caption texts would not
                // resolve there. The relative source climbs to the nearest ancestor whose
                // BindingContext is a JustificativasViewModel and reads the caption from it.
                rotuloFuncionario.SetBinding(Label.TextProperty, new Binding("STRINGFUNCIONARIO", source: ViewModelSource()));

                var nomeFuncionario = new Label
                {
                    FontSize = 12d,
                    FontAttributes = FontAttributes.Bold,
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalTextAlignment = TextAlignment.Start,
                    TextColor = Color.Black
                };
                // A plain path with no source reads the property from the list item itself.
                nomeFuncionario.SetBinding(Label.TextProperty, new Binding("nomefuncionario"));

                var rotuloDataInicio = new Label
                {
                    HorizontalTextAlignment = TextAlignment.Start,
                    VerticalTextAlignment = TextAlignment.Center
                };
                rotuloDataInicio.SetBinding(Label.TextProperty, new Binding("STRINGDATAINICIO", source: ViewModelSource()));

                var dataInicio = new Label
                {
                    HorizontalTextAlignment = TextAlignment.Start,
                    VerticalTextAlignment = TextAlignment.Center
                };
                dataInicio.SetBinding(Label.TextProperty, new Binding("datainicio"));

                // The FlexLayout places the caption and its value side by side on one row.
                var linhaDataInicio = new FlexLayout();
                linhaDataInicio.Children.Add(rotuloDataInicio);
                linhaDataInicio.Children.Add(dataInicio);

                var rotuloDataFinal = new Label
                {
                    VerticalTextAlignment = TextAlignment.Center
                };
                rotuloDataFinal.SetBinding(Label.TextProperty, new Binding("STRINGDATAFINAL", source: ViewModelSource()));

                // Tail truncation keeps long values on one line and cuts them with an ellipsis
                // instead of growing the card.
                var dataFim = new Label
                {
                    LineBreakMode = LineBreakMode.TailTruncation,
                    VerticalTextAlignment = TextAlignment.Center
                };
                dataFim.SetBinding(Label.TextProperty, new Binding("datafim"));

                var linhaDataFinal = new FlexLayout();
                linhaDataFinal.Children.Add(rotuloDataFinal);
                linhaDataFinal.Children.Add(dataFim);

                var rotuloDescricao = new Label
                {
                    VerticalTextAlignment = TextAlignment.Center
                };
                rotuloDescricao.SetBinding(Label.TextProperty, new Binding("DESCRICAOJUSTIFICATIVA", source: ViewModelSource()));

                var descricao = new Label
                {
                    LineBreakMode = LineBreakMode.TailTruncation,
                    VerticalTextAlignment = TextAlignment.Center
                };
                descricao.SetBinding(Label.TextProperty, new Binding("descricao"));

                var linhaDescricao = new FlexLayout();
                linhaDescricao.Children.Add(rotuloDescricao);
                linhaDescricao.Children.Add(descricao);

                var botaoSelecionar = new Button
                {
                    TextTransform = TextTransform.Uppercase,
                    Margin = new Thickness(2d),
                    CornerRadius = 20,
                    BackgroundColor = Color.Green
                };
                // The command comes from the view model, not from the item, and the "." path
                // passes the whole item as the command parameter.
                botaoSelecionar.SetBinding(Button.CommandProperty, new Binding("JustificativaSelecionadaItemTapped", source: ViewModelSource()));
                botaoSelecionar.SetBinding(Button.CommandParameterProperty, new Binding("."));

                var textoSelecionar = new Label
                {
                    BackgroundColor = Color.Transparent,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center
                };
                textoSelecionar.SetBinding(Label.TextProperty, new Binding("SELECIONARJUSTIFICATIVA", source: ViewModelSource()));

                // With no row or column definitions both children share one cell, so the label is
                // drawn over the button. Its transparent background lets the green button show
                // through.
                var gradeBotao = new Grid();
                gradeBotao.Children.Add(botaoSelecionar);
                gradeBotao.Children.Add(textoSelecionar);

                var moldura = new Frame
                {
                    HorizontalOptions = LayoutOptions.End,
                    CornerRadius = 20f,
                    Padding = new Thickness(2d),
                    BackgroundColor = Color.DarkBlue,
                    Content = gradeBotao
                };
                // Column 2 is the star-sized column, and the frame's End alignment pushes the
                // button to the card's right edge. The two Auto columns hold nothing.
                Grid.SetColumn(moldura, 2);

                var gradeAcoes = new Grid
                {
                    Margin = new Thickness(0d, 0d, 0d, 0d)
                };
                gradeAcoes.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                gradeAcoes.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                gradeAcoes.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                gradeAcoes.Children.Add(moldura);

                var conteudo = new StackLayout
                {
                    Spacing = 0d,
                    Padding = new Thickness(10d)
                };
                conteudo.Children.Add(rotuloFuncionario);
                conteudo.Children.Add(nomeFuncionario);
                conteudo.Children.Add(linhaDataInicio);
                conteudo.Children.Add(linhaDataFinal);
                conteudo.Children.Add(linhaDescricao);
                conteudo.Children.Add(gradeAcoes);

                // The card clips its content to the rounded corners. A zero bottom margin means
                // neighbouring cards are separated only by the 5-unit top margin.
                var cartao = new Frame
                {
                    IsClippedToBounds = true,
                    BackgroundColor = Color.White,
                    Padding = new Thickness(0d),
                    BorderColor = Color.Blue,
                    Margin = new Thickness(5d, 5d, 5d, 0d),
                    CornerRadius = 20f,
                    Content = conteudo
                };

                var raiz = new StackLayout();
                raiz.Children.Add(cartao);
                return raiz;
            });
        }

        /// <summary>
        /// Each call returns a new source that matches by BindingContext type, searching ancestors
        /// for a JustificativasViewModel.
        /// </summary>
        private static RelativeBindingSource ViewModelSource()
        {
            return new RelativeBindingSource(RelativeBindingSourceMode.FindAncestorBindingContext, typeof(JustificativasViewModel));
        }
    }
}
