/*
 * Backs an employee screen through data binding. The constructor wires each command to a handler
 * that receives the tapped ItemFuncionarios and then saves, deletes, navigates, marks the device's
 * default employee, sends a test receipt or captures and publishes a photo. Employee data comes
 * from the remote database when App.Globais.Premium is set and from the offline store, keyed by
 * the client CNPJ, when it is not. Each loaded item gets a photo reference: a web URL in Premium
 * mode and a local file path otherwise. Photo capture writes {codigo}_funcionarios.jpg and a
 * colour-matrix copy {codigo}_funcionarios_pb.jpg under AppData/fotos and uploads both in Premium
 * mode. Handlers share state through App.Globais codes, which they set before navigating, and
 * every bound property raises PropertyChanged through SetProperty.
 */
using Ponto_Digital_GPS.ClassesBD;
using Ponto_Digital_GPS.Models;
using Ponto_Digital_GPS.Views;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;
using Command = Xamarin.Forms.Command;


namespace Ponto_Digital_GPS.ViewModels
{
    /// <summary>
    /// Screen state lives in the backing fields below and in App.Globais. The handlers set the
    /// search, new-record and employee-data frame flags together so that one panel is shown at a
    /// time.
    /// </summary>
    public class FuncionariosViewModel : INotifyPropertyChanged
    {
        private IEnumerable listamarcacoesdesconsiderar;
        /// <summary>
        /// Supplies the localized text shown when the logged-in user lacks the permission needed to
        /// delete a manual punch.
        /// </summary>
        TradutorViewModel TradutorViewModel = new TradutorViewModel();
        /// <summary>
        /// Backs Items. The constructor starts it as an empty ObservableCollection&lt;Item&gt;, but
        /// VerificarData replaces it with a plain List&lt;ItemMarcacao&gt;. From then on, bindings
        /// refresh only when the whole property is reassigned.
        /// </summary>
        private IEnumerable items;
        private IEnumerable listaitemsFuncionarios;
        /// <summary>
        /// Holds the list the employee data panel binds to, normally one item, or null after a
        /// delete or a failed load. The photo and save flows reassign it to refresh the displayed
        /// picture.
        /// </summary>
        private IEnumerable listaitemsdadosFuncionarios;
        private IEnumerable listafuncionariosselecionados;

        private bool frameselecionafuncionario = false;
        private bool framebuscafuncionariosvisible = false;
        private bool stackprincipal;
        /// <summary>
        /// Loading flag. CarregaFuncionarioUnico sets it true on entry, and its callers set it back
        /// to false after they assign the result.
        /// </summary>
        private bool carregandojanela = false;
        private string codigofuncionario;
        private string nomefuncionario;
        /// <summary>
        /// Filled by VerificarData with the hour strings of one employee's manual and disregarded
        /// punches for a day, in time order.
        /// </summary>
        private IList listaMarcacoesDia = null;
        private Uri caminhoFoto;
        private ItemFuncionarios dadositemFuncionarios;
        private int totalfuncionarios;
        private bool framecadastronovofuncionariovisible = false;
        /// <summary>
        /// True when the employee last loaded by CarregaFuncionarioUnico is the device's default
        /// employee, as stored in App.Globais.CodigoFuncionarioColeta.
        /// </summary>
        private bool biometriaativa = false;
        private bool framenfcvisible = false;
        private bool framedadosfuncionariovisible = false;
        private IList listasetores;
        private string setorescolhido;
        private string nomeempresa;
        private byte[] grayImage;
        /// <summary>
        /// Raised by SolicitarRecarregar after a photo is stored without being uploaded, so that a
        /// subscriber can rebuild its view from the local file.
        /// </summary>
        public event EventHandler RecarregarSolicitado;
        /// <summary>
        /// Reads the Ponto_Digital_GPS.Resources.AppResources resource set embedded in this
        /// assembly. Every localized label property below goes through it.
        /// </summary>
        private readonly System.Resources.ResourceManager _resourceManager = new System.Resources.ResourceManager("Ponto_Digital_GPS.Resources.AppResources", typeof(FuncionariosViewModel).Assembly);
        /// <summary>
        /// Looks up the key for CultureInfo.CurrentCulture. ResourceManager falls back to the
        /// neutral resources and returns null when no resource set contains the key, so a bound
        /// label would then show nothing.
        /// </summary>
        private string GetResourceString(string key)
        {
            return _resourceManager.GetString(key, System.Globalization.CultureInfo.CurrentCulture);
        }

        public void SolicitarRecarregar()
        {
            RecarregarSolicitado?.Invoke(this, EventArgs.Empty);
        }
        /// <summary>
        /// Each label property reads the resource again on every get, so a culture change appears
        /// the next time a binding reads it. The key strings must match the resource entries
        /// exactly, including their mixed case.
        /// </summary>
        public string DADOSDOFUNCIONARIO => GetResourceString("DaDOSDOFUNCIONARIO");
        public string CODIGO => GetResourceString("CoDIGO");
        public string CADASTRO => GetResourceString("CaDASTRO");
        public string NOME => GetResourceString("NoME");
        public string CODIGOBARRASMARACAPONTO => GetResourceString("CoDIGOBARRASMARACAPONTO");
        public string MATRICULA => GetResourceString("MaTRICULA");
        public string SALVARALTERACOES => GetResourceString("SaLVARALTERACOES");
        public string LOCALIZARFUNCIONARIOS => GetResourceString("LoCALIZARFUNCIONARIOS");
        public string DIGITESUABUSCA => GetResourceString("DiGITESUABUSCA");
        public string SETOR => GetResourceString("SeTOR");
        public string CARGAHORARIAMENSAL => GetResourceString("CaRGAHORARIAMENSAL");
        public string RG => GetResourceString("Rg");
        public string ENVIARCOMPROVANTEPONTO => GetResourceString("EnVIARCOMPROVANTEPONTO");
        public string CPF => GetResourceString("CpF");
        public string PONTODIGITAL => GetResourceString("PoNTODIGITAL");
        public string CARGO => GetResourceString("CaRGO");
        public string EMAIL => GetResourceString("EmAIL");
        public string NASCIMENTO => GetResourceString("NaSCIMENTO");
        public string CEP => GetResourceString("CeP");
        public string CTPS => GetResourceString("CtPS");
        public string CADASTROATIVO => GetResourceString("CaDASTROATIVO");
        public string UF => GetResourceString("Uf");
        public string LOGRADOURO => GetResourceString("LoGRADOURO");
        public string NUMERO => GetResourceString("NuMERO");
        public string COMPLEMENTO => GetResourceString("CoMPLEMENTO");
        public string SELECIONARFUNCIONARIO => GetResourceString("SeLECIONARFUNCIONARIO");
        public string DATAASERAJUSTADA => GetResourceString("DaTAASERAJUSTADA");
        public string VERIFICAMARCACOESDATA => GetResourceString("VeRIFICAMARCACOESDATA");
        public string LISTAMARCACOES => GetResourceString("LiSTAMARCACOES");
        public string OPCOESDEAJUSTE => GetResourceString("OpCOESDEAJUSTE");
        public string INSERIRMARCACAO => GetResourceString("InSERIRMARCACAO");
        public string DESCONSIDERARMARCACAO => GetResourceString("DeSCONSIDERARMARCACAO");
        public string DIGITEOMOTIVO => GetResourceString("DiGITEOMOTIVO");
        public string CLIQUEPARACONFIRMAR => GetResourceString("ClIQUEPARACONFIRMAR");
        public string SELECIONEOHORARIO => GetResourceString("SeLECIONEOHORARIO");
        public string SEMMARCACOESNADATA => GetResourceString("SeMMARCACOESNADATA");
        public string MODOFUNCIONAMENTO => GetResourceString("MoDOFUNCIONAMENTO");
        public string COMPLETO => GetResourceString("CoMPLETO");
        public string FUNCIONARIOUNICO => GetResourceString("FuNCIONARIOUNICO");
        public string INFOSELECIONEFUNCIONARIO => GetResourceString("InFOSELECIONEFUNCIONARIO");
        public string FUNCIONARIOCODIGO => GetResourceString("FuNCIONARIOCODIGO");
        public string STRINGSETOR => GetResourceString("StRINGSETOR");
        public string STRINGCODIGOBARRAS => GetResourceString("StRINGCODIGOBARRAS");
        public string STRINGCPF => GetResourceString("StRINGCPF");
        public string STRINGMUNICIPIO => GetResourceString("StRINGMUNICIPIO");
        public string STRINGBAIRRO => GetResourceString("StRINGBAIRRO");
        public string SELECIONAR => GetResourceString("SeLECIONAR");
        public string ABRIRCADASTRO => GetResourceString("AbRIRCADASTRO");
        public string SELECIONARCOMOPADRAO => GetResourceString("SeLECIONARCOMOPADRAO");
        public string NAOUTILIZARPADRAO => GetResourceString("NaOUTILIZARPADRAO");
        public string CLIQUEPARAGERAR => GetResourceString("ClIQUEPARAGERAR");
        public string EXIBIRSOMADIARIA => GetResourceString("ExIBIRSOMADIARIA");
        public string STRINGTAMANHOFONTE => GetResourceString("StRINGTAMANHOFONTE");
        public string TODOSFUNCIONARIOSATIVOS => GetResourceString("ToDOSFUNCIONARIOSATIVOS");
        public string ESCOLHEREMPRESA => GetResourceString("EsCOLHEREMPRESA");
        public string FUNCIONARIOSATIVOSPOREMPRESA => GetResourceString("FuNCIONARIOSATIVOSPOREMPRESA");
        public string ESCOLHERFUNCIONARIO => GetResourceString("EsCOLHERFUNCIONARIO");
        public string CARREGARLISTAFUNCIONARIOS => GetResourceString("CaRREGARLISTAFUNCIONARIOS");
        public string SELECIONARTODOS => GetResourceString("SeLECIONARTODOS");
        public string AGUARDEOTERMINO => GetResourceString("AgUARDEOTERMINO");
        public string SELECIONEOFUNCIONARIOUNICO => GetResourceString("SeLECIONEOFUNCIONARIOUNICO");
        public string HORARIOSEESCALAS => GetResourceString("HoRARIOSEESCALAS");
        public string BANCODEHORAS => GetResourceString("BaNCODEHORAS");
        public string GERANDORELATORIO => GetResourceString("GeRANDORELATORIO");
        public string ATESTADO => GetResourceString("AtESTADO");
        public string OUTROS => GetResourceString("OuTROS");
        public string ATRASO => GetResourceString("AtRASO");
        public string NAO => GetResourceString("NaO");
        public string SIM => GetResourceString("SiM");
        public string RELATORIOESPELHODEPONTO => GetResourceString("ReLATORIOESPELHODEPONTO");
        public string FUNCIONARIO => GetResourceString("FuNCIONARIO");
        public string STRINGPIS => GetResourceString("StRINGPIS");
        public string STRINGCARGO => GetResourceString("StRINGCARGO");
        public string ESCALAMENSALNAOSELECIONADA => GetResourceString("EsCALAMENSALNAOSELECIONADA");
        public string PERIODO => GetResourceString("PeRIODO");
        public string CONSTADEMISSAO => GetResourceString("CoNSTADEMISSAO");
        public string SOMA => GetResourceString("SoMA");
        public string COMPENSACAOEMBANCODEHORAS => GetResourceString("CoMPENSACAOEMBANCODEHORAS");
        public string FERIADOFOLGA => GetResourceString("FeRIADOFOLGA");
        public string FERIADO => GetResourceString("FeRIADO");
        public string FALTA => GetResourceString("FaLTA");
        public string LICENCA => GetResourceString("LiCENCA");
        public string FERIAS => GetResourceString("FeRIAS");
        public string STRINGSOMAHORASTRABALHADAS => GetResourceString("StRINGSOMAHORASTRABALHADAS");
        public string STRINGHORASQUEDEVERIAM => GetResourceString("StRINGHORASQUEDEVERIAM");
        public string VALORPORHORA => GetResourceString("VaLORPORHORA");
        public string VALORASERPAGO => GetResourceString("VaLORASERPAGO");
        public string VALORDIARIO => GetResourceString("VaLORDIARIO");
        public string STRINGTOTALDIASTRABALHADOS => GetResourceString("StRINGTOTALDIASTRABALHADOS");
        public string RESUMOEXTRASEDEVERODAS => GetResourceString("ReSUMOEXTRASEDEVERODAS");
        public string SALDONETRO => GetResourceString("SaLDONETRO");
        public string HORASEXTRASDESCONTAR => GetResourceString("HoRASEXTRASDESCONTAR");
        public string HORAEXTRACONVENCIONAL => GetResourceString("HoRAEXTRACONVENCIONAL");
        public string STRINGHORASDEVEDORAS => GetResourceString("StRINGHORASDEVEDORAS");
        public string STRINGHORASEXTRAS => GetResourceString("StRINGHORASEXTRAS");
        public string FOLGASEFERIADOS => GetResourceString("FoLGASEFERIADOS");
        public string STRINGQUANTIDADEFALTAS => GetResourceString("StRINGQUANTIDADEFALTAS");
        public string STRINGTEMPODESCONTADO => GetResourceString("StRINGTEMPODESCONTADO");
        public string STRINGTEMPONOTURNO => GetResourceString("StRINGTEMPONOTURNO");
        public string STRINGTEMPOASERDESCONTADO => GetResourceString("StRINGTEMPOASERDESCONTADO");
        public string STRINGNAOPOSSUIHE => GetResourceString("StRINGNAOPOSSUIHE");
        public string POSSUIHORASEXTRAS => GetResourceString("PoSSUIHORASEXTRAS");
        public string STRINGTEMPOTRABALHADO => GetResourceString("StRINGTEMPOTRABALHADO");
        public string STRINGTOTALIZADORESTOLERANCIA => GetResourceString("StRINGTOTALIZADORESTOLERANCIA");
        public string STRINGMINUTOS => GetResourceString("StRINGMINUTOS");
        public string STRINGTEMPODESCONTADOFALTA => GetResourceString("StRINGTEMPODESCONTADOFALTA");
        public string STRINGACIMA => GetResourceString("StRINGACIMA");
        public string HORASEXTRASNAOEXTRA => GetResourceString("HoRASEXTRASNAOEXTRA");
        public string STRINGINFOAPRESENTACOES => GetResourceString("StRINGINFOAPRESENTACOES");
        public string STRINGTIPO => GetResourceString("StRINGTIPO");
        public string MOTIVODESCRICAO => GetResourceString("MoTIVODESCRICAO");
        public string STRINGNAOHAJUSTIFICATIVAS => GetResourceString("StRINGNAOHAJUSTIFICATIVAS");
        public string HORARIOSCONTRATUAIS => GetResourceString("HoRARIOSCONTRATUAIS");
        public string STRINGENTRADA => GetResourceString("StRINGENTRADA");
        public string STRINGSAIDA => GetResourceString("StRINGSAIDA");
        public string JORNADA => GetResourceString("JoRNADA");
        public string STRINGDATAINICIOCONTAGEM => GetResourceString("StRINGDATAINICIOCONTAGEM");
        public string STRINGDATAFINALCONTAGEM => GetResourceString("StRINGDATAFINALCONTAGEM");
        public string ASSINATURAFUNCIONARIO => GetResourceString("AsSINATURAFUNCIONARIO");
        public string STRINGDATAINICIO => GetResourceString("StRINGDATAINICIO");
        public string STRINGDATAFINAL => GetResourceString("StRINGDATAFINAL");
        public string RELATORIOS => GetResourceString("ReLATORIOS");
        public string GERARRELAORIORESUMIDO => GetResourceString("GeRARRELAORIORESUMIDO");
        /// <summary>
        /// Commands the view binds to. Those assigned in the constructor each call one handler and
        /// pass the bound ItemFuncionarios as the parameter.
        /// </summary>
        public Command<ItemFuncionarios> DadosFuncionarioItemTapped { get; }
        public Command<ItemFuncionarios> SelecionaFuncionarioItemTapped { get; }
        public Command<ItemFuncionarios> SalvarFuncionarioTapped { get; }
        public Command<ItemFuncionarios> ExcluirFuncionarioTapped { get; }
        public Command<ItemFuncionarios> ConsultarCEPTapped { get; }
        public Command<ItemFuncionarios> CargaHorariaFuncionarioTapped { get; }
        public Command<ItemFuncionarios> AlterarFotoFuncionarioTapped { get; }
        public Command<ItemFuncionarios> EnviarEmailFuncionarioTapped { get; }
        public Command<ItemFuncionarios> SelecionaFuncionarioPadraoItemTapped { get; }
        public Command<ItemFuncionarios> AbrirFuncionarioPadraoItemTapped { get; }
        /// <summary>
        /// Bindable list of disregarded punches. Its setter raises PropertyChanged only when a
        /// different instance is assigned.
        /// </summary>
        public IEnumerable ListaMarcacoesDesconsiderar
        {
            get => listamarcacoesdesconsiderar;
            set => SetProperty(ref listamarcacoesdesconsiderar, value);

        }
        public IEnumerable Items
        {
            get => items;
            set => SetProperty(ref items, value);
        }
        public ICommand BiometriaToggledCommand { get; private set; }
        public IEnumerable ListaItemsFuncionarios
        {
            get => listaitemsFuncionarios;
            set => SetProperty(ref listaitemsFuncionarios, value);

        }
        public IEnumerable ListaItemsdadosFuncionarios
        {
            get => listaitemsdadosFuncionarios;
            set => SetProperty(ref listaitemsdadosFuncionarios, value);

        }
        public IEnumerable ListaFuncionariosSelecionados
        {
            get => listafuncionariosselecionados;
            set => SetProperty(ref listafuncionariosselecionados, value);
        }
        public bool FrameSelecionaFuncionario
        {
            get => frameselecionafuncionario;
            set => SetProperty(ref frameselecionafuncionario, value);

        }
        public bool FrameBuscaFuncionariosVisible
        {
            get => framebuscafuncionariosvisible;
            set => SetProperty(ref framebuscafuncionariosvisible, value);

        }
        public bool StackPrincipal
        {
            get => stackprincipal;
            set => SetProperty(ref stackprincipal, value);

        }
        public bool CarregandoJanela
        {
            get => carregandojanela;
            set => SetProperty(ref carregandojanela, value);

        }
        public string CodigoFuncionario
        {
            get => codigofuncionario;
            set => SetProperty(ref codigofuncionario, value);

        }
        public string NomeFuncionario
        {
            get => nomefuncionario;
            set => SetProperty(ref nomefuncionario, value);

        }
        public IList ListaMarcacoesDia
        {
            get => listaMarcacoesDia;
            set => SetProperty(ref listaMarcacoesDia, value);
        }
        public Uri CaminhoFoto
        {
            get => caminhoFoto;
            set => SetProperty(ref caminhoFoto, value);
        }
        public ItemFuncionarios DadosItemFuncionarios
        {
            get => dadositemFuncionarios;
            set => SetProperty(ref dadositemFuncionarios, value);
        }
        public int TotalFuncionarios
        {
            get => totalfuncionarios;
            set => SetProperty(ref totalfuncionarios, value);
        }
        public bool FrameCadastroNovoFuncionarioVisible
        {
            get => framecadastronovofuncionariovisible;
            set => SetProperty(ref framecadastronovofuncionariovisible, value);

        }
        public bool VERIFICABIOMETRIAATIVA
        {
            get => biometriaativa;
            set => SetProperty(ref biometriaativa, value);
        }
        public bool FrameNFCVisible
        {
            get => framenfcvisible;
            set => SetProperty(ref framenfcvisible, value);
        }
        public bool FrameDadosFuncionarioVisible
        {
            get => framedadosfuncionariovisible;
            set => SetProperty(ref framedadosfuncionariovisible, value);
        }
        public IList ListaSetores
        {
            get => listasetores;
            set => SetProperty(ref listasetores, value);
        }
        public string SetorEscolhido
        {
            get => setorescolhido;
            set => SetProperty(ref setorescolhido, value);
        }
        public string NOMEEMPRESA
        {
            get => nomeempresa;
            set => SetProperty(ref nomeempresa, value);
        }
        public Command<Item> ItemTapped { get; }
        /// <summary>
        /// Opens the map link of a punch row. Rows without coordinates carry an empty urlmapa, and
        /// the handler then shows an alert.
        /// </summary>
        public Command<ItemMarcacao> ItemCompartilhaTapped { get; }
        /// <summary>
        /// Deletes a manual punch row. The row's desconsiderado flag decides which store the record
        /// is removed from.
        /// </summary>
        public Command<ItemMarcacao> ItemExcluiInseridoTapped { get; }
        public Command<ItemFuncionarios> Atualizar_Foto_FuncionarioTapped { get; }
        public Command<ItemFuncionarios> Excluir_Foto_FuncionarioTapped { get; }
        ImageSource iMAGEMQRCODE;
        public ImageSource IMAGEMQRCODE
        {
            get => iMAGEMQRCODE;
            set => SetProperty(ref iMAGEMQRCODE, value);
        }

        /// <summary>
        /// Creates each command once and exposes it through a get-only property, so the view binds
        /// to fixed instances. Items starts as an empty ObservableCollection so that a bound list
        /// has a source before VerificarData first runs.
        /// </summary>
        public FuncionariosViewModel()
        {
            DadosFuncionarioItemTapped = new Command<ItemFuncionarios>(OnDadosFuncionarioItemSelected);
            SalvarFuncionarioTapped = new Command<ItemFuncionarios>(SalvarFuncionarioItemSelected);
            ExcluirFuncionarioTapped = new Command<ItemFuncionarios>(ExcluirFuncionario);
            ConsultarCEPTapped = new Command<ItemFuncionarios>(JanelaConsultarCEP);
            CargaHorariaFuncionarioTapped = new Command<ItemFuncionarios>(AbrirCargaHorariaFuncionario);
            Items = new System.Collections.ObjectModel.ObservableCollection<Item>();
            ItemCompartilhaTapped = new Command<ItemMarcacao>(OnItemCompartilhaSelected);
            ItemExcluiInseridoTapped = new Command<ItemMarcacao>(OnItemExcluiSelected);
            AlterarFotoFuncionarioTapped = new Command<ItemFuncionarios>(AlteraFotoFuncionario);
            BiometriaToggledCommand = new Command<bool>(OptBiometria_Toggled);
            EnviarEmailFuncionarioTapped = new Command<ItemFuncionarios>(EnviarComprovanteTeste);
            SelecionaFuncionarioPadraoItemTapped = new Command<ItemFuncionarios>(Selecionar_Funcionario_Padrao);
            AbrirFuncionarioPadraoItemTapped = new Command<ItemFuncionarios>(Abrir_Funcionario_Padrao);

            Atualizar_Foto_FuncionarioTapped = new Command<ItemFuncionarios>(Atualizar_Foto_Funcionario_Tapped);
            Excluir_Foto_FuncionarioTapped = new Command<ItemFuncionarios>(Excluir_Foto_Funcionario_Tapped);


        }

        /// <summary>
        /// Removes an employee's colour file and _pb file from the server. The paths are built
        /// exactly as at capture and passed to FuncoesFTP.ExcluirArquivoServidor, and only the
        /// colour deletion's message is shown. Outside Premium mode the method does nothing. The
        /// method itself deletes no local file in either mode.
        /// </summary>
        private async void Excluir_Foto_Funcionario_Tapped(ItemFuncionarios funcionarios)
        {
            // Uses the same folder and naming as Picfoto_ClickedAsync, so the names sent for
            // deletion match the names that were uploaded. For example, code 42 gives
            // .../fotos/42_funcionarios.jpg and .../fotos/42_funcionarios_pb.jpg.
            string pastaFotos = Path.Combine(FileSystem.AppDataDirectory, "fotos");
            string caminhoFoto = Path.Combine(pastaFotos, $"{funcionarios.codigo}_funcionarios.jpg");
            string caminhoFotoPB = Path.Combine(pastaFotos, $"{funcionarios.codigo}_funcionarios_pb.jpg");

            // The full local path goes in Name, matching the shape of ItemArmazenamento that the
            // upload flows pass to FuncoesFTP.
            ItemArmazenamento itemArmazenamento = new()
            {
                Directory = "fotos",
                SaveToAlbum = true,
                Name = caminhoFoto
            };
            if (App.Globais.Premium)
            {
                string msgtext = FuncoesFTP.ExcluirArquivoServidor(itemArmazenamento);
                ItemArmazenamento itemArmazenamentopb = new()
                {
                    Directory = "fotos",
                    SaveToAlbum = true,
                    Name = caminhoFotoPB
                };
                if (App.Globais.Premium)
                {
                    FuncoesFTP.ExcluirArquivoServidor(itemArmazenamentopb);
                }
                // Shows the text returned by the colour-file deletion whatever it says. The result
                // of the _pb deletion is not reported.
                DependencyService.Get<IMessage>().ShortAlert(msgtext);
                // Reloads the employee so that FotoCapa is rebuilt. CarregaFuncionarioUnico sets
                // CarregandoJanela to true, which is why the flag is cleared right after.
                ListaItemsdadosFuncionarios = CarregaFuncionarioUnico(funcionarios.codigo, false);
                CarregandoJanela = false;
            }
        }
        /// <summary>
        /// Draws original through a fixed 4x5 colour matrix into a new bitmap of the same size and
        /// returns it encoded as JPEG at quality 50. The source bitmap is left unchanged and stays
        /// owned by the caller.
        /// </summary>
        private byte[] ConverterParaPretoBranco(SkiaSharp.SKBitmap original)
        {
            // A separate target bitmap leaves the source intact, so a caller can still encode or
            // reuse the original after this call.
            var pbBitmap = new SkiaSharp.SKBitmap(original.Width, original.Height, isOpaque: false);
            // Converte para preto e branco
            using (var canvas = new SkiaSharp.SKCanvas(pbBitmap))
            {
                using (var paint = new SkiaSharp.SKPaint())
                {
                    float[] colorMatrix = new float[]
                    {
                0.3f, 0.59f, 0.11f, 0, 0, // Red
                0.3f, 0.59f, 0.11f, 0, 0, // Green
                0.3f, 0.59f, 0.11f, 0, 0, // Blue
                0, 0, 0, 1, 0
                    };
                    // The filter is applied to each pixel as DrawBitmap runs, so the target
                    // receives the matrix result instead of the original colours. The last matrix
                    // row passes alpha through unchanged.
                    paint.ColorFilter = SkiaSharp.SKColorFilter.CreateColorMatrix(colorMatrix);
                    canvas.DrawBitmap(original, new SkiaSharp.SKRect(0, 0, original.Width, original.Height), paint);
                }
            }
            // Converte SKBitmap para byte[]
            using (var image = SkiaSharp.SKImage.FromBitmap(pbBitmap))
            using (var data = image.Encode(SkiaSharp.SKEncodedImageFormat.Jpeg, 50))
            {
                // JPEG stores no alpha channel, so the transparency that isOpaque:false allows is
                // dropped when the bytes are produced.
                return data.ToArray();
            }
        }

        /// <summary>
        /// Applies the same colour-matrix draw as ConverterParaPretoBranco but returns the bitmap
        /// itself without encoding it. The caller must dispose the result.
        /// </summary>
        private SkiaSharp.SKBitmap ConverterParaEscalaVerde(SkiaSharp.SKBitmap original)
        {
            var pbBitmap = new SkiaSharp.SKBitmap(original.Width, original.Height, isOpaque: false);
            using (var canvas = new SkiaSharp.SKCanvas(pbBitmap))
            {
                using (var paint = new SkiaSharp.SKPaint())
                {
                    float[] colorMatrix = new float[]
                    {
            0.3f, 0.59f, 0.11f, 0, 0, // Vermelho
            0.3f, 0.59f, 0.11f, 0, 0, // Verde
            0.3f, 0.59f, 0.11f, 0, 0, // Azul
            0, 0, 0, 1, 0            // Alfa
                    };
                    paint.ColorFilter = SkiaSharp.SKColorFilter.CreateColorMatrix(colorMatrix);
                    canvas.DrawBitmap(original, new SkiaSharp.SKRect(0, 0, original.Width, original.Height), paint);
                }
            }
            return pbBitmap;

        }

        // Método para obter a foto do servidor
        public SkiaSharp.SKBitmap RetornaFotoServidor(string codigo, int tipo, int tipobase, string strConexaobasesdedados, string Caminholocal)
        {
            // Reads the rows in the fotos table that match codigo and tipo, through MySqlConnector
            // when tipobase is 2 and through SqlClient otherwise. It writes the arquivo blob from
            // the last matching row to Caminholocal and decodes it into an SKBitmap. It returns
            // null when no blob is found, when the blob is empty, or when any step throws; the
            // error text only goes to the console.
            DataTable dt = new DataTable();
            DataSet ds = new DataSet();

            byte[] img = null;

            switch (tipo)
            {
                case 1: // FOTO PONTO
                    break;

                case 2: // FOTO FUNCIONARIO
                    break;

                case 3: // COLETOR
                    break;

                case 4: // ASSINATURA
                    break;

                case 5: // ESPELHO DE PONTO
                    break;

                case 6: // Comprovante Ponto Online
                    break;

                case 7: // Comprovante Ponto Off line
                    break;

                case 8: // Foto Acesso
                    break;
            }
            string filevaiabrir = Caminholocal;

            try
            {
                // tipobase 2 selects the MySQL provider, and every other value, including 0, uses
                // SQL Server. Both branches run the same parameterized query, so codigo and tipo
                // are never spliced into the SQL text.
                if (tipobase == 2)
                {
                    using (MySqlConnector.MySqlConnection con = new MySqlConnector.MySqlConnection(strConexaobasesdedados))
                    {
                        using (MySqlConnector.MySqlCommand cmd = new MySqlConnector.MySqlCommand("SELECT * FROM fotos WHERE codigo = @codigo AND tipo = @tipo", con))
                        {
                            // A null codigo is sent as an empty string instead of DBNull. tipo is
                            // sent as text, so 2 is sent as "2".
                            cmd.Parameters.AddWithValue("@codigo", codigo ?? "");
                            cmd.Parameters.AddWithValue("@tipo", tipo.ToString());
                            con.Open();
                            using (MySqlConnector.MySqlDataAdapter da = new MySqlConnector.MySqlDataAdapter(cmd))
                            {
                                // Fill creates Tables[0] even when no row matches, so dt is then
                                // an empty table, the loop below does not run and img stays null.
                                da.Fill(ds);
                                dt = ds.Tables[0];
                            }
                        }
                    }
                }
                else
                {
                    using (SqlConnection con = new SqlConnection(strConexaobasesdedados))
                    {
                        // Runs the same query text through SqlClient. The @ parameter names are
                        // understood by both providers, which is why the two branches can share
                        // the SQL.
                        using (SqlCommand cmd = new SqlCommand("SELECT * FROM fotos WHERE codigo = @codigo AND tipo = @tipo", con))
                        {
                            cmd.Parameters.AddWithValue("@codigo", codigo ?? "");
                            cmd.Parameters.AddWithValue("@tipo", tipo.ToString());
                            con.Open();

                            using (SqlDataAdapter da = new SqlDataAdapter(cmd))
                            {
                                da.Fill(ds);
                                dt = ds.Tables[0];
                            }
                        }
                    }
                }

                // Obter a imagem da coluna "arquivo"
                foreach (DataRow item in dt.Rows)
                {
                    // When several rows match, each one overwrites img, so the last row returned
                    // wins. A DBNull or non-binary column becomes null through the as cast.
                    img = item["arquivo"] as byte[];
                }

                // A missing or zero-length blob is treated as "no photo" and the method returns
                // null before anything is written to disk.
                if (img != null && img.Length > 0)
                {
                    // The raw bytes are written to Caminholocal before decoding and replace any
                    // earlier file there. The cached copy therefore exists even if decoding then
                    // fails.
                    System.IO.File.WriteAllBytes(filevaiabrir, img);

                    // Carregar a imagem a partir do array de bytes usando SkiaSharp
                    using (var ms = new System.IO.MemoryStream(img))
                    {
                        // SKBitmap.Decode returns null for bytes it cannot decode. Callers get
                        // null here as well as in the not-found and error cases.
                        return SkiaSharp.SKBitmap.Decode(ms);
                    }
                }
                else
                {
                    return null;
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("Erro: " + ex.Message);
                return null;
            }
        }




        /// <summary>
        /// Re-publishes an employee photo that is already stored in the database.
        /// RetornaFotoServidor fetches tipo 2 and caches it at the colour path, the _pb copy is
        /// rebuilt from it, and in Premium mode both files are uploaded. The list is reloaded only
        /// when both uploads return a numeric result. A null photo gives the "not found" alert.
        /// </summary>
        private async void Atualizar_Foto_Funcionario_Tapped(ItemFuncionarios funcionarios)
        {



            string pasta = Path.Combine(FileSystem.AppDataDirectory, "fotos");
            if (!Directory.Exists(pasta))
                Directory.CreateDirectory(pasta);

            string caminhoFoto = Path.Combine(pasta, $"{funcionarios.codigo}_funcionarios.jpg");
            string caminhoFotoPB = Path.Combine(pasta, $"{funcionarios.codigo}_funcionarios_pb.jpg");
            string cpfcgcexib = App.Globais.ConexaoClienteCNPJ.Replace(".", "").Replace("-", "").Replace("/", "").Replace("\\", "").Trim();
            // caminhoFoto is both the cache target of the download and the source of the later
            // upload, so the upload sends exactly the bytes that were read from the database.
            SkiaSharp.SKBitmap foto = RetornaFotoServidor(funcionarios.codigo.ToString(), 2, App.Globais.tipobase, App.Globais.ConexaoClienteCrypt, caminhoFoto);

            if (foto != null)
            {
                // Rebuilds the _pb file with the same matrix and JPEG quality 50 that the capture
                // flow uses, so the two files stay consistent.
                byte[] bytesPB = ConverterParaPretoBrancoReducaoArquivo(foto);
                System.IO.File.WriteAllBytes(caminhoFotoPB, bytesPB);

                ItemArmazenamento itemArmazenamento = new()
                {
                    Directory = "fotos",
                    SaveToAlbum = true,
                    Name = caminhoFoto
                };
                string msgtext = "";
                if (App.Globais.Premium)
                {
                    // msgtext stays empty when the account is not Premium, and the combined
                    // IsNumeric check below then fails.
                    msgtext = FuncoesFTP.GravarArquivoServidor(itemArmazenamento, caminhoFoto);
                }

                ItemArmazenamento itemArmazenamentopb = new()
                {
                    Directory = "fotos",
                    SaveToAlbum = true,
                    Name = caminhoFotoPB
                };
                if (App.Globais.Premium)
                {
                    string msgtexts = FuncoesFTP.GravarArquivoServidor(itemArmazenamentopb, caminhoFotoPB);
                    // A numeric return from GravarArquivoServidor is how a successful transfer is
                    // recognised here. Both results must be numeric before the list is reloaded
                    // and the loading flag is cleared.
                    if (FuncoesXm.IsNumeric(msgtext) && FuncoesXm.IsNumeric(msgtexts))
                    {
                        ListaItemsdadosFuncionarios = CarregaFuncionarioUnico(funcionarios.codigo, false);
                        CarregandoJanela = false;
                        return;

                    }



                }
            }
            else
            {
                DependencyService.Get<IMessage>().ShortAlert("Foto não encontrada!");
            }
        }
        /// <summary>
        /// Same draw-and-encode as ConverterParaPretoBranco: a matrix-filtered copy of the same
        /// size drawn into an explicit destination rectangle and returned as JPEG bytes at quality
        /// 50.
        /// </summary>
        private byte[] ConverterParaPretoBrancoReducaoArquivo2(SkiaSharp.SKBitmap original)
        {
            var pbBitmap = new SkiaSharp.SKBitmap(original.Width, original.Height, isOpaque: false);
            using (var canvas = new SkiaSharp.SKCanvas(pbBitmap))
            {
                using (var paint = new SkiaSharp.SKPaint())
                {
                    float[] colorMatrix = new float[]
                    {
                0.3f, 0.59f, 0.11f, 0, 0, // Red
                0.3f, 0.59f, 0.11f, 0, 0, // Green
                0.3f, 0.59f, 0.11f, 0, 0, // Blue
                0, 0, 0, 1, 0
                    };
                    paint.ColorFilter = SkiaSharp.SKColorFilter.CreateColorMatrix(colorMatrix);
                    canvas.DrawBitmap(original, new SkiaSharp.SKRect(0, 0, original.Width, original.Height), paint);
                }
            }

            using (var image = SkiaSharp.SKImage.FromBitmap(pbBitmap))
            using (var data = image.Encode(SkiaSharp.SKEncodedImageFormat.Jpeg, 50))
            {
                return data.ToArray();
            }
        }

        /// <summary>
        /// Stores the code in App.Globais.CodigoFuncionarioemTela before pushing the Funcionarios
        /// page, because that global is how the new page learns which employee to show. The
        /// explicit cast throws InvalidCastException if MainPage is not a NavigableElement.
        /// </summary>
        private async void Abrir_Funcionario_Padrao(ItemFuncionarios funcionarios)
        {
            App.Globais.CodigoFuncionarioemTela = funcionarios.codigo;
            await ((NavigableElement)Xamarin.Forms.Application.Current.MainPage).Navigation.PushAsync(new Funcionarios(), true);
        }

        /// <summary>
        /// Saves the record before opening the CEP lookup, so the values typed so far are persisted
        /// and obs gains an audit line. CodigoFuncionarioemTela tells the lookup page which
        /// employee it fills.
        /// </summary>
        private async void JanelaConsultarCEP(ItemFuncionarios funcionarios)
        {
            SalvarFuncionarioItemSelected(funcionarios);
            App.Globais.CodigoFuncionarioemTela = funcionarios.codigo;
            await ((NavigableElement)Xamarin.Forms.Application.Current.MainPage).Navigation.PushAsync(new ConsultaCep());
        }


        /// <summary>
        /// Records the default employee in two places. The OPCOESValornumerico preference persists
        /// across app restarts, and App.Globais.CodigoFuncionarioColeta is read right away by the
        /// list loaders to set BIOMETRIAATIVA.
        /// </summary>
        private void Selecionar_Funcionario_Padrao(ItemFuncionarios funcionarios)
        {
            Preferences.Set("OPCOESValornumerico", funcionarios.codigo.ToString());
            App.Globais.CodigoFuncionarioColeta = funcionarios.codigo;
            DependencyService.Get<IMessage>().ShortAlert("FUNCIONÁRIO: " + funcionarios.nome + " CONFIGURADO COMO PADRÃO NESTE DISPOSITIVO!");

        }

        ///////////////////////////ENVIAR COMPROVANTE TESTE
        private void EnviarComprovanteTeste(ItemFuncionarios funcionarios)
        {
            // Saves the record first, so the receipt uses current data, then sends a receipt
            // stamped with the current date (dd/MM/yyyy) and time (HH:mm) and a fixed test status.
            // The confirmation alert appears only when Utilitarios returns true, and a failure
            // produces no message.
            SalvarFuncionarioItemSelected(funcionarios);
            ItemFuncionarios funcionariomarcacao = new ItemFuncionarios();
            DateTime DataHora = DateTime.Now;
            funcionariomarcacao.nome = funcionarios.nome;
            funcionariomarcacao = funcionarios;
            string Status = "ENVIO TESTE DE ENVIO DE COMPROVANTE";
            if (Utilitarios.Enviaremailconfimacaodeponto(funcionariomarcacao, DataHora.ToString("dd/MM/yyyy"), DataHora.ToString("HH:mm"), Status, false))
            {
                DependencyService.Get<IMessage>().ShortAlert("COMPROVANTE ENVIADO!");
            }
        }

        //eventhandler
        private async void OptBiometria_Toggled(bool value)
        {
        }

        private async void HabilitarBiometria(ItemFuncionarios obj)
        {
        }

        /// <summary>
        /// Command entry for taking a new photo. Picfoto_ClickedAsync catches its own exceptions,
        /// so nothing escapes this async void handler.
        /// </summary>
        private async void AlteraFotoFuncionario(ItemFuncionarios funcionarios)
        {
            await Picfoto_ClickedAsync(funcionarios);
        }

        /// <summary>
        /// Capture flow that rotates every iOS and Android photo by 90 degrees, halves its size,
        /// writes it as JPEG at quality 75 through a file in the cache directory, and uploads it in
        /// Premium mode.
        /// </summary>
        private async Task Picfoto_ClickedAsync_old2(ItemFuncionarios obj)
        {
            try
            {
                int codigobusca = obj.codigo;
                DevicePlatform devplat = DeviceInfo.Platform;

                string plataforma = devplat.ToString();

                // Requests camera access only when it is not already granted. A denial leaves
                // status other than Granted and the method returns without a message.
                var status = await Permissions.CheckStatusAsync<Permissions.Camera>();
                if (status != PermissionStatus.Granted)
                    status = await Permissions.RequestAsync<Permissions.Camera>();
                if (status == PermissionStatus.Granted)
                {
                    string cpfcgcexib = App.Globais.ConexaoClienteCNPJ.Replace(".", "").Replace("/", "").Replace("-", "").Trim();
                    string pasta = Path.Combine(FileSystem.AppDataDirectory, "fotos");
                    string nomeArquivopb = codigobusca.ToString() + "_funcionarios_pb.jpg";
                    string caminhoFotoGray = Path.Combine(pasta, nomeArquivopb);
                    string caminhoFotoPB = Path.Combine(pasta, $"{obj.codigo}_funcionarios_pb.jpg");
                    if (!Directory.Exists(pasta))
                        Directory.CreateDirectory(pasta);

                    var photo = await MediaPicker.CapturePhotoAsync(new MediaPickerOptions
                    {
                        Title = "FOTO DO FUNCIONÁRIO"
                    });

                    if (photo != null)
                    {
                        using (var stream = await photo.OpenReadAsync())
                        {
                            string nomeArquivo = codigobusca.ToString() + "_funcionarios.jpg";
                            string caminhoFoto = Path.Combine(pasta, nomeArquivo);
                            if (!Directory.Exists(pasta))
                                Directory.CreateDirectory(pasta);
                            using (var fileStream = File.OpenWrite(caminhoFoto))
                            {

                                await stream.CopyToAsync(fileStream);
                            }
                            if (File.Exists(caminhoFoto))
                            {
                                try
                                {
                                    using (var inputStream = File.OpenRead(caminhoFoto))
                                    using (var originalBitmap = SkiaSharp.SKBitmap.Decode(inputStream))
                                    {
                                        SkiaSharp.SKBitmap bitmapRotacionado = originalBitmap;

                                        // No IOS e no ANDROID a imagem é rotacionada em 90 graus
                                        if (plataforma.ToUpper() == "IOS" || plataforma.ToUpper() == "ANDROID")
                                        {
                                            // A 90-degree turn swaps the dimensions, so the target
                                            // is Height x Width. Translating by the new width
                                            // first keeps the rotated image inside the canvas.
                                            bitmapRotacionado = new SkiaSharp.SKBitmap(originalBitmap.Height, originalBitmap.Width, false);
                                            using (var canvas = new SkiaSharp.SKCanvas(bitmapRotacionado))
                                            {
                                                canvas.Translate(bitmapRotacionado.Width, 0);
                                                canvas.RotateDegrees(90);
                                                canvas.DrawBitmap(originalBitmap, 0, 0);
                                            }
                                        }

                                        // Redimensiona a imagem para metade da resolução
                                        var resizedBitmap = bitmapRotacionado.Resize(new SkiaSharp.SKImageInfo(bitmapRotacionado.Width / 2, bitmapRotacionado.Height / 2), SkiaSharp.SKFilterQuality.High);
                                        // Keeps the resized bitmap in FotoRedimensionada so it
                                        // outlives the using block that disposes originalBitmap.
                                        FotoRedimensionada = resizedBitmap;

                                        using (var image = SkiaSharp.SKImage.FromBitmap(resizedBitmap))
                                        {
                                            var data = image.Encode(SkiaSharp.SKEncodedImageFormat.Jpeg, 75);
                                            // The temporary name contains the time down to the
                                            // second (HHmmssddMMyyyy), so captures taken in
                                            // different seconds do not share a cache file.
                                            string caminhoTemporario = Path.Combine(FileSystem.CacheDirectory, "processed_photo" + DateTime.Now.ToString("HHmmssddMMyyyy") + ".jpg");
                                            using (var outputStream = File.OpenWrite(caminhoTemporario))
                                            {
                                                data.SaveTo(outputStream);
                                            }
                                            string nomeArquivoFinal = codigobusca.ToString() + "_funcionarios.jpg";
                                            string caminhoFinal = Path.Combine(pasta, nomeArquivoFinal);
                                            // FuncoesXm.CopiarFotoLocal moves the processed JPEG
                                            // to the final {codigo}_funcionarios.jpg path, and
                                            // caminhoFoto is pointed at it for the upload step.
                                            FuncoesXm.CopiarFotoLocal(caminhoTemporario, caminhoFinal);
                                            caminhoFoto = caminhoFinal;
                                            Console.WriteLine("Foto tirada e processada: " + caminhoTemporario);
                                        }
                                    }
                                }
                                catch (Exception ex)
                                {
                                    DependencyService.Get<IMessage>().ShortAlert("Erro ao processar a foto: " + ex.Message);
                                }

                                var itemArmazenamento = new ItemArmazenamento
                                {
                                    Directory = "fotos",
                                    SaveToAlbum = true,
                                    Name = caminhoFoto
                                };

                                string msgtext = "";
                                if (App.Globais.Premium)
                                {
                                    msgtext = FuncoesFTP.GravarArquivoServidor(itemArmazenamento, caminhoFoto);
                                    if (FuncoesXm.IsNumeric(msgtext))
                                    {
                                        using (SkiaSharp.SKImage image = SkiaSharp.SKImage.FromBitmap(null))
                                        using (SkiaSharp.SKData dataredesz = image.Encode(SkiaSharp.SKEncodedImageFormat.Jpeg, 80))
                                        using (System.IO.FileStream fileStreamred = File.OpenWrite(caminhoFotoPB))
                                        {
                                            dataredesz.SaveTo(fileStreamred);
                                        }
                                        FuncoesFTP.GravarArquivoServidor(new ItemArmazenamento { Directory = "fotos", SaveToAlbum = true, Name = caminhoFotoPB }, caminhoFotoPB);
                                        ListaItemsdadosFuncionarios = CarregaFuncionarioUnico(obj.codigo, false);
                                        CarregandoJanela = false;
                                        return;
                                    }
                                    DependencyService.Get<IMessage>().ShortAlert(msgtext);
                                    return;
                                }

                                // Without Premium nothing is uploaded. The code goes to
                                // App.Globais, RecarregarSolicitado is raised, and the employee is
                                // reloaded from the offline store.
                                App.Globais.codigofuncionario = obj.codigo;
                                SolicitarRecarregar();
                                ListaItemsdadosFuncionarios = CarregaFuncionarioUnico(obj.codigo, false);
                            }
                            else
                            {
                                DependencyService.Get<IMessage>().ShortAlert("Não foi possível salvar a foto neste dispositivo!");
                            }
                        }
                    }
                    else
                    {
                        DependencyService.Get<IMessage>().ShortAlert("Você deve Permitir a Utilização da Câmera!");
                    }
                }

            }

            catch (Exception ex)
            {
                DependencyService.Get<IMessage>().ShortAlert("Erro ao Capturar Imagem:" + ex.Message);
            }
        }
        /// <summary>
        /// Takes a new photo and produces the two files the rest of the screen expects:
        /// {codigo}_funcionarios.jpg (rotated when needed, half size, JPEG quality 75) and
        /// {codigo}_funcionarios_pb.jpg (colour-matrix copy, JPEG quality 50), both under
        /// AppData/fotos. In Premium mode both are sent through EnviarFotoAoServidor. Otherwise
        /// RecarregarSolicitado is raised and the employee is reloaded locally. Errors end in a
        /// short alert instead of an exception.
        /// </summary>
        private async Task Picfoto_ClickedAsync(ItemFuncionarios obj)
        {
            try
            {
                int codigobusca = obj.codigo;
                // The platform name is upper-cased once, so the rotation test below can compare it
                // to "IOS" and "ANDROID" directly.
                string plataforma = DeviceInfo.Platform.ToString().ToUpper();

                // Requests camera access only when it is not already granted. A denial skips the
                // whole capture without showing a message.
                var status = await Permissions.CheckStatusAsync<Permissions.Camera>();
                if (status != PermissionStatus.Granted)
                    status = await Permissions.RequestAsync<Permissions.Camera>();

                if (status == PermissionStatus.Granted)
                {
                    // Both paths depend only on the employee code, so a new capture always
                    // replaces the employee's previous pair of files.
                    string pasta = Path.Combine(FileSystem.AppDataDirectory, "fotos");
                    string caminhoFoto = Path.Combine(pasta, $"{codigobusca}_funcionarios.jpg");
                    string caminhoFotoPB = Path.Combine(pasta, $"{codigobusca}_funcionarios_pb.jpg");

                    // Cria a pasta se não existir
                    if (!Directory.Exists(pasta))
                        Directory.CreateDirectory(pasta);
                    // CapturePhotoAsync returns null when the user cancels the camera, which leads
                    // to the alert in the else branch.
                    var photo = await MediaPicker.CapturePhotoAsync(new MediaPickerOptions
                    {
                        Title = "FOTO DO FUNCIONÁRIO"
                    });

                    if (photo != null)
                    {
                        // The raw capture is written to the final colour path first so that
                        // SkiaSharp can decode it from disk. File.WriteAllBytes below then
                        // replaces the whole file with the processed JPEG.
                        using (var stream = await photo.OpenReadAsync())
                        using (var fileStream = File.OpenWrite(caminhoFoto))
                        {
                            await stream.CopyToAsync(fileStream);
                        }

                        if (File.Exists(caminhoFoto))
                        {
                            try
                            {
                                // Reduzir resolução da imagem original
                                using (var inputStream = File.OpenRead(caminhoFoto))
                                using (var originalBitmap = SkiaSharp.SKBitmap.Decode(inputStream))
                                {
                                    // Starts as the decoded bitmap, so when no rotation applies
                                    // the rest of the code works on the original directly.
                                    SkiaSharp.SKBitmap bitmapRotacionado = originalBitmap;

                                    // No IOS rotaciona sempre; no ANDROID, só se a imagem estiver em pé
                                    if (plataforma == "IOS" || plataforma == "ANDROID" && originalBitmap.Width < originalBitmap.Height)
                                    {
                                        // && binds more tightly than ||, so iOS always rotates and
                                        // Android rotates only when the decoded image is taller
                                        // than wide. For example, a 3000x4000 Android capture
                                        // becomes 4000x3000, while a 4000x3000 capture is left as
                                        // it is.
                                        bitmapRotacionado = RotateBitmap(originalBitmap, 90); // Função para rotacionar o bitmap
                                    }

                                    // Redimensiona a imagem para metade da resolução
                                    var resizedBitmap = bitmapRotacionado.Resize(new SkiaSharp.SKImageInfo(bitmapRotacionado.Width / 2, bitmapRotacionado.Height / 2), SkiaSharp.SKFilterQuality.High);

                                    // Salva a versão colorida reduzida
                                    using (var image = SkiaSharp.SKImage.FromBitmap(resizedBitmap))
                                    using (var data = image.Encode(SkiaSharp.SKEncodedImageFormat.Jpeg, 75))
                                    {
                                        // Halving uses integer division, so a 4000x3000 bitmap
                                        // becomes 2000x1500 and odd sizes round down (4001 becomes
                                        // 2000). The colour file is then replaced with JPEG
                                        // quality 75.
                                        File.WriteAllBytes(caminhoFoto, data.ToArray());
                                    }

                                    // Converter para preto e branco e salvar
                                    byte[] grayImage = ConverterParaPretoBrancoReducaoArquivo(resizedBitmap); // Função de conversão grayscale
                                    // The _pb copy is made from the resized bitmap, not the
                                    // original, so both files have the same dimensions.
                                    File.WriteAllBytes(caminhoFotoPB, grayImage);
                                }

                                // The upload runs only after both local files are written, because
                                // EnviarFotoAoServidor reads them from disk.
                                if (App.Globais.Premium)
                                {
                                    EnviarFotoAoServidor(caminhoFoto, caminhoFotoPB, obj.codigo);
                                }
                                else
                                {
                                    // Offline mode: the code in App.Globais and the
                                    // RecarregarSolicitado event let a subscriber rebuild its
                                    // view. The reload through CarregaFuncionarioUnico then copies
                                    // the new file to a freshly suffixed path.
                                    App.Globais.codigofuncionario = obj.codigo;
                                    SolicitarRecarregar();

                                    ListaItemsdadosFuncionarios = CarregaFuncionarioUnico(obj.codigo, false);
                                }
                            }
                            catch (Exception ex)
                            {
                                DependencyService.Get<IMessage>().ShortAlert("Erro ao processar a foto: " + ex.Message);
                            }
                        }
                        else
                        {
                            DependencyService.Get<IMessage>().ShortAlert("Não foi possível salvar a foto neste dispositivo!");
                        }
                    }
                    else
                    {
                        DependencyService.Get<IMessage>().ShortAlert("Você deve Permitir a Utilização da Câmera!");
                    }
                }
            }
            catch (Exception ex)
            {
                DependencyService.Get<IMessage>().ShortAlert("Erro ao Capturar Imagem: " + ex.Message);
            }
        }

        /// <summary>
        /// Creates a Height x Width target, translates by its width and then rotates. With angle 90
        /// this maps the source top-left corner to the target top-right, a clockwise turn that
        /// fills the target exactly. For example, a 3000x4000 input gives a 4000x3000 output. The
        /// caller owns and disposes both bitmaps.
        /// </summary>
        private SkiaSharp.SKBitmap RotateBitmap(SkiaSharp.SKBitmap bitmap, float angle)
        {
            SkiaSharp.SKBitmap rotatedBitmap = new SkiaSharp.SKBitmap(bitmap.Height, bitmap.Width);

            using (var canvas = new SkiaSharp.SKCanvas(rotatedBitmap))
            {
                canvas.Translate(rotatedBitmap.Width, 0);
                canvas.RotateDegrees(angle);
                canvas.DrawBitmap(bitmap, 0, 0);
            }

            return rotatedBitmap;
        }
        /// <summary>
        /// Used by both the capture flow and the re-upload flow. It draws original at (0,0) through
        /// the colour matrix into a bitmap of the same size and returns JPEG bytes at quality 50,
        /// which are written as the _pb file.
        /// </summary>
        private byte[] ConverterParaPretoBrancoReducaoArquivo(SkiaSharp.SKBitmap original)
        {
            var pbBitmap = new SkiaSharp.SKBitmap(original.Width, original.Height, isOpaque: false);

            // Converte para preto e branco
            using (var canvas = new SkiaSharp.SKCanvas(pbBitmap))
            using (var paint = new SkiaSharp.SKPaint())
            {
                float[] colorMatrix = new float[]
                {
            0.3f, 0.59f, 0.11f, 0, 0, // Vermelho
            0.3f, 0.59f, 0.11f, 0, 0, // Verde
            0.3f, 0.59f, 0.11f, 0, 0, // Azul
            0, 0, 0, 1, 0            // Alpha
                };
                paint.ColorFilter = SkiaSharp.SKColorFilter.CreateColorMatrix(colorMatrix);
                canvas.DrawBitmap(original, 0, 0, paint);
            }

            // Convertendo SKBitmap para byte[]
            using (var image = SkiaSharp.SKImage.FromBitmap(pbBitmap))
            using (var data = image.Encode(SkiaSharp.SKEncodedImageFormat.Jpeg, 50))
            {
                return data.ToArray();
            }
        }

        /// <summary>
        /// Uploads the colour file and then the _pb file, and treats a numeric result from
        /// FuncoesFTP.GravarArquivoServidor as success for each. Both uploads are attempted even if
        /// the first one fails. The employee is reloaded and CarregandoJanela cleared only when
        /// both succeed; otherwise one generic alert is shown.
        /// </summary>
        private void EnviarFotoAoServidor(string caminhoFoto, string caminhoFotoPB, int codigoFuncionario)
        {
            string msgtext = FuncoesFTP.GravarArquivoServidor(new ItemArmazenamento { Directory = "fotos", SaveToAlbum = true, Name = caminhoFoto }, caminhoFoto);
            string msgtextpb = FuncoesFTP.GravarArquivoServidor(new ItemArmazenamento { Directory = "fotos", SaveToAlbum = true, Name = caminhoFotoPB }, caminhoFotoPB);

            if (FuncoesXm.IsNumeric(msgtext) && FuncoesXm.IsNumeric(msgtextpb))
            {
                ListaItemsdadosFuncionarios = CarregaFuncionarioUnico(codigoFuncionario, false);
                CarregandoJanela = false;
            }
            else
            {
                DependencyService.Get<IMessage>().ShortAlert("Erro ao enviar fotos ao servidor.");
            }
        }

        /// <summary>
        /// Capture flow that, on iOS and Android, rescales the photo to a height of 300 px into a
        /// separate ajustada_ file and uploads that file in Premium mode.
        /// </summary>
        private async Task Picfoto_ClickedAsync_old(ItemFuncionarios obj)
        {
            int codigobusca = obj.codigo;
            DevicePlatform devplat = DeviceInfo.Platform;

            string plataforma = devplat.ToString();

            var status = await Permissions.CheckStatusAsync<Permissions.Camera>();
            if (status != PermissionStatus.Granted)
                status = await Permissions.RequestAsync<Permissions.Camera>();
            if (status == PermissionStatus.Granted)
            {
                string cpfcgcexib = App.Globais.ConexaoClienteCNPJ.Replace(".", "").Replace("/", "").Replace("-", "").Trim();
                string pasta = Path.Combine(FileSystem.AppDataDirectory, "fotos");
                string nomeArquivopb = codigobusca.ToString() + "_funcionarios_gray.jpg";
                string caminhoFotoGray = Path.Combine(pasta, nomeArquivopb);

                if (!Directory.Exists(pasta))
                    Directory.CreateDirectory(pasta);

                var photo = await MediaPicker.CapturePhotoAsync(new MediaPickerOptions
                {
                    Title = "FOTO DO FUNCIONÁRIO"
                });

                if (photo != null)
                {
                    using (var stream = await photo.OpenReadAsync())
                    {
                        string nomeArquivo = codigobusca.ToString() + "_funcionarios.jpg";
                        string caminhoFoto = Path.Combine(pasta, nomeArquivo);
                        if (!Directory.Exists(pasta))
                            Directory.CreateDirectory(pasta);
                        using (var fileStream = File.OpenWrite(caminhoFoto))
                        {

                            await stream.CopyToAsync(fileStream);
                        }
                        if (File.Exists(caminhoFoto))
                        {
                            try
                            {
                                // proporcao stays true on platforms other than iOS and Android.
                                // There the raw capture is uploaded as it was taken.
                                bool proporcao = true;
                                if (plataforma.ToUpper() == "IOS" || plataforma.ToUpper() == "ANDROID")
                                {
                                    proporcao = false;
                                }

                                using (var inputStream = File.OpenRead(caminhoFoto))
                                using (var originalBitmap = SkiaSharp.SKBitmap.Decode(inputStream))
                                {
                                    if (!proporcao)
                                    {
                                        // The resized image goes to a new ajustada_ file, and the
                                        // width keeps the aspect ratio at a height of 300. For
                                        // example, 3000x4000 gives 3000 × 300 / 4000 = 225, so
                                        // 225x300.
                                        string arquivofotonova = Path.Combine(pasta, "ajustada_" + nomeArquivo);


                                        using (var bitmap = SkiaSharp.SKBitmap.Decode(caminhoFoto))
                                        {
                                            // Definir as novas dimensões (mantendo a proporção)
                                            int novaLargura = (int)(bitmap.Width * (300d / bitmap.Height));

                                            // Criar uma nova imagem com as novas dimensões
                                            using (var imagemRedimensionada = new SkiaSharp.SKBitmap(novaLargura, 300))
                                            {
                                                // Drawing into a 0,0 to novaLargura,300 rectangle
                                                // scales the whole source into the smaller bitmap in
                                                // a single draw.
                                                using (var canvas = new SkiaSharp.SKCanvas(imagemRedimensionada))
                                                {
                                                    // Desenhar a imagem original na nova imagem em escala reduzida
                                                    canvas.DrawBitmap(bitmap, new SkiaSharp.SKRect(0, 0, novaLargura, 300), null);

                                                    // Salvar a imagem redimensionada no arquivo de destino
                                                    using (var outputStream = File.OpenWrite(arquivofotonova))
                                                    {
                                                        // Encodes at JPEG quality 100 because this resized
                                                        // file is the one that gets uploaded.
                                                        imagemRedimensionada.Encode(SkiaSharp.SKEncodedImageFormat.Jpeg, 100).SaveTo(outputStream);
                                                    }
                                                }
                                            }
                                        }
                                        // From here on the upload step uses the resized file
                                        // instead of the raw capture.
                                        caminhoFoto = arquivofotonova;
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                DependencyService.Get<IMessage>().ShortAlert("Erro ao processar a foto: " + ex.Message);
                            }

                            var itemArmazenamento = new ItemArmazenamento
                            {
                                Directory = "fotos",
                                SaveToAlbum = true,
                                Name = caminhoFoto
                            };

                            string msgtext = "";
                            if (App.Globais.Premium)
                            {
                                msgtext = FuncoesFTP.GravarArquivoServidor(itemArmazenamento, caminhoFoto);
                                if (FuncoesXm.IsNumeric(msgtext))
                                {
                                    // Assigning null first raises a change with no data, so the
                                    // bound view empties before the reloaded list is shown.
                                    ListaItemsdadosFuncionarios = null;
                                    ListaItemsdadosFuncionarios = CarregaFuncionarioUnico(obj.codigo, false);
                                    CarregandoJanela = false;

                                }
                                else
                                {
                                    DependencyService.Get<IMessage>().ShortAlert(msgtext);
                                    return;
                                }
                            }
                            else
                            {

                                App.Globais.codigofuncionario = obj.codigo;

                                SolicitarRecarregar();
                            }
                        }
                        else
                        {
                            DependencyService.Get<IMessage>().ShortAlert("Não foi possível salvar a foto neste dispositivo!");
                        }
                    }
                }
                else
                {
                    DependencyService.Get<IMessage>().ShortAlert("Você deve Permitir a Utilização da Câmera!");
                }
            }
        }
        /// <summary>
        /// Normalizes the schedule code: a null, blank or non-numeric cargahoraria becomes "0"
        /// before Convert.ToInt32. For example, "abc" or "  " gives 0 instead of an exception. The
        /// code goes to App.Globais and to a new CargaHorariaViewModel, and FuncoesAi navigates
        /// with that view model.
        /// </summary>
        private async void AbrirCargaHorariaFuncionario(ItemFuncionarios funcionarios)
        {

            string codigocargahoraria = funcionarios.cargahoraria;
            if (codigocargahoraria == null || codigocargahoraria.Trim() == "" || FuncoesXm.IsNumeric(codigocargahoraria) == false)
            {
                codigocargahoraria = "0";
            }

            App.Globais.CodigoCargaHoraria = Convert.ToInt32(codigocargahoraria);
            App.Globais.codigofuncionario = funcionarios.codigo;
            App.Globais.JanelaCargaHoraria = false;   // a escala do funcionário (o menu principal liga a janela geral)
            CargaHorariaViewModel cargaHorariaViewModel = new CargaHorariaViewModel();
            cargaHorariaViewModel.CodigoCargaHoraria = Convert.ToInt32(codigocargahoraria);
            cargaHorariaViewModel.CodigoFuncionario = funcionarios.codigo;

            FuncoesAi faicarga = new FuncoesAi();
            await faicarga.NavegarParaPaginaCargaHorariaemNavegador(cargaHorariaViewModel, false);
        }
        /// <summary>
        /// Deletes one manual punch. In Premium mode permission 15 of the logged-in user is checked
        /// first, and a missing permission stops here; offline users skip the check. desconsiderado
        /// false means an inserted record, removed through DadosInseridos and followed by
        /// VerificarData to rebuild the day. true means a disregarded record, removed through
        /// DadosDesconsiderados and followed by VerificarData as well.
        /// </summary>
        private void OnItemExcluiSelected(ItemMarcacao obj)
        {
            if (App.Globais.Premium && !FuncoesXm.Verificaseusuariotempermissao(15, App.Globais.CodigoUsuarioLogado, App.Globais.tipobase, App.Globais.ConexaoClienteCrypt))
            {
                DependencyService.Get<IMessage>().ShortAlert(TradutorViewModel.USUARIONAOPOSSUIPERMISSAO);
                return;

            }
            if (obj.desconsiderado == false)//Inserido
            {
                DadosInseridos config = new DadosInseridos();
                if (config.Excluirinserido(obj.codigo, App.Globais.tipobase, App.Globais.ConexaoClienteCrypt))
                {
                    DependencyService.Get<IMessage>().ShortAlert("Registro Manual Excluído com Sucesso!");
                    // obj.data is kept as stored; dots become slashes, as the list loader reads it, and
                    // the result must be dd/MM/yyyy. ParseExact throws for other shapes, for example a
                    // single-digit day or month.
                    DateTime dataselecionada = DateTime.ParseExact(obj.data.Replace(".", "/"), "dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture);
                    // Rebuilds Items and ListaMarcacoesDia for the same employee and day, so the
                    // deleted row disappears from the list.
                    VerificarData(obj.codfuncionario, dataselecionada);
                }
            }
            else//desconsiderado
            {
                DadosDesconsiderados dadosDesconsiderados = new DadosDesconsiderados();
                if (dadosDesconsiderados.Excluirdesconsiderado(obj.codigo, App.Globais.tipobase, App.Globais.ConexaoClienteCrypt))
                {
                    DependencyService.Get<IMessage>().ShortAlert("Registro DESCONSIDERADO Manualmente Excluído com Sucesso!");
                    // Rebuilds the day as the inserted branch does (no Shell route is registered
                    // for AjustedePontoViewModel).
                    VerificarData(obj.codfuncionario, DateTime.ParseExact(obj.data.Replace(".", "/"), "dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture));
                }
            }

        }

        /// <summary>
        /// Opens the punch's map link with the system launcher. An empty urlmapa, which
        /// VerificarData sets when no coordinates exist or the origin is "22", shows an alert
        /// instead.
        /// </summary>
        private async void OnItemCompartilhaSelected(ItemMarcacao obj)
        {
            if (string.IsNullOrEmpty(obj.urlmapa))
            {
                DependencyService.Get<IMessage>().ShortAlert("Mapa não disponível!");
                return;
            }
            await Launcher.TryOpenAsync(new Uri(obj.urlmapa));
        }

        /// <summary>
        /// Builds the list of one employee's manual punches for a day. Inserted records arrive as a
        /// flat list of strings, six per record, and disregarded records arrive as
        /// ItemDesconsiderado objects tagged with origem "D". Both become ItemInserido with a
        /// parsed datahora, are sorted by time and are turned into ItemMarcacao rows with a map
        /// link. The rows are published through Items and the hour strings through
        /// ListaMarcacoesDia. The method always returns true.
        /// </summary>
        internal bool VerificarData(int codigofuncionario, DateTime DataSelecionada)
        {
            List<string> dadoslistafuncionarios = new List<string>();
            IList itensdodia = new List<string>();

            DadosInseridos dados = new DadosInseridos();
            // The flat list is read in groups of six: code, date, hour, employee, motive, origin.
            // Its Count must be a multiple of six, or indexing past the end throws.
            List<string> dadosInseridos = FuncoesXm.Retornadadosinseridosdofuncionarionalista(dados.Retornalistainseridosnadata(DataSelecionada, App.Globais.tipobase, App.Globais.ConexaoClienteCrypt), codigofuncionario);
            List<ItemInserido> itensinseridos = new List<ItemInserido>();

            for (int i = 0, tam = dadosInseridos.Count; i < tam; i += 6)
            {

                int codigoinserido = Convert.ToInt32(dadosInseridos[i]);
                string dataInserida = dadosInseridos[i + 1];
                string horaInserida = dadosInseridos[i + 2];
                dadoslistafuncionarios.Add(horaInserida);
                string Motivo = dadosInseridos[i + 4];
                string origem = dadosInseridos[i + 5];

                // ":00" is appended to match the HH:mm:ss pattern, and dots become slashes. For
                // example, hour 08:15 becomes 08:15:00 and dd.MM.yyyy becomes dd/MM/yyyy. Records
                // that still do not form a valid date are dropped.
                string dataHoraStrInserida = dataInserida + " " + horaInserida + ":00";
                dataHoraStrInserida = dataHoraStrInserida.Replace(".", "/");

                if (FuncoesXm.IsDate(dataHoraStrInserida))
                {
                    DateTime dtHrInserida =
                        DateTime.ParseExact(dataHoraStrInserida, "dd/MM/yyyy HH:mm:ss", null);
                    itensinseridos.Add(new ItemInserido
                    {
                        codigo = codigoinserido,
                        data = dataInserida,
                        hora = horaInserida,
                        codigofuncionario = codigofuncionario,
                        motivo = Motivo,
                        origem = origem,
                        datahora = dtHrInserida
                    });
                }
            }


            DadosDesconsiderados dadosDesconsiderados = new DadosDesconsiderados();
            List<ItemDesconsiderado> resulta = dadosDesconsiderados.Retornalistadesconsideradosnadatafuncionario(codigofuncionario, DataSelecionada, App.Globais.tipobase, App.Globais.ConexaoClienteCrypt);
            // A null result from the disregarded query is skipped, which leaves only the inserted
            // records.
            if (resulta != null)
            {
                for (int i = 0, tam = resulta.Count; i < tam; i++)
                {
                    int codigoinserido = resulta[i].codigo;
                    string dataInserida = resulta[i].data;
                    string horaInserida = resulta[i].hora;
                    string Motivo = resulta[i].motivo;
                    // The "D" origin is the marker used further down to flag a row as disregarded
                    // and to append " D " to its hour.
                    string origem = "D";
                    string dataHoraStrInserida = dataInserida + " " + horaInserida + ":00";
                    dataHoraStrInserida = dataHoraStrInserida.Replace(".", "/");

                    if (FuncoesXm.IsDate(dataHoraStrInserida))
                    {
                        DateTime dtHrInserida =
                            DateTime.ParseExact(dataHoraStrInserida, "dd/MM/yyyy HH:mm:ss", null);
                        itensinseridos.Add(new ItemInserido
                        {
                            codigo = codigoinserido,
                            data = dataInserida,
                            hora = horaInserida,
                            codigofuncionario = codigofuncionario,
                            motivo = Motivo,
                            origem = origem,
                            datahora = dtHrInserida
                        });
                    }

                }

            }

            //ORDENA AS MARCAÇÕES DE HORA 
            itensinseridos.Sort((s1, s2) => s1.datahora.CompareTo(s2.datahora));

            // The preceding sort by datahora merges both sources into time order; for example, an
            // inserted 12:00 and a disregarded 08:00 come out with 08:00 first. dadosInseridos is
            // then cleared and reused as the buffer for the ordered six-field records.
            dadosInseridos.Clear();
            IList<ItemMarcacao> itensmarcacoes = new List<ItemMarcacao>();

            for (int i = 0, tam = itensinseridos.Count; i < tam; i++)
            {
                //ADICIONANDO AS MARCAÇOES
                ItemInserido reg = itensinseridos[i];
                if (reg.codigofuncionario == codigofuncionario)
                {
                    dadosInseridos.Add(Convert.ToString(reg.codigo));
                    dadosInseridos.Add(Convert.ToString(reg.data));
                    dadosInseridos.Add(Convert.ToString(reg.hora));
                    itensdodia.Add(reg.hora);
                    dadosInseridos.Add(Convert.ToString(reg.codigofuncionario));
                    dadosInseridos.Add(Convert.ToString(reg.motivo));
                    dadosInseridos.Add(Convert.ToString(reg.origem));
                    string Motivo = reg.motivo;
                    string latitude = "";
                    string longitude = "";
                    // Motivo is split at its first colon into latitude and longitude. For example,
                    // "-23,5:-46,6" gives "-23,5" and "-46,6", whose commas become dots in the
                    // link. A colon at position 0, or no colon at all, leaves both values empty.
                    if (Motivo.Trim() != "")
                    {
                        int localizador_latitude = Motivo.IndexOf(":");
                        if (localizador_latitude > 0)
                        {
                            latitude = Motivo.Substring(0, localizador_latitude);
                            longitude = Motivo.Substring(localizador_latitude + 1);
                        }
                    }
                    string telalocalizacao = App.Globais.CaminhoWeb + "plataformaX/geolocalor.htm?" + latitude.Replace(",", ".") + "=" + longitude.Replace(",", ".");
                    bool inserido = false;
                    bool desconsiderado = false;

                    // A missing latitude or a blank longitude clears the link, so
                    // OnItemCompartilhaSelected shows its "map not available" alert for that row.
                    if (latitude == "" || (longitude.Replace(":", "").Trim() == ""))
                    {
                        telalocalizacao = "";
                    }


                    // Origin "22" marks an inserted entry that never gets a map link, whatever its
                    // motive contains.
                    if (reg.origem == "22")
                    {
                        inserido = true;
                        telalocalizacao = "";
                    }

                    string horamanual = reg.hora;
                    // Disregarded rows are flagged as both inserted and desconsiderado.
                    // OnItemExcluiSelected uses desconsiderado to choose which store to delete
                    // from.
                    if (reg.origem == "D")
                    {

                        inserido = true;
                        desconsiderado = true;
                        telalocalizacao = ""; // its motive is "user:reason" as in origin "22", not a position
                        horamanual += " D ";
                    }

                    itensmarcacoes.Add(new ItemMarcacao() { codfuncionario = reg.codigofuncionario, data = reg.data, hora = horamanual, motivo = reg.motivo, codigo = reg.codigo, urlmapa = telalocalizacao, inserido = inserido, desconsiderado = desconsiderado });
                }
            }
            // Items is replaced with a new list, so bindings refresh through PropertyChanged on
            // Items and not through collection events.
            Items = itensmarcacoes;
            ListaMarcacoesDia = itensdodia;

            return true;
        }

        /// <summary>
        /// Shows the tapped employee without querying the database: the tapped item itself becomes
        /// the one-element list, and only the data panel is made visible. The code is written to
        /// codigobusca, CodigoFuncionarioemTela and codigofuncionario for other pages to read.
        /// </summary>
        private void OnDadosFuncionarioItemSelected(ItemFuncionarios obj)
        {

            ListaItemsdadosFuncionarios = CarregaObjetoFuncionarioEmtela(obj, false);
            FrameDadosFuncionarioVisible = true;
            FrameBuscaFuncionariosVisible = false;
            FrameCadastroNovoFuncionarioVisible = false;

            CodigoFuncionario = obj.codigo.ToString();


            App.Globais.codigobusca = obj.codigo;
            App.Globais.CodigoFuncionarioemTela = obj.codigo;
            App.Globais.codigofuncionario = obj.codigo;

            DependencyService.Get<IMessage>().ShortAlert("Selecionado: " + obj.nome);
        }
        /// <summary>
        /// Wraps the single item in a list so the data panel can bind to it, and records its code
        /// as the employee on screen.
        /// </summary>
        internal IEnumerable CarregaObjetoFuncionarioEmtela(ItemFuncionarios itemFuncionarios, bool somenteativos)
        {
            List<ItemFuncionarios> listafuncionarios = new List<ItemFuncionarios>();
            listafuncionarios.Add(itemFuncionarios);

            App.Globais.CodigoFuncionarioemTela = itemFuncionarios.codigo;//DefinecodigoemTela
            return listafuncionarios;
        }
        /// <summary>
        /// Deletes the employee from the offline store, keyed by the client CNPJ, when not Premium,
        /// and from the remote database otherwise. On success the data list is cleared and the
        /// new-record panel replaces the data panel. On failure only an alert appears and the
        /// screen stays as it was.
        /// </summary>
        private async void ExcluirFuncionario(ItemFuncionarios obj)
        {
            bool execucao = false;
            if (App.Globais.Premium == false)
            {
                execucao = FuncoesDataBaseOffline.ExcluirFuncionarioOFFLINE(obj.codigo, App.Globais.ConexaoClienteCNPJ);
            }
            else
            {
                DadosFuncionarios dados = new DadosFuncionarios();
                execucao = dados.Excluirfuncionarios(obj.codigo, App.Globais.tipobase, App.Globais.ConexaoClienteCrypt);

            }

            if (execucao == true)
            {
                ListaItemsdadosFuncionarios = null;

                DependencyService.Get<IMessage>().ShortAlert("Funcionário Excluído com Sucesso!");
                FrameBuscaFuncionariosVisible = false;
                FrameCadastroNovoFuncionarioVisible = true;
                FrameDadosFuncionarioVisible = false;
            }
            else
            {
                DependencyService.Get<IMessage>().ShortAlert("Não foi possível Excluir o Funcionário!");
            }
        }
        /// <summary>
        /// Appends an audit line with the current time and the logged-in user's name to obs, then
        /// writes the whole record through AtualizarfuncionariosCompleto. funcionarioSalvando is
        /// the same object as obj, so the appended note also shows on the bound item, and every
        /// save adds another line.
        /// </summary>
        internal void SalvarFuncionarioItemSelected(ItemFuncionarios obj)
        {
            DadosFuncionarios dadosfuncionarioscrud = new DadosFuncionarios();
            ItemFuncionarios funcionarioSalvando = obj;
            funcionarioSalvando.obs = funcionarioSalvando.obs + Environment.NewLine + "REGISTRO ALTERADO EM " + DateTime.Now.ToString() + " USUARIO" + App.Globais.NomeUsuarioLogado;
            if (dadosfuncionarioscrud.AtualizarfuncionariosCompleto(obj, App.Globais.tipobase, App.Globais.ConexaoClienteCrypt))
            {
                DependencyService.Get<IMessage>().ShortAlert("Cadastro de Funcionário Alterado com Sucesso!");
            }
            else
            {
                DependencyService.Get<IMessage>().ShortAlert("Não foi possível alterar os dados do funcionário!");
            }
        }
        /// <summary>
        /// Loads one employee by code from the remote database in Premium mode or from the offline
        /// store otherwise, then prepares each returned item. Each item gets a web photo URL or a
        /// fresh local copy path. BIOMETRIAATIVA is set when the code is the device default, and
        /// SetorEscolhido takes the item's sector. CarregandoJanela is set to true and left for the
        /// caller to clear. The method returns null, after an alert, when the query returns null.
        /// </summary>
        internal IEnumerable CarregaFuncionarioUnico(int codigoemtela, bool somenteativos)
        {
            App.Globais.CodigoFuncionarioemTela = codigoemtela;
            CarregandoJanela = true;
            List<ItemFuncionarios> tabelafun = new List<ItemFuncionarios>();
            if (App.Globais.Premium)
            {
                var dadosfuncionarios = new DadosFuncionarios();
                tabelafun = dadosfuncionarios.RetornaDadosFuncionarios(codigoemtela, "", "", "", somenteativos, 0, App.Globais.tipobase, App.Globais.ConexaoClienteCrypt);
            }
            else
            {
                tabelafun = FuncoesDataBaseOffline.RetornaDadosBuscaFuncionarios(codigoemtela.ToString(), App.Globais.ConexaoClienteCNPJ, somenteativos);
            }
            List<ItemFuncionarios> tabelacomfoto = new List<ItemFuncionarios>();
            if (tabelafun == null)
            {
                DependencyService.Get<IMessage>().ShortAlert("Não foi possível carregar o funcionário código: " + codigoemtela.ToString());
                return null;
            }

            // Removes dots, slashes and dashes from the CNPJ so it can be part of a file name. The
            // web photo name is then CaminhoWebFotos + those digits + "_" + code +
            // "_funcionarios.jpg".
            string cpfcgcexib = App.Globais.ConexaoClienteCNPJ.Replace(".", "").Replace("/", "").Replace("-", "").Trim();
            for (int i = 0; i < tabelafun.Count; i++)
            {
                ItemFuncionarios itemFuncionarios = tabelafun[i];
                string fotourl = App.Globais.CaminhoWebFotos + cpfcgcexib + "_" + itemFuncionarios.codigo.ToString() + "_funcionarios.jpg";
                itemFuncionarios.FotoCapa = null;
                itemFuncionarios.FotoFuncionarioLocal = null;
                if (App.Globais.Premium)
                {
                    itemFuncionarios.FotoCapa = new Uri(fotourl);
                }
                else
                {
                    string pasta = Path.Combine(FileSystem.AppDataDirectory, "fotos");
                    string nomeArquivopb = itemFuncionarios.codigo.ToString() + "_funcionarios.jpg";
                    string caminhoFotoGray = Path.Combine(pasta, nomeArquivopb);
                    if (!App.Globais.Premium)
                    {
                        if (File.Exists(caminhoFotoGray))
                        {
                            // Copies the photo to _funcionariostmp.jpg, replacing any earlier
                            // copy, and appends "?" plus the current ticks. Each load therefore
                            // gives a new path string, for example
                            // .../42_funcionariostmp.jpg?<ticks>. A missing photo file leaves
                            // FotoFuncionarioLocal null.
                            string caminhonovo = caminhoFotoGray.Replace("_funcionarios.jpg", "_funcionariostmp.jpg");

                            if (File.Exists(caminhonovo))
                            {
                                File.Delete(caminhonovo);
                            }
                            File.Copy(caminhoFotoGray, caminhonovo);
                            caminhonovo = caminhonovo + "?" + DateTime.Now.Ticks.ToString();
                            itemFuncionarios.FotoFuncionarioLocal = caminhonovo;
                        }
                    }
                    else
                    {
                        caminhoFotoGray = caminhoFotoGray + "?" + DateTime.Now.Ticks.ToString();
                        itemFuncionarios.FotoFuncionarioLocal = caminhoFotoGray;
                    }

                }
                itemFuncionarios.BIOMETRIAATIVA = false;
                // VERIFICABIOMETRIAATIVA is a single flag for the whole screen, so when several
                // items are returned the last one decides its value.
                VERIFICABIOMETRIAATIVA = false;
                if (App.Globais.CodigoFuncionarioColeta == itemFuncionarios.codigo)
                {
                    itemFuncionarios.BIOMETRIAATIVA = true;
                    VERIFICABIOMETRIAATIVA = true;
                }
                SetorEscolhido = itemFuncionarios.setor;
                tabelacomfoto.Add(itemFuncionarios);
            }

            // The globals and panel flags are set only after a non-null load, so a failed lookup
            // leaves the previous panel visible.
            App.Globais.codigofuncionario = codigoemtela;
            App.Globais.CodigoFuncionarioemTela = codigoemtela;
            FrameBuscaFuncionariosVisible = false;
            FrameCadastroNovoFuncionarioVisible = false;
            FrameDadosFuncionarioVisible = true;

            return tabelacomfoto;
        }
        /// <summary>
        /// Shows an employee by code. In Premium mode a positive code loads the record, and zero or
        /// a negative code shows the empty new-record panel. In offline mode the record comes from
        /// RetornaDadosFuncionariosOFFLINE and is assigned to the data list.
        /// </summary>
        public void CarregaDadosFuncionario(int codigobusca)
        {

            if (App.Globais.Premium == true)
            {
                if (codigobusca > 0)
                {

                    ListaItemsdadosFuncionarios = CarregaFuncionarioUnico(codigobusca, false);
                    CarregandoJanela = false;
                }
                else
                {

                    FrameDadosFuncionarioVisible = false;
                    FrameBuscaFuncionariosVisible = false;
                    FrameCadastroNovoFuncionarioVisible = true;


                }
            }
            else
            {
                DadosOffline receivedData = new DadosOffline();
                List<ItemFuncionarios> itens = new List<ItemFuncionarios>();
                itens = FuncoesDataBaseOffline.RetornaDadosFuncionariosOFFLINE(codigobusca, "", "", 0, false, App.Globais.ConexaoClienteCNPJ);
                if (itens == null || itens.Count == 0)
                {
                    FrameBuscaFuncionariosVisible = true;
                    FrameDadosFuncionarioVisible = false;
                }
                ListaItemsdadosFuncionarios = itens;
                FrameBuscaFuncionariosVisible = false;
                FrameDadosFuncionarioVisible = true;
            }


        }
        public bool IsBusy
        {
            get => isBusy;
            set => SetProperty(ref isBusy, value);
        }

        private bool isBusy = false;
        public string Title
        {
            get => title;
            set => SetProperty(ref title, value);
        }

        private string title = string.Empty;

        /// <summary>
        /// Set only by Picfoto_ClickedAsync_old2. It holds the last half-size bitmap that flow
        /// produced.
        /// </summary>
        public SkiaSharp.SKBitmap FotoRedimensionada { get; private set; }

        /// <summary>
        /// Returns false and raises nothing when the new value equals the stored one under
        /// EqualityComparer&lt;T&gt;.Default. For list properties this means reference equality, so
        /// assigning a new list always notifies, while reassigning the same instance does not.
        /// onChanged runs after the store and before PropertyChanged.
        /// </summary>
        protected bool SetProperty<T>(ref T backingStore, T value,
            [CallerMemberName] string propertyName = "",
            Action onChanged = null)
        {
            if (EqualityComparer<T>.Default.Equals(backingStore, value))
                return false;

            backingStore = value;
            onChanged?.Invoke();
            OnPropertyChanged(propertyName);
            return true;
        }
        #region INotifyPropertyChanged
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// CallerMemberName supplies the calling property's name when none is passed. The
        /// null-conditional invoke makes raising the event harmless when nothing is subscribed.
        /// </summary>
        protected void OnPropertyChanged([CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion

        /// <summary>
        /// Searches the employee list. Empty or null text lists everyone, text that is a whole code searches by
        /// code, and any other text is passed as the search string with code 0. Both sources filter
        /// by codempresa. Each returned item gets a photo reference and flags, SELECIONADO is set
        /// to the value of Selecionados, and TotalFuncionarios counts the rows.
        /// </summary>
        internal IEnumerable CarregaListaFuncionariosAtivos(string StringBusca, int codempresa, bool Selecionados)
        {
            // The count is reset first so it restarts at zero on every search. Each added item
            // increments it, which raises PropertyChanged once per row.
            TotalFuncionarios = 0;
            List<ItemFuncionarios> tabelafun = new List<ItemFuncionarios>();

            if (App.Globais.Premium == true)
            {
                var dadosfuncionarios = new DadosFuncionarios();

                // For example, "123" searches code 123 with an empty string, "ana" searches with
                // code 0 and the text, and "" searches with code 0.
                if (StringBusca == "" || StringBusca == null)
                {
                    tabelafun = dadosfuncionarios.RetornaDadosFuncionarios(0, StringBusca, "", "", true, codempresa, App.Globais.tipobase, App.Globais.ConexaoClienteCrypt);
                }
                else
                {
                    if (int.TryParse(StringBusca, out int codigobusca))
                    {
                        tabelafun = dadosfuncionarios.RetornaDadosFuncionarios(codigobusca, "", "", "", true, codempresa, App.Globais.tipobase, App.Globais.ConexaoClienteCrypt);
                    }
                    else
                    {
                        tabelafun = dadosfuncionarios.RetornaDadosFuncionarios(0, StringBusca, "", "", true, codempresa, App.Globais.tipobase, App.Globais.ConexaoClienteCrypt);
                    }
                }
            }
            else
            {
                // The offline branch applies the same three-way choice: empty, numeric or free
                // text.
                if (StringBusca == "" || StringBusca == null)
                {
                    tabelafun = FuncoesDataBaseOffline.RetornaDadosFuncionariosOFFLINE(0, StringBusca, "", codempresa, false, App.Globais.ConexaoClienteCNPJ);
                }
                else
                {
                    if (int.TryParse(StringBusca, out int codigobusca))
                    {
                        tabelafun = FuncoesDataBaseOffline.RetornaDadosFuncionariosOFFLINE(codigobusca, "", "", codempresa, false, App.Globais.ConexaoClienteCNPJ);
                    }
                    else
                    {
                        tabelafun = FuncoesDataBaseOffline.RetornaDadosFuncionariosOFFLINE(0, StringBusca, "", codempresa, false, App.Globais.ConexaoClienteCNPJ);
                    }
                }

            }

            List<ItemFuncionarios> tabelacomfoto = new List<ItemFuncionarios>();
            // A null result from either source produces the "empty list" alert and returns null.
            // An empty but non-null result goes on to return an empty list.
            if (tabelafun == null)
            {
                DependencyService.Get<IMessage>().ShortAlert("Lista de Funcionários Ativos Vazia!");
                return null;
            }

            string cpfcgcexib = App.Globais.ConexaoClienteCNPJ.Replace(".", "").Replace("/", "").Replace("-", "").Trim();
            for (int i = 0; i < tabelafun.Count; i++)
            {
                ItemFuncionarios itemFuncionarios = tabelafun[i];
                string fotourl = App.Globais.CaminhoWebFotos + cpfcgcexib + "_" + itemFuncionarios.codigo.ToString() + "_funcionarios.jpg";

                itemFuncionarios.FotoCapa = null;
                itemFuncionarios.FotoFuncionarioLocal = null;


                if (App.Globais.Premium)
                {
                    itemFuncionarios.FotoCapa = new Uri(fotourl);
                }
                else
                {
                    string pasta = Path.Combine(FileSystem.AppDataDirectory, "fotos");
                    string nomeArquivopb = itemFuncionarios.codigo.ToString() + "_funcionarios.jpg";
                    string caminhoFotoGray = Path.Combine(pasta, nomeArquivopb);


                    // Offline items get the plain file path, without the temporary copy and ticks
                    // suffix that CarregaFuncionarioUnico adds, and the path is set even when no
                    // file exists.
                    itemFuncionarios.FotoFuncionarioLocal = caminhoFotoGray;



                }

                itemFuncionarios.BIOMETRIAATIVA = false;
                // Only the device's default employee, the one stored by
                // Selecionar_Funcionario_Padrao, is flagged with BIOMETRIAATIVA.
                if (App.Globais.CodigoFuncionarioColeta == itemFuncionarios.codigo)
                {
                    itemFuncionarios.BIOMETRIAATIVA = true;
                }

                // Overwritten for each item, so after the loop it holds the sector of the last
                // employee in the list.
                SetorEscolhido = itemFuncionarios.setor;
                // Setting every row to the value of Selecionados lets a "select all" reload mark
                // the whole list in one pass.
                if (Selecionados == true)
                {
                    itemFuncionarios.SELECIONADO = true;
                }
                else
                {
                    itemFuncionarios.SELECIONADO = false;
                }
                TotalFuncionarios = TotalFuncionarios + 1;
                tabelacomfoto.Add(itemFuncionarios);
            }

            return tabelacomfoto;
        }

        /// <summary>
        /// Copies the CEP lookup result into the employee: Logradouro, Bairro, Localidade as
        /// municipio and Uf as estado. PropertyChanged is then raised on this view model under the
        /// employee's field names, including numero and complemento, which this method does not
        /// change.
        /// </summary>
        public void PreencherEnderecoTela(ItemFuncionarios funcionario, Endereco endereco)
        {
            funcionario.logradouro = endereco.Logradouro;
            funcionario.bairro = endereco.Bairro;
            funcionario.municipio = endereco.Localidade;
            funcionario.estado = endereco.Uf;

            // Notifica que a propriedade mudou
            OnPropertyChanged("logradouro");
            OnPropertyChanged("bairro");
            OnPropertyChanged("municipio");
            OnPropertyChanged("estado");
            OnPropertyChanged("numero");         // opcional
            OnPropertyChanged("complemento");    // opcional
        }


    }

}
