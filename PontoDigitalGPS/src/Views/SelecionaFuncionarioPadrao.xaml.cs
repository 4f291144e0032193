using Ponto_Digital_GPS.ViewModels;
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Ponto_Digital_GPS.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SelecionaFuncionarioPadrao : ContentPage
    {
        private FuncionariosViewModel _viewModel;

        public SelecionaFuncionarioPadrao()
        {
            InitializeComponent();

            BindingContext = _viewModel = new FuncionariosViewModel();

            _viewModel.ListaItemsFuncionarios = _viewModel.CarregaListaFuncionariosAtivos("", 0, true);

            SetBackgroundImage();
        }
        
        private void SetBackgroundImage()
        {
            if (Width > Height)
            {
                PadraoPage.BackgroundImageSource = "fundopontodigital_horizontal.png";
                return;
            }

            PadraoPage.BackgroundImageSource = "fundopontodigital.png";
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            //exibe os botões e rótulos conforme o modo de funcionamento atual.
            if (App.Globais.ModoFuncionamento == 1)
            {
                CmdAlternarModoFuncionario.IsVisible = false;
                CmdAlternarModoCompleto.IsVisible = true;
                LblModoCompleto.IsVisible = false;
                LblModoFuncionario.IsVisible = true;
            }
            else
            {
                CmdAlternarModoFuncionario.IsVisible = true;
                CmdAlternarModoCompleto.IsVisible = false;
                LblModoCompleto.IsVisible = true;
                LblModoFuncionario.IsVisible = false;
            }
        }

        //esse código programa o background da imagem para horizontal e vertical dependendo da orientação do celular.
        protected override void OnSizeAllocated(double width, double height)//chamado quando muda a orientação do celular. 
        {
            base.OnSizeAllocated(width, height);

            SetBackgroundImage();
        }

        private void CmdBuscaFuncionario_Clicked(object sender, EventArgs e)
        {
            _viewModel.ListaItemsFuncionarios = _viewModel.CarregaListaFuncionariosAtivos(TxtBuscarFuncionario.Text, 0, true);
        }

        private void CmdDesabilitafuncionariopadrao_Clicked(object sender, EventArgs e)
        {
            Preferences.Set("OPCOESValorboolean", "False");
            Preferences.Set("OPCOESValornumerico", "0");
            App.Globais.CodigoFuncionarioColeta = 0;
            App.Globais.ModoFuncionamento = 0;

            DependencyService.Get<IMessage>().ShortAlert("FUNCIONÁRIO PADRÃO DESABILITADO!");
        }

        private void PadraoPage_Disappearing(object sender, EventArgs e)
        {
            //esse evento é lançado quando o usuário vai para o menu principal, após estar no modo funcionário único.
            string BoolullTestaModoFuncionarioUnico = Preferences.Get("OPCOESValorboolean", "0");

            //ao sair da página de funcionario padrão testar se esta ativa a opção funcionario padrão, se ativo volta para o painel do funcionário.
            if ((App.Globais.CodigoFuncionarioColeta > 0) && (BoolullTestaModoFuncionarioUnico == "True"))
            {
                Navigation.PopToRootAsync();
                Navigation.PushAsync(new PainelFuncionario());
            }
        }

        private async void CmdAlternarModoFuncionario_Clicked(object sender, EventArgs e)
        {
            if (App.Globais.CodigoFuncionarioColeta == 0)
            {
                DependencyService.Get<IMessage>().ShortAlert("VOCÊ DEVE PRIMEIRO SELECIONAR O FUNCIONÁRIO PADRÃO DESTE DISPOSITIVO!");

                return;
            }

            Preferences.Set("OPCOESValorboolean", "True");
            App.Globais.ModoFuncionamento = 1;
            DependencyService.Get<IMessage>().ShortAlert("MODO FUNCIONÁRIO ÚNICO HABILITADO!" + Environment.NewLine + "REINICIE O APLICATIVO!");
            CmdAlternarModoCompleto.IsVisible = true;
            CmdAlternarModoFuncionario.IsVisible = false;

            App.Globais.CodigoUsuarioLogado = 0;

            await Navigation.PopToRootAsync();
            MessagingCenter.Send<App, string>(Xamarin.Forms.Application.Current as App, "MENUFUNCIONARIOUNICO", "");

            await Navigation.PushAsync(new PainelFuncionario());
        }

        private void CmdAlternarModoCompleto_Clicked(object sender, EventArgs e)
        {
            /*
                APARTIR DE AGORA PARA RETORNAR AO MODO COMPLETO É NECESSÁRIO
                CLICAR NO BOTÃO NA ABA FUNCIONÁRIO PADRÃO
            */
        
            Preferences.Set("OPCOESValorboolean", "False");
            App.Globais.ModoFuncionamento = 0;
            DependencyService.Get<IMessage>().ShortAlert("MODO COMPLETO HABILITADO!");
            Navigation.PopAsync();
            CmdAlternarModoCompleto.IsVisible = false;
            CmdAlternarModoFuncionario.IsVisible = true;
        }
    }
}
