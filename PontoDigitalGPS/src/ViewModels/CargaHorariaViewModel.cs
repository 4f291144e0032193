/*
 * Backs the schedule screen: it holds the chosen shift, period, staff member and the lists the
 * views bind to, and every property setter raises PropertyChanged through SetProperty when the
 * value really changes. Tapping a shift runs CHSelecionado and tapping the day-off option runs
 * SelecionaFolga; both set CH. A later tap on a date in the list runs DataSelecionadanaLista,
 * which writes CH into that day's dNN field of the month record and saves it. After an update it
 * rebuilds the list through CarregaEscalaMensal, which filters month records to the period and
 * turns each day into an ItemEscala, looking up its hours by CH. Each data read chooses its source
 * from App.Globais.Premium.
 */
using Forms9Patch;
using Ponto_Digital_GPS.Models;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Xamarin.Forms;

namespace Ponto_Digital_GPS.ViewModels
{
    public partial class CargaHorariaViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Built once in the constructor and read by GetResourceString for every localized label
        /// below.
        /// </summary>
        private readonly System.Resources.ResourceManager _resourceManager;
        /// <summary>
        /// Bindable list fields; the ListaItems properties wrap them, and each new assignment
        /// notifies the view only when the reference differs.
        /// </summary>
        System.Collections.IEnumerable listaitemshorarios;
        System.Collections.IEnumerable listaitemsdadoscargahoraria;
        System.Collections.IEnumerable listaitemshorariossemanal;
        private bool frameassistentesemanalvisible;
        private bool framevisualizahorario;
        /// <summary>
        /// Period bounds of the schedule list; DataSelecionadanaLista passes them back to
        /// CarregaEscalaMensal when it reloads after a day is edited.
        /// </summary>
        private System.DateTime datainicialselecionada;
        private System.DateTime datafinalselecionada;
        /// <summary>
        /// Schedule code currently on screen; CarregaEscalaMensal overwrites it with the code read
        /// from storage, and the month-record key and the day items reuse it.
        /// </summary>
        private int codigocargahoraria;
        private int codigofuncionario;

        //::::::::::  Aba Funcionario :::::::
        private string descricaocargahoraria;
        private string nomefuncionario;
        private string setorfuncionario;
        private string codigobarrasfuncionario;
        string nomecargahoraria;
        System.Collections.IEnumerable listaitemshorariosmensal;
        
        
        private string infoch;
        private string entrada01;
        private string saida01;
        private string entrada02;
        private string saida021;
        /// <summary>
        /// Shift code that the next date tap writes into the month record; "0000" means a day off.
        /// </summary>
        private string cH;
        /// <summary>
        /// Code of the chosen shift, or -1 after SelecionaFolga.
        /// </summary>
        private int codigoHorario;
        /// <summary>
        /// Color of the chosen shift as a color name or hex string; never left blank by
        /// CHSelecionado, which falls back to "Transparent".
        /// </summary>
        private string corCargaHoraria;
        /// <summary>
        /// One field per weekday for color, button text and shift code, each exposed through its
        /// own notifying property.
        /// </summary>
        private string corsegunda;
        private string corterca;
        private string corquarta;
        private string corquinta;
        private string corsexta;
        private string corsabado;
        private string cordomingo;
        private string textobotaosegunda;
        private string textobotaoterca;
        private string textobotaoquarta;
        private string textobotaoquinta;
        private string textobotaosexta;
        private string textobotaosabado;
        private string textobotaodomingo;
        private string codigo_ch_segunda;
        private string codigo_ch_terca;
        private string codigo_ch_quarta;
        private string codigo_ch_Quinta;
        private string codigo_ch_sexta;
        private string codigo_ch_sabado;
        private string codigo_ch_domingo;
        System.Collections.IEnumerable listaitemsFuncionarios;
        /// <summary>
        /// Visibility flags for panels of the screen; CarregaEscalaMensal always hides the staff
        /// search panel.
        /// </summary>
        private bool framebuscafuncionariosvisible;
        private bool frameescalaperiodo;
        private bool isBusy;
        private string title;

        public System.Collections.IEnumerable ListaItemsHorarios
        {
            get
            {
                return listaitemshorarios;
            }
            set
            {
                SetProperty(ref listaitemshorarios, value);
            }
        }
        /// <summary>
        /// Holds the day list built by CarregaEscalaMensal; DataSelecionadanaLista replaces it
        /// after a successful month update.
        /// </summary>
        public System.Collections.IEnumerable ListaItemsdadosCargaHoraria
        {
            get
            {
                return listaitemsdadoscargahoraria;
            }
            set
            {
                SetProperty(ref listaitemsdadoscargahoraria, value);
            }
        }
        public System.Collections.IEnumerable ListaItemsHorariosSemanal
        {
            get
            {
                return listaitemshorariossemanal;
            }
            set
            {
                SetProperty(ref listaitemshorariossemanal, value);
            }
        }

        public bool FrameAssistenteSemanalVisible
        {
            get
            {
                return frameassistentesemanalvisible;
            }
            set
            {
                SetProperty(ref frameassistentesemanalvisible, value);
            }
        }
        public bool FrameVisualizaHorario
        {
            get
            {
                return framevisualizahorario;
            }
            set
            {
                SetProperty(ref framevisualizahorario, value);
            }
        }
        /// <summary>
        /// Start of the period; with DataFinalSelecionada it bounds the list rebuilt after each
        /// edit.
        /// </summary>
        public DateTime DataInicialSelecionada
        {
            get
            {
                return datainicialselecionada;
            }
            set
            {
                SetProperty(ref datainicialselecionada, value);
            }
        }
        public DateTime DataFinalSelecionada
        {
            get
            {
                return datafinalselecionada;
            }
            set
            {
                SetProperty(ref datafinalselecionada, value);
            }
        }
        /// <summary>
        /// Read by DataSelecionadanaLista for the reload and by
        /// RetornaItemEscalaNalistaCargaFiltrada for each day item it builds.
        /// </summary>
        public int CodigoCargaHoraria
        {
            get
            {
                return codigocargahoraria;
            }
            set
            {
                SetProperty(ref codigocargahoraria, value);
            }
        }
        public int CodigoFuncionario
        {
            get
            {
                return codigofuncionario;
            }
            set
            {
                SetProperty(ref codigofuncionario, value);
            }
        }
        public string DescricaoCargaHoraria
        {
            get
            {
                return descricaocargahoraria;
            }
            set
            {
                SetProperty(ref descricaocargahoraria, value);
            }
        }
        public string NomeFuncionario
        {
            get
            {
                return nomefuncionario;
            }
            set
            {
                SetProperty(ref nomefuncionario, value);
            }
        }
        public string SetorFuncionario
        {
            get
            {
                return setorfuncionario;
            }
            set
            {
                SetProperty(ref setorfuncionario, value);
            }
        }
        public string CodigoBarrasFuncionario
        {
            get
            {
                return codigobarrasfuncionario;
            }
            set
            {
                SetProperty(ref codigobarrasfuncionario, value);
            }
        }

        public string NomeCargaHoraria
        {
            get
            {
                return nomecargahoraria;
            }
            set
            {
                SetProperty(ref nomecargahoraria, value);
            }
        }

        public System.Collections.IEnumerable ListaItemsHorariosMensal
        {
            get
            {
                return listaitemshorariosmensal;
            }
            set
            {
                SetProperty(ref listaitemshorariosmensal, value);
            }
        }
        /// <summary>
        /// Commands created in the constructor; DataSelecionadaTapped must follow a shift or
        /// day-off selection, since it writes whatever CH holds at that moment.
        /// </summary>
        public Command<ItemEscala> DataSelecionadaTapped { get; }
        public Command<ItemHorarios> CHSelecionadoTapped { get; }
        public Command SelecionaFolgaTapped { get; }
        public Command<ItemFuncionarios> DadosFuncionarioItemTapped { get; }
        /// <summary>
        /// Localized labels are looked up again on every get and raise no PropertyChanged, so a
        /// view re-reads them only when its bindings are refreshed.
        /// </summary>
        public string LOCALIZARFUNCIONARIOS => GetResourceString("LoCALIZARFUNCIONARIOS");
        public string DIGITESUABUSCA => GetResourceString("DiGITESUABUSCA");
        public String HORARIOSTURNOS => GetResourceString("HoRARIOSTURNOS");
        public String EXCLUIRTURNO => GetResourceString("ExCLUIRTURNO");
        public String STRINGENTRADA01 => GetResourceString("StRINGENTRADA01");
        public String STRINGSAIDA01 => GetResourceString("StRINGSAIDA01");
        public String STRINGENTRADA02 => GetResourceString("StRINGENTRADA02");
        public String STRINGSAIDA02 => GetResourceString("StRINGSAIDA02");
        public String STRINGCODIGOHORARIO => GetResourceString("StRINGCODIGOHORARIO");
        public String NOVOHORARIO => GetResourceString("NoVOHORARIO");
        public String PRIMEIRAJORNADA => GetResourceString("PrIMEIRAJORNADA");
        public String INFOESCOLHACOR => GetResourceString("InFOESCOLHACOR");
        
        //::::::::::::  Aba Funcionarios :::::::::::::::::
        public String SELECIONARFUNCIONARIO => GetResourceString("SeLECIONARFUNCIONARIO");
        public String STRINGNOME => GetResourceString("StRINGNOME");
        public String ASSISTENTECARGA => GetResourceString("AsSISTENTECARGA");
        public string PADRAOSEMANAL => GetResourceString("PaDRAOSEMANAL");
        public string SEGUNDAFEIRA => GetResourceString("SeGUNDAFEIRA");
        public string TERCAFEIRA => GetResourceString("TeRCAFEIRA");
        public string QUARTAFEIRA => GetResourceString("QuARTAFEIRA");
        public string QUINTAFEIRA => GetResourceString("QuINTAFEIRA");
        public string SEXTAFEIRA => GetResourceString("SeXTAFEIRA");
        public string SABADO => GetResourceString("SaBADO");
        public string DOMINGO => GetResourceString("DoMINGO");
        public string GERARESCALA => GetResourceString("GeRARESCALA");
        public string ESCALAPORPERIODO => GetResourceString("EsCALAPORPERIODO");
        public string STRINGCHDODIA => GetResourceString("StRINGCHDODIA");
        public string FUNCIONARIOCODIGO => GetResourceString("FuNCIONARIOCODIGO");
        public string STRINGSETOR => GetResourceString("StRINGSETOR");
        public string STRINGCODIGOBARRAS => GetResourceString("StRINGCODIGOBARRAS");
        public string STRINGCPF => GetResourceString("StRINGCPF");
        public string STRINGMUNICIPIO => GetResourceString("StRINGMUNICIPIO");
        public string STRINGBAIRRO => GetResourceString("StRINGBAIRRO");
        public string STRINGDATAINICIO => GetResourceString("StRINGDATAINICIO");
        public string STRINGDATAFINAL => GetResourceString("StRINGDATAFINAL");
        public string HORARIOSCADASTRADOS => GetResourceString("HoRARIOSCADASTRADOS");
        public string SALVARALTERACOES => GetResourceString("SaLVARALTERACOES");
        /// <summary>
        /// ResourceManager.GetString compares keys case-sensitively unless IgnoreCase is set, so
        /// each key must match the resource name exactly, mixed casing included; it returns null
        /// for a key that is not found.
        /// </summary>
        private string GetResourceString(string key)
        {
            return _resourceManager.GetString(key, CultureInfo.CurrentCulture);
        }
        /// <summary>
        /// Status line shown over the shift details, set by CHSelecionado and SelecionaFolga.
        /// </summary>
        public string InfoCH
        {
            get
            {
                return infoch;
            }
            set
            {
                SetProperty(ref infoch, value);
            }
        }
        public string Entrada01
        {
            get
            {
                return entrada01;
            }
            set
            {
                SetProperty(ref entrada01, value);
            }
        }
        public string Saida01
        {
            get
            {
                return saida01;
            }
            set
            {
                SetProperty(ref saida01, value);
            }
        }
        public string Entrada02
        {
            get
            {
                return entrada02;
            }
            set
            {
                SetProperty(ref entrada02, value);
            }
        }
        public string Saida02
        {
            get
            {
                return saida021;
            }
            set
            {
                SetProperty(ref saida021, value);
            }
        }
        /// <summary>
        /// Current shift code, the value stored in the dNN fields and later matched against
        /// ItemHorarios.CH when the list is built.
        /// </summary>
        public string CH
        {
            get
            {
                return cH;
            }
            set
            {
                SetProperty(ref cH, value);
            }
        }
        public int CodigoHorario
        {
            get
            {
                return codigoHorario;
            }
            set
            {
                SetProperty(ref codigoHorario, value);
            }
        }
        /// <summary>
        /// Carried into the tapped day's item in DataSelecionadanaLista; a blank value there keeps
        /// the item "Transparent".
        /// </summary>
        public string CorCargaHoraria
        {
            get
            {
                return corCargaHoraria;
            }
            set
            {
                SetProperty(ref corCargaHoraria, value);
            }
        }
        public string CorSegunda
        {
            get
            {
                return corsegunda;
            }
            set
            {
                SetProperty(ref corsegunda, value);
            }
        }
        public string CorTerca
        {
            get
            {
                return corterca;
            }
            set
            {
                SetProperty(ref corterca, value);
            }
        }
        public string CorQuarta
        {
            get
            {
                return corquarta;
            }
            set
            {
                SetProperty(ref corquarta, value);
            }
        }
        public string CorQuinta
        {
            get
            {
                return corquinta;
            }
            set
            {
                SetProperty(ref corquinta, value);
            }
        }
        public string CorSexta
        {
            get
            {
                return corsexta;
            }
            set
            {
                SetProperty(ref corsexta, value);
            }
        }
        public string CorSabado
        {
            get
            {
                return corsabado;
            }
            set
            {
                SetProperty(ref corsabado, value);
            }
        }
        public string CorDomingo
        {
            get
            {
                return cordomingo;
            }
            set
            {
                SetProperty(ref cordomingo, value);
            }
        }
        public string TextoBotaoSegunda
        {
            get
            {
                return textobotaosegunda;
            }
            set
            {
                SetProperty(ref textobotaosegunda, value);
            }
        }
        public string TextoBotaoTerca
        {
            get
            {
                return textobotaoterca;
            }
            set
            {
                SetProperty(ref textobotaoterca, value);
            }
        }
        public string TextoBotaoQuarta
        {
            get
            {
                return textobotaoquarta;
            }
            set
            {
                SetProperty(ref textobotaoquarta, value);
            }
        }
        public string TextoBotaoQuinta
        {
            get
            {
                return textobotaoquinta;
            }
            set
            {
                SetProperty(ref textobotaoquinta, value);
            }
        }
        public string TextoBotaoSexta
        {
            get
            {
                return textobotaosexta;
            }
            set
            {
                SetProperty(ref textobotaosexta, value);
            }
        }
        public string TextoBotaoSabado
        {
            get
            {
                return textobotaosabado;
            }
            set
            {
                SetProperty(ref textobotaosabado, value);
            }
        }
        public string TextoBotaoDomingo
        {
            get
            {
                return textobotaodomingo;
            }
            set
            {
                SetProperty(ref textobotaodomingo, value);
            }
        }

        public string Codigo_CH_Segunda
        {
            get
            {
                return codigo_ch_segunda;
            }
            set
            {
                SetProperty(ref codigo_ch_segunda, value);
            }
        }

        public string Codigo_CH_Terca
        {
            get
            {
                return codigo_ch_terca;
            }
            set
            {
                SetProperty(ref codigo_ch_terca, value);
            }
        }
        public string Codigo_CH_Quarta
        {
            get
            {
                return codigo_ch_quarta;
            }
            set
            {
                SetProperty(ref codigo_ch_quarta, value);
            }
        }
        public string Codigo_CH_Quinta
        {
            get
            {
                return codigo_ch_Quinta;
            }
            set
            {
                SetProperty(ref codigo_ch_Quinta, value);
            }
        }
        public string Codigo_CH_Sexta
        {
            get
            {
                return codigo_ch_sexta;
            }
            set
            {
                SetProperty(ref codigo_ch_sexta, value);
            }
        }
        public string Codigo_CH_Sabado
        {
            get
            {
                return codigo_ch_sabado;
            }
            set
            {
                SetProperty(ref codigo_ch_sabado, value);
            }
        }
        public string Codigo_CH_Domingo
        {
            get
            {
                return codigo_ch_domingo;
            }
            set
            {
                SetProperty(ref codigo_ch_domingo, value);
            }
        }
        public System.Collections.IEnumerable ListaItemsFuncionarios
        {
            get
            {
                return listaitemsFuncionarios;
            }
            set
            {
                SetProperty(ref listaitemsFuncionarios, value);
            }
        }
        public bool FrameBuscaFuncionariosVisible
        {
            get
            {
                return framebuscafuncionariosvisible;
            }
            set
            {
                SetProperty(ref framebuscafuncionariosvisible, value);
            }
        }
        public bool FrameEscalaPeriodo
        {
            get
            {
                return frameescalaperiodo;
            }
            set
            {
                SetProperty(ref frameescalaperiodo, value);
            }
        }

        /// <summary>
        /// Loads resources from the assembly that holds FuncionariosViewModel, under the
        /// AppResources base name, and sets the colors through their properties so the view is
        /// notified of the initial "Transparent" values.
        /// </summary>
        public CargaHorariaViewModel()
        {
            _resourceManager = new System.Resources.ResourceManager("Ponto_Digital_GPS.Resources.AppResources", typeof(FuncionariosViewModel).GetTypeInfo().Assembly);
            title = string.Empty;
            EditedColor = Color.FromHex("#FFFF8000");
            CorCargaHoraria = "Transparent";
            CorSegunda = "Transparent";
            CorTerca = "Transparent";
            CorQuarta = "Transparent";
            CorQuinta = "Transparent";
            CorSexta = "Transparent";
            CorSabado = "Transparent";
            CorDomingo = "Transparent";
            CHSelecionadoTapped = new Command<ItemHorarios>(CHSelecionado);
            DataSelecionadaTapped = new Command<ItemEscala>(DataSelecionadanaLista);
            SelecionaFolgaTapped = new Command(SelecionarFolga);
            // Each tap command forwards its parameter to the handler below; the parameter type
            // must match what the view sends.
            DadosFuncionarioItemTapped = new Command<ItemFuncionarios>(OnDadosFuncionarioItemSelected);
        }

         /// <summary>
         /// Stores the tapped staff code in App.Globais before the page is created, so the value is
         /// already set when Views.Funcionarios is constructed; PushAsync is started and the method
         /// returns without waiting for the navigation to finish.
         /// </summary>
         void OnDadosFuncionarioItemSelected(ItemFuncionarios funcionarios)
         {
            App.Globais.CodigoFuncionarioemTela = funcionarios.codigo;
            Application.Current.MainPage.Navigation.PushAsync(new Views.Funcionarios());
        }

        /// <summary>
        /// Command wrapper so the parameterless Command can call the internal SelecionaFolga.
        /// </summary>
        private void SelecionarFolga()
        {
            SelecionaFolga();
        }

        /// <summary>
        /// Writes the shift held in CH into the tapped date of the schedule's month record. For a
        /// date string with day 7, the month "03" (from "0#" formatting) and the year, it reads
        /// that month's records and sets d07 to CH. An existing record is updated and the list
        /// reloaded; otherwise a new record is created and saved. A null tap, or a tap with no
        /// shift chosen (CH blank), does nothing.
        /// </summary>
        private void DataSelecionadanaLista(ItemEscala escala)
        {
            if (escala == null || string.IsNullOrEmpty(CH)) return;

            ItemEscala diastela = new ItemEscala();
            diastela.CorEscala = "Transparent";

            // A blank color leaves the "Transparent" default in place.
            if (CorCargaHoraria.ToString().Trim() != "")
            {
                diastela.CorEscala = CorCargaHoraria.ToString();
            }

            ClassesBD.DadosCargaporMes cargamensal = new ClassesBD.DadosCargaporMes();

            // The tapped item's datacompleta must be in dd/MM/yyyy form, as CarregaEscalaMensal
            // and RetornaItemEscalaNalistaCargaFiltrada produce it; any other form makes
            // ParseExact throw.
            diastela.DataEscala = DateTime.ParseExact(escala.datacompleta, "dd/MM/yyyy", CultureInfo.InvariantCulture);

            // The month is formatted with "0#", so 3 becomes "03" and 12 stays "12", matching the
            // two-digit mes stored in new records.
            List<ItemCargaporMes> carg_mensal = cargamensal.RetornaDadosCargaporMes(escala.CodigoCargaHoraria, diastela.DataEscala.Month.ToString("0#"), diastela.DataEscala.Year.ToString(), App.Globais.tipobase, App.Globais.ConexaoClienteCrypt);

            // Only the first returned record is edited, even when several come back for the month.
            if (carg_mensal != null && carg_mensal.Count > 0)
            {
                // Day of month 1 to 31 selects the matching d01 to d31 field; a DateTime day is
                // always in that range, so one case always applies.
                switch (diastela.DataEscala.Day)
                {
                    case 1:
                        carg_mensal[0].d01 = CH;
                        break;
                    case 2:
                        carg_mensal[0].d02 = CH;
                        break;
                    case 3:
                        carg_mensal[0].d03 = CH;
                        break;
                    case 4:
                        carg_mensal[0].d04 = CH;
                        break;
                    case 5:
                        carg_mensal[0].d05 = CH;
                        break;
                    case 6:
                        carg_mensal[0].d06 = CH;
                        break;
                    case 7:
                        carg_mensal[0].d07 = CH;
                        break;
                    case 8:
                        carg_mensal[0].d08 = CH;
                        break;
                    case 9:
                        carg_mensal[0].d09 = CH;
                        break;
                    case 10:
                        carg_mensal[0].d10 = CH;
                        break;
                    case 11:
                        carg_mensal[0].d11 = CH;
                        break;
                    case 12:
                        carg_mensal[0].d12 = CH;
                        break;
                    case 13:
                        carg_mensal[0].d13 = CH;
                        break;
                    case 14:
                        carg_mensal[0].d14 = CH;
                        break;
                    case 15:
                        carg_mensal[0].d15 = CH;
                        break;
                    case 16:
                        carg_mensal[0].d16 = CH;
                        break;
                    case 17:
                        carg_mensal[0].d17 = CH;
                        break;
                    case 18:
                        carg_mensal[0].d18 = CH;
                        break;
                    case 19:
                        carg_mensal[0].d19 = CH;
                        break;
                    case 20:
                        carg_mensal[0].d20 = CH;
                        break;
                    case 21:
                        carg_mensal[0].d21 = CH;
                        break;
                    case 22:
                        carg_mensal[0].d22 = CH;
                        break;
                    case 23:
                        carg_mensal[0].d23 = CH;
                        break;
                    case 24:
                        carg_mensal[0].d24 = CH;
                        break;
                    case 25:
                        carg_mensal[0].d25 = CH;
                        break;
                    case 26:
                        carg_mensal[0].d26 = CH;
                        break;
                    case 27:
                        carg_mensal[0].d27 = CH;
                        break;
                    case 28:
                        carg_mensal[0].d28 = CH;
                        break;
                    case 29:
                        carg_mensal[0].d29 = CH;
                        break;
                    case 30:
                        carg_mensal[0].d30 = CH;
                        break;
                    case 31:
                        carg_mensal[0].d31 = CH;
                        break;
                }
                // Assigning null first makes the bound list see two changes, empty and then the
                // rebuilt period, so the edited day is redrawn; nothing is reloaded when the
                // update returns false.
                if (cargamensal.Atualizarcargapormes(carg_mensal[0], App.Globais.tipobase, App.Globais.ConexaoClienteCrypt))
                {
                    ListaItemsdadosCargaHoraria = null;
                    ListaItemsdadosCargaHoraria = CarregaEscalaMensal(DataInicialSelecionada, DataFinalSelecionada, CodigoCargaHoraria);
                }
            }
            else
            {
                // No record for the month yet: a new one starts with every day "XXXX", the same
                // code CarregaEscalaMensal shows for a day without data, and only the tapped day
                // gets CH.
                ItemCargaporMes itenCargahmensal = new ItemCargaporMes();

                itenCargahmensal.cargahoraria = escala.CodigoCargaHoraria;
                itenCargahmensal.d01 = "XXXX";
                itenCargahmensal.d02 = "XXXX";
                itenCargahmensal.d03 = "XXXX";
                itenCargahmensal.d04 = "XXXX";
                itenCargahmensal.d05 = "XXXX";
                itenCargahmensal.d06 = "XXXX";
                itenCargahmensal.d07 = "XXXX";
                itenCargahmensal.d08 = "XXXX";
                itenCargahmensal.d09 = "XXXX";
                itenCargahmensal.d10 = "XXXX";
                itenCargahmensal.d11 = "XXXX";
                itenCargahmensal.d12 = "XXXX";
                itenCargahmensal.d13 = "XXXX";
                itenCargahmensal.d14 = "XXXX";
                itenCargahmensal.d15 = "XXXX";
                itenCargahmensal.d16 = "XXXX";
                itenCargahmensal.d17 = "XXXX";
                itenCargahmensal.d18 = "XXXX";
                itenCargahmensal.d19 = "XXXX";
                itenCargahmensal.d20 = "XXXX";
                itenCargahmensal.d21 = "XXXX";
                itenCargahmensal.d22 = "XXXX";
                itenCargahmensal.d23 = "XXXX";
                itenCargahmensal.d24 = "XXXX";
                itenCargahmensal.d25 = "XXXX";
                itenCargahmensal.d26 = "XXXX";
                itenCargahmensal.d27 = "XXXX";
                itenCargahmensal.d28 = "XXXX";
                itenCargahmensal.d29 = "XXXX";
                itenCargahmensal.d30 = "XXXX";
                itenCargahmensal.d31 = "XXXX";
                DateTime dataatual = diastela.DataEscala;
                itenCargahmensal.mes = dataatual.Month.ToString("0#");
                itenCargahmensal.ano = dataatual.Year.ToString();
                // The record key joins the two-digit month, the year and the screen's schedule
                // code with no separator; March with code 12 gives "03", then the year digits,
                // then "12".
                itenCargahmensal.codigogerado = itenCargahmensal.mes.ToString() + itenCargahmensal.ano.ToString() + codigocargahoraria.ToString();

                switch (diastela.DataEscala.Day)
                {
                    case 1:
                        itenCargahmensal.d01 = CH;
                        break;
                    case 2:
                        itenCargahmensal.d02 = CH;
                        break;
                    case 3:
                        itenCargahmensal.d03 = CH;
                        break;
                    case 4:
                        itenCargahmensal.d04 = CH;
                        break;
                    case 5:
                        itenCargahmensal.d05 = CH;
                        break;
                    case 6:
                        itenCargahmensal.d06 = CH;
                        break;
                    case 7:
                        itenCargahmensal.d07 = CH;
                        break;
                    case 8:
                        itenCargahmensal.d08 = CH;
                        break;
                    case 9:
                        itenCargahmensal.d09 = CH;
                        break;
                    case 10:
                        itenCargahmensal.d10 = CH;
                        break;
                    case 11:
                        itenCargahmensal.d11 = CH;
                        break;
                    case 12:
                        itenCargahmensal.d12 = CH;
                        break;
                    case 13:
                        itenCargahmensal.d13 = CH;
                        break;
                    case 14:
                        itenCargahmensal.d14 = CH;
                        break;
                    case 15:
                        itenCargahmensal.d15 = CH;
                        break;
                    case 16:
                        itenCargahmensal.d16 = CH;
                        break;
                    case 17:
                        itenCargahmensal.d17 = CH;
                        break;
                    case 18:
                        itenCargahmensal.d18 = CH;
                        break;
                    case 19:
                        itenCargahmensal.d19 = CH;
                        break;
                    case 20:
                        itenCargahmensal.d20 = CH;
                        break;
                    case 21:
                        itenCargahmensal.d21 = CH;
                        break;
                    case 22:
                        itenCargahmensal.d22 = CH;
                        break;
                    case 23:
                        itenCargahmensal.d23 = CH;
                        break;
                    case 24:
                        itenCargahmensal.d24 = CH;
                        break;
                    case 25:
                        itenCargahmensal.d25 = CH;
                        break;
                    case 26:
                        itenCargahmensal.d26 = CH;
                        break;
                    case 27:
                        itenCargahmensal.d27 = CH;
                        break;
                    case 28:
                        itenCargahmensal.d28 = CH;
                        break;
                    case 29:
                        itenCargahmensal.d29 = CH;
                        break;
                    case 30:
                        itenCargahmensal.d30 = CH;
                        break;
                    case 31:
                        itenCargahmensal.d31 = CH;
                        break;
                }
                // A numeric return from GravarCargaporMes counts as success and shows the alert;
                // unlike the update branch, this branch does not reload the list.
                if (FuncoesXm.IsNumeric(cargamensal.GravarCargaporMes(itenCargahmensal, App.Globais.tipobase, App.Globais.ConexaoClienteCrypt)))
                {
                    DependencyService.Get<IMessage>().ShortAlert("Carga Horária Gerada com Sucesso!");
                }
            }
        }

        /// <summary>
        /// Copies the tapped shift into the editing fields so the next date tap writes horarios.CH;
        /// a blank color becomes "Transparent" and the detail panel is shown.
        /// </summary>
        private void CHSelecionado(ItemHorarios horarios)
        {
            CodigoHorario = horarios.codigo;
            CH = horarios.CH;
            CorCargaHoraria = horarios.cor;

            if (CorCargaHoraria.Trim() == "")
            {
                CorCargaHoraria = "Transparent";
            }
            Entrada01 = horarios.entrada01;
            Entrada02 = horarios.entrada02;
            Saida01 = horarios.saida01;
            Saida02 = horarios.saida02;
            FrameVisualizaHorario = true;
            InfoCH = "CH SELECIONADO: " + horarios.CH;
        }
        /// <summary>
        /// Reads all month records for one schedule, from ClassesBD when Premium is set and from
        /// local storage otherwise, and wraps each one as an ItemHorarios whose saida01 holds the
        /// record's ToString text. A null result shows an alert and returns null; an empty result
        /// returns an empty list.
        /// </summary>
        internal System.Collections.IEnumerable CarregaCargaHorariaUnico_old(int codigoemtela, bool somenteativos)
        {
            List<ItemCargaporMes> cargaHorariaFiltrada = new List<ItemCargaporMes>();

            if (App.Globais.Premium == true)
            {
                ClassesBD.DadosCargaporMes dadosemtela = new ClassesBD.DadosCargaporMes();

                cargaHorariaFiltrada = dadosemtela.RetornaDadosCargaporMes(codigoemtela, "", "", App.Globais.tipobase, App.Globais.ConexaoClienteCrypt);
            }
            else
            {
                cargaHorariaFiltrada = FuncoesDataBaseOffline.RetornaDadosBuscaCargaHoraria(codigoemtela, App.Globais.ConexaoClienteCNPJ);
            }
            List<ItemHorarios> itens = new List<ItemHorarios>();

            if (cargaHorariaFiltrada == null)
            {
                DependencyService.Get<IMessage>().ShortAlert("Não foi possível carregar a carga horária código: " + codigoemtela.ToString());
                return null;
            }

            for (int i = 0; i < cargaHorariaFiltrada.Count; i++)
            {
                ItemCargaporMes objeto = cargaHorariaFiltrada[i];

                ItemHorarios itenshoras = new ItemHorarios();

                itenshoras.saida01 = objeto.ToString();

                itens.Add(itenshoras);
            }
            return itens;
        }

        public bool IsBusy
        {
            get
            {
                return isBusy;
            }
            set
            {
                SetProperty(ref isBusy, value);
            }
        }

        public string Title
        {
            get
            {
                return title;
            }
            set
            {
                SetProperty(ref title, value);
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// The handler is copied to a local first, so a subscriber removed between the null check
        /// and the call cannot cause a null invocation.
        /// </summary>
        protected void OnPropertyChanged([CallerMemberName] string propertyName = "")
        {
            var changed = PropertyChanged;
            if (changed == null)
                return;

            changed.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Builds one ItemEscala per day from datainicio up to and including datafim. When
        /// JanelaCargaHoraria is set it first checks that the schedule code exists and loads its
        /// name, returning null if not. It then keeps month records whose month lies from the
        /// start to the end of the period, and fills each day from them or with a placeholder.
        /// </summary>
        internal System.Collections.IEnumerable CarregaEscalaMensal(DateTime datainicio, DateTime datafim, int Codigocargahoraria)
        {
            FrameBuscaFuncionariosVisible = false;

            if (App.Globais.JanelaCargaHoraria)
            {
                // A code of zero or less cannot be looked up, so it is rejected at once with the
                // same alert as a missing schedule.
                if (Codigocargahoraria > 0)
                {
                    ClassesBD.DadosCargaporMes dadoscargahoraria = new ClassesBD.DadosCargaporMes();

                    List<ItemCargaHoraria> itenscargahtela = new List<ItemCargaHoraria>();

                    itenscargahtela = dadoscargahoraria.RetornaDadosCargaHorarias(Codigocargahoraria, "", App.Globais.tipobase, App.Globais.ConexaoClienteCrypt);

                    if (itenscargahtela != null && itenscargahtela.Count > 0)
                    {
                        NomeCargaHoraria = itenscargahtela[0].nome;
                        // CodigoCargaHoraria is overwritten with the stored code, which
                        // RetornaItemEscalaNalistaCargaFiltrada then copies into every day item it
                        // builds.
                        CodigoCargaHoraria = itenscargahtela[0].codigo;
                    }
                    else
                    {
                        DependencyService.Get<IMessage>().ShortAlert("Carga Horária não encontrada!");
                        return null;
                    }
                }
                else
                {
                    DependencyService.Get<IMessage>().ShortAlert("Carga Horária não encontrada!");
                    return null;
                }
            }

            List<ItemCargaporMes> carg_na_lista = new List<ItemCargaporMes>();

            ClassesBD.DadosCargaporMes carg = new ClassesBD.DadosCargaporMes();

            List<ItemCargaporMes> CargaHorariaFiltradaOFFLINE = new List<ItemCargaporMes>();

            if (App.Globais.Premium == true)
            {
                CargaHorariaFiltradaOFFLINE = carg.RetornaDadosCargaporMes(Codigocargahoraria, "", "", App.Globais.tipobase, App.Globais.ConexaoClienteCrypt);
            }
            else
            {
                CargaHorariaFiltradaOFFLINE = FuncoesDataBaseOffline.RetornaDadosBuscaCargaHoraria(Codigocargahoraria, App.Globais.ConexaoClienteCNPJ);
            }
            // Null and empty are treated alike: alert and null, so the bound list shows nothing.
            if (CargaHorariaFiltradaOFFLINE == null || CargaHorariaFiltradaOFFLINE.Count == 0)
            {
                DependencyService.Get<IMessage>().ShortAlert("Carga Horária Vazia!");
                return null;
            }

            for (int i = 0; i < CargaHorariaFiltradaOFFLINE.Count; i++)
            {
                // The stored month is normalized to two digits, so mes "3" gives the template
                // "01/03/" plus the year; a record whose text does not form a valid date is
                // skipped.
                string mes = Convert.ToInt32(CargaHorariaFiltradaOFFLINE[i].mes).ToString("0#");
                string ano = CargaHorariaFiltradaOFFLINE[i].ano;
                string templatedatacompleta = "01/" + mes + "/" + ano;

                if (FuncoesXm.IsDate(templatedatacompleta))
                {
                    DateTime dtatualizstr = DateTime.ParseExact(templatedatacompleta, "dd/MM/yyyy", null);

                    // A record is kept if its month lies from the start month to the end month
                    // of the period, the months between them included.
                    if (dtatualizstr.Date < datainicio.Date.AddDays(1 - datainicio.Day) || dtatualizstr.Date > datafim.Date)
                    {
                        continue;
                    }

                    carg_na_lista.Add(CargaHorariaFiltradaOFFLINE[i]);
                }
            }

            List<ItemEscala> itenescalafinal = new List<ItemEscala>();

            // Only whole days count and the end day is included, so a period from day 1 to day 5
            // of a month lists days 1 to 5; an end before the start gives an empty list.
            var daydiff = datafim - datainicio;

            for (int i = 0; i <= daydiff.Days; i++)
            {
                DateTime dataatual = datainicio.AddDays(i);

                // Returns null when no kept record covers this month, and the placeholder below is
                // used instead.
                ItemEscala iten = RetornaItemEscalaNalistaCargaFiltrada(carg_na_lista, dataatual);

                if (iten == null)
                {
                    // The placeholder spreads an adjust-this-date prompt across the four time
                    // fields, with "XXXX" as the code and a white background.
                    iten = new ItemEscala();
                    iten.CodigoCargaHoraria = Codigocargahoraria;
                    iten.diasemana = dataatual.Day.ToString();
                    iten.datacompleta = dataatual.ToString("dd/MM/yyyy");
                    iten.entrada01 = "AJUSTAR";
                    iten.saida01 = "HORÁRIO";
                    iten.entrada02 = "DESTA";
                    iten.saida02 = "DATA";
                    iten.chdodia = "XXXX";
                    iten.CorEscala = "White";
                }

                // "0000" is the day-off code written after SelecionaFolga, whether it came from
                // storage or from a new record; every time field then reads "FOLGA" on a salmon
                // background.
                if (iten.chdodia == "0000")
                {
                    iten.entrada01 = "FOLGA";
                    iten.saida01 = "FOLGA";
                    iten.entrada02 = "FOLGA";
                    iten.saida02 = "FOLGA";
                    iten.chdodia = "FOLGA";
                    iten.CorEscala = "Salmon";
                }
                // Replaces the day number set above with the first three letters of the weekday
                // name, in upper case; DayOfWeek counts Sunday as 0.
                iten.diasemana = FuncoesXm.Diasemana(Convert.ToInt32(dataatual.DayOfWeek)).Substring(0, 3).ToUpper();

                itenescalafinal.Add(iten);
            }

            return itenescalafinal;
        }
        /// <summary>
        /// Reads all month records for one schedule from the Premium-selected source and maps each
        /// one to an ItemHorarios carrying only its schedule code. Null or empty results show an
        /// alert and return null, and any exception is caught, shown as a short alert, written to
        /// the console and turned into null.
        /// </summary>
        internal System.Collections.IEnumerable CarregaCargaHorariaUnico(int codigoemtela, bool somenteativos)
        {
            List<ItemCargaporMes> cargaHorariaFiltrada = new List<ItemCargaporMes>();

            try
            {
                if (App.Globais.Premium == true)
                {
                    ClassesBD.DadosCargaporMes dadosemtela = new ClassesBD.DadosCargaporMes();

                    cargaHorariaFiltrada = dadosemtela.RetornaDadosCargaporMes(codigoemtela, "", "", App.Globais.tipobase, App.Globais.ConexaoClienteCrypt);
                }
                else
                {
                    cargaHorariaFiltrada = FuncoesDataBaseOffline.RetornaDadosBuscaCargaHoraria(codigoemtela, App.Globais.ConexaoClienteCNPJ);
                }

                if (cargaHorariaFiltrada == null || !cargaHorariaFiltrada.Any())
                {
                    DependencyService.Get<IMessage>().ShortAlert($"Não foi possível carregar a carga horária código: {codigoemtela}");
                    return null;
                }

                // Convertendo os resultados em ItemHorarios usando LINQ
                var itens = cargaHorariaFiltrada
                    .Select(item => new ItemHorarios
                    {
                        codigo = item.cargahoraria,
                    })
                    .ToList();  // Converte para lista

                return itens;
            }
            catch (Exception ex)
            {
                DependencyService.Get<IMessage>().ShortAlert("Erro ao carregar carga horária");
                Console.WriteLine(ex.ToString());
                return null;
            }
        }
        /// <summary>
        /// Finds the record for dataatual's month and year, reads that day's dNN value by
        /// reflection and builds a day item with hours, color and a description. It returns null
        /// when the list is empty, no record matches the month, or the dNN property is missing.
        /// </summary>
        private ItemEscala RetornaItemEscalaNalistaCargaFiltrada(List<ItemCargaporMes> listaCargaFiltrada, DateTime dataatual)
        {
            if (listaCargaFiltrada == null || !listaCargaFiltrada.Any())
            {
                return null;
            }

            // The shift table is read on every call, so once for each day CarregaEscalaMensal
            // lists; code 0 and an empty filter are passed to RetornaDadosHorarios.
            ClassesBD.DadosHorarios dadoshorarios = new ClassesBD.DadosHorarios(); //Aqui acontece a sincronização dos horarios com o CH do alocado no aparelho.

            List<ItemHorarios> listaitemHorarios = dadoshorarios.RetornaDadosHorarios(0, "", App.Globais.tipobase, App.Globais.ConexaoClienteCrypt);

            for (int i = 0; i < listaCargaFiltrada.Count; i++)
            {
                // The stored mes and ano are text, so they are converted to numbers before
                // comparing; "03" and "3" both match March.
                if (dataatual.Month == Convert.ToInt32(listaCargaFiltrada[i].mes) && dataatual.Year == Convert.ToInt32(listaCargaFiltrada[i].ano))
                {
                    int dia = dataatual.Day;
                    var itentela = new ItemEscala();

                    itentela.datacompleta = dataatual.ToString("dd/MM/yyyy");
                    itentela.diasemana = dia.ToString("0#");

                    // Day 7 builds the name "d07", the same field the switch in
                    // DataSelecionadanaLista writes for day 7.
                    string propertyName = "d" + dia.ToString("00");

                    var prop = listaCargaFiltrada[i].GetType().GetProperty(propertyName);

                    if (prop != null)
                    {
                        itentela.chdodia = (string)prop.GetValue(listaCargaFiltrada[i], null);

                        // Hours and color are copied only when a shift with the same CH exists;
                        // otherwise the item keeps its code but has empty times and no color.
                        ItemHorarios iten_Horario = RetornaHorarios_na_Lista_Horarios(itentela.chdodia, listaitemHorarios);

                        //Aqui acontece a sincronização dos horarios com o CH do alocado no aparelho
                        if (iten_Horario != null)
                        {
                            itentela.codigo = iten_Horario.codigo;
                            itentela.CorEscala = iten_Horario.cor;
                            itentela.entrada01 = iten_Horario.entrada01;
                            itentela.entrada02 = iten_Horario.entrada02;
                            itentela.saida01 = iten_Horario.saida01;
                            itentela.saida02 = iten_Horario.saida02;
                        }
                        // every day carries the schedule code (a day off too), so a tap on it edits this schedule
                        itentela.CodigoCargaHoraria = CodigoCargaHoraria;

                        // The description uses the first work period, for example "JORNADA:
                        // 08:00->12:00"; the second is appended below.
                        if (itentela.chdodia == "0000")
                        {
                            itentela.descricao = "FOLGA";
                        }
                        else
                        {
                            itentela.descricao = "JORNADA: " + itentela.entrada01 + "->" + itentela.saida01;
                        }

                        // The second period is added only when entrada02 still has content after
                        // slashes and colons are removed, so "13:00" adds " | 13:00->17:00" while
                        // a value made only of separators adds nothing.
                        if (itentela.entrada02 != null && itentela.entrada02.Replace("/", "").Replace(":", "").Trim() != "")
                        {
                            itentela.descricao += " | " + itentela.entrada02 + "->" + itentela.saida02;
                        }
                        return itentela;
                    }
                }
            }
            return null;
        }
        /// <summary>
        /// Linear search returning the first shift whose CH equals chdodia exactly, with case and
        /// spacing significant; null when there is no match.
        /// </summary>
        private ItemHorarios RetornaHorarios_na_Lista_Horarios(string chdodia, List<ItemHorarios> listaitemHorarios)
        {
            for (var i = 0; i < listaitemHorarios.Count; i++)
            {
                if (listaitemHorarios[i].CH == chdodia)
                {
                    return listaitemHorarios[i];
                }
            }
            return null;
        }
        /// <summary>
        /// Compares with object.Equals, so strings compare by value and lists by reference; it
        /// stores and notifies only on a real change and reports whether it did.
        /// </summary>
        protected bool SetProperty<T>(ref T field, T newValue, [CallerMemberName] string propertyName = null)
        {
            if (!Equals(field, newValue))
            {
                field = newValue;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
                return true;
            }
            return false;
        }

        /// <summary>
        /// Prepares a day off: CH becomes "0000", which DataSelecionadanaLista stores and
        /// CarregaEscalaMensal and RetornaItemEscalaNalistaCargaFiltrada show as "FOLGA".
        /// CodigoHorario -1 marks that no shift is chosen.
        /// </summary>
        internal void SelecionaFolga()
        {
            InfoCH = "FOLGA SELECIONADA";
            Entrada01 = "FOLGA";
            Entrada02 = "FOLGA";
            Saida01 = "FOLGA";
            Saida02 = "FOLGA";
            CodigoHorario = -1;
            CorCargaHoraria = "Salmon";
            CH = "0000";
        }
        Color editedColor;
        /// <summary>
        /// Unlike the SetProperty-backed properties, this setter stores and notifies on every
        /// assignment, even when the value is unchanged.
        /// </summary>
        public Color EditedColor
        {
            get { return editedColor; }
            set
            {
                editedColor = value;
                OnPropertyChanged("EditedColor");
            }
        }

        /// <summary>
        /// Loads one staff member by code, from local storage when Premium is false and from
        /// ClassesBD otherwise, and shows the first match. When nothing is found, the name field
        /// carries a not-found message with the code, the other fields are cleared,
        /// CodigoFuncionario is set to 0 and false is returned.
        /// </summary>
        internal bool CarregaDadosFuncionario(int codigofuncionario)
        {
            List<ItemFuncionarios> dadosloc = new List<ItemFuncionarios>();

            if (App.Globais.Premium == false)
            {
                dadosloc = FuncoesDataBaseOffline.RetornaDadosFuncionariosOFFLINE(codigofuncionario, "", "", 0, false, App.Globais.ConexaoClienteCNPJ);
            }
            else
            {
                ClassesBD.DadosFuncionarios dadosFuncionarioSQL = new ClassesBD.DadosFuncionarios();
                dadosloc = dadosFuncionarioSQL.RetornaDadosFuncionarios(codigofuncionario, "", "", "", false, 0, App.Globais.tipobase, App.Globais.ConexaoClienteCrypt);
            }

            if (dadosloc != null && dadosloc.Count > 0)
            {
                NomeFuncionario = dadosloc[0].nome;
                CodigoFuncionario = dadosloc[0].codigo;
                CodigoBarrasFuncionario = dadosloc[0].barras;
                SetorFuncionario = dadosloc[0].setor;
                return true;
            }
            else
            {
                NomeFuncionario = "Não Localizado com o Código: " + codigofuncionario.ToString();
                CodigoFuncionario = 0;
                CodigoBarrasFuncionario = "";
                SetorFuncionario = "";
                return false;
            }

        }
    }
}
