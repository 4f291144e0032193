/*
 * Shows and edits the address of the employee whose code is in
 * App.Globais.CodigoFuncionarioemTela. The constructor loads that employee through
 * DadosFuncionarios and copies the stored address into the entries. Typing a CEP of eight or more
 * characters looks up an address and overwrites the street, district, city and state. Saving
 * copies every entry back into itemFuncionarios and sends it to AtualizarfuncionariosCompleto.
 * Loading and saving share the itemFuncionarios field, so the save writes onto the record that was
 * loaded.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Ponto_Digital_GPS.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ConsultaCep : ContentPage
    {
        /// <summary>
        /// Starts as a fresh item, so the save handler has an object to fill even when no employee
        /// was loaded; the constructor replaces it with the loaded record.
        /// </summary>
        Models.ItemFuncionarios itemFuncionarios = new Models.ItemFuncionarios();
        public ConsultaCep()
        {
            InitializeComponent();

            // Only a positive code starts the lookup; with zero or less, the labels and entries
            // keep their XAML defaults.
            if (App.Globais.CodigoFuncionarioemTela > 0)
            {
                LblCodigoFuncionario.Text = App.Globais.CodigoFuncionarioemTela.ToString();

                ClassesBD.DadosFuncionarios objfun = new ClassesBD.DadosFuncionarios();
                List<Models.ItemFuncionarios> listFuncionarios = new List<Models.ItemFuncionarios>();
                // Filters by code only, passing empty strings, false and 0 for the other criteria;
                // the base type and the encrypted connection come from App.Globais.
                listFuncionarios = objfun.RetornaDadosFuncionarios(App.Globais.CodigoFuncionarioemTela, "", "",
                                                                   "", false, 0, App.Globais.tipobase, App.Globais.ConexaoClienteCrypt);
                // A null or empty result shows the not-found message and returns before any entry
                // is filled, so itemFuncionarios stays the fresh instance.
                if (listFuncionarios == null || listFuncionarios.Count == 0)
                {
                    LblNomeFuncionario.Text = "DADOS NÃO ENCONTRADOS!";
                    return;
                }

                // Only the first match is used.
                itemFuncionarios = listFuncionarios[0];
                LblNomeFuncionario.Text = itemFuncionarios.nome;


                this.TxtCEP.Text = itemFuncionarios.cep;
                this.TxtLogradouro.Text = itemFuncionarios.logradouro;
                this.TxtBairro.Text = itemFuncionarios.bairro;
                this.TxtMunicipio.Text = itemFuncionarios.municipio;
                this.TxtEstado.Text = itemFuncionarios.estado;
                this.TxtCodMunicipio.Text = itemFuncionarios.codmunicipio;
                this.TxtComplemento.Text = itemFuncionarios.complemento;
                this.TxtNumero.Text = itemFuncionarios.numero;
            }
        }

        /// <summary>
        /// Evento que dispara a pesquisa do Cep
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private async void OnCEPTextChanged(object sender, TextChangedEventArgs e)
        {
            if (string.IsNullOrWhiteSpace(e.NewTextValue))
            {
                return;
            }
            // The length is checked on the raw text. "12345-678" (9 characters) passes, and
            // stripping dots and hyphens turns it into "12345678" for the lookup; "1234-567" also
            // passes but becomes seven digits.
            if (e.NewTextValue.Length >= 8 ) 
            {
                var endereco = await FuncoesXm.BuscarEnderecoPorCEP(e.NewTextValue.Replace(".","").Replace("-",""));
                if (endereco != null)
                {
                    // A null result leaves the current entries unchanged.
                    PreencherEnderecoTela(endereco);
                }

            }
        }


        /// <summary>
        /// Procedimento que preenche os dados na tela
        /// </summary>
        /// <param name="endereco"></param>
        public void PreencherEnderecoTela(Endereco endereco)
        {
            // Replaces only street, district, city and state; Localidade goes into the
            // municipality entry, while CEP, city code, complement and number keep their values.
            TxtLogradouro.Text = endereco.Logradouro;
            TxtBairro.Text = endereco.Bairro;
            TxtMunicipio.Text = endereco.Localidade;
            TxtEstado.Text = endereco.Uf;
        }

        private void Button_Clicked(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Procedimento que envia a alteração do funcionário para a base de dados principal
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CmdSalvarEndereco_Clicked(object sender, EventArgs e)
        {

            ClassesBD.DadosFuncionarios objeto = new ClassesBD.DadosFuncionarios();

            // Every address entry is copied back, changed or not, so the update carries the full
            // record.
            itemFuncionarios.cep = TxtCEP.Text;
            itemFuncionarios.logradouro = TxtLogradouro.Text;
            itemFuncionarios.bairro = TxtBairro.Text;
            itemFuncionarios.municipio = TxtMunicipio.Text;
            itemFuncionarios.estado = TxtEstado.Text;
            itemFuncionarios.codmunicipio = TxtCodMunicipio.Text;
            itemFuncionarios.complemento = TxtComplemento.Text;
            itemFuncionarios.numero = TxtNumero.Text;


            // A false return keeps this page open with the edited entries, so the user can try
            // again.
            if (objeto.AtualizarfuncionariosCompleto(itemFuncionarios, App.Globais.tipobase, App.Globais.ConexaoClienteCrypt))
            {
                Navigation.PopAsync(); // Retira a tela de Cadastro
                Navigation.PopAsync(); // Retira a tela de alteração de funcionários
                Navigation.PushAsync(new Views.Funcionarios());

                DependencyService.Get<IMessage>().ShortAlert("Endereço do Funcionário Alterado com Sucesso!");
            }
            else
            {
                DependencyService.Get<IMessage>().ShortAlert("Não foi possível alterar os dados do funcionário!");
            }
        }
    }
}
