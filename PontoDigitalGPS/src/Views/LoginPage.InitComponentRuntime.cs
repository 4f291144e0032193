/*
 * Builds the login page's interface from its XAML markup at runtime, then binds each named element
 * (buttons, image buttons, labels, frames and stack layouts) to the matching field of this partial
 * class. Loading has to happen first, because each later lookup searches the name scope that the
 * loading step fills in. After this, the page's other code can work with the controls through
 * these fields.
 */
namespace Ponto_Digital_GPS.Views
{
    public partial class LoginPage : global::Xamarin.Forms.ContentPage
    {
        /// <summary>
        /// Does both jobs, building the element tree and binding the fields, in one call. It leaves
        /// no other state behind.
        /// </summary>
        void __InitComponentRuntime()
        {
            // Creates the element tree for this page from the markup tied to the LoginPage type
            // and registers every x:Name in the page's name scope. Without this step, none of the
            // FindByName calls below would find anything.
            global::Xamarin.Forms.Xaml.Extensions.LoadFromXaml(this, typeof(global::Ponto_Digital_GPS.Views.LoginPage));
            // Each lookup casts the found element to its type argument, so the type written here
            // must match the element type in the markup. For example, a Frame named here as a
            // Label would fail the cast.
            this.PrincipalPage = this.FindByName<global::Xamarin.Forms.ContentPage>("PrincipalPage");
            this.FramePrincipal = this.FindByName<global::Xamarin.Forms.Frame>("FramePrincipal");
            this.LblCNPJRegistrado = this.FindByName<global::Xamarin.Forms.Label>("LblCNPJRegistrado");
            // CmdIrSejaPremium is a plain Button, while the CmdSejaPremium bound further down is
            // an ImageButton. They are separate elements with separate fields.
            this.CmdIrSejaPremium = this.FindByName<global::Xamarin.Forms.Button>("CmdIrSejaPremium");
            this.FrameFuncionarios = this.FindByName<global::Xamarin.Forms.Frame>("FrameFuncionarios");
            this.CmdFuncioarios = this.FindByName<global::Xamarin.Forms.ImageButton>("CmdFuncioarios");
            this.FrameColetaPonto = this.FindByName<global::Xamarin.Forms.Frame>("FrameColetaPonto");
            this.CmdColetaPonto = this.FindByName<global::Xamarin.Forms.ImageButton>("CmdColetaPonto");
            this.FrameSelecionaFuncionario = this.FindByName<global::Xamarin.Forms.Frame>("FrameSelecionaFuncionario");
            this.CmdSelecionaFuncionarioPadrao = this.FindByName<global::Xamarin.Forms.ImageButton>("CmdSelecionaFuncionarioPadrao");
            // Bound next to the selection button and its frame, so code that changes the chosen
            // employee can reach the label that shows it.
            this.LblCodFuncionarioPadrao = this.FindByName<global::Xamarin.Forms.Label>("LblCodFuncionarioPadrao");
            this.FrameRelatorios = this.FindByName<global::Xamarin.Forms.Frame>("FrameRelatorios");
            this.CmdRelatorios = this.FindByName<global::Xamarin.Forms.ImageButton>("CmdRelatorios");
            this.CmdPontoTemporeal = this.FindByName<global::Xamarin.Forms.ImageButton>("CmdPontoTemporeal");
            this.FrameApresentacoes = this.FindByName<global::Xamarin.Forms.Frame>("FrameApresentacoes");
            this.CmdJustificativas = this.FindByName<global::Xamarin.Forms.ImageButton>("CmdJustificativas");
            this.FrameAjuste = this.FindByName<global::Xamarin.Forms.Frame>("FrameAjuste");
            this.CmdAjustedePonto = this.FindByName<global::Xamarin.Forms.ImageButton>("CmdAjustedePonto");
            this.FrameCargaHoraria = this.FindByName<global::Xamarin.Forms.Frame>("FrameCargaHoraria");
            this.CmdCargaHoraria = this.FindByName<global::Xamarin.Forms.ImageButton>("CmdCargaHoraria");
            this.FrameTurnos = this.FindByName<global::Xamarin.Forms.Frame>("FrameTurnos");
            this.CmdTurnos = this.FindByName<global::Xamarin.Forms.ImageButton>("CmdTurnos");
            this.CmdBancodeHoras = this.FindByName<global::Xamarin.Forms.ImageButton>("CmdBancodeHoras");
            this.FrameFerias = this.FindByName<global::Xamarin.Forms.Frame>("FrameFerias");
            this.CmdFerias = this.FindByName<global::Xamarin.Forms.ImageButton>("CmdFerias");
            this.FrameFeriados = this.FindByName<global::Xamarin.Forms.Frame>("FrameFeriados");
            this.CmdFeriado = this.FindByName<global::Xamarin.Forms.ImageButton>("CmdFeriado");
            // StackUsuarios, StackEmpresas, StackSincronia and StackSejaPremium are StackLayouts,
            // while the other grouping containers are Frames. Code that uses these fields must
            // treat them as StackLayouts.
            this.StackUsuarios = this.FindByName<global::Xamarin.Forms.StackLayout>("StackUsuarios");
            this.CmdUsuarios = this.FindByName<global::Xamarin.Forms.ImageButton>("CmdUsuarios");
            this.StackEmpresas = this.FindByName<global::Xamarin.Forms.StackLayout>("StackEmpresas");
            this.CmdEmpresas = this.FindByName<global::Xamarin.Forms.ImageButton>("CmdEmpresas");
            this.CmdSubCadastros = this.FindByName<global::Xamarin.Forms.ImageButton>("CmdSubCadastros");
            // Here the button is looked up before its frame. Because loading has already
            // registered every name, the order of these lookups does not matter.
            this.FrameSubCadastros = this.FindByName<global::Xamarin.Forms.Frame>("FrameSubCadastros");
            this.CmdSetores = this.FindByName<global::Xamarin.Forms.ImageButton>("CmdSetores");
            this.CmdImportar = this.FindByName<global::Xamarin.Forms.ImageButton>("CmdImportar");
            this.CmdArquivoFiscal = this.FindByName<global::Xamarin.Forms.ImageButton>("CmdArquivoFiscal");
            this.CmdQuadrantes = this.FindByName<global::Xamarin.Forms.ImageButton>("CmdQuadrantes");
            this.CmdConfiguracoes = this.FindByName<global::Xamarin.Forms.ImageButton>("CmdConfiguracoes");
            this.FrameQRCode = this.FindByName<global::Xamarin.Forms.Frame>("FrameQRCode");
            this.CmdCarbonface = this.FindByName<global::Xamarin.Forms.ImageButton>("CmdCarbonface");
            this.StackSincronia = this.FindByName<global::Xamarin.Forms.StackLayout>("StackSincronia");
            this.CmdSincronizarDados = this.FindByName<global::Xamarin.Forms.ImageButton>("CmdSincronizarDados");
            this.StackSejaPremium = this.FindByName<global::Xamarin.Forms.StackLayout>("StackSejaPremium");
            this.CmdSejaPremium = this.FindByName<global::Xamarin.Forms.ImageButton>("CmdSejaPremium");
            // An element given an x:Name in the markup that also has a field needs its own line
            // here. Otherwise this method never assigns that field.
            this.CmdAjuda = this.FindByName<global::Xamarin.Forms.ImageButton>("CmdAjuda");
        }
    }
}
