/*
 * Pushes app pages onto the navigation stack of the current main page, optionally returning to the
 * root page first. The constructor stores that stack in a static field shared by all instances. So
 * an instance must be created after MainPage is set and before any navigation call, and each new
 * instance replaces the stack for all of them.
 */
using System;
using System.Threading.Tasks;
using Ponto_Digital_GPS.ViewModels;
using Xamarin.Forms;

namespace Ponto_Digital_GPS.Views
{
    class FuncoesAi
    {
        //Nova pilha para navegação
        public static INavigation _navigation;

        public FuncoesAi()
        {
            _navigation = Xamarin.Forms.Application.Current.MainPage.Navigation;
        }
        public async Task NavegarParaPaginaAjuda(AjudaViewModel _viewModel, bool limpatelas)
        {
            // When limpatelas is true, every page above the root is popped first, so Back from the
            // new page returns to the root rather than the caller.
            if (limpatelas)
            {
                await _navigation.PopToRootAsync();
            }
            await _navigation.PushAsync(new Ajuda());
        }
        public async Task NavegarParaPaginaVisualizaemNavegador(VisualizaemNavegadorModel _viewModel, bool limpatelas)
        {

            if (limpatelas)
            {
                await _navigation.PopToRootAsync();
            }
            await _navigation.PushAsync(new VisualizaemNavegador(_viewModel));
        }

        public async Task NavegarParaPaginaCargaHorariaemNavegador(CargaHorariaViewModel _viewModel, bool limpatelas)
        {

            if (limpatelas)
            {
                await _navigation.PopToRootAsync();
            }
            await _navigation.PushAsync(new CargaHoraria(_viewModel));
        }


        public async Task NavegarParaPaginaPrincipal(LoginViewModel _viewModel, bool limpatelas)
        {

           
            // The page is built before the optional pop and then pushed on top of whatever stack
            // remains.
            LoginPage PrincipalPage = new LoginPage();

            
            if (limpatelas)
            {
                await _navigation.PopToRootAsync();
            }
            await _navigation.PushAsync(PrincipalPage);

        }

    }
}
