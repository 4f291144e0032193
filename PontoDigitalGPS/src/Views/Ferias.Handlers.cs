/*
 * Handles UI events for the Ferias page: checking OptFerias relabels the save button, the two date
 * pickers store start and end dates in datainicio and datafim, and the image button switches the
 * view model's frame flags.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Ponto_Digital_GPS.ViewModels;

namespace Ponto_Digital_GPS.Views
{
    public partial class Ferias : ContentPage
    {
        private void OptFerias_CheckedChanged(object sender, CheckedChangedEventArgs e)
        {
            // The label is set only when the option becomes checked, and unchecking leaves the
            // text as it is.
            if (OptFerias.IsChecked)
            {
                CMDSalvarFerias.Text = "SALVAR FÉRIAS";
            }
        }

        private void OptIndividual_CheckedChanged_1(object sender, CheckedChangedEventArgs e)
        {
             
        }

        private void OptColetiva_CheckedChanged(object sender, CheckedChangedEventArgs e)
        {
            
        }

        private void OptFerias_CheckedChanged_1(object sender, CheckedChangedEventArgs e)
        {
           
        }

        private void CalendarioDataInicio_DateSelected(object sender, DateChangedEventArgs e)
        {
            DateTime data = e.NewDate;
            // Date drops the time of day, so a pick at 15:30 stores midnight of that day.
            datainicio = data.Date;
        }

        private void CalendarioDataFim_DateSelected(object sender, DateChangedEventArgs e)
        {
            datafim = e.NewDate.Date;
        }

        private void ImageButton_Clicked(object sender, EventArgs e)
        {
            // Hides the data and search frames before showing the new-entry frame, so only that
            // one stays visible.
            _viewModel.FrameDadosFeriasVisible = false;
            _viewModel.FrameBuscaFeriasVisible = false;
            _viewModel.FrameCadastroNovoFeriasVisible = true;
        }
    }
}
