/*
 * Backs the work-calendar screens. It holds the selected employee, the selected horario (CH, times
 * and color) and several lists bound by the views, and raises PropertyChanged through SetProperty
 * only when a value really changes. A date row tapped before CHSelecionado or SelecionaFolga has
 * run changes nothing; afterwards DataSelecionadanaLista writes the tapped row's chdodia into that
 * day of the monthly record. CarregaEscalaMensal reads the monthly
 * records from the online or offline store, keeps those whose month falls in a date range, and
 * expands them one day at a time through RetornaItemEscalaNalistaCargaFiltrada into rows with
 * times and colors.
 */
using Ponto_Digital_GPS.ClassesBD;
using Ponto_Digital_GPS.Models;
using Ponto_Digital_GPS.Views;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Runtime.CompilerServices;
using Xamarin.Forms;

namespace Ponto_Digital_GPS.ViewModels
{
    public partial class HorariosViewModel : INotifyPropertyChanged
    {
        private IEnumerable listaitemshorarios;
        private IEnumerable listaitemsdadoscargahoraria;
        private IEnumerable listaitemshorariossemanal;
        private bool frameassistentesemanalvisible;
        private int codigocargahoraria;
        private int codigofuncionario;
        private string nomefuncionario;
        private string setorfuncionario;
        private string codigobarrasfuncionario;
        private string nomecargahoraria;
        private IEnumerable listaitemshorariosmensal;
        private string infoch;
        private string entrada01;
        private string saida01;
        private string entrada02;
        /// <summary>
        /// Backing field of Saida02, despite its different spelling.
        /// </summary>
        private string saida021;
        private string cH;
        private int codigoHorario;
        private string corCargaHoraria;

        public IEnumerable ListaItemsHorarios
        {
            get { return listaitemshorarios; }
            set
            {
                SetProperty(ref listaitemshorarios, value);
            }
        }


        public IEnumerable ListaItemsdadosCargaHoraria
        {
            get { return listaitemsdadoscargahoraria; }
            set
            {
                SetProperty(ref listaitemsdadoscargahoraria, value);
            }
        }


        public IEnumerable ListaItemsHorariosSemanal
        {
            get { return listaitemshorariossemanal; }
            set
            {
                SetProperty(ref listaitemshorariossemanal, value);
            }
        }


        public bool FrameAssistenteSemanalVisible
        {
            get { return frameassistentesemanalvisible; }
            set
            {
                SetProperty(ref frameassistentesemanalvisible, value);
            }
        }


        public int CodigoCargaHoraria
        {
            get { return codigocargahoraria; }
            set
            {
                SetProperty(ref codigocargahoraria, value);
            }
        }


        public int CodigoFuncionario
        {
            get { return codigofuncionario; }
            set
            {
                SetProperty(ref codigofuncionario, value);
            }
        }

        public string NomeFuncionario
        {
            get { return nomefuncionario; }
            set
            {
                SetProperty(ref nomefuncionario, value);
            }
        }


        public string SetorFuncionario
        {
            get { return setorfuncionario; }
            set
            {
                SetProperty(ref setorfuncionario, value);
            }
        }


        public string CodigoBarrasFuncionario
        {
            get { return codigobarrasfuncionario; }
            set
            {
                SetProperty(ref codigobarrasfuncionario, value);
            }
        }

        public string NomeCargaHoraria
        {
            get { return nomecargahoraria; }
            set
            {
                SetProperty(ref nomecargahoraria, value);
            }
        }

        public IEnumerable ListaItemsHorariosMensal
        {
            get { return listaitemshorariosmensal; }
            set
            {
                SetProperty(ref listaitemshorariosmensal, value);
            }
        }

        /// <summary>
        /// Runs DataSelecionadanaLista with the tapped ItemEscala row.
        /// </summary>
        public Command<ItemEscala> DataSelecionadaTapped { get; }
        /// <summary>
        /// Runs CHSelecionado with the tapped ItemHorarios, which loads the selection used by later
        /// date taps.
        /// </summary>
        public Command<ItemHorarios> CHSelecionadoTapped { get; }

        public string InfoCH
        {
            get { return infoch; }
            set
            {
                SetProperty(ref infoch, value);
            }
        }
        public string Entrada01
        {
            get { return entrada01; }
            set
            {
                SetProperty(ref entrada01, value);
            }
        }
        public string Saida01
        {
            get { return saida01; }
            set
            {
                SetProperty(ref saida01, value);
            }
        }
        public string Entrada02
        {
            get { return entrada02; }
            set
            {
                SetProperty(ref entrada02, value);
            }
        }
        public string Saida02
        {
            get { return saida021; }
            set
            {
                SetProperty(ref saida021, value);
            }
        }


        public string CH
        {
            get { return cH; }
            set
            {
                SetProperty(ref cH, value);
            }
        }

        public int CodigoHorario
        {
            get { return codigoHorario; }
            set
            {
                SetProperty(ref codigoHorario, value);
            }
        }

        public string CorCargaHoraria
        {
            get { return corCargaHoraria; }
            set
            {
                SetProperty(ref corCargaHoraria, value);
            }
        }


        /// <summary>
        /// Sets the initial EditedColor and an empty Title, and wires both tap commands. Every
        /// other property keeps its type default, so CorCargaHoraria stays null until CHSelecionado
        /// or SelecionaFolga runs.
        /// </summary>
        public HorariosViewModel()
        {
            editedColor = Color.FromHex("#FFFF8000");
            title = string.Empty;
            CHSelecionadoTapped = new Command<ItemHorarios>(CHSelecionado);
            DataSelecionadaTapped = new Command<ItemEscala>(DataSelecionadanaLista);
        }
        Color editedColor;
        /// <summary>
        /// Unlike the properties that use SetProperty, this setter raises PropertyChanged on every
        /// assignment, even when the color is the same.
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
        /// Writes the tapped row's chdodia into the monthly record for that row's date. It reads
        /// the record for App.Globais.CodigoCargaHoraria, month and year. If a record exists, the day field in the
        /// first returned record is overwritten and saved, and the bound list is reloaded. If no
        /// record exists, a new record is built and saved. A tap with no horario or day off chosen
        /// (CH blank) does nothing.
        /// </summary>
        private void DataSelecionadanaLista(ItemEscala escala)
        {

            if (escala == null || string.IsNullOrEmpty(CH)) return;

            // This is a working object. Its DataEscala holds the parsed date that drives the
            // lookup below. CorCargaHoraria was set with CH by CHSelecionado or SelecionaFolga.
            ItemEscala itemescala = new ItemEscala();
            itemescala.chdodia = CH;
            escala.chdodia = itemescala.chdodia;
            itemescala.CorEscala = CorCargaHoraria.ToString();


            DadosCargaporMes dadoscargaporMes = new DadosCargaporMes();
            List<ItemCargaporMes> itemcargaporMes = new List<ItemCargaporMes>();
            // The fixed pattern and the invariant culture require two-digit day, two-digit month
            // and four-digit year separated by slashes; other text throws FormatException. In the
            // lookup the month is formatted with "0#", so month 3 becomes "03" and month 11 stays
            // "11".
            itemescala.DataEscala = DateTime.ParseExact(escala.datacompleta, "dd/MM/yyyy", CultureInfo.InvariantCulture);
            itemcargaporMes = dadoscargaporMes.RetornaDadosCargaporMes(App.Globais.CodigoCargaHoraria, itemescala.DataEscala.Month.ToString("0#"), itemescala.DataEscala.Year.ToString(), App.Globais.tipobase, App.Globais.ConexaoClienteCrypt);


            // Only the first returned record is edited, even if the lookup returns several.
            if (itemcargaporMes != null && itemcargaporMes.Count > 0)
            {
                // The day number selects one of the fields d01 to d31, so day 7 writes d07.
                // DateTime.Day is always between 1 and 31, so the default case never runs.
                switch (itemescala.DataEscala.Day)
                {
                    case 1:
                        itemcargaporMes[0].d01 = escala.chdodia;
                        break;
                    case 2:
                        itemcargaporMes[0].d02 = escala.chdodia;
                        break;
                    case 3:
                        itemcargaporMes[0].d03 = escala.chdodia;
                        break;
                    case 4:
                        itemcargaporMes[0].d04 = escala.chdodia;
                        break;
                    case 5:
                        itemcargaporMes[0].d05 = escala.chdodia;
                        break;
                    case 6:
                        itemcargaporMes[0].d06 = escala.chdodia;
                        break;
                    case 7:
                        itemcargaporMes[0].d07 = escala.chdodia;
                        break;
                    case 8:
                        itemcargaporMes[0].d08 = escala.chdodia;
                        break;
                    case 9:
                        itemcargaporMes[0].d09 = escala.chdodia;
                        break;
                    case 10:
                        itemcargaporMes[0].d10 = escala.chdodia;
                        break;
                    case 11:
                        itemcargaporMes[0].d11 = escala.chdodia;
                        break;
                    case 12:
                        itemcargaporMes[0].d12 = escala.chdodia;
                        break;
                    case 13:
                        itemcargaporMes[0].d13 = escala.chdodia;
                        break;

                    case 14:
                        itemcargaporMes[0].d14 = escala.chdodia;
                        break;
                    case 15:
                        itemcargaporMes[0].d15 = escala.chdodia;
                        break;
                    case 16:
                        itemcargaporMes[0].d16 = escala.chdodia;
                        break;
                    case 17:
                        itemcargaporMes[0].d17 = escala.chdodia;
                        break;
                    case 18:
                        itemcargaporMes[0].d18 = escala.chdodia;
                        break;
                    case 19:
                        itemcargaporMes[0].d19 = escala.chdodia;
                        break;
                    case 20:
                        itemcargaporMes[0].d20 = escala.chdodia;
                        break;
                    case 21:
                        itemcargaporMes[0].d21 = escala.chdodia;
                        break;
                    case 22:
                        itemcargaporMes[0].d22 = escala.chdodia;
                        break;
                    case 23:
                        itemcargaporMes[0].d23 = escala.chdodia;
                        break;
                    case 24:
                        itemcargaporMes[0].d24 = escala.chdodia;
                        break;
                    case 25:
                        itemcargaporMes[0].d25 = escala.chdodia;
                        break;
                    case 26:
                        itemcargaporMes[0].d26 = escala.chdodia;
                        break;
                    case 27:
                        itemcargaporMes[0].d27 = escala.chdodia;
                        break;
                    case 28:
                        itemcargaporMes[0].d28 = escala.chdodia;
                        break;
                    case 29:
                        itemcargaporMes[0].d29 = escala.chdodia;
                        break;
                    case 30:
                        itemcargaporMes[0].d30 = escala.chdodia;
                        break;
                    case 31:
                        itemcargaporMes[0].d31 = escala.chdodia;
                        break;
                    default:
                        break;
                }
                // Saves the edited record, then reloads ListaItemsdadosCargaHoraria for the span
                // from one month ago to now. The reload uses App.Globais.CodigoCargaHoraria rather
                // than escala.codigo.
                dadoscargaporMes.Atualizarcargapormes(itemcargaporMes[0],App.Globais.tipobase,App.Globais.ConexaoClienteCrypt);
                ListaItemsdadosCargaHoraria = CarregaEscalaMensal(DateTime.Now.AddMonths(-1), DateTime.Now, App.Globais.CodigoCargaHoraria);
            }
            else
            {
                // Every day starts at the placeholder "XXXX". Days that are never tapped keep it,
                // including 29 to 31 in shorter months.
                ItemCargaporMes itemcargaaporMes = new ItemCargaporMes();


                itemcargaaporMes.cargahoraria = App.Globais.CodigoCargaHoraria;
                itemcargaaporMes.d01 = "XXXX";
                itemcargaaporMes.d02 = "XXXX";
                itemcargaaporMes.d03 = "XXXX";
                itemcargaaporMes.d04 = "XXXX";
                itemcargaaporMes.d05 = "XXXX";
                itemcargaaporMes.d06 = "XXXX";
                itemcargaaporMes.d07 = "XXXX";
                itemcargaaporMes.d08 = "XXXX";
                itemcargaaporMes.d09 = "XXXX";
                itemcargaaporMes.d10 = "XXXX";
                itemcargaaporMes.d11 = "XXXX";
                itemcargaaporMes.d12 = "XXXX";
                itemcargaaporMes.d13 = "XXXX";
                itemcargaaporMes.d14 = "XXXX";
                itemcargaaporMes.d15 = "XXXX";
                itemcargaaporMes.d16 = "XXXX";
                itemcargaaporMes.d17 = "XXXX";
                itemcargaaporMes.d18 = "XXXX";
                itemcargaaporMes.d19 = "XXXX";
                itemcargaaporMes.d20 = "XXXX";
                itemcargaaporMes.d21 = "XXXX";
                itemcargaaporMes.d22 = "XXXX";
                itemcargaaporMes.d23 = "XXXX";
                itemcargaaporMes.d24 = "XXXX";
                itemcargaaporMes.d25 = "XXXX";
                itemcargaaporMes.d26 = "XXXX";
                itemcargaaporMes.d27 = "XXXX";
                itemcargaaporMes.d28 = "XXXX";
                itemcargaaporMes.d29 = "XXXX";
                itemcargaaporMes.d30 = "XXXX";
                itemcargaaporMes.d31 = "XXXX";
                // This branch takes month and year from the parsed datacompleta.
                DateTime datacarga = itemescala.DataEscala;
                itemcargaaporMes.mes = datacarga.Month.ToString("0#");

                itemcargaaporMes.ano = datacarga.Year.ToString();
                // codigogerado joins mes, ano and the codigocargahoraria field with no separator.
                // For example, mes "03", a four-digit year and code 7 give "03", then the year
                // digits, then "7".
                itemcargaaporMes.codigogerado = itemcargaaporMes.mes.ToString() + itemcargaaporMes.ano.ToString() + codigocargahoraria.ToString();

                switch (itemescala.DataEscala.Day)
                {
                    case 1:
                        itemcargaaporMes.d01 = escala.chdodia;
                        break;
                    case 2:
                        itemcargaaporMes.d02 = escala.chdodia;
                        break;
                    case 3:
                        itemcargaaporMes.d03 = escala.chdodia;
                        break;
                    case 4:
                        itemcargaaporMes.d04 = escala.chdodia;
                        break;
                    case 5:
                        itemcargaaporMes.d05 = escala.chdodia;
                        break;
                    case 6:
                        itemcargaaporMes.d06 = escala.chdodia;
                        break;
                    case 7:
                        itemcargaaporMes.d07 = escala.chdodia;
                        break;
                    case 8:
                        itemcargaaporMes.d08 = escala.chdodia;
                        break;
                    case 9:
                        itemcargaaporMes.d09 = escala.chdodia;
                        break;
                    case 10:
                        itemcargaaporMes.d10 = escala.chdodia;
                        break;
                    case 11:
                        itemcargaaporMes.d11 = escala.chdodia;
                        break;
                    case 12:
                        itemcargaaporMes.d12 = escala.chdodia;
                        break;
                    case 13:
                        itemcargaaporMes.d13 = escala.chdodia;
                        break;
                    case 14:
                        itemcargaaporMes.d14 = escala.chdodia;
                        break;
                    case 15:
                        itemcargaaporMes.d15 = escala.chdodia;
                        break;
                    case 16:
                        itemcargaaporMes.d16 = escala.chdodia;
                        break;
                    case 17:
                        itemcargaaporMes.d17 = escala.chdodia;
                        break;
                    case 18:
                        itemcargaaporMes.d18 = escala.chdodia;
                        break;
                    case 19:
                        itemcargaaporMes.d19 = escala.chdodia;
                        break;
                    case 20:
                        itemcargaaporMes.d20 = escala.chdodia;
                        break;
                    case 21:
                        itemcargaaporMes.d21 = escala.chdodia;
                        break;
                    case 22:
                        itemcargaaporMes.d22 = escala.chdodia;
                        break;
                    case 23:
                        itemcargaaporMes.d23 = escala.chdodia;
                        break;
                    case 24:
                        itemcargaaporMes.d24 = escala.chdodia;
                        break;
                    case 25:
                        itemcargaaporMes.d25 = escala.chdodia;
                        break;
                    case 26:
                        itemcargaaporMes.d26 = escala.chdodia;
                        break;
                    case 27:
                        itemcargaaporMes.d27 = escala.chdodia;
                        break;
                    case 28:
                        itemcargaaporMes.d28 = escala.chdodia;
                        break;
                    case 29:
                        itemcargaaporMes.d29 = escala.chdodia;
                        break;
                    case 30:
                        itemcargaaporMes.d30 = escala.chdodia;
                        break;
                    case 31:
                        itemcargaaporMes.d31 = escala.chdodia;
                        break;
                    default:
                        break;
                }
                // The success alert shows only when GravarCargaporMes returns a numeric string.
                // Any other result passes silently.
                if (dadoscargaporMes.GravarCargaporMes(itemcargaaporMes, App.Globais.tipobase, App.Globais.ConexaoClienteCrypt).IsNumeric())
                {
                    DependencyService.Get<IMessage>().ShortAlert("Carga Horária Gerada com Sucesso!");
                }
            }

        }

        /// <summary>
        /// Copies the chosen horario into the bound properties that DataSelecionadanaLista reads
        /// later. There is no null guard, so a null argument throws.
        /// </summary>
        private void CHSelecionado(ItemHorarios horarios)
        {
            CodigoHorario = horarios.codigo;
            CH = horarios.CH;
            CorCargaHoraria = horarios.cor;
            Entrada01 = horarios.entrada01;
            Entrada02 = horarios.entrada02;
            Saida01 = horarios.saida01;
            Saida02 = horarios.saida02;
        }

        /// <summary>
        /// Premium mode reads the records online with empty month and year filters. Otherwise they
        /// come from the offline store, keyed by the CNPJ connection. A null result shows an alert
        /// and returns null, and an empty list returns an empty list. Each record becomes one
        /// ItemHorarios that carries only the record's ToString text in saida01.
        /// </summary>
        internal IEnumerable CarregaCargaHorariaUnico(int codigoemtela, bool somenteativos)
        {
            List<ItemCargaporMes> listaretorno = new List<ItemCargaporMes>();
            if (App.Globais.Premium)
            {


                DadosCargaporMes dadoscargaHoraria = new DadosCargaporMes();
                listaretorno = dadoscargaHoraria.RetornaDadosCargaporMes(codigoemtela, "", "", App.Globais.tipobase, App.Globais.ConexaoClienteCrypt);
            }
            else
            {
                listaretorno = FuncoesDataBaseOffline.RetornaDadosBuscaCargaHoraria(codigoemtela, App.Globais.ConexaoClienteCNPJ);
            }
            List<ItemHorarios> listahorarios = new List<ItemHorarios>();
            if (listaretorno == null)
            {
                DependencyService.Get<IMessage>().ShortAlert("Não foi possível carregar a carga horária código: " + codigoemtela.ToString());
                return null;
            }
            for (int i = 0; i < listaretorno.Count; i++)
            {
                ItemHorarios itemhorario = new ItemHorarios();
                itemhorario.saida01 = listaretorno[i].ToString();
                listahorarios.Add(itemhorario);
            }
            return listahorarios;
        }

        private string title;

        public event PropertyChangedEventHandler PropertyChanged;

        public bool IsBusy
        {
            get { return isBusy; }
            set { SetProperty(ref isBusy, value); }
        }

        bool isBusy = false;


        public string Title
        {
            get { return title; }
            set { SetProperty(ref title, value); }
        }

        /// <summary>
        /// Falls back to the caller's member name and does nothing when no handler is attached.
        /// </summary>
        protected void OnPropertyChanged([CallerMemberName] string propertyName = "")
        {
            var changed = PropertyChanged;
            if (changed == null)
                return;

            changed.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }


        /// <summary>
        /// Builds one ItemEscala per day, from datainicio up to but not including datafim. Records
        /// come from the same online or offline choice as CarregaCargaHorariaUnico, and a null
        /// result shows an alert and returns null.
        /// </summary>
        internal IEnumerable CarregaEscalaMensal(DateTime datainicio, DateTime datafim, int Codigocargahoraria)
        {
            List<ItemCargaporMes> listaretorno = new List<ItemCargaporMes>();
            DadosCargaporMes dadoscargaporMes = new DadosCargaporMes();
            List<ItemCargaporMes> itemcargaporMes = new List<ItemCargaporMes>();
            if (App.Globais.Premium)
            {
                itemcargaporMes = dadoscargaporMes.RetornaDadosCargaporMes(Codigocargahoraria, "", "", App.Globais.tipobase, App.Globais.ConexaoClienteCrypt);
            }
            else
            {
                itemcargaporMes = FuncoesDataBaseOffline.RetornaDadosBuscaCargaHoraria(Codigocargahoraria, App.Globais.ConexaoClienteCNPJ);
            }
            if (itemcargaporMes == null)
            {
                DependencyService.Get<IMessage>().ShortAlert("Carga Horária Vazia!");
                return null;
            }
            for (int i = 0; i < itemcargaporMes.Count; i++)
            {
                // Normalizes mes whether it is stored with or without a leading zero, so "3"
                // becomes "03". A non-numeric mes throws FormatException, and a null mes converts
                // to 0.
                string mescarga = Convert.ToInt32(itemcargaporMes[i].mes).ToString("0#");
                string anocarga = "" + itemcargaporMes[i].ano;
                string dataparametro = "01/" + mescarga + "/" + anocarga;
                // A record is kept when the first day of its month lies between the first day of
                // datainicio's month and datafim, with times ignored. For example, a range from day 1 of month 3 to day 1 of month 4
                // keeps the records of both months.
                if (dataparametro.IsDate())
                {
                    // The null provider means the current culture is used, while the pattern fixes
                    // the layout.
                    DateTime dataescala = DateTime.ParseExact(dataparametro, "dd/MM/yyyy", null);

                    if (dataescala.Date >= new DateTime(datainicio.Year, datainicio.Month, 1) && dataescala.Date <= datafim.Date)
                    {
                        listaretorno.Add(itemcargaporMes[i]);
                    }
                }
            }
            List<ItemEscala> listadevolta = new List<ItemEscala>();
            // Days is the whole-day part of the difference and takes the time of day into account.
            // DataSelecionadanaLista passes DateTime.Now.AddMonths(-1) and DateTime.Now, which
            // share the same time, so the count equals the length of the previous month, 31 for a
            // 31-day month. The loop then runs i from 0 to 30, so datafim's own day gets no row.
            int numerodedias = (datafim - datainicio).Days;
            for (int i = 0; i < numerodedias; i++)
            {
                var novadata = datainicio.AddDays(i);
                ItemEscala itemescala = RetornaItemEscalaNalistaCargaFiltrada(listaretorno, novadata);
                // A day with no matching record in range gets a placeholder row: "AJUSTAR" times,
                // chdodia "XXXX" and a white color.
                if (itemescala == null)
                {
                    itemescala = new ItemEscala();
                    itemescala.diasemana = novadata.Day.ToString();
                    itemescala.datacompleta = novadata.ToString("dd/MM/yyyy");
                    itemescala.entrada01 = "AJUSTAR";
                    itemescala.saida01 = "AJUSTAR";
                    itemescala.entrada02 = " ";
                    itemescala.saida02 = " ";
                    itemescala.chdodia = "XXXX";
                    itemescala.CorEscala = "White";

                }
               
                listadevolta.Add(itemescala);
            }
            return listadevolta;
        }

        /// <summary>
        /// Returns the row for dataatual from the first record whose mes and ano match its month
        /// and year, or null when no record matches.
        /// </summary>
        private ItemEscala RetornaItemEscalaNalistaCargaFiltrada(List<ItemCargaporMes> listaCargaFiltrada,
            DateTime dataatual)
        {
            DadosHorarios dadosHorarios = new DadosHorarios();
            // The horarios list is fetched again on every call, with 0 and an empty string as
            // arguments. CarregaEscalaMensal calls this once per day, so building a month makes
            // one fetch per day.
            List<ItemHorarios> listaitemHorarios = dadosHorarios.RetornaDadosHorarios(0, "", App.Globais.tipobase, App.Globais.ConexaoClienteCrypt);

            for (int i = 0; i < listaCargaFiltrada.Count; i++)
            {
                if (dataatual.Month == Convert.ToInt32(listaCargaFiltrada[i].mes) &&
                    dataatual.Year == Convert.ToInt32(listaCargaFiltrada[i].ano))
                {
                    int numerodiadamesaatabela = dataatual.Day;
                    ItemEscala itemEscala = new ItemEscala();
                    itemEscala.datacompleta = dataatual.ToString("dd/MM/yyyy");
                    itemEscala.diasemana = numerodiadamesaatabela.ToString("0#");
                    // Builds the day's field name for reflection, so day 7 gives "d07" and day 23
                    // gives "d23". The name must match the d01 to d31 properties that
                    // DataSelecionadanaLista writes. If no property has that name, the loop moves
                    // on to the next record instead of returning.
                    var propriedade = "d" + numerodiadamesaatabela.ToString("00");
                    var propertyInfo = listaCargaFiltrada[i].GetType().GetProperty(propriedade);
                    if (propertyInfo != null)
                    {
                        itemEscala.chdodia = (string)propertyInfo.GetValue(listaCargaFiltrada[i], null);
                        //carrega dados de ch, entrada, saida, etc
                        ItemHorarios itemhorario = RetornaHorarios_na_Lista_Horarios(itemEscala.chdodia, listaitemHorarios);
                        // When no horario has this CH, the code, color and times keep ItemEscala's
                        // defaults, and the row is still returned.
                        if (itemhorario != null)
                        {
                            itemEscala.codigo = itemhorario.codigo;
                            itemEscala.CorEscala = itemhorario.cor;
                            itemEscala.entrada01 = itemhorario.entrada01;
                            itemEscala.entrada02 = itemhorario.entrada02;
                            itemEscala.saida01 = itemhorario.saida01;
                            itemEscala.saida02 = itemhorario.saida02;
                        }
                        // For example, times "08:00", "12:00", "13:00" and "17:00" give "JORNADA:
                        // 08:00->12:00" followed directly by "13:00->17:00". The second pair is
                        // added only when entrada02 still has text after slashes, colons and
                        // spaces are removed.
                        itemEscala.descricao = "JORNADA: " + itemEscala.entrada01 + "->" + itemEscala.saida01;
                        if (itemEscala.entrada02 != null && itemEscala.entrada02.Replace("/", "").Replace(":", "").Trim() != "")
                        {
                            itemEscala.descricao += itemEscala.entrada02 + "->" + itemEscala.saida02;
                        }
                        return itemEscala;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Searches the list in order and returns the first horario whose CH equals chdodia by
        /// exact, case-sensitive comparison. Returns null when no horario matches.
        /// </summary>
        private ItemHorarios RetornaHorarios_na_Lista_Horarios(string chdodia, List<ItemHorarios> listaitemHorarios)
        {
            for (int i = 0; i < listaitemHorarios.Count; i++)
            {
                if (listaitemHorarios[i].CH == chdodia)
                {
                    return listaitemHorarios[i];
                }
            }
            return null;
        }

        /// <summary>
        /// Assigns the value and raises PropertyChanged with the caller's property name only when
        /// object.Equals reports a difference, and returns whether the value changed. A list type
        /// without its own Equals therefore notifies only when a different instance is assigned.
        /// </summary>
        protected bool SetProperty<T>(ref T field, T newValue, [CallerMemberName] string propertyName = null)
        {
            if (!object.Equals(field, newValue))
            {
                field = newValue;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
                return true;
            }
            return false;
        }

        /// <summary>
        /// Replaces any horario chosen in CHSelecionado with a fixed day-off selection: "FOLGA"
        /// texts, an empty second pair, code 0, color "Red" and CH "0000".
        /// </summary>
        internal void SelecionaFolga()
        {
            Entrada01 = "FOLGA";
            Entrada02 = "";
            Saida01 = "FOLGA";
            Saida02 = "";
            CodigoHorario = 0;
            CorCargaHoraria = "Red";
            CH = "0000";
        }

        /// <summary>
        /// Looks up one employee by code with empty filters. On a match, it copies the first
        /// record's name, code, barcode and sector and returns true. On a null or empty result, the
        /// name shows a not-found message with the requested code, the other fields are cleared,
        /// and it returns false.
        /// </summary>
        internal bool CarregaDadosFuncionario(int codigofuncionario)
        {
            DadosFuncionarios dadosfuncionarios = new DadosFuncionarios();
            List<ItemFuncionarios> lista = dadosfuncionarios.RetornaDadosFuncionarios(codigofuncionario, "", "", "", false, 0, App.Globais.tipobase, App.Globais.ConexaoClienteCrypt);
            if (lista != null && lista.Count > 0)
            {
                NomeFuncionario = lista[0].nome;
                CodigoFuncionario = lista[0].codigo;
                CodigoBarrasFuncionario = lista[0].barras;
                SetorFuncionario = lista[0].setor;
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
