/*
 * Feeds the holiday screens. CarregaFeriadoUnico loads holidays from the Premium database or from
 * the offline store and turns each raw date and repeat flag into display text. The
 * FeriadoSelecionadoTapped command copies a tapped holiday into single-value properties for the
 * detail frame, then hides the registration frame and shows the detail frame. All bindable
 * properties notify through SetProperty only when their value changes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Xamarin.Forms;

using Ponto_Digital_GPS.Models;
using Ponto_Digital_GPS.ClassesBD;

namespace Ponto_Digital_GPS.ViewModels
{
    public class FeriadosViewModel : INotifyPropertyChanged
    {
        System.Collections.IEnumerable listaitemsferiados;
        string title = string.Empty;
        public Command<ItemFeriados> FeriadoSelecionadoTapped { get; }

        bool framedadosferiadovisible;
        bool framecadastroferiadovisible;
        string dataferiado;
        int codigoferiado;
        string motivoferiado;
        string strrepetirferiado;

        public FeriadosViewModel()
        {
            FeriadoSelecionadoTapped = new Command<ItemFeriados>(OnDadosFeriadoItemSelected);
        }

        /// <summary>
        /// Copies StrData, the display text that CarregaFeriadoUnico builds, rather than the raw
        /// data field.
        /// </summary>
        void OnDadosFeriadoItemSelected(ItemFeriados feriados)
        {
            DataFeriado = feriados.StrData;
            CodigoFeriado = feriados.codigo;
            MotivoFeriado = feriados.motivo;
            // The repeat flag picks a full sentence for the detail frame, separate from the SIM or
            // NÃO column text set during loading.
            if (feriados.repetir)
            {
                StrRepetirFeriado = "Este feriado SE REPETE todo ano!";
            }
            else
            {
                StrRepetirFeriado = "Feriado de data única!";
            }

            FrameCadastroFeriadoVisible = false;
            FrameDadosFeriadoVisible = true;
        }

        /// <summary>
        /// Loads holidays by code, from DadosFeriados with the encrypted connection in Premium mode
        /// or from the offline store keyed by the client CNPJ otherwise. It returns them with
        /// display fields set on the same item objects; a null source result returns null after an
        /// alert naming the code, while an empty list returns an empty list.
        /// </summary>
        internal System.Collections.IEnumerable CarregaFeriadoUnico(int codigoemtela)
        {
            List <ItemFeriados> table = new List<ItemFeriados>();

            if (App.Globais.Premium)
            {
                DadosFeriados feriados = new DadosFeriados();
                table = feriados.RetornaDadosFeriados(codigoemtela, App.Globais.tipobase, App.Globais.ConexaoClienteCrypt);
            } else
            {
                table = FuncoesDataBaseOffline.RetornaDadosFeriados_OFFLINE(codigoemtela, App.Globais.ConexaoClienteCNPJ);
            }

            List<ItemFeriados> temp = new List<ItemFeriados>();

            if (table == null)
            {
                DependencyService.Get<IMessage>().ShortAlert("Não foi possível carregar o feriado código: " + codigoemtela);
                return null;
            }
            for (int i = 0; i < (table.Count); i++)
            {
                ItemFeriados item = table[i];
                if (item.repetir)
                {
                    item.StrRepetir = "SIM";
                } else
                {
                    item.StrRepetir = "NÃO";
                }
                string temp_data = item.data;
                // A date with no slash (IndexOf returns -1) or with a slash at index 0 is treated
                // as bare digits; a date with a slash further in is shown unchanged.
                if (temp_data.IndexOf("/") <= 0)
                {
                    // Repeating holidays keep only the first four characters as two pairs, so 1234
                    // becomes 12/34. Single-date holidays need at least eight characters, so
                    // 12345678 becomes 12/34/5678. Shorter text makes Substring throw
                    // ArgumentOutOfRangeException, and a null data throws at IndexOf.
                    if (item.repetir)
                    {
                        item.StrData = temp_data.Substring(0, 2) + "/" + temp_data.Substring(2, 2);
                    } else
                    {
                        item.StrData = temp_data.Substring(0, 2) + "/" + temp_data.Substring(2, 2) + "/" + temp_data.Substring(4, 4);
                    }
                } else
                {
                    item.StrData = item.data;
                }
                temp.Add(item);
            }
            return temp;
        }

        public bool IsBusy
        {
            get { return isBusy; }
            set { SetProperty(ref isBusy, value); }
        }
        public string Title
        {
            get { return title; }
            set { SetProperty(ref title, value); }
        }

        /// <summary>
        /// When EqualityComparer&lt;T&gt;.Default finds the values equal, it returns false and
        /// raises nothing; otherwise it stores the value, runs onChanged, then notifies.
        /// </summary>
        protected bool SetProperty<T>(ref T backingStore, T value,
            [System.Runtime.CompilerServices.CallerMemberName]string propertyName = "",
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
        protected void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = "")
        {
            var changed = PropertyChanged;
            if (changed == null)
                return;

            changed.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion
        bool isBusy;

        public System.Collections.IEnumerable ListaItemsFeriados { get => listaitemsferiados; set => SetProperty(ref listaitemsferiados, value); }
        public bool FrameDadosFeriadoVisible { get => framedadosferiadovisible; set => SetProperty(ref framedadosferiadovisible, value); }
        public bool FrameCadastroFeriadoVisible { get => framecadastroferiadovisible; set => SetProperty(ref framecadastroferiadovisible, value); }
        public string DataFeriado { get => dataferiado; set => SetProperty(ref dataferiado, value); }
        public int CodigoFeriado { get => codigoferiado; set => SetProperty(ref codigoferiado, value); }
        public string MotivoFeriado { get => motivoferiado; set => SetProperty(ref motivoferiado, value); }
        public string StrRepetirFeriado { get => strrepetirferiado; set => SetProperty(ref strrepetirferiado, value); }

    }
}
