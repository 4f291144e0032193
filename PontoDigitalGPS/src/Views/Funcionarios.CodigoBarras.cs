/*
 * Reads a barcode with the camera and saves it as the code of the employee shown on screen. The
 * click handler pushes a ZXing scanner page that prefers the front camera. On the first result it
 * stops scanning, then on the main thread pops the scanner and saves the code. Premium users save
 * through DadosFuncionarios and reload the page. Other users save through the offline function,
 * keyed by the client CNPJ, and refresh _viewModel in place.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Ponto_Digital_GPS.ClassesBD;
using MySqlConnector;
using Ponto_Digital_GPS.ViewModels;
using System.Net.Mail;
using Plugin.NFC;
using ZXing.Net.Mobile.Forms;
using ZXing.Mobile;

namespace Ponto_Digital_GPS.Views
{
    public partial class Funcionarios : ContentPage
    {
  
        private ZXing.Mobile.CameraResolution HandleCameraResolutionSelectorDelegate(
    System.Collections.Generic.List<ZXing.Mobile.CameraResolution> availableResolutions)
        {
            // Always picks the first resolution in the list the scanner supplies.
            return availableResolutions[0];
        }
        private async void CmdLerBarras_Clicked(object sender, EventArgs e)
    {

      
        var options = new MobileBarcodeScanningOptions
        {

            CameraResolutionSelector = HandleCameraResolutionSelectorDelegate,
            UseFrontCameraIfAvailable = true,
        };
        
        var scannerPage = new ZXingScannerPage(options);
        scannerPage.OnScanResult += (result) =>
        {
            // Stops scanning so that only one code is saved per scan.
            scannerPage.IsScanning = false;

            // The scan callback can run off the UI thread, so navigation and alerts are sent to
            // the main thread.
            Device.BeginInvokeOnMainThread( async () =>
            {
                
                // Removes the scanner page before the code is saved.
                await Navigation.PopAsync();
                
                string Codigo_lido = result.Text;

                if (App.Globais.Premium == true) {

                    DadosFuncionarios dadosfunc = new DadosFuncionarios();
                    bool result1 = dadosfunc.AlteraCodigoDeBarrasFuncionario(App.Globais.CodigoFuncionarioemTela, Codigo_lido, App.Globais.tipobase, App.Globais.ConexaoClienteCrypt);

                    if (result1)
                        {
                            // Makes the employee just updated the current codigofuncionario.
                            App.Globais.codigofuncionario = App.Globais.CodigoFuncionarioemTela;

                            DependencyService.Get<IMessage>().ShortAlert("Código de Barras Configurado com Sucesso!");

                        // Pops this page and pushes a new Funcionarios so that the saved code is
                        // loaded again.
                        await Navigation.PopAsync();
                        await Navigation.PushAsync(new Funcionarios { });
                        }
                } else { // chama o método offline para Alteração de Código de Barras de Funcionario

                    bool result2 = FuncoesDataBaseOffline.AlteraCodigoDeBarrasFuncionario_OFFLINE(App.Globais.CodigoFuncionarioemTela, Codigo_lido, App.Globais.ConexaoClienteCNPJ);

                    if (result2)
                    {
                        // Reloads only this employee into the bound list and clears the loading
                        // flag, without leaving the page.
                        _viewModel.ListaItemsdadosFuncionarios = _viewModel.CarregaFuncionarioUnico(App.Globais.CodigoFuncionarioemTela, false);
                        _viewModel.CarregandoJanela = false;
                        DependencyService.Get<IMessage>().ShortAlert("Código de Barras Configurado com Sucesso!");
                    }
                }
             });
        };
        await Navigation.PushAsync(scannerPage);
    
    }

    private void CmdTestaEmail_Clicked(object sender, EventArgs e)
    {

    }

}
}
