/*
 * Builds the page's control tree in code, bound to JustificativasViewModel.
 */
namespace Ponto_Digital_GPS.Views
{
    using Ponto_Digital_GPS.ViewModels;
    using System;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    public partial class Justificativas : ContentPage
    {
        private void InitializeComponent()
        {
            BackgroundColor = Color.DarkBlue;
            this.SetBinding(TitleProperty, "JUSTIFICATIVAS");
            BindingContext = new JustificativasViewModel();

            var grade = new Grid();
            grade.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            // Employee lookup
            var tituloBuscaFuncionarios = new Label
            {
                TextColor = Color.DarkOrange,
                HorizontalTextAlignment = TextAlignment.Center,
                FontSize = 22
            };
            tituloBuscaFuncionarios.SetBinding(Label.TextProperty, "LOCALIZARFUNCIONARIOS");
            CmdFecharLocaliza = new ImageButton
            {
                Margin = new Thickness(5, 0, 40, 0),
                Source = "close_blue.png",
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Start,
                HeightRequest = 40
            };
            CmdFecharLocaliza.Clicked += CmdFecharLocaliza_Clicked;
            var cabecalhoBuscaFuncionarios = new Grid();
            cabecalhoBuscaFuncionarios.Children.Add(tituloBuscaFuncionarios);
            cabecalhoBuscaFuncionarios.Children.Add(new Image
            {
                Source = "lupa_azul.png",
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Start,
                HeightRequest = 40
            });
            cabecalhoBuscaFuncionarios.Children.Add(CmdFecharLocaliza);

            TxtBuscaFuncionarios = new Entry();
            TxtBuscaFuncionarios.SetBinding(Entry.PlaceholderProperty, "DIGITESUABUSCA");
            TxtBuscaFuncionarios.TextChanged += TxtBuscaFuncionarios_TextChanged;

            ListaItemsFuncionarios = new CollectionView
            {
                Margin = new Thickness(5),
                IsVisible = true,
                SelectionMode = SelectionMode.None,
                ItemTemplate = new DataTemplate(CreateFuncionarioItemTemplate)
            };
            ListaItemsFuncionarios.SetBinding(ItemsView.ItemsSourceProperty, "ListaItemsFuncionarios");

            FrameItensFuncionarios = new Frame
            {
                BackgroundColor = Color.DarkBlue,
                Padding = new Thickness(0),
                HorizontalOptions = LayoutOptions.Fill,
                Margin = new Thickness(2),
                IsVisible = true,
                CornerRadius = 20,
                Content = ListaItemsFuncionarios
            };

            StackBuscaFuncionarios = new StackLayout();
            StackBuscaFuncionarios.Children.Add(cabecalhoBuscaFuncionarios);
            StackBuscaFuncionarios.Children.Add(TxtBuscaFuncionarios);
            StackBuscaFuncionarios.Children.Add(FrameItensFuncionarios);

            FrameBuscaFuncionarios = new Frame
            {
                BorderColor = Color.DarkBlue,
                CornerRadius = 20,
                Margin = new Thickness(10, 5, 10, 5),
                Content = StackBuscaFuncionarios
            };
            FrameBuscaFuncionarios.SetBinding(IsVisibleProperty, "FrameBuscaFuncionariosVisible");
            grade.Children.Add(FrameBuscaFuncionarios);

            // Justification lookup
            var tituloBuscaJustificativas = new Label
            {
                TextColor = Color.DarkOrange,
                HorizontalTextAlignment = TextAlignment.Center,
                FontSize = 22
            };
            tituloBuscaJustificativas.SetBinding(Label.TextProperty, "LOCALIZARJUSTIFICATIVAS");
            CmdFechaBusca = new ImageButton
            {
                Source = "icon_close.png",
                WidthRequest = 30,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Start,
                HeightRequest = 30
            };
            CmdFechaBusca.Clicked += CmdFechaBusca_Clicked;
            var cabecalhoBuscaJustificativas = new Grid();
            cabecalhoBuscaJustificativas.Children.Add(tituloBuscaJustificativas);
            cabecalhoBuscaJustificativas.Children.Add(new Image
            {
                Source = "lupa_azul.png",
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Start,
                HeightRequest = 40
            });
            cabecalhoBuscaJustificativas.Children.Add(CmdFechaBusca);

            TxtBuscaJustificativas = new Entry();
            TxtBuscaJustificativas.SetBinding(Entry.PlaceholderProperty, "DIGITESUABUSCA");
            TxtBuscaJustificativas.TextChanged += TxtBuscaJustificativas_TextChanged;

            ListaItemsJustificativas = new CollectionView
            {
                Margin = new Thickness(5),
                IsVisible = true,
                SelectionMode = SelectionMode.None,
                ItemTemplate = CreateItemTemplate()
            };
            ListaItemsJustificativas.SetBinding(ItemsView.ItemsSourceProperty, "ListaItemsJustificativas");

            FrameItensJustificativas = new Frame
            {
                BackgroundColor = Color.LightBlue,
                Padding = new Thickness(0),
                HorizontalOptions = LayoutOptions.Fill,
                Margin = new Thickness(2),
                IsVisible = true,
                CornerRadius = 20,
                Content = ListaItemsJustificativas
            };

            var rolagemJustificativas = new ScrollView
            {
                Padding = new Thickness(0),
                Margin = new Thickness(2),
                Content = FrameItensJustificativas
            };

            StackBuscaJustificativas = new StackLayout();
            StackBuscaJustificativas.Children.Add(cabecalhoBuscaJustificativas);
            StackBuscaJustificativas.Children.Add(TxtBuscaJustificativas);
            StackBuscaJustificativas.Children.Add(rolagemJustificativas);

            FrameBuscaJustificativas = new Frame
            {
                BorderColor = Color.DarkBlue,
                CornerRadius = 20,
                Margin = new Thickness(10, 5, 10, 5),
                Content = StackBuscaJustificativas
            };
            FrameBuscaJustificativas.SetBinding(IsVisibleProperty, "FrameBuscaJustificativasVisible");
            grade.Children.Add(FrameBuscaJustificativas);

            // Justification list
            var tituloDados = new Label
            {
                TextColor = Color.White,
                HorizontalTextAlignment = TextAlignment.Center,
                FontSize = 22
            };
            tituloDados.SetBinding(Label.TextProperty, "JUSTIFICATIVAS");
            var cabecalhoDados = new Grid();
            cabecalhoDados.Children.Add(tituloDados);
            cabecalhoDados.Children.Add(new Image
            {
                Source = "icone_justificativa.png",
                Margin = new Thickness(10, 0, 0, 0),
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Start,
                HeightRequest = 40
            });

            ListaItemsDadosJustificativas = new CollectionView
            {
                Margin = new Thickness(10, 0, 10, 10),
                HorizontalOptions = LayoutOptions.Fill,
                IsVisible = true,
                SelectionMode = SelectionMode.None,
                ItemTemplate = new DataTemplate(new ItemJustificativaTemplate { root = this }.LoadDataTemplate)
            };
            ListaItemsDadosJustificativas.SetBinding(ItemsView.ItemsSourceProperty, "ListaItemsdadosJustificativas");

            var pilhaDados = new StackLayout
            {
                Padding = new Thickness(0),
                Margin = new Thickness(0)
            };
            pilhaDados.Children.Add(cabecalhoDados);
            pilhaDados.Children.Add(new ScrollView { Content = ListaItemsDadosJustificativas });

            FrameDadosJustificativas = new Frame
            {
                BackgroundColor = Color.DarkBlue,
                Content = pilhaDados
            };
            FrameDadosJustificativas.SetBinding(IsVisibleProperty, "FrameDadosJustificativasVisible");
            grade.Children.Add(FrameDadosJustificativas);

            // New justification form
            var tituloCadastro = new Label
            {
                Margin = new Thickness(10, 10, 10, 0),
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = Color.White,
                HorizontalTextAlignment = TextAlignment.Center,
                FontSize = 18
            };
            tituloCadastro.SetBinding(Label.TextProperty, "LANCAMENTODEJUSTIFICATIVA");

            var formulario = new StackLayout();

            // Mode
            OptIndividual = new RadioButton
            {
                BackgroundColor = Color.Transparent,
                IsChecked = true,
                GroupName = "ModoJustificativas"
            };
            OptIndividual.SetBinding(RadioButton.ContentProperty, "INDIVIDUAL");
            OptColetiva = new RadioButton
            {
                BackgroundColor = Color.Transparent,
                GroupName = "ModoJustificativas"
            };
            OptColetiva.CheckedChanged += OptIndividual_CheckedChanged;
            OptColetiva.SetBinding(RadioButton.ContentProperty, "COLETIVA");
            var opcoesModo = new StackLayout { Orientation = StackOrientation.Horizontal };
            opcoesModo.Children.Add(OptIndividual);
            opcoesModo.Children.Add(OptColetiva);
            var pilhaModo = new StackLayout();
            pilhaModo.Children.Add(new Label { Margin = new Thickness(10, 0, 0, 0), Text = "Modalidade:" });
            pilhaModo.Children.Add(opcoesModo);
            formulario.Children.Add(new Frame
            {
                Margin = new Thickness(10, 0, 10, 0),
                Padding = new Thickness(5),
                CornerRadius = 20,
                BackgroundColor = Color.LightBlue,
                Content = pilhaModo
            });

            // Single employee
            var rotuloFuncionario = new Label { Margin = new Thickness(10, 0, 0, 0) };
            rotuloFuncionario.SetBinding(Label.TextProperty, "STRINGFUNCIONARIO");

            CmdAbreCadastroFuncionarios = new ImageButton
            {
                Source = "funcionarios_ok.png",
                WidthRequest = 40,
                HeightRequest = 40,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            CmdAbreCadastroFuncionarios.Clicked += CmdAbreCadastroFuncionarios_Clicked;

            TxtCodFuncionario = new Entry
            {
                MaxLength = 5,
                Margin = new Thickness(5),
                TextColor = Color.Black,
                BackgroundColor = Color.White,
                FontSize = 16,
                HorizontalTextAlignment = TextAlignment.Center,
                Keyboard = Keyboard.Numeric,
                Placeholder = "CÓD"
            };
            TxtCodFuncionario.SetBinding(Entry.TextProperty, "CodigoFuncionario");
            TxtCodFuncionario.TextChanged += TxtCodFuncionario_TextChanged;

            CmdLocalizaFuncionarios = new ImageButton
            {
                BackgroundColor = Color.Transparent,
                Margin = new Thickness(10, 0, 0, 10),
                Source = "lupa_azul.png",
                WidthRequest = 40,
                HeightRequest = 40,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            CmdLocalizaFuncionarios.Clicked += CmdLocalizaFuncionarios_Clicked;

            var linhaFuncionario = new StackLayout { Orientation = StackOrientation.Horizontal };
            linhaFuncionario.Children.Add(CmdAbreCadastroFuncionarios);
            linhaFuncionario.Children.Add(TxtCodFuncionario);
            linhaFuncionario.Children.Add(CmdLocalizaFuncionarios);

            Lblnomefuncionario = new Label
            {
                FontAttributes = FontAttributes.Bold,
                FontSize = 16,
                Margin = new Thickness(5),
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = Color.DarkGreen,
                HorizontalTextAlignment = TextAlignment.Center
            };
            Lblnomefuncionario.SetBinding(Label.TextProperty, "NomeFuncionario");

            var pilhaIndividual = new StackLayout();
            pilhaIndividual.Children.Add(rotuloFuncionario);
            pilhaIndividual.Children.Add(linhaFuncionario);
            pilhaIndividual.Children.Add(Lblnomefuncionario);

            FrameJustificativasIndividual = new Frame
            {
                Margin = new Thickness(10, 0, 10, 0),
                CornerRadius = 20,
                Padding = new Thickness(5),
                IsVisible = true,
                Content = pilhaIndividual
            };
            formulario.Children.Add(FrameJustificativasIndividual);

            // Working day allowance
            ChkInserirMarcações = new CheckBox
            {
                Margin = new Thickness(10, 0, 10, 0),
                IsChecked = true
            };
            var rotuloAbonar = new Label
            {
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = Color.DarkRed
            };
            rotuloAbonar.SetBinding(Label.TextProperty, "ABONARJORNADA");
            var pilhaAbonar = new StackLayout { Orientation = StackOrientation.Horizontal };
            pilhaAbonar.Children.Add(ChkInserirMarcações);
            pilhaAbonar.Children.Add(rotuloAbonar);
            formulario.Children.Add(new Frame
            {
                CornerRadius = 20,
                Padding = new Thickness(3),
                Margin = new Thickness(10, 0, 10, 0),
                BorderColor = Color.Black,
                Content = pilhaAbonar
            });

            // Collective selection
            var rotuloModoSelecao = new Label();
            rotuloModoSelecao.SetBinding(Label.TextProperty, "MODODESELECAO");

            OptTodos = new RadioButton
            {
                IsChecked = true,
                GroupName = "JustificativasColetiva"
            };
            OptTodos.SetBinding(RadioButton.ContentProperty, "TODOSOSFUNCIONARIOS");
            OptSetor = new RadioButton { GroupName = "JustificativasColetiva" };
            OptSetor.SetBinding(RadioButton.ContentProperty, "FILTRADOSPORSETOR");
            OptSelecionaFuncionario = new RadioButton { GroupName = "JustificativasColetiva" };
            OptSelecionaFuncionario.SetBinding(RadioButton.ContentProperty, "SELECIONADOSNALISTA");

            var opcoesColetiva = new FlexLayout();
            opcoesColetiva.Children.Add(OptTodos);
            opcoesColetiva.Children.Add(OptSetor);
            opcoesColetiva.Children.Add(OptSelecionaFuncionario);

            var pilhaColetiva = new StackLayout();
            pilhaColetiva.Children.Add(rotuloModoSelecao);
            pilhaColetiva.Children.Add(opcoesColetiva);

            FrameJustificativasColetiva = new Frame
            {
                Margin = new Thickness(10, 0, 10, 0),
                CornerRadius = 20,
                IsVisible = false,
                Content = pilhaColetiva
            };
            formulario.Children.Add(FrameJustificativasColetiva);

            // Department
            ComboSetores = new Picker();
            ComboSetores.SetBinding(Picker.TitleProperty, "SELECIONEOSETOR");
            FrameEscolheGrupo = new Frame
            {
                CornerRadius = 20,
                IsVisible = false,
                Margin = new Thickness(10, 0, 10, 0),
                Content = ComboSetores
            };
            formulario.Children.Add(FrameEscolheGrupo);

            // Justification type
            var rotuloTipo = new Label();
            rotuloTipo.SetBinding(Label.TextProperty, "TIPODEJUSTIFICATIVA");

            OptJustificativas = new RadioButton
            {
                BackgroundColor = Color.Transparent,
                IsChecked = true,
                GroupName = "TipoJustificativas"
            };
            OptJustificativas.CheckedChanged += OptJustificativas_CheckedChanged;
            OptJustificativas.SetBinding(RadioButton.ContentProperty, "FALTA");

            OptLicenca = new RadioButton
            {
                BackgroundColor = Color.Transparent,
                GroupName = "TipoJustificativas"
            };
            OptLicenca.CheckedChanged += OptLicenca_CheckedChanged;
            OptLicenca.SetBinding(RadioButton.ContentProperty, "ATRASO");

            OptAtestado = new RadioButton
            {
                BackgroundColor = Color.Transparent,
                GroupName = "TipoJustificativas"
            };
            OptAtestado.CheckedChanged += OptAtestado_CheckedChanged;
            OptAtestado.SetBinding(RadioButton.ContentProperty, "ATESTADO");

            OptOutros = new RadioButton
            {
                BackgroundColor = Color.Transparent,
                GroupName = "TipoJustificativas"
            };
            OptOutros.CheckedChanged += OptOutros_CheckedChanged;
            OptOutros.SetBinding(RadioButton.ContentProperty, "OUTROSMOTIVOS");

            var opcoesTipo = new StackLayout { Orientation = StackOrientation.Vertical };
            opcoesTipo.Children.Add(OptJustificativas);
            opcoesTipo.Children.Add(OptLicenca);
            opcoesTipo.Children.Add(OptAtestado);
            opcoesTipo.Children.Add(OptOutros);

            TxtMotivoOpcao = new Entry { IsVisible = false };
            TxtMotivoOpcao.SetBinding(Entry.PlaceholderProperty, "DIGITEOMOTIVO");

            var pilhaTipo = new StackLayout();
            pilhaTipo.Children.Add(rotuloTipo);
            pilhaTipo.Children.Add(opcoesTipo);
            pilhaTipo.Children.Add(TxtMotivoOpcao);
            formulario.Children.Add(new Frame
            {
                CornerRadius = 20,
                Margin = new Thickness(10, 0, 10, 0),
                BackgroundColor = Color.LightBlue,
                Content = pilhaTipo
            });

            // Period
            var rotuloPeriodo = new Label();
            rotuloPeriodo.SetBinding(Label.TextProperty, "PERIODODAJUSTIFICATIVA");

            OptDataUnica = new RadioButton
            {
                IsChecked = true,
                BackgroundColor = Color.Transparent,
                GroupName = "PeriodoJustificativas"
            };
            OptDataUnica.CheckedChanged += OptDataUnica_CheckedChanged;
            OptDataUnica.SetBinding(RadioButton.ContentProperty, "DATAUNICA");

            OptPeriodo = new RadioButton
            {
                GroupName = "PeriodoJustificativas",
                BackgroundColor = Color.Transparent
            };
            OptPeriodo.CheckedChanged += OptPeriodo_CheckedChanged;
            OptPeriodo.SetBinding(RadioButton.ContentProperty, "PORPERIODO");

            var opcoesPeriodo = new StackLayout { Orientation = StackOrientation.Vertical };
            opcoesPeriodo.Children.Add(OptDataUnica);
            opcoesPeriodo.Children.Add(OptPeriodo);

            var pilhaPeriodo = new StackLayout();
            pilhaPeriodo.Children.Add(rotuloPeriodo);
            pilhaPeriodo.Children.Add(opcoesPeriodo);
            formulario.Children.Add(new Frame
            {
                CornerRadius = 20,
                Margin = new Thickness(10, 0, 10, 0),
                BackgroundColor = Color.LightBlue,
                Content = pilhaPeriodo
            });

            // Single date
            var rotuloData = new Label();
            rotuloData.SetBinding(Label.TextProperty, "SELECIONEADATA");
            CalendarioData = new DatePicker { Margin = new Thickness(5, 0, 5, 0) };
            CalendarioData.DateSelected += CalendarioData_DateSelected;
            var pilhaData = new StackLayout();
            pilhaData.Children.Add(rotuloData);
            pilhaData.Children.Add(CalendarioData);
            FrameDataUnica = new Frame
            {
                IsVisible = true,
                CornerRadius = 20,
                Margin = new Thickness(10, 0, 10, 0),
                Content = pilhaData
            };
            formulario.Children.Add(FrameDataUnica);

            // Date range
            var rotuloSelecionePeriodo = new Label();
            rotuloSelecionePeriodo.SetBinding(Label.TextProperty, "SELECIONEOPERIODO");

            var rotuloDataInicio = new Label();
            rotuloDataInicio.SetBinding(Label.TextProperty, "STRINGDATAINICIO");
            CalendarioDataInicio = new DatePicker { Margin = new Thickness(5, 0, 5, 0) };
            CalendarioDataInicio.DateSelected += CalendarioDataInicio_DateSelected;
            var linhaDataInicio = new FlexLayout { AlignItems = FlexAlignItems.Center };
            linhaDataInicio.Children.Add(rotuloDataInicio);
            linhaDataInicio.Children.Add(CalendarioDataInicio);

            var rotuloDataFim = new Label();
            rotuloDataFim.SetBinding(Label.TextProperty, "STRINGDATAFINAL");
            CalendarioDataFim = new DatePicker { Margin = new Thickness(5, 0, 5, 0) };
            CalendarioDataFim.DateSelected += CalendarioDataFim_DateSelected;
            var linhaDataFim = new FlexLayout { AlignItems = FlexAlignItems.Center };
            linhaDataFim.Children.Add(rotuloDataFim);
            linhaDataFim.Children.Add(CalendarioDataFim);

            var pilhaIntervalo = new StackLayout();
            pilhaIntervalo.Children.Add(rotuloSelecionePeriodo);
            pilhaIntervalo.Children.Add(linhaDataInicio);
            pilhaIntervalo.Children.Add(linhaDataFim);
            FramePeriodo = new Frame
            {
                IsVisible = false,
                CornerRadius = 20,
                Margin = new Thickness(10, 0, 10, 0),
                Content = pilhaIntervalo
            };
            formulario.Children.Add(FramePeriodo);

            // Description
            var rotuloDescricao = new Label();
            rotuloDescricao.SetBinding(Label.TextProperty, "DESCRICAOJUSTIFICATIVA");
            TxtOBS = new Editor { Text = "" };
            TxtOBS.SetBinding(Editor.PlaceholderProperty, "DIGITEDESCRICAOOUMOTIVO");
            var pilhaDescricao = new StackLayout();
            pilhaDescricao.Children.Add(rotuloDescricao);
            pilhaDescricao.Children.Add(TxtOBS);
            formulario.Children.Add(new Frame
            {
                BackgroundColor = Color.White,
                CornerRadius = 20,
                Margin = new Thickness(10, 0, 10, 0),
                Content = pilhaDescricao
            });

            var quadroFormulario = new Frame
            {
                Margin = new Thickness(5, -5, 10, 0),
                CornerRadius = 20,
                BackgroundColor = Color.Transparent,
                Content = formulario
            };

            // Save
            CMDSalvarJustificativas = new Button
            {
                BackgroundColor = Color.DarkBlue,
                CornerRadius = 20,
                Margin = new Thickness(5),
                FontSize = 20,
                TextTransform = TextTransform.Uppercase
            };
            CMDSalvarJustificativas.Clicked += CMDSalvarJustificativas_Clicked;
            CMDSalvarJustificativas.SetBinding(Button.TextProperty, "SALVARJUSTIFICATIVA");
            var gradeSalvar = new Grid();
            gradeSalvar.Children.Add(CMDSalvarJustificativas);
            var quadroSalvar = new Frame
            {
                Padding = new Thickness(2),
                CornerRadius = 20,
                Margin = new Thickness(5),
                HeightRequest = 120,
                BackgroundColor = Color.LightBlue,
                Content = gradeSalvar
            };

            var pilhaCadastro = new StackLayout();
            pilhaCadastro.Children.Add(tituloCadastro);
            pilhaCadastro.Children.Add(quadroFormulario);
            pilhaCadastro.Children.Add(quadroSalvar);

            FrameCadastrarJustificativas = new Frame
            {
                Padding = new Thickness(0),
                CornerRadius = 20,
                Margin = new Thickness(10, 5, 10, 5),
                BackgroundColor = Color.Transparent,
                Content = pilhaCadastro
            };
            FrameCadastrarJustificativas.SetBinding(IsVisibleProperty, "FrameCadastroNovoJustificativasVisible");
            grade.Children.Add(FrameCadastrarJustificativas);

            var conteudo = new StackLayout { BackgroundColor = Color.Transparent };
            conteudo.Children.Add(grade);
            Content = new ScrollView { Content = conteudo };
        }
    }
}
