/*
 * Holds the clock-in screen's bindable state: employee, photo paths, client and contact data, GPS
 * map and address text, leadership codes and frame visibility flags. Every settable notifying
 * property writes through SetProperty, which stores the value and raises PropertyChanged with the
 * caller's member name only when the value differs, so bound views refresh once per real change.
 * The upper-case label properties are computed on every read from the AppResources resource set
 * for CultureInfo.CurrentCulture and raise no notification of their own. The constructor sets
 * nothing, so all fields start at their type defaults until the page assigns them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Reflection;
using System.Resources;
using Ponto_Digital_GPS.Models;
using Xamarin.Forms;

namespace Ponto_Digital_GPS.ViewModels
{
    public class ColetaViewModel : INotifyPropertyChanged
    {
        string title = string.Empty;
        bool isBusy;
        private string caminhoFoto;
        int codigofuncionario;
        string nomefuncionario;
        string datahora;
        string nome;
        private bool frameCodigoBarrasVisible;
        private bool imgpontooffline;
        private bool framebotaomarcapontovisible;
        private List<System.Drawing.Rectangle[]> listaFacesReferencia = new List<System.Drawing.Rectangle[]>();
        /// <summary>
        /// Backing store for ListaFacesReferencia; that property assigns it directly rather than
        /// through SetProperty, so replacing the list raises no PropertyChanged.
        /// </summary>
        private List<ItemReconhecimentoFacial> listafacesreferencia;

        public ColetaViewModel()
        {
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
        /// Returns false and leaves everything untouched when EqualityComparer&lt;T&gt;.Default
        /// finds the values equal; for example, setting IsBusy to true twice raises a single
        /// notification. Otherwise the field is written first, then onChanged runs, then listeners
        /// are told, so every handler already sees the new value.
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

        public string CaminhoFoto
        {
            get => caminhoFoto;
            set => SetProperty(ref caminhoFoto, value);
        }

        public int CodigoFuncionario
        {
            get => codigofuncionario;
            set => SetProperty(ref codigofuncionario, value);
        }

        public string NomeFuncionario
        {
            get => nomefuncionario;
            set => SetProperty(ref nomefuncionario, value);
        }

        public string DataHora
        {
            get => datahora;
            set => SetProperty(ref datahora, value);
        }

        public string Nome
        {
            get => nome;
            set => SetProperty(ref nome, value);
        }

        public bool FrameCodigoBarrasVisible
        {
            get => frameCodigoBarrasVisible;
            set => SetProperty(ref frameCodigoBarrasVisible, value);
        }

        public bool ImgPontoOFFLINE
        {
            get => imgpontooffline;
            set => SetProperty(ref imgpontooffline, value);
        }

        public bool FrameBotaoMarcaPontoVisible
        {
            get => framebotaomarcapontovisible;
            set => SetProperty(ref framebotaomarcapontovisible, value);
        }

        public List<ItemReconhecimentoFacial> ListaFacesReferencia { get => listafacesreferencia; set => listafacesreferencia = value; }

        /// <summary>
        /// Settable only within this assembly and not notifying, so a bound view will not see later
        /// changes to it.
        /// </summary>
        public object Picfoto { get; internal set; }

        /// <summary>
        /// Reads the AppResources resource set from the assembly that contains TradutorViewModel.
        /// </summary>
        private readonly ResourceManager _resourceManager = new ResourceManager("Ponto_Digital_GPS.Resources.AppResources",
      typeof(TradutorViewModel).GetTypeInfo().Assembly);

        /// <summary>
        /// ResourceManager.GetString returns null when the key is absent, so a label property can
        /// yield null.
        /// </summary>
        private string GetResourceString(string key) => _resourceManager.GetString(key, CultureInfo.CurrentCulture);

        /// <summary>
        /// Each label re-reads its resource on every get, so after the culture changes the new text
        /// appears only when a view reads the property again; no PropertyChanged is raised for
        /// these.
        /// </summary>
        public string SENHAOUCODIGO => GetResourceString("SeNHAOUCODIGO");
        public string COLETADEPONTO => GetResourceString("CoLETADEPONTO");
        public string MARCARPONTO => GetResourceString("MaRCARPONTO");
        public string PONTOMARCADO => GetResourceString("PoNTOMARCADO");
        public string VISUALIZACAODEMAPA => GetResourceString("ViSUALIZACAODEMAPA");
        public string Numero { get => numero; set => SetProperty(ref numero, value); }
        public int Idcliente { get => idcliente; set => SetProperty(ref idcliente, value); }
        public string Cpf { get => cpf; set => SetProperty(ref cpf, value); }
        public int TipoPessoa { get => tipopessoa; set => SetProperty(ref tipopessoa, value); }
        public string Nomecliente { get => nomecliente; set => SetProperty(ref nomecliente, value); }
        public string Pass { get => pass; set => SetProperty(ref pass, value); }
        public string Telefone { get => telefone; set => SetProperty(ref telefone, value); }
        public string CaminhoFotoApoio { get => caminhoFotoApoio; set => SetProperty(ref caminhoFotoApoio, value); }

        string numero;
        int idcliente;
        string cpf;
        int tipopessoa;
        string nomecliente;
        string pass;
        string telefone;
        string caminhoFotoApoio;
        private string email;

        public string Email { get => email; set => SetProperty(ref email, value); }
        public string MapaGPS { get => mapagps; set => SetProperty(ref mapagps, value); }
        public string EnderecoGPS { get => enderecoGPS; set => SetProperty(ref enderecoGPS, value); }
        public int Codigolideranca { get => codigolideranca; set => SetProperty(ref codigolideranca, value); }
        public string Nomelideranca { get => nomelideranca; set => SetProperty(ref nomelideranca, value); }
        public int Codigo { get => codigo; set => SetProperty(ref codigo, value); }
        public string WhatsApp { get => whatsapp; set => SetProperty(ref whatsapp, value); }

        private string mapagps;
        private string enderecoGPS;
        private int codigolideranca;
        private string nomelideranca;
        private int codigo;
        private string whatsapp;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Copies the event delegate to a local before the null check, so a handler detached
        /// between the check and the call cannot cause a null invocation; with no subscribers
        /// nothing happens.
        /// </summary>
        protected void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = "")
        {
            var changed = PropertyChanged;
            if (changed == null)
                return;

            changed.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
