/*
 * Shows the user's stored GPS quadrants in a list and lets the user add and delete them, keeping
 * that list in step with the database. The constructor loads the records through DadosQuadrantes
 * into the view model's Quadrantes collection and binds that same instance to the list view.
 * Saving and deleting each call the database first and then add or remove the item in that
 * collection. The background image is re-chosen on every size change to fit the orientation.
 */
using System;
using Xamarin.Forms;
using Ponto_Digital_GPS.ClassesBD;
using Ponto_Digital_GPS.ViewModels;
using Ponto_Digital_GPS.Models;
using Xamarin.Essentials;
using System.Net.Http;
using System.Net.Http.Json;
using System.Collections.Generic;

namespace Ponto_Digital_GPS.Views
{
    public partial class QuadrantesPage : ContentPage
    {
        /// <summary>
        /// Holds the collection the list view is bound to, so later Add and Remove calls act on
        /// what the list shows.
        /// </summary>
        QuadrantesViewModel _viewModel = new QuadrantesViewModel();

        public QuadrantesPage()
        {
            InitializeComponent();
            ClassesBD.DadosQuadrantes treatment = new DadosQuadrantes();
            _viewModel.Quadrantes = treatment.Retornadadosquadrantes(0, 1, App.Globais.tipobase, App.Globais.ConexaoClienteCrypt);
            QuadrantesListView.ItemsSource = _viewModel.Quadrantes;
            SetBackgroundImage();
        }

        private void SetBackgroundImage()
        {
            // Before layout both Width and Height hold the Xamarin default of -1, so the
            // constructor's call always picks the portrait image.
            if (Width > Height)
                QuadPage.BackgroundImageSource = "fundopontodigital_horizontal.png";
            else
                QuadPage.BackgroundImageSource = "fundopontodigital.png";
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);
            SetBackgroundImage();
        }

        private async void OnPreencherLocalizacaoClicked(object sender, EventArgs e)
        {
            // Fills the fields only when a location comes back, so a null result leaves any typed
            // coordinates untouched.
            var localizacao = await FuncoesXm.RetornaLocalizacaoGPSAsync();
            if (localizacao != null)
            {
                LatitudeEntry.Text = localizacao.latitude;
                LongitudeEntry.Text = localizacao.longitude;
            }
        }

        private async void OnSalvarQuadranteClicked(object sender, EventArgs e)
        {
            // Identificacao and Distancia may be empty, but both coordinates are required.
            if (string.IsNullOrWhiteSpace(LatitudeEntry.Text) || string.IsNullOrWhiteSpace(LongitudeEntry.Text))
            {
                await DisplayAlert("Erro", "Latitude e Longitude são obrigatórias.", "OK");
                return;
            }

            ItemQuadrantes novoQuadrante = new ItemQuadrantes();
            ClassesBD.DadosQuadrantes DBTreatment = new DadosQuadrantes();

            novoQuadrante.datacadastro = DateTime.Now;
            novoQuadrante.identificacao = IdentificacaoEntry.Text;
            novoQuadrante.codusuario = App.Globais.CodigoUsuarioLogado;
            novoQuadrante.latitude = LatitudeEntry.Text;
            novoQuadrante.longitude = LongitudeEntry.Text;
            // Parsing uses the current culture, so "50" gives 50 while an empty or unparsable
            // entry gives 30.
            novoQuadrante.distancia = double.TryParse(DistanciaEntry.Text, out var distancia) ? distancia : 30; // Valor padrão de 30 metros
            novoQuadrante.status = 1; // Ativo

            // A result above zero counts as success, and only then is the record added to the
            // bound collection and the four fields cleared.
            if (DBTreatment.GravarQuadrante(novoQuadrante, App.Globais.tipobase, App.Globais.ConexaoClienteCrypt, 
                                            App.Globais.CodigoUsuarioLogado, App.Globais.NomeUsuarioLogado) > 0)
            {
                await DisplayAlert(App.Globais.NomeAplicativo, "Quadrante Cadastrado com Sucesso!", "OK");
                // Recarrega os dados da ListView
                _viewModel.Quadrantes.Add(novoQuadrante);
                LatitudeEntry.Text = LongitudeEntry.Text = DistanciaEntry.Text = IdentificacaoEntry.Text = string.Empty;
                
            }
            else
            {
                await DisplayAlert(App.Globais.NomeAplicativo, "Atualizar Tabela Quadrante para o cliente:" + App.Globais.ConexaoClienteCNPJ, "Requer Atualização");
            }
        }

        private async void OnExcluirQuadrante(object sender, EventArgs e)
        {
            var swipeItem = sender as SwipeItem;
            var item = swipeItem?.BindingContext as ItemQuadrantes;

            if (item != null)
            {
                bool confirmado = await DisplayAlert("Confirmação", "Deseja excluir este quadrante?", "Sim", "Não");
                if (confirmado)
                {
                    DadosQuadrantes dadosQuadrantes = new DadosQuadrantes();

                    // Connection and base type come from stored preferences, defaulting to an
                    // empty string and 1, not from App.Globais as in loading and saving.
                    var strconexao = Preferences.Get("strConexao", "");
                    var tipoBase = Preferences.Get("tipoBase", 01);
                    
                
                    // When deletion returns false, no message is shown and the item stays in the
                    // list.
                    if (dadosQuadrantes.ExcluirQuadrante(item, tipoBase, strconexao))
                    {
                        await DisplayAlert("Ponto Digital", "Quadrante Excluído com Sucesso!", "OK");
                        _viewModel.Quadrantes.Remove(item);
                    }
                }
            }
        }
        
    }
       
}
