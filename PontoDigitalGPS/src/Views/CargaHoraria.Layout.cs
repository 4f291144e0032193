/*
 * Builds the schedule page entirely in code. It contains an employee search area, the selected
 * employee's details, the display-period pickers, and the weekly assistant with one button per
 * weekday plus the generate button. It also holds a list of daily schedule entries. Text, colours,
 * item sources and the visibility of the search, assistant and schedule frames all bind by path to
 * a CargaHorariaViewModel set as the page's context. Controls that the handlers read or attach to
 * are kept in fields.
 */
using System;
using Ponto_Digital_GPS.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;
using MySqlConnector;
using SkiaSharp;
using System.Security.Cryptography;
namespace Ponto_Digital_GPS.Views
{
    public partial class CargaHoraria : ContentPage
    {
        /// <summary>
        /// Holds this page itself, assigned when the layout is built.
        /// </summary>
        private CargaHoraria CargaPage;
        /// <summary>
        /// The search handler reads this entry's Text directly rather than through a binding.
        /// </summary>
        private Entry TxtBuscaFuncionarios;
        private CollectionView ListaItemsFuncionarios;
        private Frame FrameItensFuncionarios;
        private StackLayout StackBuscaFuncionarios;
        private Frame FrameBuscaFuncionarios;
        private Frame FrameDadosFuncionario;
        private Label Lblinformacaoselecionadata;
        /// <summary>
        /// Both pickers are read directly by the date handlers and by schedule generation.
        /// </summary>
        private DatePicker PickerDataInicial;
        private DatePicker PickerDataFinal;
        private Frame FramePeriodo;
        private ContentViewHorarios ViewHorarios;
        private Button CmdBotaoSegunda;
        private Button CmdBotaoTerca;
        private Button CmdBotaoQuarta;
        private Button CmdBotaoQuinta;
        private Button CmdBotaoSexta;
        private Button CmdBotaoSabado;
        private Button CmdBotaoDomingo;
        private Button CmdGerarEscala;
        private Frame FramePrincipal;
        private Frame FrameCargaMensal;
        private CollectionView ListaItemsdadosCargaHoraria;

        public CargaHoraria()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Sets the page context first, so every string path bound below resolves against the new
        /// view model. The controls are then created and nested top-down, and the whole stack is
        /// wrapped in a ScrollView.
        /// </summary>
        private void InitializeComponent()
        {
            CargaPage = this;
            Title = "CH";
            BindingContext = new CargaHorariaViewModel();

            // Employee search
            var gridTituloBusca = new Grid();
            var lblLocalizar = new Label
            {
                TextColor = Color.DarkOrange,
                HorizontalTextAlignment = TextAlignment.Center,
                FontSize = 22
            };
            lblLocalizar.SetBinding(Label.TextProperty, "LOCALIZARFUNCIONARIOS");
            gridTituloBusca.Children.Add(lblLocalizar);
            gridTituloBusca.Children.Add(new Image
            {
                Source = "lupa_azul.png",
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Start,
                HeightRequest = 40
            });

            TxtBuscaFuncionarios = new Entry();
            TxtBuscaFuncionarios.SetBinding(Entry.PlaceholderProperty, "DIGITESUABUSCA");
            TxtBuscaFuncionarios.TextChanged += TxtBuscaFuncionarios_TextChanged;

            ListaItemsFuncionarios = new CollectionView
            {
                Margin = new Thickness(5),
                IsVisible = true,
                SelectionMode = SelectionMode.None,
                ItemTemplate = new DataTemplate(CriarItemFuncionario)
            };
            ListaItemsFuncionarios.SetBinding(ItemsView.ItemsSourceProperty, "ListaItemsFuncionarios");

            FrameItensFuncionarios = new Frame
            {
                BackgroundColor = Color.LightBlue,
                Padding = new Thickness(0),
                HorizontalOptions = LayoutOptions.Fill,
                Margin = new Thickness(2),
                IsVisible = true,
                CornerRadius = 20,
                Content = ListaItemsFuncionarios
            };

            StackBuscaFuncionarios = new StackLayout();
            StackBuscaFuncionarios.Children.Add(gridTituloBusca);
            StackBuscaFuncionarios.Children.Add(TxtBuscaFuncionarios);
            StackBuscaFuncionarios.Children.Add(FrameItensFuncionarios);

            FrameBuscaFuncionarios = new Frame
            {
                BorderColor = Color.DarkBlue,
                CornerRadius = 20,
                Margin = new Thickness(10, 5, 10, 5),
                Content = StackBuscaFuncionarios
            };
            FrameBuscaFuncionarios.SetBinding(VisualElement.IsVisibleProperty, "FrameBuscaFuncionariosVisible");

            // Employee data
            Label RotuloDados(string caminho)
            {
                var rotulo = new Label
                {
                    FontSize = 12,
                    Margin = new Thickness(10, 0, 10, 0),
                    TextColor = Color.White
                };
                rotulo.SetBinding(Label.TextProperty, caminho);
                return rotulo;
            }

            var flexCodigo = new FlexLayout();
            foreach (var caminho in new[] { "FUNCIONARIOCODIGO", "CodigoFuncionario" })
            {
                var rotulo = RotuloDados(caminho);
                rotulo.VerticalOptions = LayoutOptions.Center;
                rotulo.HorizontalTextAlignment = TextAlignment.Start;
                flexCodigo.Children.Add(rotulo);
            }

            var stackNome = new StackLayout { Orientation = StackOrientation.Horizontal };
            foreach (var caminho in new[] { "STRINGNOME", "NomeFuncionario" })
            {
                var rotulo = RotuloDados(caminho);
                rotulo.VerticalOptions = LayoutOptions.Center;
                rotulo.HorizontalTextAlignment = TextAlignment.Start;
                stackNome.Children.Add(rotulo);
            }

            var stackSetor = new StackLayout { Orientation = StackOrientation.Horizontal };
            foreach (var caminho in new[] { "STRINGSETOR", "SetorFuncionario" })
            {
                var rotulo = RotuloDados(caminho);
                rotulo.VerticalTextAlignment = TextAlignment.Center;
                stackSetor.Children.Add(rotulo);
            }

            var stackCodigoBarras = new StackLayout { Orientation = StackOrientation.Horizontal, IsVisible = false };
            foreach (var caminho in new[] { "STRINGCODIGOBARRAS", "CodigoBarrasFuncionario" })
            {
                var rotulo = new Label
                {
                    Margin = new Thickness(10, 0, 10, 0),
                    HorizontalTextAlignment = TextAlignment.Start,
                    VerticalTextAlignment = TextAlignment.Center,
                    TextColor = Color.White
                };
                rotulo.SetBinding(Label.TextProperty, caminho);
                stackCodigoBarras.Children.Add(rotulo);
            }

            var stackDados = new StackLayout { Spacing = 0, Padding = new Thickness(5) };
            stackDados.Children.Add(flexCodigo);
            stackDados.Children.Add(stackNome);
            stackDados.Children.Add(stackSetor);
            stackDados.Children.Add(stackCodigoBarras);

            FrameDadosFuncionario = new Frame
            {
                CornerRadius = 20,
                Margin = new Thickness(10, 0, 10, 0),
                Padding = new Thickness(2),
                BackgroundColor = Color.Transparent,
                Content = stackDados
            };

            // Period
            Lblinformacaoselecionadata = new Label
            {
                TextColor = Color.Black,
                Margin = new Thickness(10, 0, 10, 0),
                HorizontalTextAlignment = TextAlignment.Center,
                Text = "PERÍODO DE EXIBIÇÃO DA ESCALA:"
            };

            Grid GradeData(string caminhoRotulo, DatePicker seletor)
            {
                var grade = new Grid { Margin = new Thickness(0) };
                grade.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(150) });
                grade.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                grade.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                var rotulo = new Label
                {
                    HorizontalTextAlignment = TextAlignment.Start,
                    TextColor = Color.Black,
                    HorizontalOptions = LayoutOptions.End,
                    VerticalOptions = LayoutOptions.Center,
                    FontSize = 16
                };
                rotulo.SetBinding(Label.TextProperty, caminhoRotulo);
                grade.Children.Add(rotulo);
                Grid.SetColumn(seletor, 1);
                grade.Children.Add(seletor);
                return grade;
            }

            PickerDataInicial = new DatePicker
            {
                Margin = new Thickness(10, 0, 0, 0),
                BackgroundColor = Color.DarkBlue,
                FontSize = 18,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                TextColor = Color.White,
                Format = "dd/MM/yyyy"
            };
            PickerDataInicial.DateSelected += PickerDataInicial_DateSelected;

            PickerDataFinal = new DatePicker
            {
                Margin = new Thickness(10, 0, 0, 0),
                FontSize = 18,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                TextColor = Color.White,
                BackgroundColor = Color.DarkBlue,
                Format = "dd/MM/yyyy"
            };
            PickerDataFinal.DateSelected += PickerDataFinal_DateSelected;

            var gradeDataInicial = GradeData("STRINGDATAINICIO", PickerDataInicial);
            gradeDataInicial.RowSpacing = 0;

            var stackPeriodo = new StackLayout();
            stackPeriodo.Children.Add(Lblinformacaoselecionadata);
            stackPeriodo.Children.Add(gradeDataInicial);
            stackPeriodo.Children.Add(GradeData("STRINGDATAFINAL", PickerDataFinal));

            FramePeriodo = new Frame
            {
                Padding = new Thickness(3),
                Margin = new Thickness(0),
                BackgroundColor = Color.White,
                CornerRadius = 20,
                Content = stackPeriodo
            };

            ViewHorarios = new ContentViewHorarios { Margin = new Thickness(0) };

            // Weekly assistant
            var lblAssistente = new Label
            {
                HorizontalTextAlignment = TextAlignment.Center,
                Margin = new Thickness(10, 0, 10, 0),
                BackgroundColor = Color.DarkBlue,
                TextColor = Color.White,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            lblAssistente.SetBinding(Label.TextProperty, "ASSISTENTECARGA");
            var frameAssistente = new Frame
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                CornerRadius = 20,
                Padding = new Thickness(3),
                BackgroundColor = Color.DarkBlue,
                Content = lblAssistente
            };

            var lblPadraoSemanal = new Label { HorizontalTextAlignment = TextAlignment.Center };
            lblPadraoSemanal.SetBinding(Label.TextProperty, "PADRAOSEMANAL");

            var stackDias = new StackLayout();

            Button BotaoDia(string caminhoDia, string caminhoTexto, string caminhoCor, EventHandler clique)
            {
                var rotulo = new Label { HorizontalTextAlignment = TextAlignment.Center };
                rotulo.SetBinding(Label.TextProperty, caminhoDia);
                stackDias.Children.Add(rotulo);

                var botao = new Button
                {
                    CornerRadius = 20,
                    Margin = new Thickness(10, 0, 10, 0),
                    TextColor = Color.Black,
                    BorderColor = Color.Black,
                    BorderWidth = 1
                };
                botao.SetBinding(Button.TextProperty, caminhoTexto);
                botao.Clicked += clique;
                botao.SetBinding(VisualElement.BackgroundColorProperty, caminhoCor);
                stackDias.Children.Add(botao);
                return botao;
            }

            CmdBotaoSegunda = BotaoDia("SEGUNDAFEIRA", "TextoBotaoSegunda", "CorSegunda", CmdBotaoSegunda_Clicked);
            CmdBotaoTerca = BotaoDia("TERCAFEIRA", "TextoBotaoTerca", "CorTerca", CmdBotaoTerca_Clicked);
            CmdBotaoQuarta = BotaoDia("QUARTAFEIRA", "TextoBotaoQuarta", "CorQuarta", CmdBotaoQuarta_Clicked);
            CmdBotaoQuinta = BotaoDia("QUINTAFEIRA", "TextoBotaoQuinta", "CorQuinta", CmdBotaoQuinta_Clicked);
            CmdBotaoSexta = BotaoDia("SEXTAFEIRA", "TextoBotaoSexta", "CorSexta", CmdBotaoSexta_Clicked);
            CmdBotaoSabado = BotaoDia("SABADO", "TextoBotaoSabado", "CorSabado", CmdBotaoSabado_Clicked);
            CmdBotaoDomingo = BotaoDia("DOMINGO", "TextoBotaoDomingo", "CorDomingo", CmdBotaoDomingo_Clicked);

            var frameDias = new Frame { Content = stackDias };

            CmdGerarEscala = new Button
            {
                Margin = new Thickness(10, 0, 10, 0),
                CornerRadius = 20,
                IsVisible = true,
                BorderColor = Color.White,
                BorderWidth = 2,
                TextColor = Color.White,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.Green,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            CmdGerarEscala.SetBinding(Button.TextProperty, "GERARESCALA");
            CmdGerarEscala.Clicked += CmdGerarEscala_Clicked;

            var stackAssistente = new StackLayout();
            stackAssistente.Children.Add(frameAssistente);
            stackAssistente.Children.Add(lblPadraoSemanal);
            stackAssistente.Children.Add(frameDias);
            stackAssistente.Children.Add(CmdGerarEscala);

            var frameAssistenteSemanal = new Frame
            {
                CornerRadius = 20,
                BackgroundColor = Color.White,
                Content = stackAssistente
            };
            frameAssistenteSemanal.SetBinding(VisualElement.IsVisibleProperty, "FrameAssistenteSemanalVisible");

            var stackPrincipal = new StackLayout();
            stackPrincipal.Children.Add(FrameDadosFuncionario);
            stackPrincipal.Children.Add(FramePeriodo);
            stackPrincipal.Children.Add(ViewHorarios);
            stackPrincipal.Children.Add(frameAssistenteSemanal);

            FramePrincipal = new Frame
            {
                BackgroundColor = Color.DarkBlue,
                Margin = new Thickness(5, 0, 5, 0),
                Content = stackPrincipal
            };

            // Schedule by period
            var lblEscalaPeriodo = new Label
            {
                HorizontalTextAlignment = TextAlignment.Start,
                FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
                TextColor = Color.White,
                LineBreakMode = LineBreakMode.TailTruncation
            };
            lblEscalaPeriodo.SetBinding(Label.TextProperty, "ESCALAPORPERIODO");

            var flexCodigoCarga = new FlexLayout { AlignItems = FlexAlignItems.Center };
            flexCodigoCarga.Children.Add(new Label { Text = "Código:" });
            var lblCodigoCarga = new Label();
            lblCodigoCarga.SetBinding(Label.TextProperty, "CodigoCargaHoraria");
            flexCodigoCarga.Children.Add(lblCodigoCarga);

            var txtNomeCarga = new Entry();
            txtNomeCarga.SetBinding(Entry.TextProperty, "NomeCargaHoraria");

            var stackCargaMensal = new StackLayout();
            stackCargaMensal.Children.Add(flexCodigoCarga);
            stackCargaMensal.Children.Add(new Label { Text = "Identificação:" });
            stackCargaMensal.Children.Add(txtNomeCarga);

            FrameCargaMensal = new Frame
            {
                Margin = new Thickness(10),
                CornerRadius = 20,
                IsVisible = true,
                Content = stackCargaMensal
            };

            ListaItemsdadosCargaHoraria = new CollectionView
            {
                BackgroundColor = Color.Transparent,
                Margin = new Thickness(0),
                IsVisible = true,
                SelectionMode = SelectionMode.None,
                ItemTemplate = new DataTemplate(CriarItemCargaHoraria)
            };
            ListaItemsdadosCargaHoraria.SetBinding(ItemsView.ItemsSourceProperty, "ListaItemsdadosCargaHoraria");

            var stackEscala = new StackLayout();
            stackEscala.Children.Add(lblEscalaPeriodo);
            stackEscala.Children.Add(FrameCargaMensal);
            stackEscala.Children.Add(ListaItemsdadosCargaHoraria);

            var frameEscala = new Frame
            {
                CornerRadius = 20,
                Margin = new Thickness(0),
                BackgroundColor = Color.DarkBlue,
                Content = stackEscala
            };
            frameEscala.SetBinding(VisualElement.IsVisibleProperty, "FrameEscalaPeriodo");

            var stackPagina = new StackLayout { BackgroundColor = Color.DarkBlue };
            stackPagina.Children.Add(FrameBuscaFuncionarios);
            stackPagina.Children.Add(FramePrincipal);
            stackPagina.Children.Add(frameEscala);

            Content = new ScrollView { Content = stackPagina };
        }

        // Item da escala (ItemEscala): o mesmo modelo que CargaHoraria.xaml descrevia
        private static View CriarItemCargaHoraria()
        {
            // Inside an item the context is the schedule entry, so view-model members such as
            // STRINGCHDODIA and DataSelecionadaTapped are reached by finding the nearest ancestor
            // whose context is a CargaHorariaViewModel.
            var origemViewModel = new RelativeBindingSource(RelativeBindingSourceMode.FindAncestorBindingContext, typeof(CargaHorariaViewModel));

            // A local helper that creates a dark green label bound to a path of the item and
            // places it at the given column and row.
            Label RotuloEscala(string caminho, int coluna, int linha)
            {
                var rotulo = new Label { Margin = new Thickness(0), TextColor = Color.DarkGreen };
                rotulo.SetBinding(Label.TextProperty, caminho);
                Grid.SetColumn(rotulo, coluna);
                Grid.SetRow(rotulo, linha);
                return rotulo;
            }

            var lblData = RotuloEscala("datacompleta", 0, 0);
            lblData.Margin = new Thickness(10, 0, 10, 0);
            lblData.HorizontalTextAlignment = TextAlignment.Center;
            lblData.BackgroundColor = Color.White;

            var gradeHorarios = new Grid();
            Grid.SetColumn(gradeHorarios, 1);
            int colunaHorario = 0;
            // Creates four time columns, filled left to right by the incrementing column index.
            foreach (var caminho in new[] { "entrada01", "saida01", "entrada02", "saida02" })
            {
                var rotulo = new Label { Margin = new Thickness(0) };
                rotulo.SetBinding(Label.TextProperty, caminho);
                Grid.SetColumn(rotulo, colunaHorario++);
                rotulo.HorizontalTextAlignment = TextAlignment.Center;
                rotulo.BackgroundColor = Color.White;
                gradeHorarios.Children.Add(rotulo);
            }

            // This label and the next share a cell: the first has no text and shows only the
            // item's CorEscala background, and the second lays the view model's caption over it.
            var lblFundoCH = new Label
            {
                Margin = new Thickness(0),
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.End,
                TextColor = Color.DarkGreen
            };
            lblFundoCH.SetBinding(VisualElement.BackgroundColorProperty, "CorEscala");
            Grid.SetRow(lblFundoCH, 1);
            var lblTituloCH = new Label
            {
                Margin = new Thickness(0),
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.End,
                TextColor = Color.DarkGreen
            };
            lblTituloCH.SetBinding(Label.TextProperty, new Binding("STRINGCHDODIA", source: origemViewModel));
            Grid.SetRow(lblTituloCH, 1);
            var gradeCH = new Grid();
            gradeCH.Children.Add(lblFundoCH);
            gradeCH.Children.Add(lblTituloCH);

            // Both labels go to the same cell, one centred and one right-aligned with a margin, so
            // the chdodia value and the weekday appear together on one line.
            var lblCHdoDia = RotuloEscala("chdodia", 1, 1);
            lblCHdoDia.VerticalTextAlignment = TextAlignment.Center;
            lblCHdoDia.HorizontalTextAlignment = TextAlignment.Center;
            var lblDiaSemana = RotuloEscala("diasemana", 1, 1);
            lblDiaSemana.Margin = new Thickness(0, 0, 10, 0);
            lblDiaSemana.VerticalTextAlignment = TextAlignment.Center;
            lblDiaSemana.HorizontalTextAlignment = TextAlignment.End;

            var gradeDia = new Grid { ColumnSpacing = 1, RowSpacing = 0 };
            gradeDia.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            gradeDia.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            gradeDia.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            gradeDia.Children.Add(lblData);
            gradeDia.Children.Add(gradeHorarios);
            gradeDia.Children.Add(gradeCH);
            gradeDia.Children.Add(lblCHdoDia);
            gradeDia.Children.Add(lblDiaSemana);

            var botaoDia = new Button
            {
                BackgroundColor = Color.Transparent,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            // A transparent button covers the whole day cell and is added after the grid so it
            // sits on top. It sends the item itself, via path ".", to the view model's command.
            botaoDia.SetBinding(Button.CommandProperty, new Binding("DataSelecionadaTapped", source: origemViewModel));
            botaoDia.SetBinding(Button.CommandParameterProperty, ".");

            var gradeItem = new Grid();
            gradeItem.SetBinding(VisualElement.BackgroundColorProperty, "CorEscala");
            gradeItem.Children.Add(gradeDia);
            gradeItem.Children.Add(botaoDia);

            var stackItem = new StackLayout { Spacing = 0, Margin = new Thickness(0) };
            stackItem.Children.Add(gradeItem);

            // The frame's tap gesture calls the same command with the same item, so taps on the
            // frame outside the button also reach it.
            var toqueDia = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            toqueDia.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("DataSelecionadaTapped", source: origemViewModel));
            toqueDia.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");

            var frameItem = new Frame
            {
                Padding = new Thickness(2),
                CornerRadius = 20,
                BorderColor = Color.DarkBlue,
                Margin = new Thickness(0),
                Content = stackItem
            };
            frameItem.SetBinding(VisualElement.BackgroundColorProperty, "CorEscala");
            frameItem.GestureRecognizers.Add(toqueDia);
            return frameItem;
        }
    }
}
