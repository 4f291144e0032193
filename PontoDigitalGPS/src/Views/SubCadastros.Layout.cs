/*
 * Builds the page in code as a three-row grid that holds the search, record-view and new-record
 * frames, and binds each frame's visibility to a view-model flag. The editors are not bound, so
 * the save handler reads their Text directly.
 */
using Ponto_Digital_GPS.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Ponto_Digital_GPS.Views
{
    public partial class SubCadastros : ContentPage
    {
        private Frame FrameBuscaSubCadastros;
        private StackLayout StackBuscaSubCadastros;
        private Entry TxtBuscaSubCadastros;
        private Frame FrameDadosSubCadastros;
        private CollectionView ListaItemsDadosSubCadastros;
        private Frame FrameCadastrarSubCadastros;
        private Editor TxtDescricao;
        private Editor TxtValor;
        private Editor TxtValor02;
        private Button CMDSalvarSubCadastros;
        private Frame FrameItensSubCadastros;
        private CollectionView ListaItemsdadosSubCadastros;

        private void InitializeComponent() {
            var gridPrincipal = new Grid();
            gridPrincipal.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            gridPrincipal.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            gridPrincipal.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            // Busca
            FrameBuscaSubCadastros = new Frame
            {
                BorderColor = Color.DarkBlue,
                CornerRadius = 20f,
                Margin = new Thickness(10, 5, 10, 5)
            };
            FrameBuscaSubCadastros.SetBinding(VisualElement.IsVisibleProperty, "FrameBuscaSubCadastrosVisible");

            var stackTituloBusca = new StackLayout { Orientation = StackOrientation.Horizontal };
            stackTituloBusca.Children.Add(new Label
            {
                Text = "LOCALIZAR ",
                TextColor = Color.DarkOrange,
                HorizontalTextAlignment = TextAlignment.Center,
                FontSize = 22
            });
            var labelTipoBusca = new Label
            {
                TextColor = Color.DarkOrange,
                HorizontalTextAlignment = TextAlignment.Center,
                FontSize = 22
            };
            labelTipoBusca.SetBinding(Label.TextProperty, "TipoSubCadastro");
            stackTituloBusca.Children.Add(labelTipoBusca);

            var gridTituloBusca = new Grid();
            gridTituloBusca.Children.Add(stackTituloBusca);
            gridTituloBusca.Children.Add(new Image
            {
                Source = "lupa_azul.png",
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Start,
                HeightRequest = 40
            });

            StackBuscaSubCadastros = new StackLayout();
            StackBuscaSubCadastros.Children.Add(gridTituloBusca);

            TxtBuscaSubCadastros = new Entry { Placeholder = "DIGITE SUA BUSCA" };
            TxtBuscaSubCadastros.TextChanged += TxtBuscaSubCadastros_TextChanged;
            StackBuscaSubCadastros.Children.Add(TxtBuscaSubCadastros);
            StackBuscaSubCadastros.Children.Add(new ContentViewSubCadastros());

            FrameBuscaSubCadastros.Content = StackBuscaSubCadastros;
            gridPrincipal.Children.Add(FrameBuscaSubCadastros);

            // Dados
            FrameDadosSubCadastros = new Frame { BackgroundColor = Color.LightBlue };
            FrameDadosSubCadastros.SetBinding(VisualElement.IsVisibleProperty, "FrameDadosSubCadastrosVisible");

            var stackDados = new StackLayout
            {
                Padding = new Thickness(0),
                Margin = new Thickness(0)
            };

            var labelTipoDados = new Label
            {
                TextColor = Color.DarkGreen,
                HorizontalTextAlignment = TextAlignment.Center,
                FontSize = 22
            };
            labelTipoDados.SetBinding(Label.TextProperty, "TipoSubCadastro");

            var gridTituloDados = new Grid();
            gridTituloDados.Children.Add(labelTipoDados);
            gridTituloDados.Children.Add(new Image
            {
                Source = "SubCadastros.png",
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Start,
                HeightRequest = 40
            });
            stackDados.Children.Add(gridTituloDados);

            ListaItemsDadosSubCadastros = new CollectionView
            {
                Margin = new Thickness(10, 0, 10, 10),
                HorizontalOptions = LayoutOptions.Fill,
                IsVisible = true,
                SelectionMode = SelectionMode.None,
                ItemTemplate = new DataTemplate(CreateListaDadosItemTemplate)
            };
            ListaItemsDadosSubCadastros.SetBinding(ItemsView.ItemsSourceProperty, "ListaItemsdadosSubCadastros");

            stackDados.Children.Add(new ScrollView { Content = ListaItemsDadosSubCadastros });
            FrameDadosSubCadastros.Content = stackDados;
            gridPrincipal.Children.Add(FrameDadosSubCadastros, 0, 1);

            // Cadastro
            FrameCadastrarSubCadastros = new Frame
            {
                CornerRadius = 20f,
                Margin = new Thickness(10, 5, 10, 5),
                BackgroundColor = Color.White
            };
            FrameCadastrarSubCadastros.SetBinding(VisualElement.IsVisibleProperty, "FrameCadastroNovoSubCadastrosVisible");

            var stackCadastro = new StackLayout();

            var labelTipoCadastro = new Label
            {
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = Color.DarkBlue,
                HorizontalTextAlignment = TextAlignment.Center,
                FontSize = 22
            };
            labelTipoCadastro.SetBinding(Label.TextProperty, "TipoSubCadastro");

            var gridTituloCadastro = new Grid
            {
                Margin = new Thickness(5, 0, 5, 0),
                MinimumHeightRequest = 20
            };
            gridTituloCadastro.Children.Add(labelTipoCadastro);
            gridTituloCadastro.Children.Add(new Image
            {
                Source = "icon_mais.png",
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Start,
                HeightRequest = 60
            });
            stackCadastro.Children.Add(gridTituloCadastro);

            var frameCampos = new Frame
            {
                Margin = new Thickness(10, 0, 10, 0),
                CornerRadius = 20f,
                BorderColor = Color.DarkBlue
            };
            var stackCampos = new StackLayout();

            var labelDescricao = new Label();
            labelDescricao.SetBinding(Label.TextProperty, "StringCampoDescricao");
            stackCampos.Children.Add(labelDescricao);
            TxtDescricao = new Editor { Placeholder = "DIGITE AQUI", Text = "" };
            stackCampos.Children.Add(TxtDescricao);

            var labelValor = new Label();
            labelValor.SetBinding(Label.TextProperty, "StringCampoValor01");
            stackCampos.Children.Add(labelValor);
            TxtValor = new Editor { Placeholder = "CAMPO OPCIONAL", Text = "" };
            stackCampos.Children.Add(TxtValor);

            var labelValor02 = new Label();
            labelValor02.SetBinding(Label.TextProperty, "StringCampoValor02");
            stackCampos.Children.Add(labelValor02);
            TxtValor02 = new Editor { Placeholder = "CAMPO OPCIONAL", Text = "" };
            stackCampos.Children.Add(TxtValor02);

            frameCampos.Content = stackCampos;
            stackCadastro.Children.Add(frameCampos);

            var frameSalvar = new Frame
            {
                Padding = new Thickness(2),
                CornerRadius = 20f,
                Margin = new Thickness(5),
                HeightRequest = 120,
                BackgroundColor = Color.LightBlue
            };
            CMDSalvarSubCadastros = new Button
            {
                BackgroundColor = Color.DarkBlue,
                CornerRadius = 20,
                Margin = new Thickness(5),
                FontSize = 20,
                TextTransform = TextTransform.Uppercase,
                Text = "SALVAR CADASTRO"
            };
            CMDSalvarSubCadastros.Clicked += CMDSalvarSubCadastros_Clicked;
            var gridSalvar = new Grid();
            gridSalvar.Children.Add(CMDSalvarSubCadastros);
            frameSalvar.Content = gridSalvar;
            stackCadastro.Children.Add(frameSalvar);

            FrameItensSubCadastros = new Frame
            {
                BackgroundColor = Color.LightBlue,
                Padding = new Thickness(0),
                HorizontalOptions = LayoutOptions.Fill,
                Margin = new Thickness(2),
                IsVisible = true,
                CornerRadius = 20f
            };
            var stackItens = new StackLayout();
            stackItens.Children.Add(new Label
            {
                Text = "SETORES CADASTRADOS",
                HorizontalTextAlignment = TextAlignment.Center,
                Margin = new Thickness(0, 5, 0, 0)
            });

            ListaItemsdadosSubCadastros = new CollectionView
            {
                Margin = new Thickness(5, 0, 5, 5),
                IsVisible = true,
                SelectionMode = SelectionMode.None,
                ItemTemplate = new DataTemplate(CreateListaItensItemTemplate)
            };
            ListaItemsdadosSubCadastros.SetBinding(ItemsView.ItemsSourceProperty, "ListaItemsdadosSubCadastros");
            stackItens.Children.Add(ListaItemsdadosSubCadastros);

            FrameItensSubCadastros.Content = stackItens;
            stackCadastro.Children.Add(FrameItensSubCadastros);

            FrameCadastrarSubCadastros.Content = stackCadastro;
            gridPrincipal.Children.Add(FrameCadastrarSubCadastros, 0, 2);

            var stackPrincipal = new StackLayout { BackgroundColor = Color.DarkBlue };
            stackPrincipal.Children.Add(gridPrincipal);

            Content = new ScrollView { Content = stackPrincipal };
        }
    }
}
