/*
 * Drives a Xamarin.Forms page for finding, browsing and registering users and for changing a
 * user's password and access permissions. The page shows one panel at a time by setting the
 * Frame...Visible flags on the view model it uses as its BindingContext. Reads and writes go
 * through a new DadosUsuarios instance on each call, always passing App.Globais.tipobase and
 * App.Globais.ConexaoClienteCrypt. The Back and Next buttons fetch the list of user codes again on
 * every press. App.Globais.codigobusca tells OnAppearing which user to load, and saving a new user
 * sets it.
 */
using System;
using System.Collections.Generic;
using Ponto_Digital_GPS.ClassesBD;
using Ponto_Digital_GPS.ViewModels;
using Ponto_Digital_GPS.Models;
using Ponto_Digital_GPS.Services;
using System.Text.RegularExpressions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Ponto_Digital_GPS.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Usuarios : ContentPage
	{
        /// <summary>
        /// The constructor replaces this default instance with the view model it is given, so the
        /// page's handlers and its bindings share one view model.
        /// </summary>
        UsuariosViewModel _viewModel = new UsuariosViewModel();
		/// <summary>
		/// Binding to the passed view model makes every Frame...Visible change in the handlers
		/// below show or hide a panel in the XAML.
		/// </summary>
		public Usuarios (UsuariosViewModel _viewModelLoad)
		{
			InitializeComponent ();
            this._viewModel = _viewModelLoad;
            this.BindingContext = _viewModel = _viewModelLoad;

        }

        /// <summary>
        /// Works as a toggle. If the search panel is hidden, it becomes the only visible panel. If
        /// it is already visible, the new-user panel replaces it.
        /// </summary>
        private void CmdLocalizar_Clicked(object sender, EventArgs e)
        {
            if (!_viewModel.FrameBuscaUsuariosVisible)
            {
                _viewModel.FrameDadosUsuarioVisible = false;
                _viewModel.FrameBuscaUsuariosVisible = true;
                _viewModel.FrameCadastroNovoUsuarioVisible = false;
                _viewModel.FrameSenhaUsuarioVisible = false;
                _viewModel.FramePermissoesUsuarioVisible = false;
            }
            else
            {
                _viewModel.FrameDadosUsuarioVisible = false;
                _viewModel.FrameBuscaUsuariosVisible = false;
                _viewModel.FrameCadastroNovoUsuarioVisible = true;
                _viewModel.FrameSenhaUsuarioVisible = false;
                _viewModel.FramePermissoesUsuarioVisible = false;
            }

        }

        /// <summary>
        /// Empties the three registration fields and switches to the new-user panel. Clearing
        /// TxtCPF fires TxtCPF_TextChanged, which maps "" back to "" and so leaves the field
        /// unchanged.
        /// </summary>
        private void CmdNovocadastro_Clicked(object sender, EventArgs e)
        {
            TxtNome.Text = "";
            TxtCPF.Text = "";
            TxtSenha.Text = "";
            _viewModel.FrameDadosUsuarioVisible = false;
            _viewModel.FrameBuscaUsuariosVisible = false;
            _viewModel.FrameCadastroNovoUsuarioVisible = true;
        }

        /// <summary>
        /// Picks the panel each time the page shows, in priority order. A kept search result comes
        /// first, then a selected user code, then the blank registration form.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();

            // ListaItemsUsuarios stays set only while the search text is longer than three
            // characters. A non-null list therefore means a search was left on screen.
            if (_viewModel.ListaItemsUsuarios != null)
            {
                //ultima exibição de consulta exibida
                _viewModel.FrameBuscaUsuariosVisible = true;
                _viewModel.FrameDadosUsuarioVisible = false;
                _viewModel.FrameCadastroNovoUsuarioVisible = false;
                return;
            }
            // A positive codigobusca is set elsewhere, for example by CMDSalvarUsuario_Clicked
            // after a save. That user is loaded and shown in the data panel.
            if (App.Globais.codigobusca > 0)
            {
                _viewModel.CarregaDadosUsuario(App.Globais.codigobusca);
                _viewModel.FrameDadosUsuarioVisible = true;
                _viewModel.FrameBuscaUsuariosVisible = false;
                _viewModel.FrameCadastroNovoUsuarioVisible = false;
                _viewModel.FrameSenhaUsuarioVisible = false;
                _viewModel.FramePermissoesUsuarioVisible = false;
            }
            else
            {
                // No user is selected, so the view model is loaded with code 0 and the
                // registration panel is shown.
                _viewModel.CarregaDadosUsuario(0);
                _viewModel.FrameDadosUsuarioVisible = false;
                _viewModel.FrameBuscaUsuariosVisible = false;
                _viewModel.FrameCadastroNovoUsuarioVisible = true;
            }
        }

        private void TxtBuscaUsuarios_TextChanged(object sender, TextChangedEventArgs e)
        {
            // The query runs only from four characters up. For example, "Ana" clears the list, and
            // "Anab" searches with the flag false. Every keystroke past that point queries again.
            if (TxtBuscaUsuarios.Text.Length > 3)
            {
                _viewModel.ListaItemsUsuarios = FuncoesXm.CarregaListaUsuarioscomBusca(TxtBuscaUsuarios.Text, false);
            }
            else
            {
                _viewModel.ListaItemsUsuarios = null;
            }
        }

        /// <summary>
        /// Moves to the previous user. It reads all registered codes, and if none is on screen it
        /// starts from the last entry of that list.
        /// </summary>
        private void CmdVoltar_Clicked(object sender, EventArgs e)
        {
            List<string> listcodigos = new List<string>();
            DadosUsuarios leitura = new DadosUsuarios();
            listcodigos = leitura.RetornalistadecodigoscadastradosUsuarios(App.Globais.tipobase, App.Globais.ConexaoClienteCrypt);

            // A null list means the read failed. The user sees a short alert and nothing on the
            // page changes.
            if (listcodigos == null)
            {
                DependencyService.Get<IMessage>().ShortAlert("Não foi possível ler dados do servidor...");
                return;
            }
            // CodigoUsuarioemTela is 0 when no user is displayed. In that case the last code in
            // the list becomes the reference point for stepping back.
            int codigoaverificar = _viewModel.CodigoUsuarioemTela;
            if (codigoaverificar == 0)
            {
                codigoaverificar = Convert.ToInt32(listcodigos[listcodigos.Count - 1]);
            }

            VoltarRegistroUsuarios(codigoaverificar, listcodigos);
        }

        /// <summary>
        /// Asks FuncoesXm.VoltarRegistro for the code before codigoaverificar and loads that single
        /// user into ListaItemsdadosUsuarios. A non-numeric answer ends the method and keeps the
        /// current record.
        /// </summary>
        private void VoltarRegistroUsuarios(int codigoaverificar, List<string> listacodigoscadastros)
        {
            if (listacodigoscadastros == null)
            {
                return;
            }
            string retornocodigo = FuncoesXm.VoltarRegistro(listacodigoscadastros, Convert.ToString(codigoaverificar));
            // Only a numeric reply is turned into a code. Any other reply means there is nowhere
            // to move, so the display stays as it is.
            if (FuncoesXm.IsNumeric(retornocodigo))
            {
                codigoaverificar = Convert.ToInt32(retornocodigo);
            }
            else
            {
                return;
            }
            _viewModel.ListaItemsdadosUsuarios = _viewModel.CarregaUsuarioUnico(codigoaverificar, false);
            // A reply of "0" marks the start of the list. The user is loaded with code 0 and then
            // told that this is the first record.
            if (codigoaverificar == 0)
            {
                DependencyService.Get<IMessage>().ShortAlert("Primeiro Registro!");
            }
        }

        /// <summary>
        /// Mirrors CmdVoltar_Clicked in the forward direction. When no user is on screen, it starts
        /// from the first entry of the code list instead of the last.
        /// </summary>
        private void CmdAvancar_Clicked(object sender, EventArgs e)
        {
            int codigoaverificar = _viewModel.CodigoUsuarioemTela;
            List<string> listcodigos = new List<string>();
            DadosUsuarios leitura = new DadosUsuarios();
            listcodigos = leitura.RetornalistadecodigoscadastradosUsuarios(App.Globais.tipobase, App.Globais.ConexaoClienteCrypt);

            if (listcodigos == null)
            {
                DependencyService.Get<IMessage>().ShortAlert("Não foi possível ler dados do servidor...");
                return;
            }

            if (codigoaverificar == 0)
            {
                codigoaverificar = Convert.ToInt32(listcodigos[0]);
            }
            AvancarRegistroUsuarios(codigoaverificar, listcodigos);
        }

        /// <summary>
        /// Same flow as VoltarRegistroUsuarios but through FuncoesXm.AvancarRegistro. A numeric
        /// reply of "0" is taken as running past the end and shows "Último Registro!".
        /// </summary>
        private void AvancarRegistroUsuarios(int codigoaverificar, List<string> listacodigoscadastros)
        {
            if (listacodigoscadastros == null)
            {
                return;
            }
                    
            string retornocodigo = FuncoesXm.AvancarRegistro(listacodigoscadastros, Convert.ToString(codigoaverificar));
            if (FuncoesXm.IsNumeric(retornocodigo))
            {
                codigoaverificar = Convert.ToInt32(retornocodigo);
            }
            else
            {
                return;
            }
            _viewModel.ListaItemsdadosUsuarios = _viewModel.CarregaUsuarioUnico(codigoaverificar, false);
            if (codigoaverificar == 0)
            {
                DependencyService.Get<IMessage>().ShortAlert("Último Registro!");
            }
        }

        private void CmdExcluir_Clicked(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Checks the name first and then the password. On the first empty or whitespace-only field
        /// it shows an alert, moves focus to that field and stops, so nothing is written.
        /// </summary>
        private void CMDSalvarUsuario_Clicked(object sender, EventArgs e)
        {
            if (string.IsNullOrWhiteSpace(TxtNome.Text))
            {
                DependencyService.Get<IMessage>().ShortAlert("Nome é Obrigatório!");
                TxtNome.Focus();
                return;
            }

            if (string.IsNullOrWhiteSpace(TxtSenha.Text))
            {
                DependencyService.Get<IMessage>().ShortAlert("Obrigatório definir senha de acesso!");
                TxtSenha.Focus();
                return;
            }

            ItemUsuarios dados = new ItemUsuarios();
            DadosUsuarios leitura = new DadosUsuarios();
            // Dates are stored as dd/MM/yyyy text. For example, 5 March 2024 becomes "05/03/2024".
            dados.datacadastro = DateTime.Now.ToString("dd/MM/yyyy");
            dados.ativo = true;
            dados.nascimento = PickerNascimento.Date.ToString("dd/MM/yyyy");
            dados.nome = TxtNome.Text;            
            dados.expiracao = "";
            // Only the encrypted form of the password is placed in the record. TxtCPF.Text is
            // stored with the mask applied by TxtCPF_TextChanged, punctuation included.
            dados.pass = Crypto.Encrypt(TxtSenha.Text);
            dados.cpf = TxtCPF.Text;
            dados.codexterno = "";
            // The code list is read again after the write so that the new user's code can be
            // looked up. Success needs both a numeric reply from GravarUsuarios and a non-null
            // list.
            var retorno = leitura.GravarUsuarios(dados, App.Globais.tipobase, App.Globais.ConexaoClienteCrypt);
            List<string> codigos = leitura.RetornalistadecodigoscadastradosUsuarios(App.Globais.tipobase, App.Globais.ConexaoClienteCrypt);
            if (FuncoesXm.IsNumeric(retorno) && codigos != null)
            {
                retorno = codigos[codigos.Count - 1]; // GravarUsuarios answers "1" on success: the new user has the highest code
                // Storing the new code in codigobusca makes OnAppearing show this user the next
                // time the page appears.
                App.Globais.codigobusca = Convert.ToInt32(retorno);
            
                DependencyService.Get<IMessage>().ShortAlert("Usuario cadastrado com sucesso!");
                _viewModel.FrameCadastroNovoUsuarioVisible = false; // through the view model: setting the frame itself would end its binding
                _viewModel.ListaItemsdadosUsuarios = _viewModel.CarregaUsuarioUnico(Convert.ToInt32(retorno), false);
                _viewModel.FrameDadosUsuarioVisible = true;
            } else
            {
                DependencyService.Get<IMessage>().ShortAlert("Não foi possível cadastrar novo Usuario...");
            }

            
        }

        /// <summary>
        /// Keeps only digits, at most 14 of them, and formats them as a CPF when the raw entry text
        /// is exactly 14 characters long, otherwise as a CNPJ. Example: "123.456.789-01" has 14
        /// characters, so its digits "12345678901" get dots at 3 and 7 and a dash at 11, giving
        /// "123.456.789-01". Typing "12345678901" (11 characters) gives "12.345.678/901" instead.
        /// </summary>
        private void TxtCPF_TextChanged(object sender, TextChangedEventArgs e)
        {
            var target = e as TextChangedEventArgs;

            if (target.NewTextValue == null)
                return;

            var newValue = target.NewTextValue;

            if (target.NewTextValue != target.OldTextValue)
            {
                var entry = (Entry)sender;
                // Removing every non-digit first means the inserts below always work on bare
                // digits, so the mask is rebuilt from scratch on each edit.
                var text = Regex.Replace(target.NewTextValue, "[^0-9]", "");
                // Padding to 14 characters makes every Insert index valid even for short input.
                // TrimEnd then removes the trailing spaces and any separators left dangling after
                // the last digit.
                text = text.PadRight(14);

                if (text.Length > 14)
                    text = text.Remove(14);

                // CPF
                if (newValue.Length == 14)
                    text = text.Insert(3, ".")
                               .Insert(7, ".")
                               .Insert(11, "-")
                               .TrimEnd(new char[] { ' ', '.', '-', '/' });
                else
                    // CNPJ
                    text = text.Insert(2, ".")
                               .Insert(6, ".")
                               .Insert(10, "/")
                               .Insert(15, "-")
                               .TrimEnd(new char[] { ' ', '.', '-', '/' });

                // Setting entry.Text raises this handler again. Because the second pass produces
                // the same text, this comparison ends the cycle.
                if (entry.Text != text)
                    entry.Text = text;
            }
        }

        /// <summary>
        /// Changes the password of the user currently on screen. A blank or whitespace-only entry
        /// is refused and the field gets focus.
        /// </summary>
        private void CmdConfirmaSenha_Clicked(object sender, EventArgs e)
        {
            if (TxtAlteraSenha.Text.Trim() == "")
            {
                DependencyService.Get<IMessage>().ShortAlert("Obrigatório definir senha de acesso!");
                TxtAlteraSenha.Focus();
                return;
            }

            DadosUsuarios resultado = new DadosUsuarios();

            // The untrimmed text is encrypted and sent together with CodigoUsuarioemTela. The
            // password panel stays open whether this succeeds or fails, and
            // CmdCancelaSenha_Clicked closes it.
            if (resultado.AlteraSenhaUsuario(_viewModel.CodigoUsuarioemTela,Ponto_Digital_GPS.Crypto.Encrypt(TxtAlteraSenha.Text), App.Globais.tipobase, App.Globais.ConexaoClienteCrypt))
            {
                DependencyService.Get<IMessage>().ShortAlert("Senha do Usuário ALTERADA com sucesso!");
            }
            else
            {
                DependencyService.Get<IMessage>().ShortAlert("Não foi possível Alterar a senha do Usuário!");
            }
        }

        /// <summary>
        /// Leaves the password panel without saving and shows the user's data panel again.
        /// </summary>
        private void CmdCancelaSenha_Clicked(object sender, EventArgs e)
        {
            _viewModel.FrameSenhaUsuarioVisible = false;
            _viewModel.FrameDadosUsuarioVisible = true;
        }

        /// <summary>
        /// Builds one ItemPermissoes for each of the 17 switches, pairing a fixed numeric code with
        /// that switch's IsToggled value and the displayed user's code. It then writes them all.
        /// </summary>
        private void CmdConfirmaPermissoes_Clicked(object sender, EventArgs e)
        {
            DadosUsuarios dadosconsulta = new DadosUsuarios();            
            var listvalores = new List<ItemPermissoes>();
            var item = new ItemPermissoes();
            item.Codigo = 138;
            item.Permite = OptSenhaUsuario.IsToggled;
            item.Codigousuario = _viewModel.CodigoUsuarioemTela;
            listvalores.Add(item);
            // A new instance is created before each Add. Reusing the previous object would make
            // every entry in the list point to the same item, holding only the last switch's
            // values.
            item = new ItemPermissoes();
            item.Codigo = 139;
            item.Permite = OptDadosUsuarios.IsToggled;
            item.Codigousuario = _viewModel.CodigoUsuarioemTela;
            listvalores.Add(item);
            item = new ItemPermissoes();
            item.Codigo = 153;
            item.Permite = OptVisualizarOutrosUsuarios.IsToggled;
            item.Codigousuario = _viewModel.CodigoUsuarioemTela;
            listvalores.Add(item);
            item = new ItemPermissoes();
            item.Codigo = 40;
            item.Permite = OptRelatorios.IsToggled;
            item.Codigousuario = _viewModel.CodigoUsuarioemTela;
            listvalores.Add(item);
            item = new ItemPermissoes();
            item.Codigo = 9;
            item.Permite = OptColetadePonto.IsToggled;
            item.Codigousuario = _viewModel.CodigoUsuarioemTela;
            listvalores.Add(item);
            item = new ItemPermissoes();
            item.Codigo = 2;
            item.Permite = OptFUNCIONARIOS.IsToggled;
            item.Codigousuario = _viewModel.CodigoUsuarioemTela;
            listvalores.Add(item);
            item = new ItemPermissoes();
            item.Codigo = 15;
            item.Permite = OptAjustedePonto.IsToggled;
            item.Codigousuario = _viewModel.CodigoUsuarioemTela;
            listvalores.Add(item);
            item = new ItemPermissoes();
            item.Codigo = 80;
            item.Permite = OptJustificativas.IsToggled;
            item.Codigousuario = _viewModel.CodigoUsuarioemTela;
            listvalores.Add(item);
            item = new ItemPermissoes();
            item.Codigo = 11;
            item.Permite = OptTurnos.IsToggled;
            item.Codigousuario = _viewModel.CodigoUsuarioemTela;
            listvalores.Add(item);
            item = new ItemPermissoes();
            item.Codigo = 136;
            item.Permite = OptBancodeHoras.IsToggled;
            item.Codigousuario = _viewModel.CodigoUsuarioemTela;
            listvalores.Add(item);
            item = new ItemPermissoes();
            item.Codigo = 13;
            item.Permite = OptFerias.IsToggled;
            item.Codigousuario = _viewModel.CodigoUsuarioemTela;
            listvalores.Add(item);
            item = new ItemPermissoes();
            item.Codigo = 12;
            item.Permite = OptFeriados.IsToggled;
            item.Codigousuario = _viewModel.CodigoUsuarioemTela;
            listvalores.Add(item);
            item = new ItemPermissoes();
            item.Codigo = 1;
            item.Permite = OptEmpresas.IsToggled;
            item.Codigousuario = _viewModel.CodigoUsuarioemTela;
            listvalores.Add(item);
            item = new ItemPermissoes();
            item.Codigo = 7;
            item.Permite = OptSetores.IsToggled;
            item.Codigousuario = _viewModel.CodigoUsuarioemTela;
            listvalores.Add(item);
            item = new ItemPermissoes();
            item.Codigo = 36;
            item.Permite = OptGararArquivoFiscal.IsToggled;
            item.Codigousuario = _viewModel.CodigoUsuarioemTela;
            listvalores.Add(item);
            item = new ItemPermissoes();
            item.Codigo = 17;
            item.Permite = OptImportarDados.IsToggled;
            item.Codigousuario = _viewModel.CodigoUsuarioemTela;
            listvalores.Add(item);
            item = new ItemPermissoes();
            item.Codigo = 24;
            item.Permite = OptOpcoes.IsToggled;
            item.Codigousuario = _viewModel.CodigoUsuarioemTela;
            listvalores.Add(item);

            // GravarListaAcesso updates existing rows only: a user's rows of acessos are made here first
            listvalores.ForEach(p => dadosconsulta.Gravaracesso(p.Codigousuario, p.Codigo, p.Permite, App.Globais.tipobase, App.Globais.ConexaoClienteCrypt));
            // Only a true result closes the permissions panel and returns to the data panel. On
            // false no message is shown and the panel stays open.
            if (dadosconsulta.GravarListaAcesso(listvalores, App.Globais.tipobase, App.Globais.ConexaoClienteCrypt))
            {
                DependencyService.Get<IMessage>().ShortAlert("Permissões gravadas com sucesso!");
                _viewModel.FramePermissoesUsuarioVisible = false;
                _viewModel.FrameDadosUsuarioVisible = true;
            }

        }

        /// <summary>
        /// Closes the permissions panel without writing. The switches keep whatever positions were
        /// last set.
        /// </summary>
        private void CmdCancelaPermissoes_Clicked(object sender, EventArgs e)
        {
            _viewModel.FramePermissoesUsuarioVisible = false;
            _viewModel.FrameDadosUsuarioVisible = true;
        }

        /// <summary>
        /// Colours the switch thumb red when off and green when on. OptVisualizarOutrosUsuarios,
        /// OptSenhaUsuario and OptRelatorios use the same rule in the handlers below.
        /// </summary>
        private void OptDadosUsuarios_Toggled(object sender, ToggledEventArgs e)
        {
            if (OptDadosUsuarios.IsToggled == false)
            {
                OptDadosUsuarios.ThumbColor = Color.Red;
            }
            else
            {
                OptDadosUsuarios.ThumbColor = Color.Green;
            }
        }

        private void OptVisualizarOutrosUsuarios_Toggled(object sender, ToggledEventArgs e)
        {
            if (OptVisualizarOutrosUsuarios.IsToggled == false)
            {
                OptVisualizarOutrosUsuarios.ThumbColor = Color.Red;
            }
            else
            {
                OptVisualizarOutrosUsuarios.ThumbColor = Color.Green;
            }
        }


        private void OptSenhaUsuario_Toggled(object sender, ToggledEventArgs e)
        {
            if (OptSenhaUsuario.IsToggled == false)
            {
                OptSenhaUsuario.ThumbColor = Color.Red;
            }
            else
            {
                OptSenhaUsuario.ThumbColor = Color.Green;
            }
        }

        private void OptRelatorios_Toggled(object sender, ToggledEventArgs e)
        {
            if (OptRelatorios.IsToggled == false)
            {
                OptRelatorios.ThumbColor = Color.Red;
            }
            else
            {
                OptRelatorios.ThumbColor = Color.Green;
            }
        }

        private void OptColetadePonto_Toggled(object sender, ToggledEventArgs e)
        {

        }

        private void OptFUNCIONARIOS_Toggled(object sender, ToggledEventArgs e)
        {

        }

        private void OptAjustedePonto_Toggled(object sender, ToggledEventArgs e)
        {

        }

        private void OptJustificativas_Toggled(object sender, ToggledEventArgs e)
        {

        }

        private void OptTurnos_Toggled(object sender, ToggledEventArgs e)
        {

        }

        private void OptBancodeHoras_Toggled(object sender, ToggledEventArgs e)
        {

        }

        private void OptFerias_Toggled(object sender, ToggledEventArgs e)
        {

        }

        private void OptFeriados_Toggled(object sender, ToggledEventArgs e)
        {

        }

        private void OptSetores_Toggled(object sender, ToggledEventArgs e)
        {

        }

        private void OptEmpresas_Toggled(object sender, ToggledEventArgs e)
        {

        }

        private void OptGararArquivoFiscal_Toggled(object sender, ToggledEventArgs e)
        {

        }

        private void OptImportarDados_Toggled(object sender, ToggledEventArgs e)
        {

        }

        private void OptOpcoes_Toggled(object sender, ToggledEventArgs e)
        {

        }

        /// <summary>
        /// Turns every permission switch on. Each IsToggled change raises that switch's Toggled
        /// event, so the four colouring handlers repaint their thumbs green.
        /// </summary>
        private void CmdSelecionaTudo_Clicked(object sender, EventArgs e)
        {
            OptSenhaUsuario.IsToggled = true;
            OptDadosUsuarios.IsToggled = true;
            OptVisualizarOutrosUsuarios.IsToggled = true;
            OptRelatorios.IsToggled = true;
            OptColetadePonto.IsToggled = true;
            OptFUNCIONARIOS.IsToggled = true;
            OptAjustedePonto.IsToggled = true;
            OptJustificativas.IsToggled = true;
            OptTurnos.IsToggled = true;
            OptBancodeHoras.IsToggled = true;
            OptFerias.IsToggled = true;
            OptFeriados.IsToggled = true;
            OptEmpresas.IsToggled = true;
            OptSetores.IsToggled = true;
            OptGararArquivoFiscal.IsToggled = true;
            OptImportarDados.IsToggled = true;
            OptOpcoes.IsToggled = true;
            // Swapping the two buttons' visibility means only the action that would change the
            // switches' state is offered.
            CmdSelecionaTudo.IsVisible = false;
            CmdDesmarcarTudo.IsVisible = true;
        }

        /// <summary>
        /// Reverse of CmdSelecionaTudo_Clicked. All switches go off, the four coloured thumbs turn
        /// red, and the select-all button comes back.
        /// </summary>
        private void CmdDesmarcarTudo_Clicked(object sender, EventArgs e)
        {
            OptSenhaUsuario.IsToggled = false;
            OptDadosUsuarios.IsToggled = false;
            OptVisualizarOutrosUsuarios.IsToggled = false;
            OptRelatorios.IsToggled = false;
            OptColetadePonto.IsToggled = false;
            OptFUNCIONARIOS.IsToggled = false;
            OptAjustedePonto.IsToggled = false;
            OptJustificativas.IsToggled = false;
            OptTurnos.IsToggled = false;
            OptBancodeHoras.IsToggled = false;
            OptFerias.IsToggled = false;
            OptFeriados.IsToggled = false;
            OptEmpresas.IsToggled = false;
            OptSetores.IsToggled = false;
            OptGararArquivoFiscal.IsToggled = false;
            OptImportarDados.IsToggled = false;
            OptOpcoes.IsToggled = false;
            CmdSelecionaTudo.IsVisible = true;
            CmdDesmarcarTudo.IsVisible = false;
        }
    }
}
