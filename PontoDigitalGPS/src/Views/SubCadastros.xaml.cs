/*
 * Drives the page's behaviour. The view-model constructor sets the shared instance as
 * BindingContext and adds the toolbar items. OnAppearing configures the registry type from
 * App.Globais.tiposubcadastro and shows the new-record frame. Three view-model flags switch
 * between the search, record-view and new-record frames. The back and forward handlers load the
 * stored codes from the database or the offline store, depending on App.Globais.Premium, and ask
 * FuncoesXm which code to show, then load that one record. Saving reads the unbound editors and
 * writes through DadosSubCadastros.
 */
using System;
using System.Collections.Generic;
using Ponto_Digital_GPS.Models;
using Ponto_Digital_GPS.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Ponto_Digital_GPS.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SubCadastros : ContentPage
    {
        /// <summary>
        /// The parameterless constructor keeps this instance; the other constructor replaces it
        /// with the one passed in.
        /// </summary>
        SubCadastrosViewModel _viewModel = new SubCadastrosViewModel();

        public SubCadastros(SubCadastrosViewModel _viewModelLoad)
        {
            InitializeComponent();

            _viewModel = _viewModelLoad;

            // The field and BindingContext refer to the same instance, so flag changes made
            // through _viewModel reach the bound frames.
            BindingContext = _viewModel = _viewModelLoad;

            // DeviceInfo.Platform is compared as text. On "UWP" the toolbar items get icons; on
            // other platforms they show text only.
            if (Xamarin.Essentials.DeviceInfo.Platform.ToString() == "UWP")
            {
                var btnVoltar = new ToolbarItem { Text = "Voltar", IconImageSource = "back_white.png", Order = ToolbarItemOrder.Primary };
                btnVoltar.Clicked += CmdVoltar_Clicked;
                var btnAvancar = new ToolbarItem { Text = "Avançar", IconImageSource = "NextWhite.png", Order = ToolbarItemOrder.Primary };
                btnAvancar.Clicked += CmdAvancar_Clicked;
                var btnBuscar = new ToolbarItem { Text = "Buscar", IconImageSource = "BuscaWhite.png", Order = ToolbarItemOrder.Primary };
                btnBuscar.Clicked += ToolbarItem_Clicked;
                var btnIncluir = new ToolbarItem { Text = "Novo", IconImageSource = "maisredondo.png", Order = ToolbarItemOrder.Primary };
                btnIncluir.Clicked += ToolbarItem_Clicked_1;

                ToolbarItems.Add(btnBuscar);
                ToolbarItems.Add(btnIncluir);
            }
            else
            {
                var btnVoltar = new ToolbarItem { Text = "Voltar", Order = ToolbarItemOrder.Primary };
                btnVoltar.Clicked += CmdVoltar_Clicked;
                var btnAvancar = new ToolbarItem { Text = "Avançar", Order = ToolbarItemOrder.Primary };
                btnAvancar.Clicked += CmdAvancar_Clicked;
                var btnBuscar = new ToolbarItem { Text = "Buscar", Order = ToolbarItemOrder.Primary };
                btnBuscar.Clicked += ToolbarItem_Clicked;
                var btnIncluir = new ToolbarItem { Text = "Novo", Order = ToolbarItemOrder.Primary };
                btnIncluir.Clicked += ToolbarItem_Clicked_1;

                ToolbarItems.Add(btnBuscar);
                ToolbarItems.Add(btnIncluir);
            }
        }

        // + b mostrar novo cadastro
        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Only type 5 sets the captions, the type fields and the title, and loads data. Cases
            // 0 and 1, and any other value, leave the view model unchanged.
            switch (App.Globais.tiposubcadastro)
            {
                case 0:
                    break;
                case 1:
                    break;
                case 5:
                    // INTTipoSubCadastro set here is what the search, Novo and save handlers read
                    // later.
                    _viewModel.TipoSubCadastro = "SETORES";
                    _viewModel.INTTipoSubCadastro = 5;
                    _viewModel.CarregaJanelaTipoSubCadastros(5);
                    _viewModel.StringCampoDescricao = "Setor:";
                    _viewModel.StringCampoValor01 = "Responsável:";
                    _viewModel.StringCampoValor02 = "Observações:";
                    Title = _viewModel.TipoSubCadastro;
                    break;
            }

            // This runs for every type, so each time the page appears it opens on the new-record
            // frame.
            _viewModel.FrameDadosSubCadastrosVisible = false;
            _viewModel.FrameBuscaSubCadastrosVisible = false;
            _viewModel.FrameCadastroNovoSubCadastrosVisible = true;
        }

        // + b mostrar buscar
        private void ToolbarItem_Clicked(object sender, EventArgs e)
        {
            // Acts as a toggle: a hidden search frame is shown on its own, and a visible one gives
            // way to the new-record frame. The data frame is hidden in both cases.
            if (_viewModel.FrameBuscaSubCadastrosVisible == false)
            {
                _viewModel.FrameDadosSubCadastrosVisible = false;
                _viewModel.FrameBuscaSubCadastrosVisible = true;
                _viewModel.FrameCadastroNovoSubCadastrosVisible = false;
            }
            else
            {
                _viewModel.FrameDadosSubCadastrosVisible = false;
                _viewModel.FrameBuscaSubCadastrosVisible = false;
                _viewModel.FrameCadastroNovoSubCadastrosVisible = true;
            }
        }

        // BUSCAR Text_Change
        private void TxtBuscaSubCadastros_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Queries only past three characters: "abc" clears the list, while "abcd" searches,
            // passing the text along with INTTipoSubCadastro.
            if (TxtBuscaSubCadastros.Text.Length > 3)
            {
                _viewModel.ListaItemsSubCadastros = FuncoesXm.CarregaListaSubCadastroscomBusca(TxtBuscaSubCadastros.Text, false, _viewModel.INTTipoSubCadastro);
            }
            else
            {
                _viewModel.ListaItemsSubCadastros = null;
            }
        }

        //Novo Cadastro Subcadastros + b
        private void ToolbarItem_Clicked_1(object sender, EventArgs e)
        {
            // limpar campos
            TxtDescricao.Text = "";
            TxtValor.Text = "";
            TxtValor02.Text = "";

            // Reloads the window for the current type after the editors are cleared, then returns
            // to the new-record frame.
            _viewModel.CarregaJanelaTipoSubCadastros(_viewModel.INTTipoSubCadastro);

            _viewModel.FrameDadosSubCadastrosVisible = false;
            _viewModel.FrameBuscaSubCadastrosVisible = false;
            _viewModel.FrameCadastroNovoSubCadastrosVisible = true;            
        }

        //VOLTAR Página SALVAR
        private void CmdVoltar_Clicked(object sender, EventArgs e)
        {
            //CARREGA LISTA DE CÓDIGOS JÁ CADASTRADOS
            List<string> listacodigoscadastros = new List<string>();
            Ponto_Digital_GPS.ClassesBD.DadosSubCadastros _procuracodigo = new Ponto_Digital_GPS.ClassesBD.DadosSubCadastros();

            // Premium reads the codes through DadosSubCadastros with tipobase and the encrypted
            // connection; otherwise it reads the offline store keyed by ConexaoClienteCNPJ.
            if (App.Globais.Premium == true)
            {
                listacodigoscadastros = _procuracodigo.RetornalistadecodigoscadastradosSubCadastros(App.Globais.tipobase, App.Globais.ConexaoClienteCrypt);
            }
            else
            {
                listacodigoscadastros = FuncoesDataBaseOffline.RetornalistadecodigoscadastradosSubCadastros(App.Globais.ConexaoClienteCNPJ);
            }

            // A null list and an empty list are handled alike. Only the Premium message mentions
            // the connection.
            if (listacodigoscadastros == null || listacodigoscadastros.Count == 0)
            {
                if (App.Globais.Premium == true)
                {
                    DependencyService.Get<IMessage>().ShortAlert("Cadastro de SubCadastros Vazio ou sem Conexão!");
                    return;
                }
                else
                {
                    DependencyService.Get<IMessage>().ShortAlert("Cadastro de SubCadastros Vazio!");
                    return;
                }
            }

            // Zero means no record is on screen, so going back starts from the last code. For
            // codes ["3","7","9"] it starts at 9. Codes must be numeric strings or Convert.ToInt32
            // throws.
            int numerocodigotelaatual = _viewModel.CodigoSubCadastrosemTela;

            if (numerocodigotelaatual == 0)
            {
                numerocodigotelaatual = Convert.ToInt32(listacodigoscadastros[listacodigoscadastros.Count - 1]);
            }

            VoltarRegistroSubCadastros(numerocodigotelaatual, listacodigoscadastros);
        }

        //VOLTAR A CONSULTA
        private void VoltarRegistroSubCadastros(int codigoaverificar, List<string> listacodigoscadastros)
        {            
            if (listacodigoscadastros == null)
            {
                return;
            }

            // FuncoesXm.VoltarRegistro maps the current code and the list to the code to show. A
            // non-numeric result ends the method and leaves the screen unchanged.
            string verificagravou = FuncoesXm.VoltarRegistro(listacodigoscadastros, Convert.ToString(codigoaverificar));

            if (FuncoesXm.IsNumeric(verificagravou) == true)
            {
                codigoaverificar = Convert.ToInt32(verificagravou);
            }
            else
            {
                return;
            }

            // Both lists in the layout bind to ListaItemsdadosSubCadastros, so the single loaded
            // record replaces what each of them shows.
            _viewModel.ListaItemsdadosSubCadastros = _viewModel.CarregaSubCadastrosUnico(codigoaverificar, false);

            // A result of 0 still goes through CarregaSubCadastrosUnico before the "Primeiro
            // Registro!" alert.
            if (codigoaverificar == 0)
            {
                DependencyService.Get<IMessage>().ShortAlert("Primeiro Registro!");
            }
        }

        //AVANÇAR Página SUBCADASTROS
        private void CmdAvancar_Clicked(object sender, EventArgs e)
        {
            //CARREGA LISTA DE CÓDIGOS JÁ CADASTRADOS
            int numerocodigotelaatual = _viewModel.CodigoSubCadastrosemTela;
            List<string> listacodigoscadastros = new List<string>();
            Ponto_Digital_GPS.ClassesBD.DadosSubCadastros _procuracodigo = new Ponto_Digital_GPS.ClassesBD.DadosSubCadastros();

            if (App.Globais.Premium == true)
            {
                listacodigoscadastros = _procuracodigo.RetornalistadecodigoscadastradosSubCadastros(App.Globais.tipobase, App.Globais.ConexaoClienteCrypt);
            }
            else
            {
                listacodigoscadastros = FuncoesDataBaseOffline.RetornalistadecodigoscadastradosSubCadastros(App.Globais.ConexaoClienteCNPJ);
            }

            if (listacodigoscadastros == null || listacodigoscadastros.Count == 0)
            {
                if (App.Globais.Premium == true)
                {

                    DependencyService.Get<IMessage>().ShortAlert("Cadastro de SubCadastros Vazio ou sem conexão!");
                    return;
                }
                else
                {
                    DependencyService.Get<IMessage>().ShortAlert("Cadastro de SubCadastros Vazio!");
                    return;
                }
            }

            // Unlike going back, zero starts from the first code. For ["3","7","9"] it starts at
            // 3.
            if (numerocodigotelaatual == 0)
            {
                numerocodigotelaatual = Convert.ToInt32(listacodigoscadastros[0]);
            }

            AvancarRegistroSubCadastros(numerocodigotelaatual, listacodigoscadastros);
        }

        //AVANÇAR
        private void AvancarRegistroSubCadastros(int codigoaverificar, List<string> listacodigoscadastros)
        {           
            if (listacodigoscadastros == null)
            {
                return;
            }

            // Same contract as VoltarRegistro: only a numeric result moves the screen to another
            // record.
            string verificagravou = FuncoesXm.AvancarRegistro(listacodigoscadastros, Convert.ToString(codigoaverificar));

            if (FuncoesXm.IsNumeric(verificagravou) == true)
            {
                codigoaverificar = Convert.ToInt32(verificagravou);
            }
            else
            {
                return;
            }

            _viewModel.ListaItemsdadosSubCadastros = _viewModel.CarregaSubCadastrosUnico(codigoaverificar, false);

            // A result of 0 is loaded first and then reported as "Último Registro!".
            if (codigoaverificar == 0)
            {
                DependencyService.Get<IMessage>().ShortAlert("Último Registro!");
            }
        }

        private void CMDSalvarSubCadastros_Clicked(object sender, EventArgs e)
        {
            try
            {
                //FAZER VALIDAÇÕES CAMPOS

                if (string.IsNullOrWhiteSpace(TxtDescricao.Text))
                {
                    // An empty or whitespace-only description blocks the save. The caption
                    // "Setor:" becomes "Setor!" in the alert, and focus returns to the editor.
                    DependencyService.Get<IMessage>().ShortAlert("Necessário Preencher " + _viewModel.StringCampoDescricao.Replace(":", "!"));
                    TxtDescricao.Focus();
                    return;
                }

                string marcaresultadogravacao = "SUBCADASTROS";

                Ponto_Digital_GPS.Models.ItemSubCadastros _itemsubcadastro = new ItemSubCadastros();
                Ponto_Digital_GPS.ClassesBD.DadosSubCadastros _dadossubcadastros = new Ponto_Digital_GPS.ClassesBD.DadosSubCadastros();

                _itemsubcadastro.descricao = TxtDescricao.Text;
                _itemsubcadastro.valor = TxtValor.Text;
                _itemsubcadastro.valor2 = TxtValor02.Text;
                // The two optional values are stored as typed, empty strings included. The type
                // comes from INTTipoSubCadastro.
                _itemsubcadastro.tipo = _viewModel.INTTipoSubCadastro;

                //GRAVA NOVO SUBCADASTRO                                     
                marcaresultadogravacao = _dadossubcadastros.GravarSubCadastros(_itemsubcadastro,
                    App.Globais.tipobase,
                    App.Globais.ConexaoClienteCrypt,
                    App.Globais.CodigoUsuarioLogado.ToString(),
                    App.Globais.NomeUsuarioLogado);

                // Any numeric result counts as success and is kept in App.Globais.codigobusca; any
                // other text is reported as a failure.
                if (FuncoesXm.IsNumeric(marcaresultadogravacao) == true)
                {
                    App.Globais.codigobusca = Convert.ToInt32(marcaresultadogravacao);
                    DependencyService.Get<IMessage>().ShortAlert("Cadastro de " + _viewModel.TipoSubCadastro + " realizado com sucesso!");

                    // Reloads type 5 regardless of INTTipoSubCadastro. The editors keep their text
                    // after a successful save.
                    _viewModel.CarregaJanelaTipoSubCadastros(5);
                }
                else
                {
                    DependencyService.Get<IMessage>().ShortAlert("Não foi possível cadastrar " + _viewModel.TipoSubCadastro + "...");
                }


            }
            catch (Exception)
            {
                // Any exception thrown during the save, including from GravarSubCadastros, ends in
                // this retry alert.
                DependencyService.Get<IMessage>().ShortAlert("Não foi possível SALVAR " + _viewModel.TipoSubCadastro + "..." + Environment.NewLine + "Tente Novamente!");
            }
        }

        //Pesquisa Código e carrega Funcionário
        private void TxtCodFuncionario_TextChanged(object sender, TextChangedEventArgs e)
        {
            // The photo is cleared first, so it stays cleared even when the lookup finds nothing.
            _viewModel.CaminhoFoto = null;

            string numerotemp = e.NewTextValue;

            // Only "" returns early. Non-numeric text makes Convert.ToInt32 throw inside the try,
            // and the exception message is shown as an alert.
            if (numerotemp == "")
            {
                return;
            }

            List<Ponto_Digital_GPS.Models.ItemFuncionarios> listafunc = new List<Ponto_Digital_GPS.Models.ItemFuncionarios>();

            try
            {
                if (App.Globais.Premium == true)
                {
                    Ponto_Digital_GPS.ClassesBD.DadosFuncionarios _dadosfunc = new Ponto_Digital_GPS.ClassesBD.DadosFuncionarios();

                    // Premium looks up the employee in the database with the encrypted connection;
                    // otherwise it uses the offline store keyed by ConexaoClienteCNPJ.
                    listafunc = _dadosfunc.RetornaDadosFuncionarios(Convert.ToInt32(numerotemp), "", "", "", true, 0, App.Globais.tipobase, App.Globais.ConexaoClienteCrypt);
                }
                else
                {
                    listafunc = FuncoesDataBaseOffline.RetornaDadosFuncionariosOFFLINE(Convert.ToInt32(numerotemp), "", "", 0, false, App.Globais.ConexaoClienteCNPJ);
                }
            }
            catch (Exception ex)
            {
                DependencyService.Get<IMessage>().ShortAlert(ex.Message);
            }

            // After a failed lookup the list is still the empty one created above, so nothing
            // changes. Otherwise the first match fills the name and the code.
            if (listafunc.Count > 0)
            {
                _viewModel.NomeFuncionario = listafunc[0].nome;
                _viewModel.CodigoFuncionario = listafunc[0].codigo.ToString();
            }
        }

        private void CmdFecharLocaliza_Clicked(object sender, EventArgs e)
        {
            // Switches the employee flags from the search view back to the data view.
            _viewModel.FrameBuscaFuncionariosVisible = false;
            _viewModel.FrameDadosFuncionarioVisible = true;
        }
    }
}
