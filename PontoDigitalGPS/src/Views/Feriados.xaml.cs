/*
 * Code-behind for a page that registers and deletes holidays, working through a view model handed
 * in by the caller, which also serves as the page's binding context. When the page appears, and
 * after each successful save or delete, it reloads the holiday list from the view model and
 * toggles the view model's frame-visibility flags. Saving builds an item from the date picker, a
 * yes/no option and a reason field, then passes it to the storage class. Deleting uses the view
 * model's current holiday code and picks offline or remote removal by the premium flag.
 */
using Ponto_Digital_GPS.ClassesBD;
using Ponto_Digital_GPS.Models;
using Ponto_Digital_GPS.ViewModels;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Ponto_Digital_GPS.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Feriados : ContentPage
    {
        FeriadosViewModel _viewModel = new FeriadosViewModel();
        public Feriados(FeriadosViewModel _viewModelLoad)
        {
            InitializeComponent();

            _viewModel = _viewModelLoad;
            // The same instance is kept in _viewModel and set as binding context, so the
            // properties the handlers set are the ones the page binds to.
            this.BindingContext = _viewModel = _viewModelLoad;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            _viewModel.ListaItemsFeriados = _viewModel.CarregaFeriadoUnico(0);

            _viewModel.FrameCadastroFeriadoVisible = true;
        }

        private void CmdSalvarFERIADO_Clicked(object sender, EventArgs e)
        {
            try
            {
                ItemFeriados _dadosferiado = new ItemFeriados();
                DadosFeriados _gravardados = new DadosFeriados();

                // The date is stored as eight digits, day then month then year; 25 December 2024
                // gives "25122024".
                _dadosferiado.data = TxtData.Date.ToString("ddMMyyyy");
                if (OPTSIM.IsChecked)
                {
                    _dadosferiado.repetir =  true;
                }
                else
                {
                    _dadosferiado.repetir = false;
                }

                // A blank or whitespace-only reason is replaced by a fixed placeholder; otherwise
                // the text is trimmed.
                if (!string.IsNullOrWhiteSpace(TxtMotivo.Text))
                {
                    _dadosferiado.motivo = TxtMotivo.Text.Trim();
                }
                else
                {
                    _dadosferiado.motivo = "MOTIVO NÃO ESPECIFICADO";
                }

                // Success is judged only by whether the returned value passes IsNumeric; any other
                // result shows the failure alert and leaves the list as it was.
                if(FuncoesXm.IsNumeric(_gravardados.Gravarferiado(_dadosferiado,App.Globais.tipobase,App.Globais.ConexaoClienteCrypt)))
                {
                    DependencyService.Get<IMessage>().ShortAlert("Feriado cadastrado com sucesso!");

                    _viewModel.ListaItemsFeriados = _viewModel.CarregaFeriadoUnico(0);
                }
                else
                {
                    DependencyService.Get<IMessage>().ShortAlert("Não foi possível cadastrar novo feriado...");
                }
            }
            catch (Exception)
            {

                // Any exception while building or saving the item is turned into an alert instead
                // of propagating.
                DependencyService.Get<IMessage>().ShortAlert("Não foi possível SALVAR novo Feriado..." + Environment.NewLine + "Tente Novamente!");
            }
        }

        private void ListaItemsFeriados_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            
        }

        private void CmdExcluirFERIADO_Clicked(object sender, EventArgs e)
        {
            bool _retorno = false;

            // Non-premium users delete through the offline store using ConexaoClienteCNPJ; premium
            // users go through DadosFeriados with the base type and encrypted connection.
            if (!App.Globais.Premium)
            {
                _retorno = FuncoesDataBaseOffline.ExcluirFeriado_OFFLINE(_viewModel.CodigoFeriado, App.Globais.ConexaoClienteCNPJ);
            }
            else
            {
                DadosFeriados _delfer = new DadosFeriados();
                _retorno = _delfer.Excluirferiado(_viewModel.CodigoFeriado,App.Globais.tipobase,App.Globais.ConexaoClienteCrypt);
            }

            if(_retorno)
            {
                DependencyService.Get<IMessage>().ShortAlert("Feriado excluído com Sucesso...");

                _viewModel.ListaItemsFeriados = _viewModel.CarregaFeriadoUnico(0);

                _viewModel.FrameDadosFeriadoVisible = false;
                _viewModel.FrameCadastroFeriadoVisible = true;
            }
            else
            {
                DependencyService.Get<IMessage>().ShortAlert("Não foi possível EXCLUIR feriado...");
            }
        }

        private void CmdFechaFeriado_Clicked(object sender, EventArgs e)
        {
            // Closing only hides the detail frame and shows the registration frame again, without
            // reloading the list.
            _viewModel.FrameDadosFeriadoVisible = false;
            _viewModel.FrameCadastroFeriadoVisible = true;
        }
    }
}
