/*
 * Handlers for the justification form: the mode toggle swaps the individual and department frames,
 * date pickers store dates in datainicio and datafim, and closing the search switches view-model
 * visibility flags.
 */
using Ponto_Digital_GPS.ClassesBD;
using Ponto_Digital_GPS.ViewModels;
using System;
using Xamarin.Forms;

namespace Ponto_Digital_GPS.Views
{
    public partial class Justificativas : ContentPage
    {
        /// <summary>
        /// Wired to OptColetiva's CheckedChanged; both buttons share a group, so it reads
        /// OptIndividual.IsChecked to tell which mode is active.
        /// </summary>
        private void OptIndividual_CheckedChanged(object sender, CheckedChangedEventArgs e)
        {
            if (OptIndividual.IsChecked)
            {
                FrameJustificativasIndividual.IsVisible = true;
                FrameEscolheGrupo.IsVisible = false;
                TxtCodFuncionario.Focus();
            }
            else
            {
                FrameJustificativasIndividual.IsVisible = false;
                // Fills the picker only while it is empty, so the query runs once and later
                // toggles reuse the loaded items.
                if(ComboSetores.Items.Count == 0)
                {
                    DadosSubCadastros setoresSubCadastros = new DadosSubCadastros();
                    this.ComboSetores.ItemsSource = setoresSubCadastros.PreencheComboSubCadastros(5, false, App.Globais.tipobase, App.Globais.ConexaoClienteCrypt);
                }
                FrameEscolheGrupo.IsVisible = true;
            }
        }

        private void OptLicenca_CheckedChanged(object sender, CheckedChangedEventArgs e)
        {
        }

        private void OptJustificativas_CheckedChanged(object sender, CheckedChangedEventArgs e)
        {
        }

        private void CalendarioDataInicio_DateSelected(object sender, DateChangedEventArgs e)
        {
            datainicio = e.NewDate;
        }

        private void CalendarioData_DateSelected(object sender, DateChangedEventArgs e)
        {
            // A single date sets both ends, so the range covers just that day.
            datainicio = e.NewDate;
            datafim = e.NewDate;
        }

        private void CalendarioDataFim_DateSelected(object sender, DateChangedEventArgs e)
        {
            datafim = e.NewDate;
        }

        private void CmdFechaBusca_Clicked(object sender, EventArgs e)
        {
            // These flags are bound to the frames' IsVisible, so the form replaces the search.
            _viewModel.FrameBuscaJustificativasVisible = false;
            _viewModel.FrameCadastroNovoJustificativasVisible = true;
        }
    }
}
