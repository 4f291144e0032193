using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Ponto_Digital_GPS.Views;
using Ponto_Digital_GPS.ViewModels;
using MySqlConnector;
using Ponto_Digital_GPS.Models;
using System.Security.Cryptography;




namespace Ponto_Digital_GPS.Views
{
    public partial class Justificativas : ContentPage
    {
#if OUTRA_VERSAO
        public Justificativas()
        {
            InitializeComponent();
        }
#endif
        #region [Controles]

        Frame FrameBuscaFuncionarios;
        StackLayout StackBuscaFuncionarios;
        ImageButton CmdFecharLocaliza;
        Entry TxtBuscaFuncionarios;
        Frame FrameItensFuncionarios;
        CollectionView ListaItemsFuncionarios;
        Frame FrameBuscaJustificativas;
        StackLayout StackBuscaJustificativas;
        ImageButton CmdFechaBusca;
        Entry TxtBuscaJustificativas;
        Frame FrameItensJustificativas;
        CollectionView ListaItemsJustificativas;
        Frame FrameDadosJustificativas;
        CollectionView ListaItemsDadosJustificativas;
        Frame FrameCadastrarJustificativas;
        RadioButton OptIndividual;
        RadioButton OptColetiva;
        Frame FrameJustificativasIndividual;
        ImageButton CmdAbreCadastroFuncionarios;
        Entry TxtCodFuncionario;
        ImageButton CmdLocalizaFuncionarios;
        Label Lblnomefuncionario;
        CheckBox ChkInserirMarcações;
        Frame FrameJustificativasColetiva;
        RadioButton OptTodos;
        RadioButton OptSetor;
        RadioButton OptSelecionaFuncionario;
        Frame FrameEscolheGrupo;
        Picker ComboSetores;
        RadioButton OptJustificativas;
        RadioButton OptLicenca;
        RadioButton OptAtestado;
        RadioButton OptOutros;
        Entry TxtMotivoOpcao;
        RadioButton OptDataUnica;
        RadioButton OptPeriodo;
        Frame FrameDataUnica;
        DatePicker CalendarioData;
        Frame FramePeriodo;
        DatePicker CalendarioDataInicio;
        DatePicker CalendarioDataFim;
        Editor TxtOBS;
        Button CMDSalvarJustificativas;

#if OUTRA_VERSAO
        void InitializeComponent()
        {
            // Busca de funcionários
            var tituloBuscaFuncionarios = new Label();
            tituloBuscaFuncionarios.SetBinding(Label.TextProperty, LocalizarFuncionarios);
            CmdFecharLocaliza = new ImageButton();
            TxtBuscaFuncionarios = new Entry();
            TxtBuscaFuncionarios.SetBinding(Entry.PlaceholderProperty, DigiteSuaBuscaFuncionarios);
            ListaItemsFuncionarios = new CollectionView();
            ListaItemsFuncionarios.SetBinding(ItemsView.ItemsSourceProperty, ListaItemsLocalizarDadosFuncionarios);
            FrameItensFuncionarios = new Frame { Content = ListaItemsFuncionarios };
            StackBuscaFuncionarios = new StackLayout
            {
                Children =
                {
                    new StackLayout
                    {
                        Orientation = StackOrientation.Horizontal,
                        Children = { tituloBuscaFuncionarios, CmdFecharLocaliza }
                    },
                    TxtBuscaFuncionarios,
                    FrameItensFuncionarios
                }
            };
            FrameBuscaFuncionarios = new Frame { Content = StackBuscaFuncionarios };
            FrameBuscaFuncionarios.SetBinding(VisualElement.IsVisibleProperty, LocalizarListaFuncionarios);

            // Busca de justificativas
            var tituloBuscaJustificativas = new Label();
            tituloBuscaJustificativas.SetBinding(Label.TextProperty, LocalizarJustificativas);
            CmdFechaBusca = new ImageButton();
            TxtBuscaJustificativas = new Entry();
            TxtBuscaJustificativas.SetBinding(Entry.PlaceholderProperty, DigiteSuaBuscaJustificativas);
            ListaItemsJustificativas = new CollectionView();
            ListaItemsJustificativas.SetBinding(ItemsView.ItemsSourceProperty, ListaItemsLocalizarDadosJustificativas);
            FrameItensJustificativas = new Frame { Content = ListaItemsJustificativas };
            StackBuscaJustificativas = new StackLayout
            {
                Children =
                {
                    new StackLayout
                    {
                        Orientation = StackOrientation.Horizontal,
                        Children = { tituloBuscaJustificativas, CmdFechaBusca }
                    },
                    TxtBuscaJustificativas,
                    FrameItensJustificativas
                }
            };
            FrameBuscaJustificativas = new Frame { Content = StackBuscaJustificativas };
            FrameBuscaJustificativas.SetBinding(VisualElement.IsVisibleProperty, LocalizarListaJustificativas);

            // Dados das justificativas
            var tituloJustificativas = new Label();
            tituloJustificativas.SetBinding(Label.TextProperty, Justificativa);
            ListaItemsDadosJustificativas = new CollectionView();
            ListaItemsDadosJustificativas.SetBinding(ItemsView.ItemsSourceProperty, ListaDadosJustificativas);
            FrameDadosJustificativas = new Frame
            {
                Content = new StackLayout { Children = { tituloJustificativas, ListaItemsDadosJustificativas } }
            };
            FrameDadosJustificativas.SetBinding(VisualElement.IsVisibleProperty, LocalizarListaDadosJustificativa);

            // Lançamento de justificativa
            var tituloLancamento = new Label();
            tituloLancamento.SetBinding(Label.TextProperty, LancamentoDeJustificativa);
            OptIndividual = new RadioButton();
            OptIndividual.SetBinding(RadioButton.ContentProperty, TextoIndividual);
            OptColetiva = new RadioButton();
            OptColetiva.SetBinding(RadioButton.ContentProperty, TextoColetiva);

            // Individual
            var tituloFuncionario = new Label();
            tituloFuncionario.SetBinding(Label.TextProperty, TextoFuncionario);
            CmdAbreCadastroFuncionarios = new ImageButton();
            TxtCodFuncionario = new Entry();
            TxtCodFuncionario.SetBinding(Entry.TextProperty, CodigoDoFuncionario);
            CmdLocalizaFuncionarios = new ImageButton();
            Lblnomefuncionario = new Label();
            Lblnomefuncionario.SetBinding(Label.TextProperty, NomeDoFuncionario);
            ChkInserirMarcações = new CheckBox();
            var textoAbonar = new Label();
            textoAbonar.SetBinding(Label.TextProperty, TextoAbonar);
            FrameJustificativasIndividual = new Frame
            {
                Content = new StackLayout
                {
                    Children =
                    {
                        tituloFuncionario,
                        new StackLayout
                        {
                            Orientation = StackOrientation.Horizontal,
                            Children = { CmdAbreCadastroFuncionarios, TxtCodFuncionario, CmdLocalizaFuncionarios }
                        },
                        Lblnomefuncionario,
                        new StackLayout
                        {
                            Orientation = StackOrientation.Horizontal,
                            Children = { ChkInserirMarcações, textoAbonar }
                        }
                    }
                }
            };

            // Coletiva
            var tituloModoDeSelecao = new Label();
            tituloModoDeSelecao.SetBinding(Label.TextProperty, TextoModoDeSelecao);
            OptTodos = new RadioButton();
            OptTodos.SetBinding(RadioButton.ContentProperty, TextoTodosOsFuncionarios);
            OptSetor = new RadioButton();
            OptSetor.SetBinding(RadioButton.ContentProperty, TextoFiltradosPorSetor);
            OptSelecionaFuncionario = new RadioButton();
            OptSelecionaFuncionario.SetBinding(RadioButton.ContentProperty, TextoSelecionadosNaLista);
            ComboSetores = new Picker();
            ComboSetores.SetBinding(Picker.TitleProperty, TextoSelecioneOSetor);
            FrameEscolheGrupo = new Frame { Content = ComboSetores };
            FrameJustificativasColetiva = new Frame
            {
                Content = new StackLayout
                {
                    Children =
                    {
                        tituloModoDeSelecao,
                        OptTodos,
                        OptSetor,
                        OptSelecionaFuncionario,
                        FrameEscolheGrupo
                    }
                }
            };

            // Tipo de justificativa
            var tituloTipo = new Label();
            tituloTipo.SetBinding(Label.TextProperty, TextoTipoDeJustificativa);
            OptJustificativas = new RadioButton();
            OptJustificativas.SetBinding(RadioButton.ContentProperty, TextoFalta);
            OptLicenca = new RadioButton();
            OptLicenca.SetBinding(RadioButton.ContentProperty, TextoAtraso);
            OptAtestado = new RadioButton();
            OptAtestado.SetBinding(RadioButton.ContentProperty, TextoAtestado);
            OptOutros = new RadioButton();
            OptOutros.SetBinding(RadioButton.ContentProperty, TextoOutros);
            TxtMotivoOpcao = new Entry();
            TxtMotivoOpcao.SetBinding(Entry.PlaceholderProperty, TextoMotivo);

            // Período
            var tituloPeriodo = new Label();
            tituloPeriodo.SetBinding(Label.TextProperty, TextoPeriodo);
            OptDataUnica = new RadioButton();
            OptDataUnica.SetBinding(RadioButton.ContentProperty, dataunica);
            OptPeriodo = new RadioButton();
            CalendarioData = new DatePicker();
            FrameDataUnica = new Frame { Content = CalendarioData };
            CalendarioDataInicio = new DatePicker();
            CalendarioDataFim = new DatePicker();
            FramePeriodo = new Frame
            {
                Content = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    Children = { CalendarioDataInicio, CalendarioDataFim }
                }
            };

            TxtOBS = new Editor();
            CMDSalvarJustificativas = new Button();

            FrameCadastrarJustificativas = new Frame
            {
                Content = new StackLayout
                {
                    Children =
                    {
                        tituloLancamento,
                        new StackLayout
                        {
                            Orientation = StackOrientation.Horizontal,
                            Children = { OptIndividual, OptColetiva }
                        },
                        FrameJustificativasIndividual,
                        FrameJustificativasColetiva,
                        tituloTipo,
                        OptJustificativas,
                        OptLicenca,
                        OptAtestado,
                        OptOutros,
                        TxtMotivoOpcao,
                        tituloPeriodo,
                        new StackLayout
                        {
                            Orientation = StackOrientation.Horizontal,
                            Children = { OptDataUnica, OptPeriodo }
                        },
                        FrameDataUnica,
                        FramePeriodo,
                        TxtOBS,
                        CMDSalvarJustificativas
                    }
                }
            };
            FrameCadastrarJustificativas.SetBinding(VisualElement.IsVisibleProperty, ListaCadastroNovoJustificativas);

            Content = new ScrollView
            {
                Content = new StackLayout
                {
                    Children =
                    {
                        FrameBuscaFuncionarios,
                        FrameBuscaJustificativas,
                        FrameDadosJustificativas,
                        FrameCadastrarJustificativas
                    }
                }
            };
        }

#endif

        #endregion
        #region [Binds]

        Binding LocalizarListaFuncionarios => new Binding()
        {
            Path = "FrameBuscaFuncionariosVisible",
            Mode = BindingMode.TwoWay


        };
        Binding LocalizarFuncionarios => new Binding()
        {
            Path = "LOCALIZARFUNCIONARIOS",
            Mode = BindingMode.OneWay
        };
        Binding DigiteSuaBuscaFuncionarios => new Binding()
        {
            Path = "DIGITESUABUSCA",
            Mode = BindingMode.OneWay
        };
        Binding ListaItemsLocalizarDadosFuncionarios => new Binding()
        {
            Path = "ListaItemsFuncionarios",
            Mode = BindingMode.OneWay
        };
        Binding LocalizarListaJustificativas => new Binding()
        {
            Path = "FrameBuscaJustificativasVisible",
            Mode = BindingMode.TwoWay

        };
        Binding LocalizarJustificativas => new Binding()
        {
            Path = "LOCALIZARJUSTIFICATIVAS",
            Mode = BindingMode.OneWay

        };
        Binding DigiteSuaBuscaJustificativas => new Binding()
        {
            Path = "DIGITESUABUSCA",
            Mode = BindingMode.OneWay


        };
        Binding ListaItemsLocalizarDadosJustificativas => new Binding()
        {
            Path = "ListaItemsJustificativas",
            Mode = BindingMode.TwoWay

        };
        Binding LocalizarListaDadosJustificativa => new Binding()
        {
            Path = "FrameDadosJustificativasVisible",
            Mode = BindingMode.TwoWay
        };
        Binding Justificativa => new Binding()
        {
            Path = "JUSTIFICATIVAS",
            Mode = BindingMode.OneWay
        };

        Binding ListaDadosJustificativas => new Binding()
        {
            Path = "ListaItemsdadosJustificativas",
            Mode = BindingMode.OneWay
        };
        Binding ListaCadastroNovoJustificativas => new Binding()
        {
            Path = "FrameCadastroNovoJustificativasVisible",
            Mode = BindingMode.TwoWay
        };
        Binding LancamentoDeJustificativa => new Binding()
        {
            Path = "LANCAMENTODEJUSTIFICATIVA",
            Mode = BindingMode.OneWay
        };
        Binding TextoIndividual => new Binding()
        {
            Path = "INDIVIDUAL",
            Mode = BindingMode.OneWay
        };
        Binding TextoColetiva => new Binding()
        {
            Path = "COLETIVA",
            Mode = BindingMode.OneWay
        };
        Binding TextoFuncionario => new Binding()
        {
            Path = "STRINGFUNCIONARIO",
            Mode = BindingMode.OneWay
        };
        Binding CodigoDoFuncionario => new Binding()
        {
            Path = "CodigoFuncionario",
            Mode = BindingMode.TwoWay
        };
        Binding NomeDoFuncionario => new Binding()
        {
            Path = "NomeFuncionario",
            Mode = BindingMode.TwoWay
        };
        Binding TextoAbonar => new Binding()
        {
            Path = "ABONARJORNADA",
            Mode = BindingMode.OneWay
        };
        Binding TextoModoDeSelecao => new Binding()
        {
            Path = "MODODESELECAO",
            Mode = BindingMode.OneWay
        };
        Binding TextoTodosOsFuncionarios => new Binding()
        {
            Path = "TODOSOSFUNCIONARIOS",
            Mode = BindingMode.OneWay
        };
        Binding TextoFiltradosPorSetor => new Binding()
        {
            Path = "FILTRADOSPORSETOR",
            Mode = BindingMode.OneWay
        };
        Binding TextoSelecionadosNaLista => new Binding()
        {
            Path = "SELECIONADOSNALISTA",
            Mode = BindingMode.OneWay
        };
        Binding TextoSelecioneOSetor => new Binding()
        {
            Path = "SELECIONEOSETOR",
            Mode = BindingMode.OneWay
        };
        Binding TextoTipoDeJustificativa => new Binding()
        {
            Path = "TIPODEJUSTIFICATIVA",
            Mode = BindingMode.OneWay
        };
        Binding TextoFalta => new Binding()
        {
            Path = "FALTA",
            Mode = BindingMode.OneWay
        };
        Binding TextoAtraso => new Binding()
        {
            Path = "ATRASO",
            Mode = BindingMode.OneWay
        };
        Binding TextoAtestado => new Binding()
        {
            Path = "ATESTADO",
            Mode = BindingMode.OneWay
        };
        Binding TextoOutros => new Binding()
        {
            Path = "OUTROSMOTIVOS",
            Mode = BindingMode.OneWay
        };
        Binding TextoMotivo => new Binding()
        {
            Path = "DIGITEOMOTIVO",
            Mode = BindingMode.OneWay
        };
        Binding TextoPeriodo => new Binding()
        {
            Path = "PERIODODAJUSTIFICATIVA",
            Mode = BindingMode.OneWay
        };
        Binding dataunica => new Binding()
        {
            Path = "DATAUNICA",
            Mode = BindingMode.OneWay
        };

        #endregion

    }
}
