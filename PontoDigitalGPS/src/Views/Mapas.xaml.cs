using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace Ponto_Digital_GPS.Views
{
    [global::Xamarin.Forms.Xaml.XamlFilePathAttribute("Views\\Mapas.xaml")]
    [global::Xamarin.Forms.Xaml.XamlCompilationAttribute(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class Mapas : global::Xamarin.Forms.ContentPage
    {
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
        private global::Xamarin.Forms.Button CmdVoltar;
        
        readonly ClassesBD.DadosInseridos classebuscainseridos = new ClassesBD.DadosInseridos();
        readonly ClassesBD.DadosFuncionarios classebuscafuncionarios = new ClassesBD.DadosFuncionarios();
        
        public Mapas()
        {
            InitializeComponent();
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
            VerificaMapaEscolhido();
        }
        private void VerificaMapaEscolhido()
        {
            int codfuncionario;
            string datasemana;
            codfuncionario = App.Globais.codigofuncionario;
            datasemana = App.Globais.stringbusca;
            if (codfuncionario == 0 || datasemana == "")
            {
                return;
            }

            StackLayout stackcarregamapa = new StackLayout();
            List<string> listamarcacoes = new List<string>();
            DateTime datachave;
            datachave = DateTime.ParseExact(datasemana, "dd/MM/yyyy", null);
            listamarcacoes = classebuscainseridos.Retornalistainseridosnadataporfuncionario(codfuncionario, datachave, App.Globais.tipobase, App.Globais.ConexaoClienteCrypt);

            List<Models.ItemFuncionarios> listafuncionarios = new List<Models.ItemFuncionarios>();
            listafuncionarios = classebuscafuncionarios.RetornaDadosFuncionarios(codfuncionario, "", "", "", true, 0, App.Globais.tipobase, App.Globais.ConexaoClienteCrypt);
            string nomefuncionario = "FUNCIONÁRIO NÃO LOCALIZADO";
            string codigodebarras = "";
            if (listafuncionarios != null)
            {
                if (listafuncionarios.Count > 0)
                {
                    nomefuncionario = listafuncionarios[0].nome;
                    codigodebarras = listafuncionarios[0].barras;
                }
            }

            Label labelnaoachados = new Label
            {
                HorizontalTextAlignment = TextAlignment.Center,
                Text = "Funcionário: " + codfuncionario.ToString() + " - " + nomefuncionario,
                FontSize = 16,
                BackgroundColor = Color.White
            };
            stackcarregamapa.Children.Add(labelnaoachados);
            
            if (codigodebarras.Length > 0)
            {
                Label labelcodigodebarras = new Label
                {
                    HorizontalTextAlignment = TextAlignment.Start,
                    Text = "Código de Barras: " + codigodebarras,
                    BackgroundColor = Color.White
                };
                stackcarregamapa.Children.Add(labelcodigodebarras);
            }

            CmdVoltar.IsVisible = true;
            stackcarregamapa.Children.Add(CmdVoltar);
            for (int i = 0; i <= listamarcacoes.Count-1; i = i + 5)
            {
                string linhacorregida = listamarcacoes[i + 4];
                string horainserida = listamarcacoes[i + 2];
                int posicao = linhacorregida.IndexOf(":");
                string  google, googv;
                google = linhacorregida.Substring(0, posicao);
                googv = linhacorregida.Substring(posicao + 1);
                WebView mostradopositions = new WebView();
                string montagem;
                montagem = "https://www.geo-pages.example/plataformaX/geolocalor.htm?" + google.Replace(",", ".") + "=" + googv.Replace(",", ".");
                Label labelhorainsert = new Label
                {
                    Text = datasemana + " Hora: " + horainserida,
                    BackgroundColor = Color.White
                };
                labelnaoachados.HorizontalTextAlignment = TextAlignment.Start;
                mostradopositions.Source = montagem;
                mostradopositions.HeightRequest = 290;
                mostradopositions.WidthRequest = 290;
                stackcarregamapa.Children.Add(mostradopositions);
                stackcarregamapa.Children.Add(labelhorainsert);
            }
            ScrollView scroll_carregamapa = new ScrollView
            {
                Content = stackcarregamapa
            };
            Content = scroll_carregamapa; 
        }
        private void CmdVoltar_Clicked(object sender, EventArgs e)
        {
            Application.Current.MainPage.Navigation.PopAsync();
            Shell.Current.GoToAsync("//PontoTempoReal");
        }
    
        [System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
        private void InitializeComponent()
        {
            if (global::Xamarin.Forms.Internals.ResourceLoader.IsEnabled && global::Xamarin.Forms.Internals.ResourceLoader.CanProvideContentFor(new global::Xamarin.Forms.Internals.ResourceLoader.ResourceLoadingQuery { AssemblyName = typeof(global::Ponto_Digital_GPS.Views.Mapas).Assembly.GetName(), ResourcePath = "Views/Mapas.xaml", Instance = this}))
            {
                __InitComponentRuntime();
                return;
            }
            if (global::Xamarin.Forms.Xaml.Internals.XamlLoader.XamlFileProvider != null && global::Xamarin.Forms.Xaml.Internals.XamlLoader.XamlFileProvider(base.GetType()) != null)
            {
                __InitComponentRuntime();
                return;
            }
            global::Xamarin.Forms.Button __resourcexamlbind1;
            global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(__resourcexamlbind1 = new global::Xamarin.Forms.Button(), new global::System.Uri("Views\\Mapas.xaml" + ";assembly=" + "Ponto_Digital_GPS", global::System.UriKind.RelativeOrAbsolute), 10, 14);
            global::Xamarin.Forms.StackLayout __resourcexamlbind2;
            global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(__resourcexamlbind2 = new global::Xamarin.Forms.StackLayout(), new global::System.Uri("Views\\Mapas.xaml" + ";assembly=" + "Ponto_Digital_GPS", global::System.UriKind.RelativeOrAbsolute), 8, 10);
            global::Ponto_Digital_GPS.Views.Mapas __resourcexamlbind3;
            global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(__resourcexamlbind3 = this, new global::System.Uri("Views\\Mapas.xaml" + ";assembly=" + "Ponto_Digital_GPS", global::System.UriKind.RelativeOrAbsolute), 2, 2);
            global::Xamarin.Forms.Internals.INameScope __nameScope = global::Xamarin.Forms.Internals.NameScope.GetNameScope(__resourcexamlbind3) ?? new global::Xamarin.Forms.Internals.NameScope();
            global::Xamarin.Forms.Internals.NameScope.SetNameScope(__resourcexamlbind3, __nameScope);
            __nameScope.RegisterName ("CmdVoltar", __resourcexamlbind1);
            if (__resourcexamlbind1.StyleId == default(string)) __resourcexamlbind1.StyleId = "CmdVoltar";
            this.CmdVoltar = __resourcexamlbind1;
            __resourcexamlbind3.SetValue(global::Xamarin.Forms.Page.TitleProperty, "Visualizador de Marcações");
            __resourcexamlbind3.SetValue(global::Xamarin.Forms.Page.BackgroundImageProperty, "fundo_onda_azul.png");
            __resourcexamlbind1.SetValue(global::Xamarin.Forms.VisualElement.BackgroundColorProperty, new global::Xamarin.Forms.Color(1D, 0.7882353067398071D, 0.7568627595901489D, 1D));
            __resourcexamlbind1.SetValue(global::Xamarin.Forms.Button.TextProperty, "Voltar");
            __resourcexamlbind1.SetValue(global::Xamarin.Forms.VisualElement.IsVisibleProperty, (new global::Xamarin.Forms.VisualElement.VisibilityConverter()).ConvertFromInvariantString("false"));
            __resourcexamlbind1.Clicked += CmdVoltar_Clicked;
            __resourcexamlbind2.Children.Add(__resourcexamlbind1);
            __resourcexamlbind3.SetValue(global::Xamarin.Forms.ContentPage.ContentProperty, __resourcexamlbind2);
        }
    
        private void __InitComponentRuntime()
        {
            global::Xamarin.Forms.Xaml.Extensions.LoadFromXaml(this, typeof(global::Ponto_Digital_GPS.Views.Mapas));
            this.CmdVoltar = this.FindByName<global::Xamarin.Forms.Button>("CmdVoltar");
        }
    
}
}
