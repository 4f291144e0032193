using Ponto_Digital_GPS.Models;
using Ponto_Digital_GPS.ViewModels;
using System;
using System.Linq;
using System.Net.Sockets;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Ponto_Digital_GPS.Views
{
    public partial class AjustedePonto : ContentPage
    {
#if OUTRA_VERSAO
        FuncionariosViewModel model = new FuncionariosViewModel();
#endif

        private AjustedePonto AjustaPage;
        private Frame FrameBuscaFuncionarios;
        private StackLayout StackBuscaFuncionarios;
        private ImageButton CmdFecharLocaliza;
        private Entry TxtBuscaFuncionarios;
        private Frame FramePrincipal;
        private Frame FrameSelecionaFuncionario;
        private Label LblSelecionafunc;
        private ImageButton Picfoto;
        private Entry TxtCodFuncionario;
        private Button CmdBuscaFuncionario;
        private Label Lblnomefuncionario;
        private DatePicker TxtData;
        private Button CmdVerificarData;
        private CollectionView MarcacoesListView;
        private Button CmdInserir;
        private Button CmdDesconsiderar;
        private Frame FrameInserir;
        private TimePicker TxtHora;
        private Entry TxtMotivoInclluir;
        private Button CmdConfirmaInserir;
        private Frame FrameDesconsiderar;
        private Label Lblinfomarcacoes;
        private Picker ListaMarcacoesDesconsiderar;
        private Entry TxtMotivoDesconsiderar;
        private Button CmdConfirmaDesconsiderar;

#if OUTRA_VERSAO
        public AjustedePonto()
        {
            InitializeComponent();
        }
#endif

        private void InitializeComponent()
        {
            AjustaPage = this;
            Title = "AJUSTE DE PONTO";
            BindingContext = new FuncionariosViewModel();

            // Busca de funcionários
            var lblLocalizar = new Label
            {
                TextColor = Color.DarkOrange,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                FontSize = 18
            };
            lblLocalizar.SetBinding(Label.TextProperty, "LOCALIZARFUNCIONARIOS");

            var imgLupa = new Image
            {
                Source = "lupa_azul.png",
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Start,
                HeightRequest = 40
            };

            CmdFecharLocaliza = new ImageButton
            {
                Margin = new Thickness(5, 0, 40, 0),
                Source = "close_blue.png",
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Start,
                HeightRequest = 40
            };
            CmdFecharLocaliza.Clicked += CmdFecharLocaliza_Clicked;

            var gridLocalizar = new Grid();
            gridLocalizar.Children.Add(lblLocalizar);
            gridLocalizar.Children.Add(imgLupa);
            gridLocalizar.Children.Add(CmdFecharLocaliza);

            TxtBuscaFuncionarios = new Entry
            {
                Placeholder = "DIGITE SUA BUSCA",
                Text = ""
            };
            TxtBuscaFuncionarios.TextChanged += TxtBuscaFuncionarios_TextChanged;

            StackBuscaFuncionarios = new StackLayout();
            StackBuscaFuncionarios.Children.Add(gridLocalizar);
            StackBuscaFuncionarios.Children.Add(TxtBuscaFuncionarios);
            StackBuscaFuncionarios.Children.Add(new ContentViewFuncionarios());

            FrameBuscaFuncionarios = new Frame
            {
                BorderColor = Color.DarkBlue,
                CornerRadius = 20,
                Margin = new Thickness(10, 5, 10, 5),
                Content = StackBuscaFuncionarios
            };
            FrameBuscaFuncionarios.SetBinding(VisualElement.IsVisibleProperty, "FrameBuscaFuncionariosVisible");

            // Seleção do funcionário
            LblSelecionafunc = new Label
            {
                Margin = new Thickness(5, 5, 5, 10),
                FontAttributes = FontAttributes.Bold,
                FontSize = 16,
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = Color.White
            };
            LblSelecionafunc.SetBinding(Label.TextProperty, "SELECIONARFUNCIONARIO");

            Picfoto = new ImageButton
            {
                Source = "icon_nofoto.png",
                BackgroundColor = Color.Transparent,
                HeightRequest = 120,
                WidthRequest = 120,
                Aspect = Aspect.AspectFill,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };

            var frameFoto = new Frame
            {
                BackgroundColor = Color.Transparent,
                CornerRadius = 20,
                Padding = new Thickness(0),
                Margin = new Thickness(0),
                HeightRequest = 120,
                WidthRequest = 120,
                IsClippedToBounds = true,
                Content = Picfoto
            };
            Grid.SetRow(frameFoto, 0);
            Grid.SetColumn(frameFoto, 0);

            TxtCodFuncionario = new Entry
            {
                Keyboard = Keyboard.Numeric,
                MaxLength = 5,
                Margin = new Thickness(10, 0, 0, 10),
                TextColor = Color.Black,
                BackgroundColor = Color.White,
                FontSize = 16,
                HorizontalTextAlignment = TextAlignment.Center,
                PlaceholderColor = Color.White,
                Placeholder = "Código"
            };
            TxtCodFuncionario.SetBinding(Entry.TextProperty, "CodigoFuncionario");
            TxtCodFuncionario.TextChanged += TxtCodFuncionario_TextChanged;

            CmdBuscaFuncionario = new Button
            {
                BackgroundColor = Color.DarkBlue,
                BorderColor = Color.White,
                BorderWidth = 2,
                Margin = new Thickness(10, -5, 10, 0),
                Text = "Buscar",
                HeightRequest = 40,
                WidthRequest = 40,
                CornerRadius = 20,
                TextColor = Color.White
            };
            Grid.SetRow(CmdBuscaFuncionario, 0);
            Grid.SetColumn(CmdBuscaFuncionario, 2);
            CmdBuscaFuncionario.Clicked += CmdBuscaFuncionario_Clicked;

            Lblnomefuncionario = new Label
            {
                FontAttributes = FontAttributes.Bold,
                TextColor = Color.White,
                HorizontalTextAlignment = TextAlignment.Center,
                Text = ""
            };

            var stackCodigo = new StackLayout();
            Grid.SetRow(stackCodigo, 0);
            Grid.SetColumn(stackCodigo, 1);
            stackCodigo.Children.Add(TxtCodFuncionario);
            stackCodigo.Children.Add(CmdBuscaFuncionario);
            stackCodigo.Children.Add(Lblnomefuncionario);

            var gridFuncionario = new Grid
            {
                RowSpacing = 0,
                Margin = new Thickness(0),
                ColumnSpacing = 1
            };
            gridFuncionario.RowDefinitions.Add(new RowDefinition { Height = 120 });
            gridFuncionario.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            gridFuncionario.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            gridFuncionario.Children.Add(frameFoto);
            gridFuncionario.Children.Add(stackCodigo);

            var stackSelecionaFuncionario = new StackLayout { Padding = new Thickness(2) };
            stackSelecionaFuncionario.Children.Add(LblSelecionafunc);
            stackSelecionaFuncionario.Children.Add(gridFuncionario);

            FrameSelecionaFuncionario = new Frame
            {
                IsVisible = true,
                BackgroundColor = Color.DarkBlue,
                CornerRadius = 20,
                Content = stackSelecionaFuncionario
            };

            // Data a ser ajustada
            var lblData = new Label
            {
                TextColor = Color.Black,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center,
                FontSize = 16
            };
            lblData.SetBinding(Label.TextProperty, "DATAASERAJUSTADA");

            TxtData = new DatePicker
            {
                Margin = new Thickness(10, 0, 0, 0),
                FontSize = 22,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                TextColor = Color.Black,
                Format = "dd/MM/yyyy"
            };
            Grid.SetColumn(TxtData, 1);

            var gridData = new Grid();
            gridData.Children.Add(lblData);
            gridData.Children.Add(TxtData);

            CmdVerificarData = new Button
            {
                BorderColor = Color.White,
                BorderWidth = 2,
                CornerRadius = 20,
                BackgroundColor = Color.DarkBlue
            };
            CmdVerificarData.SetBinding(Button.TextProperty, "VERIFICAMARCACOESDATA");
            CmdVerificarData.Clicked += CmdVerificarData_Clicked;

            // Marcações do dia
            var lblListaMarcacoes = new Label
            {
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = Color.LightGray,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            lblListaMarcacoes.SetBinding(Label.TextProperty, "LISTAMARCACOES");

            MarcacoesListView = new CollectionView
            {
                ItemsLayout = new GridItemsLayout(ItemsLayoutOrientation.Horizontal),
                SelectionMode = SelectionMode.Single,
                ItemTemplate = CriaTemplateMarcacao()
            };
            MarcacoesListView.SetBinding(ItemsView.ItemsSourceProperty, "Items");

            var refreshMarcacoes = new RefreshView
            {
                IsVisible = true,
                HeightRequest = 40,
                Content = MarcacoesListView
            };

            var stackMarcacoes = new StackLayout();
            stackMarcacoes.Children.Add(refreshMarcacoes);

            var gridMarcacoes = new Grid();
            gridMarcacoes.Children.Add(lblListaMarcacoes);
            gridMarcacoes.Children.Add(stackMarcacoes);

            var frameMarcacoes = new Frame
            {
                BackgroundColor = Color.White,
                CornerRadius = 20,
                Content = gridMarcacoes
            };

            // Opções de ajuste
            var lblOpcoes = new Label
            {
                TextColor = Color.Black,
                HorizontalTextAlignment = TextAlignment.Center
            };
            lblOpcoes.SetBinding(Label.TextProperty, "OPCOESDEAJUSTE");

            CmdInserir = new Button
            {
                CornerRadius = 20,
                BackgroundColor = Color.DarkGreen
            };
            Grid.SetColumn(CmdInserir, 0);
            CmdInserir.SetBinding(Button.TextProperty, "INSERIRMARCACAO");
            CmdInserir.Clicked += CmdInserir_Clicked;

            CmdDesconsiderar = new Button
            {
                CornerRadius = 20,
                BackgroundColor = Color.Salmon
            };
            CmdDesconsiderar.SetBinding(Button.TextProperty, "DESCONSIDERARMARCACAO");
            CmdDesconsiderar.Clicked += CmdDesconsiderar_Clicked;

            var stackOpcoes = new StackLayout();
            stackOpcoes.Children.Add(lblOpcoes);
            stackOpcoes.Children.Add(CmdInserir);
            stackOpcoes.Children.Add(CmdDesconsiderar);

            var frameOpcoes = new Frame
            {
                Padding = new Thickness(5),
                BackgroundColor = Color.White,
                Margin = new Thickness(5),
                CornerRadius = 20,
                MinimumHeightRequest = 40,
                Content = stackOpcoes
            };

            // Inserir marcação
            var lblInserir = new Label
            {
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
                TextColor = Color.DarkGreen
            };
            lblInserir.SetBinding(Label.TextProperty, "INSERIRMARCACAO");

            TxtHora = new TimePicker
            {
                HorizontalOptions = LayoutOptions.Center,
                BackgroundColor = Color.White,
                Time = new TimeSpan(11, 0, 0),
                Format = "T"
            };

            TxtMotivoInclluir = new Entry { Text = "" };
            TxtMotivoInclluir.SetBinding(Entry.PlaceholderProperty, "DIGITEOMOTIVO");

            CmdConfirmaInserir = new Button
            {
                BackgroundColor = Color.DarkBlue,
                CornerRadius = 20,
                Margin = new Thickness(10, 10, 10, 10)
            };
            CmdConfirmaInserir.SetBinding(Button.TextProperty, "CLIQUEPARACONFIRMAR");
            CmdConfirmaInserir.Clicked += CmdConfirmaInserir_Clicked;

            var stackInserir = new StackLayout();
            stackInserir.Children.Add(lblInserir);
            stackInserir.Children.Add(TxtHora);
            stackInserir.Children.Add(TxtMotivoInclluir);
            stackInserir.Children.Add(CmdConfirmaInserir);

            FrameInserir = new Frame
            {
                BackgroundColor = Color.LightGreen,
                BorderColor = Color.DarkGreen,
                CornerRadius = 20,
                Margin = new Thickness(0),
                Padding = new Thickness(20, 20, 20, 20),
                HeightRequest = 200,
                Content = stackInserir
            };

            // Desconsiderar marcação
            var lblDesconsiderar = new Label
            {
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = Color.Red
            };
            lblDesconsiderar.SetBinding(Label.TextProperty, "DESCONSIDERARMARCACAO");

            Lblinfomarcacoes = new Label
            {
                TextColor = Color.Black,
                HorizontalTextAlignment = TextAlignment.Center
            };
            Lblinfomarcacoes.SetBinding(Label.TextProperty, "SEMMARCACOESNADATA");

            ListaMarcacoesDesconsiderar = new Picker
            {
                HorizontalTextAlignment = TextAlignment.Center,
                IsVisible = true
            };
            ListaMarcacoesDesconsiderar.SetBinding(Picker.ItemsSourceProperty, "ListaMarcacoesDia");
            ListaMarcacoesDesconsiderar.SetBinding(Picker.TitleProperty, "SELECIONEOHORARIO");

            TxtMotivoDesconsiderar = new Entry
            {
                IsVisible = false,
                Text = ""
            };
            TxtMotivoDesconsiderar.SetBinding(Entry.PlaceholderProperty, "DIGITEOMOTIVO");

            CmdConfirmaDesconsiderar = new Button
            {
                IsVisible = false,
                BackgroundColor = Color.DarkBlue,
                CornerRadius = 20,
                Margin = new Thickness(10, 10, 10, 20)
            };
            CmdConfirmaDesconsiderar.SetBinding(Button.TextProperty, "CLIQUEPARACONFIRMAR");
            CmdConfirmaDesconsiderar.Clicked += CmdConfirmaDesconsiderar_Clicked;

            var stackDesconsiderar = new StackLayout();
            stackDesconsiderar.Children.Add(lblDesconsiderar);
            stackDesconsiderar.Children.Add(Lblinfomarcacoes);
            stackDesconsiderar.Children.Add(ListaMarcacoesDesconsiderar);
            stackDesconsiderar.Children.Add(TxtMotivoDesconsiderar);
            stackDesconsiderar.Children.Add(CmdConfirmaDesconsiderar);

            FrameDesconsiderar = new Frame
            {
                BorderColor = Color.Red,
                Margin = new Thickness(0),
                CornerRadius = 20,
                Padding = new Thickness(20, 20, 20, 20),
                HeightRequest = 200,
                BackgroundColor = Color.Salmon,
                IsVisible = false,
                Content = stackDesconsiderar
            };

            var stackAjustes = new StackLayout();
            stackAjustes.Children.Add(frameOpcoes);
            stackAjustes.Children.Add(FrameInserir);
            stackAjustes.Children.Add(FrameDesconsiderar);

            var frameAjustes = new Frame
            {
                BackgroundColor = Color.DarkBlue,
                CornerRadius = 20,
                Content = stackAjustes
            };

            var stackPrincipal = new StackLayout();
            stackPrincipal.Children.Add(FrameSelecionaFuncionario);
            stackPrincipal.Children.Add(gridData);
            stackPrincipal.Children.Add(CmdVerificarData);
            stackPrincipal.Children.Add(frameMarcacoes);
            stackPrincipal.Children.Add(frameAjustes);

            FramePrincipal = new Frame
            {
                Margin = new Thickness(5),
                CornerRadius = 20,
                Content = stackPrincipal
            };
            FramePrincipal.SetBinding(VisualElement.IsVisibleProperty, "FrameDadosFuncionarioVisible");

            var stackPagina = new StackLayout();
            stackPagina.Children.Add(FrameBuscaFuncionarios);
            stackPagina.Children.Add(FramePrincipal);

            var frameExterno = new Frame
            {
                BackgroundColor = Color.DarkBlue,
                CornerRadius = 20,
                Margin = new Thickness(5),
                Content = stackPagina
            };

            Content = new ScrollView { Content = frameExterno };
        }

        // the punch item of IncluirMarcacao and DesconsiderarMarcacao: hour, map and (manual rows) delete
        private static DataTemplate CriaTemplateMarcacao()
        {
            return new DataTemplate(() =>
            {
                var viewmodel = new RelativeBindingSource(RelativeBindingSourceMode.FindAncestorBindingContext, typeof(FuncionariosViewModel));
                var flex = new FlexLayout { Padding = new Thickness(0), HorizontalOptions = LayoutOptions.Center, AlignItems = FlexAlignItems.Center };

                var tap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
                tap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("ItemCompartilhaTapped", source: viewmodel));
                tap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
                flex.GestureRecognizers.Add(tap);

                var labelHora = new Label { Margin = new Thickness(10), FontSize = 20 };
                labelHora.SetBinding(Label.TextProperty, new Binding("hora"));
                flex.Children.Add(labelHora);

                var botaoCompartilha = new ImageButton { Source = "icon_web.png", Margin = new Thickness(10), WidthRequest = 30 };
                botaoCompartilha.SetBinding(ImageButton.CommandProperty, new Binding("ItemCompartilhaTapped", source: viewmodel));
                botaoCompartilha.SetBinding(ImageButton.CommandParameterProperty, new Binding("."));
                flex.Children.Add(botaoCompartilha);

                var botaoExclui = new ImageButton { Source = "icon_close.png", WidthRequest = 15 };
                botaoExclui.SetBinding(VisualElement.IsVisibleProperty, new Binding("inserido"));
                botaoExclui.SetBinding(ImageButton.CommandProperty, new Binding("ItemExcluiInseridoTapped", source: viewmodel));
                botaoExclui.SetBinding(ImageButton.CommandParameterProperty, new Binding("."));
                flex.Children.Add(botaoExclui);

                return new Frame { CornerRadius = 20, Padding = new Thickness(0), Content = flex };
            });
        }

#if OUTRA_VERSAO
        private async void CmdVerificarData_Clicked(object sender, EventArgs e)
        {
            model.VerificaMarcacoesData();
        }

        private async void CmdInserir_Clicked(object sender, EventArgs e)
        {
            model.InserirMarcacao = "0";
            FrameDesconsiderar.IsVisible = false;
            FrameInserir.IsVisible = true;
        }

        private async void CmdDesconsiderar_Clicked(object sender, EventArgs e)
        {
            model.DesconsiderarMarcacao = "0";
            FrameInserir.IsVisible = false;
            FrameDesconsiderar.IsVisible = true;
            model.MontaListaMarcacoesDia();
        }

        private async void TxtCodFuncionario_TextChanged(object sender, TextChangedEventArgs e)
        {
            model.FrameDadosFuncionarioVisible = false;
        }

        private async void CmdBuscaFuncionario_Clicked(object sender, EventArgs e)
        {
            if (model.CodigoFuncionario != null)
            {
                model.SelecionarFuncionario = "0";
                model.BuscaFuncionarios(model.CodigoFuncionario.Trim());
            }

            if (model.FrameDadosFuncionarioVisible == false)
            {
                Lblnomefuncionario.Text = "NENHUM FUNCIONÁRIO FOI SELECIONADO";
            }
        }

        private async void TxtBuscaFuncionarios_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (model.FrameBuscaFuncionariosVisible == true)
            {

                Task.Delay(100);
                string variavel = e.NewTextValue;
                if (variavel == null)
                {
                    return;
                }
                else
                {
                    model.Items.Clear();
                    var Nometemp = variavel.ToLower();
                    var Codtemp = variavel;

                    foreach (var item in model.itenscontroles)
                    {
                        if (item.Nome != null)
                        {
                            if (item.Nome.ToLower().Contains(Nometemp))
                            {
                                model.Items.Add(item);
                                continue;
                            }
                        }
                        if (item.Codigo != null)
                        {
                            if (item.Codigo.Contains(Codtemp))
                            {
                                model.Items.Add(item);
                                continue;
                            }
                        }
                    }
                }

            }

        }


        private async void CollectionView_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (FrameInserir.IsVisible == true)
            {
                var selecteditem2 = (e.CurrentSelection.FirstOrDefault() as PontosModel);
                model.ListaMarcacoes = selecteditem2.HorasMarcacoes;
            }
            if (FrameDesconsiderar.IsVisible == true)
            {
                ListaMarcacoesDesconsiderar.IsVisible = true;
                var selecteditem2 = (e.CurrentSelection.FirstOrDefault() as PontosModel);

                model.ListaMarcacoesDia = null;
                model.ListaMarcacoesDesconsiderar = null;
                model.MontaListaMarcacoesDia();

                foreach (var item in model.MarcacoesData)
                {
                    if (item.Selecionado == true)
                    {
                        string[] temp = item.Marcacoes.Split(' ');

                        foreach (var item2 in temp)
                        {
                            model.ListaMarcacoesDia.Add(item2);
                        }
                    }
                }
            }
        }

        private async void CmdFecharLocaliza_Clicked(object sender, EventArgs e)
        {
            model.FrameBuscaFuncionariosVisible = false;
        }

        private async void CmdConfirmaInserir_Clicked(object sender, EventArgs e)
        {
           model.CriaMarcacao();
        }

        private async void CmdConfirmaDesconsiderar_Clicked(object sender, EventArgs e)
        {
            model.DesconsiderarPonto();
        }
#endif
    }
}
