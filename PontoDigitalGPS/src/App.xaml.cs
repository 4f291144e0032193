/*
 * The App constructor loads the compiled XAML resources and then sets the navigation shell as the
 * root page, while the start, sleep and resume hooks do nothing. The nested static class Globais
 * holds settings and session state that any page reads or writes directly as mutable static
 * fields, with no locking or saving. Every value therefore returns to its initializer on each
 * launch.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Text.Json;
using System.Net.Http;
using System.Net.Http.Json;

namespace Ponto_Digital_GPS
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class App : Application
    {

        public App()
        {
            // This runs before MainPage is set, so the implicit styles and the Primary color from
            // App.xaml are already in the resources when the shell and its pages are built.
            InitializeComponent();

            MainPage = new AppShell();
        }

        protected override void OnStart()
        {
        }

        protected override void OnSleep()
        {
        }

        protected override void OnResume()
        {
        }

        public static class Globais
        {
            internal static string VersaoGeralApp = "3.7";
            public static string NomeAplicativo = "Ponto Digital";
            public static string razaosocial = "";
            /// <summary>
            /// This starts at 1 while CodigoUsuarioLogado starts at 0, so code that reads it before
            /// a login still gets a non-zero employee code.
            /// </summary>
            public static int codigofuncionario = 1;
            public static int janeladestino = 0;



            internal static int TipoPagina; //1 relatorio  // 2 config
            internal static int ModoRelatorio; // 0 Mensal // 1 Customizado // 2 sem limite
            internal static bool Premium=false;
            internal static int ModoFuncionamento; // 0 // 2 Terminal Central Servidor
            internal static bool AutoLogin = false;
            internal static bool PossuiNFC = false;
            public static int tipobase = 2;
            public static int codigobusca = 0;
            public static int tipobusca = 2;
            public static string ConexaoClienteCrypt = "";
            public static string ConexaoClienteCNPJ = "";
            public static int CodigoUsuarioLogado = 0;

            public static int EmpresaUsuarioLogado = 1;
            public static string NomeUsuarioLogado = "";
            public static string stringbusca = "";
            public static string CaminhoWeb = "http://www.ponto-exemplo.example/wwwroot/pontodigitalgps/";
            /// <summary>
            /// This repeats CaminhoWeb with "fotos/" added instead of being built from it, so a
            /// host change must be made in both fields.
            /// </summary>
            public static string CaminhoWebFotos = "http://www.ponto-exemplo.example/wwwroot/pontodigitalgps/fotos/";
            public static string LinkErroNavegador = "https://www.ponto-exemplo.example/erro.htm?";
            internal static string PaginaemHTML = "";
            /// <summary>
            /// Unlike the fields around it, this is a property with an internal setter, so other
            /// assemblies can read it but not assign it.
            /// </summary>
            public static bool JanelaCargaHoraria { get; internal set; }
            internal static string RazaoSocialEmpresa = "EMPRESA EXEMPLO";
            internal static int CodigoFuncionarioColeta = 0;
            internal static int CodigoCargaHoraria = 0;
            internal static int TipoRelatorio = 0;
            public static bool SolicitaAjuda = false;
            public static string IdProdutoIOS = "YOUR_IOS_PRODUCT_ID";
            public static string IdProdutoANDROID = "YOUR_ANDROID_PRODUCT_ID";
            public static string IdProdutoUWP = "YOUR_UWP_PRODUCT_ID";
            public static string IdProdutoGlobal = "pontodigital";
            internal static bool ModoOFFLINE = false;


            internal static string URL_API_ENDPOINT = "https://api.ponto-exemplo.example/api/FaceRecognition/";


            internal static int CodigoFuncionarioemTela = 0;




            internal static bool Criarbasededados = true;
            public static string EmailUsuarioLogado = "";

            public static bool PrimeiroUso = false;

            internal static bool RenovandoAssinatura = false;


            internal static bool AtivacaoQRCODE = false;
            internal static bool IniciaTelaLoginPremium = false;
            /// <summary>
            /// With no initializer, this starts at 0.
            /// </summary>
            internal static int tiposubcadastro;
        }
    }
}
