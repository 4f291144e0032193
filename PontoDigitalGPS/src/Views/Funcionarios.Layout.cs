using Ponto_Digital_GPS.Models;
using Ponto_Digital_GPS.ViewModels;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace Ponto_Digital_GPS.Views
{
    public partial class Funcionarios : ContentPage
    {
#if OUTRA_VERSAO
        string BuscaString = null;

        FuncionariosViewModel viewModel = new FuncionariosViewModel();
#endif

        private Funcionarios FuncionariosPage;
        private Frame FrameBuscaFuncionarios;
        private StackLayout StackBuscaFuncionarios;
        private ImageButton CMDNFCBUSCA;
        private Entry TxtBuscaFuncionarios;
        private Frame FrameDadosFuncionarios;
        private CollectionView ListaItemsDadosFuncionarios;

#if OUTRA_VERSAO
        public Funcionarios()
        {
            InitializeComponent();

            BindingContext = viewModel;

        }
#endif

        private void InitializeComponent()
        {
            FuncionariosPage = this;
            StyleId = "FuncionariosPage";
            Title = "FUNCIONÁRIOS";
            Disappearing += ContentPage_Disappearing;
            BindingContext = new FuncionariosViewModel();

            var tituloGrid = new Grid
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            tituloGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(30) });
            tituloGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            var tituloImagem = new Image
            {
                Source = "funcionarios_white.png",
                Margin = new Thickness(-12, 0, 0, 0),
                WidthRequest = 17,
                HeightRequest = 17,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                BackgroundColor = Color.Transparent
            };
            Grid.SetRow(tituloImagem, 0);
            Grid.SetColumn(tituloImagem, 0);
            tituloGrid.Children.Add(tituloImagem);

            var tituloStack = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Margin = new Thickness(0),
                Padding = new Thickness(0),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            tituloStack.Children.Add(tituloGrid);
            Shell.SetTitleView(this, tituloStack);

            var labelLocalizar = new Label
            {
                TextColor = Color.DarkOrange,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                FontSize = 16
            };
            labelLocalizar.SetBinding(Label.TextProperty, "LOCALIZARFUNCIONARIOS");

            var imagemLupa = new Image
            {
                Source = "lupa_azul.png",
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Start,
                HeightRequest = 40
            };

            CMDNFCBUSCA = new ImageButton
            {
                StyleId = "CMDNFCBUSCA",
                CornerRadius = 20,
                BorderColor = Color.DarkBlue,
                BackgroundColor = Color.DarkBlue,
                IsVisible = true,
                Margin = new Thickness(0, 0, 0, 0),
                Source = "nfc_white.png",
                WidthRequest = 40,
                HeightRequest = 40,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center
            };
            CMDNFCBUSCA.Clicked += Button_Clicked_StartListening;

            var gridBusca = new Grid();
            gridBusca.Children.Add(labelLocalizar);
            gridBusca.Children.Add(imagemLupa);
            gridBusca.Children.Add(CMDNFCBUSCA);

            TxtBuscaFuncionarios = new Entry { StyleId = "TxtBuscaFuncionarios" };
            TxtBuscaFuncionarios.SetBinding(Entry.PlaceholderProperty, "DIGITESUABUSCA");
            TxtBuscaFuncionarios.TextChanged += TxtBuscaFuncionarios_TextChanged;

            StackBuscaFuncionarios = new StackLayout { StyleId = "StackBuscaFuncionarios" };
            StackBuscaFuncionarios.Children.Add(gridBusca);
            StackBuscaFuncionarios.Children.Add(TxtBuscaFuncionarios);
            StackBuscaFuncionarios.Children.Add(new ContentViewFuncionarios());

            FrameBuscaFuncionarios = new Frame
            {
                StyleId = "FrameBuscaFuncionarios",
                BorderColor = Color.DarkBlue,
                CornerRadius = 20,
                Margin = new Thickness(10, 5, 10, 5),
                Content = StackBuscaFuncionarios
            };
            FrameBuscaFuncionarios.SetBinding(VisualElement.IsVisibleProperty, "FrameBuscaFuncionariosVisible");

            var labelDados = new Label
            {
                TextColor = Color.LightGreen,
                HorizontalTextAlignment = TextAlignment.Center,
                FontSize = 22
            };
            labelDados.SetBinding(Label.TextProperty, "DADOSDOFUNCIONARIO");

            var imagemFuncionarios = new Image
            {
                Source = "Funcionarios.png",
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Start,
                HeightRequest = 40
            };

            var gridDados = new Grid();
            gridDados.Children.Add(labelDados);
            gridDados.Children.Add(imagemFuncionarios);

            ListaItemsDadosFuncionarios = new CollectionView
            {
                StyleId = "ListaItemsDadosFuncionarios",
                Margin = new Thickness(5, 0, 5, 10),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                IsVisible = true,
                SelectionMode = SelectionMode.None
            };
            ListaItemsDadosFuncionarios.SetBinding(ItemsView.ItemsSourceProperty, "ListaItemsdadosFuncionarios");

            var stackDados = new StackLayout
            {
                Padding = new Thickness(0),
                Margin = new Thickness(0)
            };
            var scrollDados = new ScrollView();

            FrameDadosFuncionarios = new Frame
            {
                StyleId = "FrameDadosFuncionarios",
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                BackgroundColor = Color.DarkBlue
            };
            FrameDadosFuncionarios.SetBinding(VisualElement.IsVisibleProperty, "FrameDadosFuncionarioVisible");

            var gridPrincipal = new Grid();
            gridPrincipal.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            gridPrincipal.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            var stackPrincipal = new StackLayout
            {
                BackgroundColor = Color.DarkBlue,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };

            var framePrincipal = new Frame
            {
                Margin = new Thickness(10),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                CornerRadius = 20,
                BackgroundColor = Color.Transparent,
                Padding = new Thickness(0)
            };

            var scrollPrincipal = new ScrollView();

            var itemTemplate = new DataTemplate(CriarItemDadosFuncionario);
            ListaItemsDadosFuncionarios.ItemTemplate = itemTemplate;

            stackDados.Children.Add(gridDados);
            stackDados.Children.Add(ListaItemsDadosFuncionarios);
            scrollDados.Content = stackDados;
            FrameDadosFuncionarios.Content = scrollDados;

            gridPrincipal.Children.Add(FrameBuscaFuncionarios);
            gridPrincipal.Children.Add(FrameDadosFuncionarios);
            stackPrincipal.Children.Add(gridPrincipal);
            framePrincipal.Content = stackPrincipal;
            scrollPrincipal.Content = framePrincipal;
            Content = scrollPrincipal;
        }

        // Cartão com os dados do funcionário em ListaItemsDadosFuncionarios (no lugar do carregador "ep" do XamlC).
        private View CriarItemDadosFuncionario()
        {
            var vm = new RelativeBindingSource(RelativeBindingSourceMode.FindAncestorBindingContext, typeof(FuncionariosViewModel));
            var campos = new StackLayout { Padding = new Thickness(10), Spacing = 2 };

            void Campo(string titulo, string propriedade, Keyboard teclado, EventHandler<TextChangedEventArgs> aoMudar)
            {
                campos.Children.Add(new Label { Text = titulo, FontSize = 12, TextColor = Color.Gray });
                var txt = new Entry { StyleId = "Txt" + propriedade, BackgroundColor = Color.White, TextColor = Color.DarkBlue, Keyboard = teclado };
                txt.SetBinding(Entry.TextProperty, propriedade, BindingMode.TwoWay);
                if (aoMudar != null)
                    txt.TextChanged += aoMudar;
                campos.Children.Add(txt);
            }
            Button Botao(string texto, string comando, Color cor)
            {
                var cmd = new Button { Text = texto, StyleId = comando, CornerRadius = 20, Margin = new Thickness(5), FontSize = 12, BackgroundColor = cor, TextColor = Color.White };
                cmd.SetBinding(Button.CommandProperty, new Binding(comando, source: vm));
                cmd.SetBinding(Button.CommandParameterProperty, ".");
                return cmd;
            }

            var foto = new Image { HeightRequest = 120, Aspect = Aspect.AspectFit };
            foto.SetBinding(Image.SourceProperty, "FotoCapa");
            campos.Children.Add(foto);
            var fotoLocal = new Image { HeightRequest = 120, Aspect = Aspect.AspectFit };   // modo gratuito: cópia local da foto
            fotoLocal.SetBinding(Image.SourceProperty, "FotoFuncionarioLocal");
            campos.Children.Add(fotoLocal);
            campos.Children.Add(Botao("Alterar Foto", "AlterarFotoFuncionarioTapped", Color.DarkBlue));

            var codigo = new Label { FontSize = 14, TextColor = Color.DarkBlue, FontAttributes = FontAttributes.Bold };
            codigo.SetBinding(Label.TextProperty, new Binding("codigo", stringFormat: "Código: {0}"));
            campos.Children.Add(codigo);

            Campo("Nome:", "nome", Keyboard.Default, null);
            Campo("Código para Registro do Ponto:", "barras", Keyboard.Numeric, null);
            var cmdLerBarras = new Button { Text = "Ler Código de Barras", StyleId = "CmdLerBarras", CornerRadius = 20, Margin = new Thickness(5), FontSize = 12 };
            cmdLerBarras.Clicked += CmdLerBarras_Clicked;
            campos.Children.Add(cmdLerBarras);
            Campo("CPF:", "cpf", Keyboard.Numeric, TxtCPF_TextChanged);
            Campo("RG:", "rg", Keyboard.Default, null);
            Campo("PIS:", "PIS", Keyboard.Numeric, null);
            Campo("CTPS:", "ctps", Keyboard.Default, null);
            Campo("Cargo:", "cargo", Keyboard.Default, null);
            Campo("Setor:", "setor", Keyboard.Default, null);
            Campo("Nascimento:", "nascimento", Keyboard.Default, null);
            Campo("Telefone:", "telefone", Keyboard.Telephone, null);
            Campo("Celular:", "celular", Keyboard.Telephone, null);
            Campo("E-mail:", "email", Keyboard.Email, null);
            Campo("CEP:", "cep", Keyboard.Numeric, OnCEPTextChanged);
            campos.Children.Add(Botao("Consultar CEP", "ConsultarCEPTapped", Color.DarkBlue));
            Campo("Endereço:", "logradouro", Keyboard.Default, null);
            Campo("Número:", "numero", Keyboard.Default, null);
            Campo("Complemento:", "complemento", Keyboard.Default, null);
            Campo("Bairro:", "bairro", Keyboard.Default, null);
            Campo("Município:", "municipio", Keyboard.Default, null);
            Campo("UF:", "estado", Keyboard.Default, null);

            var ativo = new Switch { StyleId = "Chkativo" };
            ativo.SetBinding(Switch.IsToggledProperty, "ativo", BindingMode.TwoWay);
            campos.Children.Add(new Label { Text = "Cadastro Ativo:", FontSize = 12, TextColor = Color.Gray });
            campos.Children.Add(ativo);

            campos.Children.Add(Botao("Carga Horária", "CargaHorariaFuncionarioTapped", Color.DarkBlue));
            campos.Children.Add(Botao("Enviar Comprovante de Teste", "EnviarEmailFuncionarioTapped", Color.DarkBlue));
            campos.Children.Add(Botao("Salvar Alterações", "SalvarFuncionarioTapped", Color.DarkGreen));
            campos.Children.Add(Botao("Excluir", "ExcluirFuncionarioTapped", Color.DarkRed));

            return new Frame
            {
                IsClippedToBounds = true,
                BackgroundColor = Color.White,
                Padding = new Thickness(0),
                BorderColor = Color.Blue,
                Margin = new Thickness(5, 5, 5, 0),
                CornerRadius = 20,
                Content = campos
            };
        }
        

#if OUTRA_VERSAO
        private void TxtBuscaFuncionarios_TextChanged(object sender, TextChangedEventArgs e)
        {
            BuscaString = TxtBuscaFuncionarios.Text;
            viewModel.UZ_DadosFuncionarios = null;
            
            if (FrameDadosFuncionarios.IsVisible == true)
            {
                FrameDadosFuncionarios.IsVisible = false;
            }

            if(BuscaString.Length > 0)
            {
                viewModel.BuscarDadosFuncionarios(BuscaString); 
            }
            else
            {
                viewModel.UZ_ListaItemsDadosFuncionarios = null;
            }       
        }

        private async void Button_Clicked_StartListening(object sender, EventArgs e)
        {
            viewModel.UZ_DadosFuncionarios = null;
            viewModel.UZ_LOCALIZARFUNCIONARIOS = "LOCALIZAR FUNCIONÁRIOS";
            viewModel.UZ_DIGITESUABUSCA = "Digite sua Busca...";
            TxtBuscaFuncionarios.Text = "";
            viewModel.UZ_ListaItemsDadosFuncionarios = null;
            

            if (FrameDadosFuncionarios.IsVisible == true)
            {                
                viewModel.BuscarPontodeHoje();
                FrameDadosFuncionarios.IsVisible = false;
            }

            await viewModel.ScanNFC();

            if(viewModel.UZ_DadosFuncionarios != null)
            {
                FrameDadosFuncionarios.IsVisible = true;
            }
            System.Diagnostics.Debug.WriteLine("Button Begin Scanning 2!");
        }

        private async void ContentPage_Disappearing(object sender, EventArgs e)
        {
            UZ_NavigationBar = "null";
            Shell AS = Shell.Current;
            await AS.GoToAsync("//MenuPage_Off", true);
        }
#endif
    }
}
