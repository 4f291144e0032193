/*
 * Builds the time-report page entirely in code: InitializeComponent creates every control, nests
 * them under one scroll view, and uses a new FuncionariosViewModel as BindingContext, so all
 * string-path bindings, such as label texts and frame visibility, resolve against it. Controls
 * kept in fields are the ones the class toggles or reads later.
 */
using Ponto_Digital_GPS.ViewModels;
using Xamarin.Forms;

namespace Ponto_Digital_GPS.Views
{
	public partial class RelatoriosPonto : ContentPage
	{
		// Campos dos controles que InitializeComponent cria (o que o XamlG geraria de um .xaml)
		private ContentPage RelatorioPontoPage;
		private Frame FrameBuscaFuncionarios;
		private StackLayout StackBuscaFuncionarios;
		private ImageButton CmdFecharLocaliza;
		private Entry TxtBuscaFuncionarios;
		private StackLayout StackPrincipal;
		private Label Lblaguarde;
		private Frame FrameBotoes;
		private Button CmdGerarRelatorio;
		private Frame ImgStop;
		private ImageButton CmdStop;
		private Frame Imgaguardando;
		private Frame FrameOpcoes;
		private DatePicker TxtDataInicio;
		private DatePicker TxtDataFim;
		private Frame FrameRelatorioMapaFoto;
		/// <summary>
		/// OptModoFuncionario and OptModoData share the group "tipopessoa", so checking one
		/// unchecks the other; "Por Funcionário" starts checked.
		/// </summary>
		private RadioButton OptModoFuncionario;
		private RadioButton OptModoData;
		private StackLayout StackRetornaEndereco;
		private CheckBox ChkRetornaEndereco;
		private StackLayout StackAutenticaFoto;
		private CheckBox ChkAutenticaFoto;
		private Frame FrameOpcoesRelatorio;
		private CheckBox ChkExibeSomaDiaria;
		private Picker ComboTamanhoFonte;
		private RadioButton ChkTodos;
		private RadioButton ChkEmpresa;
		private RadioButton ChkSelecionarLista;
		/// <summary>
		/// The four options share "opcaofuncionarios"; ChkTodos starts checked.
		/// </summary>
		private RadioButton ChkUnico;
		private Frame FrameSelecionaFuncionario;
		private ImageButton CmdAbreCadastroFuncionarios;
		/// <summary>
		/// Holds at most 5 characters typed on a numeric keyboard.
		/// </summary>
		private Entry TxtCodFuncionario;
		private Frame FrameSelecionaEmpresa;
		private Picker ComboEmpresas;
		private Button CmdListaFuncionarios;
		private Frame FrameSelecionarFuncionarios;
		private Frame FrameVisualizaListaFuncionarios;
		/// <summary>
		/// Its CheckedChanged handler is attached before IsChecked is set to true, so it already
		/// runs once inside InitializeComponent.
		/// </summary>
		private CheckBox ChkSelecionaTodos;
		private Label LblSelecionaTudo;
		private WebView webview1;

		private void InitializeComponent()
		{
			var viewModel = new FuncionariosViewModel();

			var scrollPrincipal = new ScrollView();
			var stackRaiz = new StackLayout();
			var stackFundo = new StackLayout();
			var stackConteudo = new StackLayout();
			var gridConteudo = new Grid();

			var gridTituloBusca = new Grid();
			var lblLocalizarFuncionarios = new Label();
			var imgLupa = new Image();
			var viewFuncionarios = new ContentViewFuncionarios();

			var frameDados = new Frame();
			var gridBotoes = new Grid();
			var stackBotoes = new StackLayout();
			var imgRestart = new Image();

			var stackOpcoes = new StackLayout();
			var gridDataInicio = new Grid();
			var lblDataInicio = new Label();
			var gridDataFim = new Grid();
			var lblDataFim = new Label();

			var stackRelatorioMapaFoto = new StackLayout();
			var stackModoExibicao = new StackLayout();
			var lblModoExibicao = new Label();
			var lblRetornaEndereco = new Label();
			var lblAutenticaFoto = new Label();

			var stackOpcoesRelatorio = new StackLayout();
			var stackSomaDiaria = new StackLayout();
			var lblExibeSomaDiaria = new Label();

			var frameFuncionariosExterno = new Frame();
			var frameFuncionariosInterno = new Frame();
			var stackFuncionarios = new StackLayout();
			var gridTamanhoFonte = new Grid();
			var lblTamanhoFonte = new Label();
			var stackOpcaoFuncionarios = new StackLayout();

			var flexSelecionaFuncionario = new FlexLayout();
			var lblNomeFuncionario = new Label();

			var stackSelecionaEmpresa = new StackLayout();

			var stackSelecionarFuncionarios = new StackLayout();
			var stackListaFuncionarios = new StackLayout();
			var stackSelecionaTodos = new StackLayout();
			var viewListaFuncionarios = new ContentViewListaFuncionarios();

			RelatorioPontoPage = this;
			FrameBuscaFuncionarios = new Frame();
			StackBuscaFuncionarios = new StackLayout();
			CmdFecharLocaliza = new ImageButton();
			TxtBuscaFuncionarios = new Entry();
			StackPrincipal = new StackLayout();
			Lblaguarde = new Label();
			FrameBotoes = new Frame();
			CmdGerarRelatorio = new Button();
			ImgStop = new Frame();
			CmdStop = new ImageButton();
			Imgaguardando = new Frame();
			FrameOpcoes = new Frame();
			TxtDataInicio = new DatePicker();
			TxtDataFim = new DatePicker();
			FrameRelatorioMapaFoto = new Frame();
			OptModoFuncionario = new RadioButton();
			OptModoData = new RadioButton();
			StackRetornaEndereco = new StackLayout();
			ChkRetornaEndereco = new CheckBox();
			StackAutenticaFoto = new StackLayout();
			ChkAutenticaFoto = new CheckBox();
			FrameOpcoesRelatorio = new Frame();
			ChkExibeSomaDiaria = new CheckBox();
			ComboTamanhoFonte = new Picker();
			ChkTodos = new RadioButton();
			ChkEmpresa = new RadioButton();
			ChkSelecionarLista = new RadioButton();
			ChkUnico = new RadioButton();
			FrameSelecionaFuncionario = new Frame();
			CmdAbreCadastroFuncionarios = new ImageButton();
			TxtCodFuncionario = new Entry();
			FrameSelecionaEmpresa = new Frame();
			ComboEmpresas = new Picker();
			CmdListaFuncionarios = new Button();
			FrameSelecionarFuncionarios = new Frame();
			FrameVisualizaListaFuncionarios = new Frame();
			ChkSelecionaTodos = new CheckBox();
			LblSelecionaTudo = new Label();
			webview1 = new WebView();

			BackgroundColor = Color.DarkBlue;
			this.SetBinding(Page.TitleProperty, "RELATORIOS");
			BindingContext = viewModel;

			stackFundo.BackgroundColor = Color.Transparent;
			stackConteudo.BackgroundColor = Color.Transparent;

			FrameBuscaFuncionarios.BorderColor = Color.DarkBlue;
			FrameBuscaFuncionarios.SetBinding(VisualElement.IsVisibleProperty, "FrameBuscaFuncionariosVisible");
			FrameBuscaFuncionarios.CornerRadius = 20f;
			FrameBuscaFuncionarios.Margin = new Thickness(10, 5, 10, 5);

			lblLocalizarFuncionarios.SetBinding(Label.TextProperty, "LOCALIZARFUNCIONARIOS");
			lblLocalizarFuncionarios.TextColor = Color.DarkOrange;
			lblLocalizarFuncionarios.HorizontalTextAlignment = TextAlignment.Center;
			lblLocalizarFuncionarios.FontSize = 22;
			gridTituloBusca.Children.Add(lblLocalizarFuncionarios);

			imgLupa.Source = "lupa_azul.png";
			imgLupa.HorizontalOptions = LayoutOptions.Start;
			imgLupa.VerticalOptions = LayoutOptions.Start;
			imgLupa.HeightRequest = 30;
			gridTituloBusca.Children.Add(imgLupa);

			CmdFecharLocaliza.Margin = new Thickness(5, 0, 0, 0);
			CmdFecharLocaliza.Clicked += CmdFecharLocaliza_Clicked;
			CmdFecharLocaliza.Source = "icon_close.png";
			CmdFecharLocaliza.HorizontalOptions = LayoutOptions.End;
			CmdFecharLocaliza.VerticalOptions = LayoutOptions.Start;
			CmdFecharLocaliza.HeightRequest = 30;
			gridTituloBusca.Children.Add(CmdFecharLocaliza);
			StackBuscaFuncionarios.Children.Add(gridTituloBusca);

			TxtBuscaFuncionarios.SetBinding(Entry.PlaceholderProperty, "DIGITESUABUSCA");
			TxtBuscaFuncionarios.Text = "";
			TxtBuscaFuncionarios.Completed += TxtBuscaFuncionarios_Completed;
			TxtBuscaFuncionarios.TextChanged += TxtBuscaFuncionarios_TextChanged;
			StackBuscaFuncionarios.Children.Add(TxtBuscaFuncionarios);
			StackBuscaFuncionarios.Children.Add(viewFuncionarios);
			FrameBuscaFuncionarios.Content = StackBuscaFuncionarios;
			gridConteudo.Children.Add(FrameBuscaFuncionarios);

			frameDados.SetBinding(VisualElement.IsVisibleProperty, "FrameDadosFuncionarioVisible");
			frameDados.BackgroundColor = Color.Transparent;

			Lblaguarde.TextColor = Color.Black;
			Lblaguarde.HorizontalTextAlignment = TextAlignment.Center;
			StackPrincipal.Children.Add(Lblaguarde);

			FrameBotoes.BackgroundColor = Color.Transparent;
			FrameBotoes.CornerRadius = 20f;
			CmdGerarRelatorio.BorderColor = Color.White;
			CmdGerarRelatorio.BorderWidth = 2;
			CmdGerarRelatorio.SetBinding(Button.TextProperty, "CLIQUEPARAGERAR");
			CmdGerarRelatorio.IsEnabled = true;
			CmdGerarRelatorio.Clicked += CmdGerarRelatorio_Clicked;
			CmdGerarRelatorio.CornerRadius = 20;
			CmdGerarRelatorio.BackgroundColor = Color.DarkBlue;
			stackBotoes.Children.Add(CmdGerarRelatorio);
			FrameBotoes.Content = stackBotoes;
			gridBotoes.Children.Add(FrameBotoes);

			ImgStop.Margin = new Thickness(0, 0, 38, 0);
			ImgStop.CornerRadius = 100f;
			ImgStop.HorizontalOptions = LayoutOptions.End;
			ImgStop.IsVisible = false;
			ImgStop.VerticalOptions = LayoutOptions.Center;
			ImgStop.WidthRequest = 20;
			ImgStop.HeightRequest = 20;
			ImgStop.BackgroundColor = Color.White;
			CmdStop.Clicked += CmdStop_Clicked;
			CmdStop.Source = "stop_red.png";
			CmdStop.WidthRequest = 20;
			CmdStop.HeightRequest = 20;
			ImgStop.Content = CmdStop;
			gridBotoes.Children.Add(ImgStop);

			Imgaguardando.Margin = new Thickness(5, 0, 0, 0);
			Imgaguardando.CornerRadius = 100f;
			Imgaguardando.HorizontalOptions = LayoutOptions.End;
			Imgaguardando.IsVisible = false;
			Imgaguardando.VerticalOptions = LayoutOptions.Center;
			Imgaguardando.WidthRequest = 20;
			Imgaguardando.HeightRequest = 20;
			Imgaguardando.BackgroundColor = Color.White;
			imgRestart.Source = "restart_blue.png";
			imgRestart.WidthRequest = 20;
			imgRestart.HeightRequest = 20;
			Imgaguardando.Content = imgRestart;
			gridBotoes.Children.Add(Imgaguardando);
			StackPrincipal.Children.Add(gridBotoes);

			FrameOpcoes.Margin = new Thickness(0);
			FrameOpcoes.BorderColor = Color.DarkBlue;
			FrameOpcoes.CornerRadius = 20f;
			FrameOpcoes.Padding = new Thickness(5);
			FrameOpcoes.BackgroundColor = Color.White;

			gridDataInicio.Margin = new Thickness(0, 5, 0, 0);
			gridDataInicio.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(120) });
			gridDataInicio.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
			lblDataInicio.Margin = new Thickness(10, 10, 10, 0);
			lblDataInicio.SetBinding(Label.TextProperty, "STRINGDATAINICIO");
			lblDataInicio.FontSize = 14;
			lblDataInicio.TextColor = Color.Black;
			lblDataInicio.HorizontalOptions = LayoutOptions.Start;
			lblDataInicio.VerticalOptions = LayoutOptions.Center;
			gridDataInicio.Children.Add(lblDataInicio);
			Grid.SetColumn(TxtDataInicio, 1);
			TxtDataInicio.Margin = new Thickness(5, 0, 5, 0);
			TxtDataInicio.BackgroundColor = Color.White;
			TxtDataInicio.TextColor = Color.DarkBlue;
			TxtDataInicio.FontSize = 18;
			TxtDataInicio.HorizontalOptions = LayoutOptions.Start;
			TxtDataInicio.VerticalOptions = LayoutOptions.Center;
			TxtDataInicio.MinimumDate = new System.DateTime(2000, 1, 1);
			TxtDataInicio.MaximumDate = new System.DateTime(2200, 1, 1);
			TxtDataInicio.Format = "dd/MM/yyyy";
			gridDataInicio.Children.Add(TxtDataInicio);
			stackOpcoes.Children.Add(gridDataInicio);

			gridDataFim.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(120) });
			gridDataFim.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
			lblDataFim.Margin = new Thickness(10, 10, 10, 0);
			lblDataFim.SetBinding(Label.TextProperty, "STRINGDATAFINAL");
			lblDataFim.FontSize = 14;
			lblDataFim.TextColor = Color.Black;
			lblDataFim.HorizontalOptions = LayoutOptions.Start;
			lblDataFim.VerticalOptions = LayoutOptions.Center;
			gridDataFim.Children.Add(lblDataFim);
			Grid.SetColumn(TxtDataFim, 1);
			TxtDataFim.Margin = new Thickness(5, 0, 5, 0);
			TxtDataFim.BackgroundColor = Color.White;
			TxtDataFim.TextColor = Color.DarkBlue;
			TxtDataFim.FontSize = 18;
			TxtDataFim.HorizontalOptions = LayoutOptions.Start;
			TxtDataFim.VerticalOptions = LayoutOptions.Center;
			TxtDataFim.MinimumDate = new System.DateTime(2000, 1, 1);
			TxtDataFim.MaximumDate = new System.DateTime(2200, 1, 1);
			TxtDataFim.Format = "dd/MM/yyyy";
			gridDataFim.Children.Add(TxtDataFim);
			stackOpcoes.Children.Add(gridDataFim);

			FrameRelatorioMapaFoto.IsVisible = false;
			FrameRelatorioMapaFoto.Margin = new Thickness(5);
			FrameRelatorioMapaFoto.BackgroundColor = Color.AliceBlue;
			FrameRelatorioMapaFoto.CornerRadius = 20f;
			stackRelatorioMapaFoto.Padding = new Thickness(5);
			stackRelatorioMapaFoto.Margin = new Thickness(10);

			stackModoExibicao.Padding = new Thickness(2);
			stackModoExibicao.Margin = new Thickness(5);
			stackModoExibicao.Orientation = StackOrientation.Horizontal;
			stackModoExibicao.IsVisible = false;
			lblModoExibicao.Margin = new Thickness(10, 0, 10, 0);
			lblModoExibicao.Text = "Modo de Exibição:";
			lblModoExibicao.VerticalTextAlignment = TextAlignment.Center;
			stackModoExibicao.Children.Add(lblModoExibicao);

			OptModoFuncionario.Margin = new Thickness(10, 0, 10, 0);
			OptModoFuncionario.VerticalOptions = LayoutOptions.Center;
			OptModoFuncionario.BackgroundColor = Color.Transparent;
			OptModoFuncionario.TextColor = Color.Black;
			OptModoFuncionario.CornerRadius = 20;
			OptModoFuncionario.FontSize = 14;
			OptModoFuncionario.HorizontalOptions = LayoutOptions.Start;
			OptModoFuncionario.IsChecked = true;
			OptModoFuncionario.GroupName = "tipopessoa";
			OptModoFuncionario.Content = "Por Funcionário";
			stackModoExibicao.Children.Add(OptModoFuncionario);

			OptModoData.Margin = new Thickness(10, 0, 10, 0);
			OptModoData.VerticalOptions = LayoutOptions.Center;
			OptModoData.BackgroundColor = Color.Transparent;
			OptModoData.TextColor = Color.Black;
			OptModoData.CornerRadius = 20;
			OptModoData.FontSize = 14;
			OptModoData.HorizontalOptions = LayoutOptions.Start;
			OptModoData.IsChecked = false;
			OptModoData.GroupName = "tipopessoa";
			OptModoData.Content = "Por Data";
			stackModoExibicao.Children.Add(OptModoData);
			stackRelatorioMapaFoto.Children.Add(stackModoExibicao);

			StackRetornaEndereco.Orientation = StackOrientation.Horizontal;
			ChkRetornaEndereco.Margin = new Thickness(10, 0, 10, 0);
			ChkRetornaEndereco.IsChecked = false;
			StackRetornaEndereco.Children.Add(ChkRetornaEndereco);
			lblRetornaEndereco.Text = "Retornar Endereço Aproximado";
			lblRetornaEndereco.VerticalTextAlignment = TextAlignment.Center;
			lblRetornaEndereco.TextColor = Color.DarkBlue;
			StackRetornaEndereco.Children.Add(lblRetornaEndereco);
			stackRelatorioMapaFoto.Children.Add(StackRetornaEndereco);

			StackAutenticaFoto.Orientation = StackOrientation.Horizontal;
			StackAutenticaFoto.IsVisible = false;
			ChkAutenticaFoto.Margin = new Thickness(10, 0, 10, 0);
			ChkAutenticaFoto.IsChecked = false;
			StackAutenticaFoto.Children.Add(ChkAutenticaFoto);
			lblAutenticaFoto.Text = "Realizar Autenticação Facial";
			lblAutenticaFoto.VerticalTextAlignment = TextAlignment.Center;
			lblAutenticaFoto.TextColor = Color.DarkBlue;
			StackAutenticaFoto.Children.Add(lblAutenticaFoto);
			stackRelatorioMapaFoto.Children.Add(StackAutenticaFoto);
			FrameRelatorioMapaFoto.Content = stackRelatorioMapaFoto;
			stackOpcoes.Children.Add(FrameRelatorioMapaFoto);

			FrameOpcoesRelatorio.Padding = new Thickness(3);
			FrameOpcoesRelatorio.IsVisible = false;
			FrameOpcoesRelatorio.CornerRadius = 20f;
			FrameOpcoesRelatorio.Margin = new Thickness(10, 0, 10, 0);
			FrameOpcoesRelatorio.BackgroundColor = Color.White;
			stackSomaDiaria.Orientation = StackOrientation.Horizontal;
			ChkExibeSomaDiaria.Margin = new Thickness(10, 0, 10, 0);
			ChkExibeSomaDiaria.IsChecked = false;
			stackSomaDiaria.Children.Add(ChkExibeSomaDiaria);
			lblExibeSomaDiaria.SetBinding(Label.TextProperty, "EXIBIRSOMADIARIA");
			lblExibeSomaDiaria.VerticalTextAlignment = TextAlignment.Center;
			lblExibeSomaDiaria.TextColor = Color.DarkBlue;
			stackSomaDiaria.Children.Add(lblExibeSomaDiaria);
			stackOpcoesRelatorio.Children.Add(stackSomaDiaria);
			FrameOpcoesRelatorio.Content = stackOpcoesRelatorio;
			stackOpcoes.Children.Add(FrameOpcoesRelatorio);

			frameFuncionariosExterno.Margin = new Thickness(10, 0, 10, 0);
			frameFuncionariosExterno.BackgroundColor = Color.DarkBlue;
			frameFuncionariosExterno.CornerRadius = 20f;
			frameFuncionariosInterno.BackgroundColor = Color.LightBlue;
			frameFuncionariosInterno.CornerRadius = 20f;

			gridTamanhoFonte.Padding = new Thickness(0);
			gridTamanhoFonte.Margin = new Thickness(2);
			gridTamanhoFonte.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
			gridTamanhoFonte.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
			lblTamanhoFonte.SetBinding(Label.TextProperty, "STRINGTAMANHOFONTE");
			lblTamanhoFonte.VerticalOptions = LayoutOptions.Center;
			lblTamanhoFonte.VerticalTextAlignment = TextAlignment.Center;
			lblTamanhoFonte.TextColor = Color.DarkBlue;
			gridTamanhoFonte.Children.Add(lblTamanhoFonte);
			Grid.SetColumn(ComboTamanhoFonte, 1);
			ComboTamanhoFonte.Margin = new Thickness(10, 0, 0, 0);
			ComboTamanhoFonte.SelectedItem = "Média/Normal";
			ComboTamanhoFonte.Items.Add("Pequena/Small");
			ComboTamanhoFonte.Items.Add("Média/Normal");
			ComboTamanhoFonte.Items.Add("Grande/Big");
			gridTamanhoFonte.Children.Add(ComboTamanhoFonte);
			stackFuncionarios.Children.Add(gridTamanhoFonte);

			ChkTodos.TextColor = Color.DarkBlue;
			ChkTodos.BackgroundColor = Color.Transparent;
			ChkTodos.SetBinding(RadioButton.ContentProperty, "TODOSFUNCIONARIOSATIVOS");
			ChkTodos.IsChecked = true;
			ChkTodos.GroupName = "opcaofuncionarios";
			ChkTodos.FontSize = 16;
			stackOpcaoFuncionarios.Children.Add(ChkTodos);

			ChkEmpresa.IsVisible = false;
			ChkEmpresa.TextColor = Color.DarkBlue;
			ChkEmpresa.BackgroundColor = Color.Transparent;
			ChkEmpresa.SetBinding(RadioButton.ContentProperty, "ESCOLHEREMPRESA");
			ChkEmpresa.GroupName = "opcaofuncionarios";
			ChkEmpresa.FontSize = 16;
			ChkEmpresa.CheckedChanged += ChkEmpresa_CheckedChanged;
			stackOpcaoFuncionarios.Children.Add(ChkEmpresa);

			ChkSelecionarLista.TextColor = Color.DarkBlue;
			ChkSelecionarLista.BackgroundColor = Color.Transparent;
			ChkSelecionarLista.SetBinding(RadioButton.ContentProperty, "FUNCIONARIOSATIVOSPOREMPRESA");
			ChkSelecionarLista.GroupName = "opcaofuncionarios";
			ChkSelecionarLista.CheckedChanged += ChkSelecionarLista_CheckedChanged;
			ChkSelecionarLista.FontSize = 16;
			stackOpcaoFuncionarios.Children.Add(ChkSelecionarLista);

			ChkUnico.TextColor = Color.DarkBlue;
			ChkUnico.BackgroundColor = Color.Transparent;
			ChkUnico.SetBinding(RadioButton.ContentProperty, "ESCOLHERFUNCIONARIO");
			ChkUnico.GroupName = "opcaofuncionarios";
			ChkUnico.CheckedChanged += ChkUnico_CheckedChanged;
			ChkUnico.FontSize = 16;
			stackOpcaoFuncionarios.Children.Add(ChkUnico);
			stackFuncionarios.Children.Add(stackOpcaoFuncionarios);
			frameFuncionariosInterno.Content = stackFuncionarios;
			frameFuncionariosExterno.Content = frameFuncionariosInterno;
			stackOpcoes.Children.Add(frameFuncionariosExterno);

			FrameSelecionaFuncionario.BackgroundColor = Color.Transparent;
			FrameSelecionaFuncionario.Margin = new Thickness(10, 0, 10, 0);
			flexSelecionaFuncionario.AlignItems = FlexAlignItems.Center;
			CmdAbreCadastroFuncionarios.Clicked += CmdAbreCadastroFuncionarios_Clicked;
			CmdAbreCadastroFuncionarios.Source = "funcionarios_ok.png";
			CmdAbreCadastroFuncionarios.WidthRequest = 40;
			CmdAbreCadastroFuncionarios.HeightRequest = 40;
			CmdAbreCadastroFuncionarios.HorizontalOptions = LayoutOptions.Center;
			CmdAbreCadastroFuncionarios.VerticalOptions = LayoutOptions.Center;
			flexSelecionaFuncionario.Children.Add(CmdAbreCadastroFuncionarios);

			TxtCodFuncionario.MaxLength = 5;
			TxtCodFuncionario.Margin = new Thickness(5);
			TxtCodFuncionario.TextColor = Color.Black;
			TxtCodFuncionario.BackgroundColor = Color.White;
			TxtCodFuncionario.FontSize = 16;
			TxtCodFuncionario.SetBinding(Entry.TextProperty, "CodigoFuncionario");
			TxtCodFuncionario.HorizontalTextAlignment = TextAlignment.Center;
			TxtCodFuncionario.Keyboard = Keyboard.Numeric;
			TxtCodFuncionario.Placeholder = "CÓD";
			TxtCodFuncionario.TextChanged += TxtCodFuncionario_TextChanged;
			flexSelecionaFuncionario.Children.Add(TxtCodFuncionario);

			lblNomeFuncionario.FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label));
			lblNomeFuncionario.Margin = new Thickness(5);
			lblNomeFuncionario.VerticalTextAlignment = TextAlignment.Center;
			lblNomeFuncionario.FontAttributes = FontAttributes.Bold;
			lblNomeFuncionario.TextColor = Color.DarkGreen;
			lblNomeFuncionario.HorizontalTextAlignment = TextAlignment.Center;
			lblNomeFuncionario.SetBinding(Label.TextProperty, "NomeFuncionario");
			flexSelecionaFuncionario.Children.Add(lblNomeFuncionario);
			FrameSelecionaFuncionario.Content = flexSelecionaFuncionario;
			stackOpcoes.Children.Add(FrameSelecionaFuncionario);

			Grid.SetRow(FrameSelecionaEmpresa, 2);
			FrameSelecionaEmpresa.CornerRadius = 20f;
			FrameSelecionaEmpresa.Margin = new Thickness(10, 0, 10, 0);
			FrameSelecionaEmpresa.IsVisible = false;
			FrameSelecionaEmpresa.BackgroundColor = Color.DarkBlue;
			stackSelecionaEmpresa.Orientation = StackOrientation.Horizontal;
			ComboEmpresas.BackgroundColor = Color.LightBlue;
			ComboEmpresas.TextColor = Color.Black;
			ComboEmpresas.TitleColor = Color.White;
			ComboEmpresas.Title = "Selecione a Empresa";
			ComboEmpresas.FontSize = 16;
			stackSelecionaEmpresa.Children.Add(ComboEmpresas);

			CmdListaFuncionarios.Margin = new Thickness(10, 0, 10, 0);
			CmdListaFuncionarios.SetBinding(Button.TextProperty, "CARREGARLISTAFUNCIONARIOS");
			CmdListaFuncionarios.CornerRadius = 20;
			CmdListaFuncionarios.Clicked += CmdListaFuncionarios_Clicked;
			CmdListaFuncionarios.FontSize = 16;
			CmdListaFuncionarios.TextColor = Color.Black;
			CmdListaFuncionarios.BackgroundColor = Color.LightBlue;
			stackSelecionaEmpresa.Children.Add(CmdListaFuncionarios);
			FrameSelecionaEmpresa.Content = stackSelecionaEmpresa;
			stackOpcoes.Children.Add(FrameSelecionaEmpresa);

			FrameSelecionarFuncionarios.Padding = new Thickness(2);
			FrameSelecionarFuncionarios.IsVisible = false;
			FrameSelecionarFuncionarios.Margin = new Thickness(10, 0, 10, 0);
			stackSelecionarFuncionarios.Padding = new Thickness(0);
			stackSelecionarFuncionarios.Margin = new Thickness(0);
			FrameVisualizaListaFuncionarios.Margin = new Thickness(0);
			FrameVisualizaListaFuncionarios.IsVisible = false;
			stackListaFuncionarios.Padding = new Thickness(0);
			stackListaFuncionarios.Margin = new Thickness(0);
			stackSelecionaTodos.Orientation = StackOrientation.Horizontal;
			ChkSelecionaTodos.Margin = new Thickness(10, 0, 10, 0);
			ChkSelecionaTodos.CheckedChanged += ChkSelecionaTodos_CheckedChanged;
			ChkSelecionaTodos.IsChecked = true;
			stackSelecionaTodos.Children.Add(ChkSelecionaTodos);
			LblSelecionaTudo.VerticalOptions = LayoutOptions.Center;
			LblSelecionaTudo.VerticalTextAlignment = TextAlignment.Center;
			LblSelecionaTudo.SetBinding(Label.TextProperty, "SELECIONARTODOS");
			stackSelecionaTodos.Children.Add(LblSelecionaTudo);
			stackListaFuncionarios.Children.Add(stackSelecionaTodos);
			stackListaFuncionarios.Children.Add(viewListaFuncionarios);
			FrameVisualizaListaFuncionarios.Content = stackListaFuncionarios;
			stackSelecionarFuncionarios.Children.Add(FrameVisualizaListaFuncionarios);
			FrameSelecionarFuncionarios.Content = stackSelecionarFuncionarios;
			stackOpcoes.Children.Add(FrameSelecionarFuncionarios);

			FrameOpcoes.Content = stackOpcoes;
			StackPrincipal.Children.Add(FrameOpcoes);
			frameDados.Content = StackPrincipal;
			gridConteudo.Children.Add(frameDados);

			webview1.Source = new UrlWebViewSource { Url = "https://www.timeclock-vendor.example/pontodigitalgps.png" };
			webview1.IsVisible = false;
			gridConteudo.Children.Add(webview1);

			stackConteudo.Children.Add(gridConteudo);
			stackFundo.Children.Add(stackConteudo);
			stackRaiz.Children.Add(stackFundo);
			scrollPrincipal.Content = stackRaiz;
			Content = scrollPrincipal;
		}
	}
}
