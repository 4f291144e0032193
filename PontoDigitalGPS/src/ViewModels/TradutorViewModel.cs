/*
 * Serves localized screen texts as read-only string properties, each read from the embedded
 * resource set through one shared ResourceManager. Every getter queries the manager again on each
 * read, using CultureInfo.CurrentCulture. So a culture change shows up on the next read, but no
 * change event is raised for these text properties. Only IsBusy and Title raise events: both go
 * through SetProperty, which stores the new value, runs an optional callback, then raises
 * PropertyChanged with the caller's property name. Assigning a value equal to the current one does
 * nothing.
 */
using System;
using System.Globalization;
using System.Reflection;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Text;
using System.ComponentModel;
using System.Collections.Generic;

namespace Ponto_Digital_GPS.ViewModels
{
    /// <summary>
    /// Implements INotifyPropertyChanged so that Xamarin.Forms bindings can subscribe. Only the
    /// properties whose setters call SetProperty ever trigger the event; the text getters never do.
    /// </summary>
    public class TradutorViewModel : System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// Backing field for IsBusy, false by default. It is written only through SetProperty, so
        /// every real change is announced.
        /// </summary>
        bool isBusy;

        /// <summary>
        /// The base name must match the full manifest name of the embedded AppResources set in the
        /// same assembly as this class. Satellite assemblies for other cultures are resolved from
        /// that assembly. GetString returns null when a key is absent from both the requested
        /// culture and the neutral fallback. It throws MissingManifestResourceException when no
        /// resource set can be found at all. Each instance creates its own manager, which caches
        /// resource sets after the first load.
        /// </summary>
        private readonly ResourceManager _resourceManager = new ResourceManager("Ponto_Digital_GPS.Resources.AppResources", typeof(TradutorViewModel).GetTypeInfo().Assembly);

        #region TELA INICIALIZAÇÃO

        /// <summary>
        /// The current culture is taken at each read, not once at construction. With a culture such
        /// as pt-BR, a key missing from that set falls back to pt and then to the neutral resources
        /// before null is returned.
        /// </summary>
        public string DescricaoAPP => _resourceManager.GetString("DescricaoAPP", CultureInfo.CurrentCulture);
        public string InformacoesAPP => _resourceManager.GetString("InformacoesAPP", CultureInfo.CurrentCulture);
        public string BotaoModoFuncionario => _resourceManager.GetString("BotaoModoFuncionario", CultureInfo.CurrentCulture);
        public string BotaoModoEmpresa => _resourceManager.GetString("BotaoModoEmpresa", CultureInfo.CurrentCulture);
        public string CadastroVazio => _resourceManager.GetString("CadastroVazio", CultureInfo.CurrentCulture);

        #endregion

        /// <summary>
        /// Shared lookup used by most properties below; it returns exactly what an inline GetString
        /// call with CurrentCulture would. IgnoreCase on the manager is left false, so the key must
        /// match the resx entry's spelling and letter case exactly.
        /// </summary>
        private string GetResourceString(string key)
        {
            return _resourceManager.GetString(key, CultureInfo.CurrentCulture);
        }

        #region MENU INICIAL MODO FUNCIONARIO(DESLIZANTE)
        /// <summary>
        /// The bound property name and the resource key are independent. XAML binds to
        /// ASSINATURAREALIZADACOMSUCESSO, while the lookup uses the mixed-case string
        /// "AsSINATURAREALIZADACOMSUCESSO". Renaming the property leaves the text intact but breaks
        /// bindings; editing the key string changes which resx entry is read.
        /// </summary>
        public string ASSINATURAREALIZADACOMSUCESSO => GetResourceString("AsSINATURAREALIZADACOMSUCESSO");
        public string CONFIGURESUAASSINATURA => GetResourceString("CoNFIGURESUAASSINATURA");
        public string INFODIGITEEAMAILASSINATURA => GetResourceString("InFODIGITEEAMAILASSINATURA");
        public string Funcionarios => GetResourceString("Funcionarios");
        public string Relatorios => GetResourceString("ReLATORIOS");
        /// <summary>
        /// Here too the key differs from the property name: AJUSTEDEPONTO binds, but
        /// "AjustedePonto" is what must exist in the resources.
        /// </summary>
        public string AJUSTEDEPONTO => GetResourceString("AjustedePonto");
        public string JUSTIFICATIVAS => GetResourceString("Justificativas");
        public string TURNOS => GetResourceString("Turnos");
        public string CARGAHORARIA => GetResourceString("CargaHoraria");
        public string BANCODEHORAS => GetResourceString("BaNCODEHORAS");
        public string FERIAS => GetResourceString("FeRIAS");
        public string FERIADOS => GetResourceString("Feriados");
        public string USUARIOS => GetResourceString("Usuarios");
        public string EMPRESAS => GetResourceString("Empresas");
        public string SUBCADASTROS => GetResourceString("SubCadastros");
        public string SETORES => GetResourceString("Setores");
        public string OPCOES => GetResourceString("Opcoes");
        public string AJUDA => GetResourceString("Ajuda");
        public string SALVANDOREGISTRO => GetResourceString("SalvandoRegistro");


        #endregion

        #region TELA MENU MODO EMPREGADOR
        public string NOMEOBRIGATORIO => GetResourceString("NomeObrigatorio");
        /// <summary>
        /// This key is entirely upper case, unlike its neighbour's. Because matching is
        /// case-sensitive, the resx entry must be spelled the same way.
        /// </summary>
        public string USUARIOLOGADO => GetResourceString("USUARIOLOGADO");

        #endregion

        #region TELA ESCOLHA MODALIDADE
        public string ESCOLHAMODALIDADE => GetResourceString("ESCOLHAMODALIDADE"); 
        public string IMPORTANTE => GetResourceString("Importante");
        public string INFOMODOGRATUITO => GetResourceString("InFOMODOGRATUITO");
        public string ASSINARMODOPREMIUM => GetResourceString("AsSINARMODOPREMIUM");
        public string INFOMODOPREMIUM => GetResourceString("InFOMODOPREMIUM");

        #endregion

        #region TELA CARREGANDO MODO FUNCIONARIO

        public string CARREGANDOMODOFUNCIONARIO => GetResourceString("CaRREGANDOMODOFUNCIONARIO");
        public string SELECIONEFUNCIONARIOPADRAO => GetResourceString("SeLECIONEFUNCIONARIOPADRAO");
        public string MODOFUNCIONARIOHABILITADO => GetResourceString("MoDOFUNCIONARIOHABILITADO");

        #endregion

        #region TELA DE LOGIN

        public string RESTAURAR => GetResourceString("ReSTAURAR");
        public string OBRIGATORIOSENHA => GetResourceString("ObRIGATORIOSENHA");
        public string SELECIONEUSUARIOLISTA => GetResourceString("SeLECIONEUSUARIOLISTA");
        public string CAMPOSENHAVAZIO => GetResourceString("CaMPOSENHAVAZIO");
        public string NAOHAUSUARIOS => GetResourceString("NaOHAUSUARIOS");
        public string MENSAGEMERROLOGIN => GetResourceString("MeNSAGEMERROLOGIN");
        public string TENTATIVALOGIN => GetResourceString("TeNTATIVALOGIN");
        public string SENHANAOCONFERE => GetResourceString("SeNHANAOCONFERE");
        public string USUARIONAOENCONTRADO => GetResourceString("UsUARIONAOENCONTRADO");
        public string SELECIONEOUSUARIO => GetResourceString("SeLECIONEOUSUARIO");
        public string DIGITEASENHA => GetResourceString("DiGITEASENHA");
        public string ENTRARNOSISTEMA => GetResourceString("EnTRARNOSISTEMA");
        public string LEMBRARSENHA => GetResourceString("LEmBRARSENHA");

        #endregion

        #region TELA FUNCIONARIOS

        public string LOCALIZARFUNCIONARIOS => GetResourceString("LoCALIZARFUNCIONARIOS");
        public string DIGITESUABUSCA => GetResourceString("DiGITESUABUSCA");
        public string CODIGO => GetResourceString("CoDIGO");
        public string CADASTRO => GetResourceString("CaDASTRO");
        public string NOME => GetResourceString("NoME");
        public string CODIGOBARRASMARACAPONTO => GetResourceString("CoDIGOBARRASMARACAPONTO");
        public string MATRICULA => GetResourceString("MaTRICULA");
        public string SALVARALTERACOES => GetResourceString("SaLVARALTERACOES");
        public string SETOR => GetResourceString("SeTOR");
        public string CARGAHORARIAMENSAL => GetResourceString("CaRGAHORARIAMENSAL");
        /// <summary>
        /// Short keys follow the same pattern: RG reads "Rg" and CPF reads "CpF". A resx entry
        /// named "RG" would not be found and the getter would return null.
        /// </summary>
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
        #endregion

        #region TELA ATIVAR PREMIUM

        public string ATIVARMODOPREMIUM => GetResourceString("AtIVARMODOPREMIUM");
        public string ATIVESUAASSINATURA => GetResourceString("AtIVESUAASSINATURA");
        public string CLIQUEESEJAPREMIUM => GetResourceString("ClIQUEESEJAPREMIUM");
        public string DIGITEEMAILATIVACAO => GetResourceString("DiGITEEMAILATIVACAO");
        public string DIGITEOCNPJ => GetResourceString("DiGITEOCNPJ");
        public string DIGITEOCPFATIVACAO => GetResourceString("DiGITEOCPFATIVACAO");
        public string INFORMECNPJ => GetResourceString("InFORMECNPJ");
        public string INFORMECPF => GetResourceString("InFORMECPF");
        public string INFORMEEMAIL => GetResourceString("InFORMEEMAIL");
        /// <summary>
        /// XAML must bind to the underscored name MODO_DE_ATIVACAO, while the resource key
        /// "MoDODEATIVACAO" has no underscores.
        /// </summary>
        public string MODO_DE_ATIVACAO => GetResourceString("MoDODEATIVACAO");
        public string PESSOAFISICA => GetResourceString("PeSSOAFISICA");
        public string PESSOAJURIDICA => GetResourceString("PeSSOAJURIDICA");
        public string CADASTROINATIVO => GetResourceString("CaDASTROINATIVO");
        public string SELECIONEOFUNCIONARIO => GetResourceString("SeLECIONEOFUNCIONARIO");
        public string USUARIONAOPOSSUIPERMISSAO => GetResourceString("UsUARIONAOPOSSUIPERMISSAO");
        public string JAEXISTEMARCACAONADATA => GetResourceString("JaEXISTEMARCACAONADATA");
        public string NAOFOIPOSSIVELINCLUIR => GetResourceString("NaOFOIPOSSIVELINCLUIR");
        public string JAEXISTEDESCONSIDERADA => GetResourceString("JaEXISTEDESCONSIDERADA");
        public string INSERIDACOMSUCESSO => GetResourceString("InSERIDACOMSUCESSO");
        public string DESCONSIDERADACOMSUCESSO => GetResourceString("DeSCONSIDERADACOMSUCESSO");
        public string NAOFOIPOSSIVELDESCONSIDERAR => GetResourceString("NaOFOIPOSSIVELDESCONSIDERAR");

        #endregion

        #region TELA IMPORTAR

        public string AGUARDE => GetResourceString("AgUARDE");
        public string CADASTRARFUNCIONARIOSREP => GetResourceString("CaDASTRARFUNCIONARIOSREP");
        public string CARREGANDODADOS => GetResourceString("CaRREGANDODADOS");
        public string CLIQUEAFD => GetResourceString("ClIQUEAFD");
        public string CPFNAOENCONTRADO => GetResourceString("CpFNAOENCONTRADO");

        public string DATADEINICIO => GetResourceString("DaTADEINICIO");
        public string DATAFINAL => GetResourceString("DaTAFINAL");
        public string IMPORTACAOCONCLUIDA => GetResourceString("ImPORTACAOCONCLUIDA");
        public string IMPORTACAODEDADOS => GetResourceString("ImPORTACAODEDADOS");
        public string IMPORTANDOARQUIVOELETRONICO => GetResourceString("ImPORTANDOARQUIVOELETRONICO");
        public string IMPORTARAFD => GetResourceString("ImPORTARAFD");
        /// <summary>
        /// This key is all upper case, unlike the capitalized-prefix keys around it, so the
        /// matching resx entry must be all upper case as well.
        /// </summary>
        public string NAOFOIPOSSIVELABRIRARQUIVO => GetResourceString("NAOFOIPOSSIVELABRIRARQUIVO");
        public string OPERACAOCANCELADA => GetResourceString("OpERACAOCANCELADA");
        public string SELECIONARARQUIVO => GetResourceString("SeLECIONARARQUIVO");
        public string TOTALMARCACOESINCLUIDAS => GetResourceString("ToTALMARCACOESINCLUIDAS");

        #endregion
        /// <summary>
        /// These properties sit outside any region but use the same per-read, current-culture
        /// lookup as the rest.
        /// </summary>
        public string COLETADEPONTO => GetResourceString("CoLETADEPONTO");
        public string EXPORTAR => GetResourceString("ExPORTAR");
        public string FUNCIONARIOPADRAO => GetResourceString("FuNCIONARIOPADRAO");
        public string IMPORTAR => GetResourceString("ImPORTAR");
        public string JUSTIFICATIVASEATESTADOS => GetResourceString("JuSTIFICATIVASEATESTADOS");
        public string SEJAPREMIUM => GetResourceString("SeJAPREMIUM");
        public string TURNOSCH => GetResourceString("TuRNOSCH");
        public string VOLTARPARATELAPRINCIPAL => GetResourceString("VoLTARPARATELAPRINCIPAL");
        
        #region TELA RELATÓRIOS
        /// <summary>
        /// C# member names are case-sensitive, so RELATORIOS can coexist with Relatorios above.
        /// Resource names are not: both read the one entry "ReLATORIOS".
        /// </summary>
        public string RELATORIOS => GetResourceString("ReLATORIOS");
        #endregion


        #region TELA PAGAMENTO MENSAL
        /// <summary>
        /// Every getter is computed, so any number of screens can bind to the same instance without
        /// the texts being stored twice.
        /// </summary>
        public string PAGAMENTOMENSAL => GetResourceString("PaGAMENTOMENSAL");
        public string ASSINATURAPODESERCANCELADA => GetResourceString("AsSINATURAPODESERCANCELADA");
        public string LINKCLUF => GetResourceString("LiNKCLUF");
        public string LINKEULA => GetResourceString("LiNKEULA");
        #endregion



        #region TELA PREMIUM
        public string ASSINATURAMENSALISENTA => GetResourceString("AsSINATURAMENSALISENTA");
        public string ASSINATURANAOOBRIGATORIA => GetResourceString("AsSINATURANAOOBRIGATORIA");
        public string ASSINARMODOPREMIUMPONTODIGITAL => GetResourceString("AsSINARMODOPREMIUMPONTODIGITAL");
        public string VANTAGENSMODOPREMIUM => GetResourceString("VaNTAGENSMODOPREMIUM");
        public string BASEDADOSONLINE => GetResourceString("BaSEDADOSONLINE");
        public string SUPORTETECNICOONLINE => GetResourceString("SuPORTETECNICOONLINE");
        public string MULTIUSUARIOS => GetResourceString("MuLTIUSUARIOS");
        public string CADASTROILIMITADO => GetResourceString("CaDASTROILIMITADO");
        public string INCLUIREMPREGADOR => GetResourceString("InCLUIREMPREGADOR");
        public string FOTOGRAFARAOMARCAROPONTO => GetResourceString("FoTOGRAFARAOMARCAROPONTO");
        public string GERARARQUIVOSFISCAIS => GetResourceString("GeRARARQUIVOSFISCAIS");
        public string IMPORTARARQUIVOAFD => GetResourceString("ImPORTARARQUIVOAFD");
        public string CONTROLARPERMISSOES => GetResourceString("CoNTROLARPERMISSOES");
        public string VOLTAR => GetResourceString("VoLTAR");
        public string MODOPREMIUMPONTODIGITAL => GetResourceString("MoDOPREMIUMPONTODIGITAL");
        public string VALORMENSAL => GetResourceString("VaLORMENSAL");
        #endregion

        #region TELA PREMIUM CADASTRO
        public string MENSAGEMEMAIL => GetResourceString("MeNSAGEMEMAIL");
        public string ALTERAREMAIL => GetResourceString("AlTERAREMAIL");
        public string ATIVARASSINATURA => GetResourceString("AtIVARASSINATURA");
        public string INFODIGITEOEMAIL => GetResourceString("InFODIGITEOEMAIL");
        public string CONTINUARASSINATURA => GetResourceString("CoNTINUARASSINATURA");
        public string INFOVOCERECEBERA => GetResourceString("InFOVOCERECEBERA");
        public string DIGITESEUNOME => GetResourceString("DiGITESEUNOME");
        public string DIGITESEUEMAIL => GetResourceString("DiGITESEUEMAIL");
        public string DIGITECELULAR => GetResourceString("DiGITECELULAR");
        public string ATIVANDOAPLICATIVO => GetResourceString("AtIVANDOAPLICATIVO");
        public string CONTINUAR => GetResourceString("CoNTINUAR");
        #endregion

        #region TELA MODO GRATUITO

        public string INFOMODOGRATIS => GetResourceString("InFOMODOGRATIS");
        #endregion

        #region TELA AJUSTE DE PONTO
        /// <summary>
        /// When a key is missing, the getter yields null rather than throwing, and a bound label
        /// then shows empty text.
        /// </summary>
        public string ESPELHODEPONTO => GetResourceString("EsPELHODEPONTO");
        public string POSICAOMARCACAO => GetResourceString("PoSICAOMARCACAO");

        #endregion

        #region TELA RELATORIOS

        public string RESUMODEJORNADAS => GetResourceString("ReSUMODEJORNADAS");
        public string HORASDETALHADAS => GetResourceString("HoRASDETALHADAS");
        #endregion
        

        #region TELA DE AJUDA

        /// <summary>
        /// The SMTP and export labels in this block are plain captions; they hold no settings
        /// values themselves.
        /// </summary>
        public string SALVAREVOLTAR => GetResourceString("SaLVAREVOLTAR");
        public string TROCARDEUSUARIO => GetResourceString("TrOCARDEUSUARIO");
        public string RESTAURARPADROESDEFABRICA => GetResourceString("ReSTAURARPADROESDEFABRICA");
        public string BIOMETRIA => GetResourceString("BiOMETRIA");
        public string SENHAOUCODIGODEBARRAS => GetResourceString("SeNHAOUCODIGODEBARRAS");
        public string APROXIMACAONFC => GetResourceString("ApROXIMACAONFC");
        public string SINCRONIZARDADOS => GetResourceString("SiNCRONIZARDADOS");
        public string SINCRONIAAUTOMATICA => GetResourceString("SiNCRONIAAUTOMATICA");
        public string INFOFORMATOEXPORTACAO => GetResourceString("InFOFORMATOEXPORTACAO");
        public string INFOSERVIDROSMTP => GetResourceString("InFOSERVIDROSMTP");
        public string CONFIGURACAOSERVIDORSMTP => GetResourceString("CoNFIGURACAOSERVIDORSMTP");
        public string ENDERECOSERVIDOR => GetResourceString("EnDERECOSERVIDOR");
        public string STRINGPORTA => GetResourceString("StRINGPORTA");
        public string NOMEDEUSUARIO => GetResourceString("NoMEDEUSUARIO");
        public string STRINGSENHA => GetResourceString("StRINGSENHA");
        public string ENDERECOREMETENTE => GetResourceString("EnDERECOREMETENTE");
        public string AJUSTEMANUALDEHORARIO => GetResourceString("AjUSTEMANUALDEHORARIO");
        public string STRINGTEMPOEMMINUTOS => GetResourceString("StRINGTEMPOEMMINUTOS");
        public string MAPAEFOTO => GetResourceString("MaPAEFOTO");
        #endregion

        /// <summary>
        /// These call the manager directly instead of GetResourceString; the result is identical.
        /// The price is read from resources, so each culture's resx supplies its own price text and
        /// format. A key starting with digits is valid in a resx file.
        /// </summary>
        public string PRECOAPLICATIVO => _resourceManager.GetString("001precoaplicativo", CultureInfo.CurrentCulture);
        public string DADOSDOFUNCIONARIO => _resourceManager.GetString("DaDOSDOFUNCIONARIO", CultureInfo.CurrentCulture);
        public string MODOPREMIUM => _resourceManager.GetString("ModoPremium", CultureInfo.CurrentCulture);
        public string MODOGRATUITO => _resourceManager.GetString("ModoGratuito", CultureInfo.CurrentCulture);






        /// <summary>
        /// The setter passes isBusy by reference. CallerMemberName fills in "IsBusy", so the event
        /// names the right property without a string literal. Setting true twice in a row raises
        /// the event only once.
        /// </summary>
        public bool IsBusy
        {
            get { return isBusy; }
            set { SetProperty(ref isBusy, value); }
        }

        /// <summary>
        /// Starting at string.Empty instead of null means a binding that reads before any
        /// assignment gets an empty title. Assigning "" as the first value raises no event, because
        /// it equals the initial value.
        /// </summary>
        string title = string.Empty;

        /// <summary>
        /// Same pattern as IsBusy: the compiler supplies "Title" as the property name when the
        /// setter calls SetProperty.
        /// </summary>
        public string Title
        {
            get => title;
            set => SetProperty(ref title, value);
        }

        /// <summary>
        /// Generic setter shared by the notifying properties. It compares with
        /// EqualityComparer&lt;T&gt;.Default, which uses IEquatable&lt;T&gt; when T provides it;
        /// strings are compared by value. Steps run in a fixed order: store, callback, notify. Both
        /// the callback and the event handlers therefore see the new value. Example: with isBusy
        /// false, setting true stores true, raises "IsBusy" and returns true; setting true again
        /// returns false and raises nothing.
        /// </summary>
        protected bool SetProperty<T>(ref T backingStore, T value,
         [CallerMemberName] string propertyName = "",
         Action onChanged = null)
        {
            // Returning early stops redundant notifications. Without it, a two-way binding that
            // writes back the same value would raise PropertyChanged again.
            if (EqualityComparer<T>.Default.Equals(backingStore, value))
                return false;

            backingStore = value;
            // The callback runs before the event. If it throws, the new value has already been
            // stored but PropertyChanged is never raised.
            onChanged?.Invoke();
            // propertyName is passed on explicitly; omitting it would let OnPropertyChanged's own
            // CallerMemberName report "SetProperty" instead.
            OnPropertyChanged(propertyName);
            return true;
        }

        #region INotifyPropertyChanged

        /// <summary>
        /// Handlers receive this instance as sender. The event carries only the property name,
        /// never the old or new value.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged([CallerMemberName] string propertyName = "")
        {
            // Copying the delegate to a local first means a handler removed on another thread
            // between the null check and the call cannot cause a NullReferenceException.
            var changed = PropertyChanged;

            // With no subscribers, no event arguments are allocated; for example, before any
            // screen has bound to this instance.
            if (changed == null)
                return;

            // Handlers run synchronously on the thread that assigned the property, in subscription
            // order, before SetProperty returns true. A fresh PropertyChangedEventArgs is created
            // for each notification.
            changed.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion


    }
}
