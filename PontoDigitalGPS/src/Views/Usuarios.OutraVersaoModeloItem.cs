/*
 * Code-behind for the user list page: the constructor sets the page's BindingContext to a
 * UsuariosViewModel built with this page's Navigation, and the toolbar handler pushes a
 * UsuariosAdd page onto that same navigation stack. The nested class builds, in code, a rounded
 * card for one list item. The card shows the user's name, CPF, birth date and external code, plus
 * an expiration row that starts hidden. It also has a "Selecionar" button that sends the item to a
 * command on the page's view model.
 */
using Ponto_Digital_GPS.ViewModels;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Ponto_Digital_GPS.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Usuarios : ContentPage
    {
        /// <summary>
        /// Passing Navigation lets the view model's commands push or pop pages on this page's
        /// stack.
        /// </summary>
        public Usuarios()
        {
            RequestLoad();
        }
        /// <summary>
        /// The (sender, EventArgs) signature fits a standard event handler, and all the work is
        /// done in NagivateAdicionar.
        /// </summary>
        void ToolBarItem_Clicked(object sender, EventArgs e)
        {
            NagivateAdicionar();
        }
        /// <summary>
        /// As async void, this is fire-and-forget: the caller cannot await it, and an exception
        /// from PushAsync does not reach the click handler.
        /// </summary>
        async void NagivateAdicionar()
        {
            UsuariosAdd pg = new UsuariosAdd();
            // Pushing rather than replacing keeps this list underneath, so going back returns
            // here.
            await Navigation.PushAsync(pg);
        }
        async void RequestLoad()
        {
            // A new view model is created for each page instance, so list state is not shared
            // between separate Usuarios pages.
            BindingContext = new UsuariosViewModel(Navigation);
        }

        /// <summary>
        /// Builds the visual tree for one row. Returning object fits the Func&lt;object&gt; shape
        /// that a code-built DataTemplate takes.
        /// </summary>
        private sealed class ItemUsuarioTemplate
        {
            internal object LoadDataTemplate()
            {
                StackLayout raiz = new StackLayout();

                // With IsClippedToBounds and CornerRadius 20, child content is cut to the rounded
                // corners. The margin (5,5,5,0) has no bottom part, so stacked cards are spaced
                // only by each card's 5-unit top margin.
                Frame cartao = new Frame
                {
                    IsClippedToBounds = true,
                    BackgroundColor = Color.White,
                    Padding = new Thickness(0),
                    BorderColor = Color.Blue,
                    Margin = new Thickness(5, 5, 5, 0),
                    CornerRadius = 20f
                };

                StackLayout conteudo = new StackLayout
                {
                    Spacing = 0,
                    Padding = new Thickness(10)
                };

                Label lblNomeTitulo = new Label
                {
                    FontSize = 12,
                    Text = "Nome do Usuário:",
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalTextAlignment = TextAlignment.Start,
                    TextColor = Color.Gray
                };
                conteudo.Children.Add(lblNomeTitulo);

                // Binding paths such as "nome" are case-sensitive and resolve against the row's
                // item. If the path does not match a property, the label stays empty rather than
                // throwing.
                Label lblNome = new Label
                {
                    FontSize = 12,
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalTextAlignment = TextAlignment.Start,
                    TextColor = Color.Black
                };
                lblNome.SetBinding(Label.TextProperty, "nome");
                conteudo.Children.Add(lblNome);

                Label lblCpfTitulo = new Label
                {
                    Text = "CPF:",
                    VerticalTextAlignment = TextAlignment.Center
                };
                conteudo.Children.Add(lblCpfTitulo);

                Label lblCpf = new Label
                {
                    VerticalTextAlignment = TextAlignment.Center
                };
                lblCpf.SetBinding(Label.TextProperty, "cpf");
                conteudo.Children.Add(lblCpf);

                // The row starts hidden and nothing in this method makes it visible, but its label
                // is still bound, so showing the row later would display the bound value.
                FlexLayout flexExpiracao = new FlexLayout
                {
                    IsVisible = false
                };
                Label lblExpiracaoTitulo = new Label
                {
                    Text = "Permitido acessar dados da empresa:",
                    HorizontalTextAlignment = TextAlignment.Start,
                    VerticalTextAlignment = TextAlignment.Center
                };
                flexExpiracao.Children.Add(lblExpiracaoTitulo);
                Label lblExpiracao = new Label
                {
                    HorizontalTextAlignment = TextAlignment.Start,
                    VerticalTextAlignment = TextAlignment.Center
                };
                lblExpiracao.SetBinding(Label.TextProperty, "expiracao");
                flexExpiracao.Children.Add(lblExpiracao);
                conteudo.Children.Add(flexExpiracao);

                FlexLayout flexNascimento = new FlexLayout();
                Label lblNascimentoTitulo = new Label
                {
                    Text = "Data de Nascimento: ",
                    VerticalTextAlignment = TextAlignment.Center
                };
                flexNascimento.Children.Add(lblNascimentoTitulo);
                Label lblNascimento = new Label
                {
                    LineBreakMode = LineBreakMode.TailTruncation,
                    VerticalTextAlignment = TextAlignment.Center
                };
                lblNascimento.SetBinding(Label.TextProperty, "nascimento");
                flexNascimento.Children.Add(lblNascimento);
                conteudo.Children.Add(flexNascimento);

                FlexLayout flexCodExterno = new FlexLayout();
                Label lblCodExternoTitulo = new Label
                {
                    Text = "Código Externo/Matrícula: ",
                    VerticalTextAlignment = TextAlignment.Center
                };
                flexCodExterno.Children.Add(lblCodExternoTitulo);
                Label lblCodExterno = new Label
                {
                    LineBreakMode = LineBreakMode.TailTruncation,
                    VerticalTextAlignment = TextAlignment.Center
                };
                lblCodExterno.SetBinding(Label.TextProperty, "codexterno");
                flexCodExterno.Children.Add(lblCodExterno);
                conteudo.Children.Add(flexCodExterno);

                // Of the three columns, only column 2 (star width) holds content. The two Auto
                // columns are empty and take no width, so the button frame gets the remaining
                // space and sits at its right edge through LayoutOptions.End.
                Grid grid = new Grid
                {
                    Margin = new Thickness(0, 0, 0, 0)
                };
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

                Frame frameBotao = new Frame
                {
                    HorizontalOptions = LayoutOptions.End,
                    CornerRadius = 20f,
                    Padding = new Thickness(2),
                    BackgroundColor = Color.DarkBlue
                };
                Grid.SetColumn(frameBotao, 2);

                Button btnSelecionar = new Button
                {
                    Text = "Selecionar",
                    Margin = new Thickness(2),
                    CornerRadius = 20,
                    BackgroundColor = Color.Green
                };
                // The row's BindingContext is the user item, so the command is looked up on the
                // nearest ancestor whose BindingContext is a UsuariosViewModel.
                btnSelecionar.SetBinding(Button.CommandProperty,
                    new Binding("DadosUsuarioItemTapped",
                        source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestorBindingContext, typeof(UsuariosViewModel))));
                // The path "." passes the whole bound item as the command parameter, so the
                // command receives the user that was tapped.
                btnSelecionar.SetBinding(Button.CommandParameterProperty, new Binding("."));

                frameBotao.Content = btnSelecionar;
                grid.Children.Add(frameBotao);
                conteudo.Children.Add(grid);

                cartao.Content = conteudo;
                raiz.Children.Add(cartao);
                return raiz;
            }
        }
    }
}
