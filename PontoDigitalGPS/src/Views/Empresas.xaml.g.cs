using Xamarin.Forms;

#pragma warning disable 1591

namespace Ponto_Digital_GPS.Views {
    public partial class Empresas : global::Xamarin.Forms.ContentPage {
        
        private global::Xamarin.Forms.Frame FrameBuscaEmpresas;
        
        private global::Xamarin.Forms.StackLayout StackBuscaEmpresas;
        
        private global::Xamarin.Forms.Entry TxtBuscaEmpresas;
        
        private global::Xamarin.Forms.Frame FrameItensEmpresas;
        
        private global::Xamarin.Forms.CollectionView ListaItemsEmpresas;
        
        private global::Xamarin.Forms.Frame FrameDadosEmpresas;
        
        private global::Xamarin.Forms.CollectionView ListaItemsDadosEmpresas;
        
        private global::Xamarin.Forms.Frame FrameCadastrarEmpresa;
        
        private global::Xamarin.Forms.Switch OptTipoPessoa;
        
        private global::Xamarin.Forms.Entry TxtRazaoSocial;
        
        private global::Xamarin.Forms.Entry TxtCNPJ;
        
        private global::Xamarin.Forms.Entry TxtFantasia;
        
        private global::Xamarin.Forms.Entry TxtTelefone;
        
        private global::Xamarin.Forms.Entry TxtResponsavel;
        
        private global::Xamarin.Forms.Entry TxtCEP;
        
        private global::Xamarin.Forms.Entry TxtLogradouro;
        
        private global::Xamarin.Forms.Entry TxtBairro;
        
        private global::Xamarin.Forms.Entry TxtNumero;
        
        private global::Xamarin.Forms.Entry TxtMunicipio;
        
        private global::Xamarin.Forms.Picker ComboEstado;
        
        private global::Xamarin.Forms.Button CMDSalvarEmpresa;
        
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
        private void InitializeComponent() {
            var estiloSwitch = new Style(typeof(Switch)) {
                Setters = {
                    new Setter { Property = Switch.ThumbColorProperty, Value = Color.DarkBlue },
                    new Setter { Property = Switch.OnColorProperty, Value = Color.LightGray },
                    new Setter { Property = VisualElement.BackgroundColorProperty, Value = Color.Transparent },
                }
            };
            Resources.Add(estiloSwitch);

            var StackRootEmpresas = new StackLayout { BackgroundColor = Color.LightBlue };
            var GridRootEmpresas = new Grid();

            // Busca de empresas
            FrameBuscaEmpresas = new Frame {
                BorderColor = Color.DarkBlue,
                CornerRadius = 20f,
                Margin = new Thickness(10, 5, 10, 5),
            };
            FrameBuscaEmpresas.SetBinding(VisualElement.IsVisibleProperty, "FrameBuscaEmpresasVisible");

            StackBuscaEmpresas = new StackLayout();

            var gridTituloBusca = new Grid();
            gridTituloBusca.Children.Add(new Label {
                Text = "LOCALIZAR EMPRESAS",
                TextColor = Color.DarkOrange,
                HorizontalTextAlignment = TextAlignment.Center,
                FontSize = 22,
            });
            gridTituloBusca.Children.Add(new Image {
                Source = ImageSource.FromFile("lupa_azul.png"),
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Start,
                HeightRequest = 40,
            });
            StackBuscaEmpresas.Children.Add(gridTituloBusca);

            TxtBuscaEmpresas = new Entry { Placeholder = "DIGITE SUA BUSCA" };
            TxtBuscaEmpresas.TextChanged += TxtBuscaEmpresas_TextChanged;
            StackBuscaEmpresas.Children.Add(TxtBuscaEmpresas);

            var scrollItensEmpresas = new ScrollView {
                Padding = new Thickness(0),
                Margin = new Thickness(2),
            };

            FrameItensEmpresas = new Frame {
                BackgroundColor = Color.LightBlue,
                Padding = new Thickness(0),
                HorizontalOptions = LayoutOptions.Fill,
                Margin = new Thickness(2),
                IsVisible = true,
                CornerRadius = 20f,
            };

            ListaItemsEmpresas = new CollectionView {
                Margin = new Thickness(5),
                IsVisible = true,
                SelectionMode = SelectionMode.None,
            };
            ListaItemsEmpresas.SetBinding(ItemsView.ItemsSourceProperty, "ListaItemsEmpresas");

            var templateEmpresas = new DataTemplate(CreateEmpresaItem);
            ListaItemsEmpresas.ItemTemplate = templateEmpresas;

            FrameItensEmpresas.Content = ListaItemsEmpresas;
            scrollItensEmpresas.Content = FrameItensEmpresas;
            StackBuscaEmpresas.Children.Add(scrollItensEmpresas);
            FrameBuscaEmpresas.Content = StackBuscaEmpresas;
            GridRootEmpresas.Children.Add(FrameBuscaEmpresas);

            // Dados da empresa
            FrameDadosEmpresas = new Frame { BackgroundColor = Color.LightBlue };
            FrameDadosEmpresas.SetBinding(VisualElement.IsVisibleProperty, "FrameDadosEmpresaVisible");

            var stackDadosEmpresas = new StackLayout {
                Padding = new Thickness(0),
                Margin = new Thickness(0),
            };

            var gridTituloDados = new Grid();
            gridTituloDados.Children.Add(new Label {
                Text = "DADOS DA EMPRESA",
                TextColor = Color.DarkGreen,
                HorizontalTextAlignment = TextAlignment.Center,
                FontSize = 22,
            });
            gridTituloDados.Children.Add(new Image {
                Source = ImageSource.FromFile("cadastro_empresas_ok.png"),
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Start,
                HeightRequest = 40,
            });
            stackDadosEmpresas.Children.Add(gridTituloDados);

            var scrollDadosEmpresas = new ScrollView();

            ListaItemsDadosEmpresas = new CollectionView {
                Margin = new Thickness(10, 0, 10, 10),
                HorizontalOptions = LayoutOptions.Fill,
                IsVisible = true,
                SelectionMode = SelectionMode.None,
            };
            ListaItemsDadosEmpresas.SetBinding(ItemsView.ItemsSourceProperty, "ListaItemsdadosEmpresas");

            var templateDadosEmpresas = new DataTemplate(CreateDadosEmpresaItem);
            ListaItemsDadosEmpresas.ItemTemplate = templateDadosEmpresas;

            scrollDadosEmpresas.Content = ListaItemsDadosEmpresas;
            stackDadosEmpresas.Children.Add(scrollDadosEmpresas);
            FrameDadosEmpresas.Content = stackDadosEmpresas;
            GridRootEmpresas.Children.Add(FrameDadosEmpresas);

            // Cadastro de nova empresa
            FrameCadastrarEmpresa = new Frame {
                CornerRadius = 20f,
                Margin = new Thickness(10, 5, 10, 5),
            };
            FrameCadastrarEmpresa.SetBinding(VisualElement.IsVisibleProperty, "FrameCadastroNovoEmpresaVisible");
            FrameCadastrarEmpresa.BackgroundColor = Color.White;

            var stackCadastrarEmpresa = new StackLayout();

            var gridTituloCadastro = new Grid { Margin = new Thickness(5, 0, 5, 20) };
            gridTituloCadastro.Children.Add(new Label {
                Text = "NOVA EMPRESA",
                VerticalTextAlignment = TextAlignment.Start,
                TextColor = Color.DarkBlue,
                HorizontalTextAlignment = TextAlignment.Center,
                FontSize = 22,
            });
            gridTituloCadastro.Children.Add(new Image {
                Source = ImageSource.FromFile("icon_mais.png"),
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Start,
                HeightRequest = 60,
            });
            stackCadastrarEmpresa.Children.Add(gridTituloCadastro);

            var stackCamposEmpresa = new StackLayout();

            stackCamposEmpresa.Children.Add(new Label { Text = "Tipo de Pessoa" });
            OptTipoPessoa = new Switch { IsToggled = true };
            stackCamposEmpresa.Children.Add(OptTipoPessoa);

            stackCamposEmpresa.Children.Add(new Label { Text = "Razão Social:" });
            TxtRazaoSocial = new Entry { Text = "" };
            stackCamposEmpresa.Children.Add(TxtRazaoSocial);

            stackCamposEmpresa.Children.Add(new Label { Text = "CNPJ:" });
            TxtCNPJ = new Entry();
            TxtCNPJ.TextChanged += TXTCNPJ_TextChanged;
            TxtCNPJ.Text = "";
            stackCamposEmpresa.Children.Add(TxtCNPJ);

            stackCamposEmpresa.Children.Add(new Label { Text = "Nome Fantasia:" });
            TxtFantasia = new Entry { Text = "" };
            stackCamposEmpresa.Children.Add(TxtFantasia);

            stackCamposEmpresa.Children.Add(new Label { Text = "Telefone:" });
            TxtTelefone = new Entry { Keyboard = Keyboard.Numeric, Text = "" };
            stackCamposEmpresa.Children.Add(TxtTelefone);

            stackCamposEmpresa.Children.Add(new Label { Text = "Responsável:" });
            TxtResponsavel = new Entry { Text = "" };
            stackCamposEmpresa.Children.Add(TxtResponsavel);

            stackCamposEmpresa.Children.Add(new Label { Text = "CEP:" });
            TxtCEP = new Entry { Keyboard = Keyboard.Numeric, Text = "" };
            stackCamposEmpresa.Children.Add(TxtCEP);

            stackCamposEmpresa.Children.Add(new Label { Text = "Endereço:" });
            TxtLogradouro = new Entry { Text = "" };
            stackCamposEmpresa.Children.Add(TxtLogradouro);

            stackCamposEmpresa.Children.Add(new Label { Text = "Bairro:" });
            TxtBairro = new Entry { Text = "" };
            stackCamposEmpresa.Children.Add(TxtBairro);

            stackCamposEmpresa.Children.Add(new Label { Text = "Número:" });
            TxtNumero = new Entry { Keyboard = Keyboard.Numeric, Text = "" };
            stackCamposEmpresa.Children.Add(TxtNumero);

            stackCamposEmpresa.Children.Add(new Label { Text = "Município:" });
            TxtMunicipio = new Entry { Text = "" };
            stackCamposEmpresa.Children.Add(TxtMunicipio);

            ComboEstado = new Picker { Title = "Estado (UF)", TextColor = Color.Black,
                ItemsSource = System.Array.ConvertAll("AC AL AP AM BA CE DF ES GO MA MT MS MG PA PB PR PE PI RJ RN RS RO RR SC SP SE TO".Split(' '), Utilitarios.Retornaestadopelasigla) };
            stackCamposEmpresa.Children.Add(ComboEstado);

            var scrollCamposEmpresa = new ScrollView { Content = stackCamposEmpresa };
            stackCadastrarEmpresa.Children.Add(scrollCamposEmpresa);

            var frameSalvarEmpresa = new Frame {
                Padding = new Thickness(2),
                CornerRadius = 20f,
                Margin = new Thickness(5),
                HeightRequest = 120,
                BackgroundColor = Color.LightBlue,
            };

            CMDSalvarEmpresa = new Button();
            CMDSalvarEmpresa.Clicked += CMDSalvarEmpresa_Clicked;
            CMDSalvarEmpresa.CornerRadius = 20;
            CMDSalvarEmpresa.Margin = new Thickness(5);
            CMDSalvarEmpresa.FontSize = 20;
            CMDSalvarEmpresa.Text = "Salvar Empresa";

            var gridSalvarEmpresa = new Grid();
            gridSalvarEmpresa.Children.Add(CMDSalvarEmpresa);
            frameSalvarEmpresa.Content = gridSalvarEmpresa;
            stackCadastrarEmpresa.Children.Add(frameSalvarEmpresa);

            FrameCadastrarEmpresa.Content = stackCadastrarEmpresa;
            GridRootEmpresas.Children.Add(FrameCadastrarEmpresa);

            StackRootEmpresas.Children.Add(GridRootEmpresas);
            Content = StackRootEmpresas;
        }
    }
}
#pragma warning restore 1591
