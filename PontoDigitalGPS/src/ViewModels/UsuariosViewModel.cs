/*
 * View model of the users page (Usuarios.xaml): the search list, the chosen user's record, the
 * password frame and the permission switches (OpcaoNN = permission code NN of table acessos, as
 * Usuarios.xaml.cs saves them). Users are read through DadosUsuarios (server in Premium, local base
 * otherwise); saving, deleting and permissions are server operations.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Ponto_Digital_GPS.ClassesBD;
using Ponto_Digital_GPS.Models;
using Xamarin.Forms;

namespace Ponto_Digital_GPS.ViewModels
{
    /// <summary>
    /// One page that swaps between five frames through the FrameXxxVisible flags.
    /// AlterarSenhaItemSelected, PermissoesItemSelected and CarregaUsuarioUnico each set their own
    /// frame true and the other four false.
    /// </summary>
    public class UsuariosViewModel : BaseViewModel
    {
        /// <summary>
        /// Code of the user being worked on. CarregaUsuarioUnico and the password and permission
        /// handlers set it, and CarregaDadosUsuario(0) puts it back to 0.
        /// </summary>
        int codigousuarioemtela;
        string senhaemtela = "";
        /// <summary>
        /// Nothing in this class assigns the search list. ListaItemsdadosUsuarios below holds
        /// whatever CarregaUsuarioUnico returned, and it is null after a clear or a successful
        /// delete.
        /// </summary>
        IEnumerable listaitemsusuarios;
        IEnumerable listaitemsdadosusuarios;
        bool framebuscausuariosvisible;
        bool framecadastronovousuariovisible;
        bool framedadosusuariovisible;
        bool framesenhausuariovisible;
        bool framepermissoesusuariovisible;
        /// <summary>
        /// One switch per permission code of table acessos, seventeen in all.
        /// PermissoesItemSelected fills them.
        /// </summary>
        bool opcao1;
        bool opcao2;
        bool opcao7;
        bool opcao9;
        bool opcao11;
        bool opcao12;
        bool opcao13;
        bool opcao15;
        bool opcao17;
        bool opcao24;
        bool opcao36;
        bool opcao40;
        bool opcao80;
        bool opcao136;
        bool opcao138;
        bool opcao139;
        bool opcao153;

        public Command<ItemUsuarios> DadosUsuarioItemTapped { get; }
        public Command<ItemUsuarios> SalvarUsuarioTapped { get; }
        public Command<ItemUsuarios> ExcluirUsuarioTapped { get; }
        public Command<ItemUsuarios> AlterarSenhaUsuarioTapped { get; }
        public Command<ItemUsuarios> PermissoesUsuarioTapped { get; }

        public UsuariosViewModel()
        {
            Title = "Usuários";
            // Save and delete are built without a CanExecute, so their commands can always run
            // whatever the logged user's permissions.
            DadosUsuarioItemTapped = new Command<ItemUsuarios>(OnDadosUsuarioItemSelected);
            SalvarUsuarioTapped = new Command<ItemUsuarios>(SalvarUsuarioItemSelected);
            ExcluirUsuarioTapped = new Command<ItemUsuarios>(ExcluirUsuario);
            // CanExecute sets the buttons' IsEnabled, so it follows the logged user's permissions 138 and 139
            AlterarSenhaUsuarioTapped = new Command<ItemUsuarios>(AlterarSenhaItemSelected, obj => obj != null && obj.SenhaEnable);
            PermissoesUsuarioTapped = new Command<ItemUsuarios>(PermissoesItemSelected, obj => obj != null && obj.PermissoesEnable);
        }

        /// <summary>
        /// A null parameter does nothing. Otherwise it reloads the tapped user through
        /// CarregaUsuarioUnico (somenteativos false), which also switches to the record frame.
        /// </summary>
        void OnDadosUsuarioItemSelected(ItemUsuarios obj)
        {
            if (obj == null)
                return;
            ListaItemsdadosUsuarios = CarregaUsuarioUnico(obj.codigo, false);
        }

        /// <summary>
        /// Sends the edited record to AtualizarUsuarios; "1" is success, any other reply is shown.
        /// </summary>
        void SalvarUsuarioItemSelected(ItemUsuarios obj)
        {
            DadosUsuarios dadosusuarios = new DadosUsuarios();
            // The whole edited ItemUsuarios goes to the server as it is.
            string retorno = dadosusuarios.AtualizarUsuarios(obj, App.Globais.tipobase, App.Globais.ConexaoClienteCrypt);
            // Any reply that FuncoesXm.IsNumeric accepts counts as success here, not just "1". Any
            // other text is shown in the toast word for word.
            if (FuncoesXm.IsNumeric(retorno))
            {
                DependencyService.Get<IMessage>().ShortAlert("Cadastro de Usuário Alterado com Sucesso!");
            }
            else
            {
                DependencyService.Get<IMessage>().ShortAlert(retorno);
            }
        }

        /// <summary>
        /// Deletes by obj.codigo. It has no CanExecute guard, unlike the password and permission
        /// commands.
        /// </summary>
        void ExcluirUsuario(ItemUsuarios obj)
        {
            DadosUsuarios dadosusuarios = new DadosUsuarios();
            if (dadosusuarios.ExcluirUsuarios(obj.codigo, App.Globais.tipobase, App.Globais.ConexaoClienteCrypt))
            {
                // On success it drops the record and shows the new-user frame. Only three flags
                // change here, so the password and permission frames keep their current state.
                ListaItemsdadosUsuarios = null;
                DependencyService.Get<IMessage>().ShortAlert("Usuário Excluído com Sucesso!");
                FrameBuscaUsuariosVisible = false;
                FrameCadastroNovoUsuarioVisible = true;
                FrameDadosUsuarioVisible = false;
            }
            else
            {
                // On failure the record and every frame stay as they were.
                DependencyService.Get<IMessage>().ShortAlert("Não foi possível Excluir o Usuário!");
            }
        }

        /// <summary>
        /// Can only run when CanExecute passed, that is, the item is non-null and SenhaEnable is
        /// true.
        /// </summary>
        void AlterarSenhaItemSelected(ItemUsuarios obj)
        {
            CodigoUsuarioemTela = obj.codigo;
            // Cleared so a password typed for an earlier user does not show for this one.
            SenhaEmTela = "";
            FrameDadosUsuarioVisible = false;
            FrameBuscaUsuariosVisible = false;
            FrameCadastroNovoUsuarioVisible = false;
            FramePermissoesUsuarioVisible = false;
            FrameSenhaUsuarioVisible = true;
        }

        /// <summary>
        /// Loads the user's rows of table acessos into the switches and shows the permission frame.
        /// </summary>
        void PermissoesItemSelected(ItemUsuarios obj)
        {
            CodigoUsuarioemTela = obj.codigo;
            // All switches go false first. A code missing from the returned rows, or a null list,
            // then reads as not allowed instead of keeping the previous user's value.
            Opcao1 = false;
            Opcao2 = false;
            Opcao7 = false;
            Opcao9 = false;
            Opcao11 = false;
            Opcao12 = false;
            Opcao13 = false;
            Opcao15 = false;
            Opcao17 = false;
            Opcao24 = false;
            Opcao36 = false;
            Opcao40 = false;
            Opcao80 = false;
            Opcao136 = false;
            Opcao138 = false;
            Opcao139 = false;
            Opcao153 = false;
            DadosUsuarios dadosusuarios = new DadosUsuarios();
            List<ItemPermissoes> permissoes = dadosusuarios.RetornaListaPermissoesdoUsuario(obj.codigo, App.Globais.tipobase, App.Globais.ConexaoClienteCrypt);
            if (permissoes != null)
            {
                foreach (ItemPermissoes permissao in permissoes)
                {
                    // Codes outside these seventeen are ignored. If a code comes back twice, the
                    // last row wins: rows (7,true) then (7,false) leave Opcao7 false.
                    switch (permissao.Codigo)
                    {
                    case 1: Opcao1 = permissao.Permite; break;
                    case 2: Opcao2 = permissao.Permite; break;
                    case 7: Opcao7 = permissao.Permite; break;
                    case 9: Opcao9 = permissao.Permite; break;
                    case 11: Opcao11 = permissao.Permite; break;
                    case 12: Opcao12 = permissao.Permite; break;
                    case 13: Opcao13 = permissao.Permite; break;
                    case 15: Opcao15 = permissao.Permite; break;
                    case 17: Opcao17 = permissao.Permite; break;
                    case 24: Opcao24 = permissao.Permite; break;
                    case 36: Opcao36 = permissao.Permite; break;
                    case 40: Opcao40 = permissao.Permite; break;
                    case 80: Opcao80 = permissao.Permite; break;
                    case 136: Opcao136 = permissao.Permite; break;
                    case 138: Opcao138 = permissao.Permite; break;
                    case 139: Opcao139 = permissao.Permite; break;
                    case 153: Opcao153 = permissao.Permite; break;
                    }
                }
            }
            // The frame switch happens even when no permission rows came back, so the frame opens
            // with every switch off.
            FrameDadosUsuarioVisible = false;
            FrameBuscaUsuariosVisible = false;
            FrameCadastroNovoUsuarioVisible = false;
            FrameSenhaUsuarioVisible = false;
            FramePermissoesUsuarioVisible = true;
        }

        /// <summary>
        /// Shows the record of the user with this code; 0 clears the record.
        /// </summary>
        public void CarregaDadosUsuario(int codigobusca)
        {
            // Zero or a negative code takes the clear branch, and in that branch the visible
            // frames are not touched.
            if (codigobusca > 0)
            {
                ListaItemsdadosUsuarios = CarregaUsuarioUnico(codigobusca, false);
            }
            else
            {
                ListaItemsdadosUsuarios = null;
                CodigoUsuarioemTela = 0;
            }
            // The shared App.Globais.codigobusca is reset after either branch, so a later read of
            // it finds 0.
            App.Globais.codigobusca = 0;
        }

        /// <summary>
        /// Reads the user with this code; the password and permission buttons are enabled by the
        /// logged user's permissions 138 and 139. Shows the record frame.
        /// </summary>
        internal IEnumerable CarregaUsuarioUnico(int codigoemtela, bool somenteativos)
        {
            DadosUsuarios dadosusuarios = new DadosUsuarios();
            List<ItemUsuarios> lista = dadosusuarios.RetornaDadosUsuarios(codigoemtela, somenteativos, App.Globais.tipobase, App.Globais.ConexaoClienteCrypt);
            // A null result leaves CodigoUsuarioemTela and the frames unchanged, and the caller
            // stores null as the record. An empty list is not null, so it still switches to the
            // record frame, showing no rows.
            if (lista == null)
            {
                return null;
            }
            // Both permission checks run once per load for the logged user, not for the user being
            // shown.
            bool permitesenha = FuncoesXm.Verificaseusuariotempermissao(138, App.Globais.CodigoUsuarioLogado, App.Globais.tipobase, App.Globais.ConexaoClienteCrypt);
            bool permitepermissoes = FuncoesXm.Verificaseusuariotempermissao(139, App.Globais.CodigoUsuarioLogado, App.Globais.tipobase, App.Globais.ConexaoClienteCrypt);
            // The same two flags are copied onto every row. The password and permission commands'
            // CanExecute reads them from the bound item.
            foreach (ItemUsuarios item in lista)
            {
                item.SenhaEnable = permitesenha;
                item.PermissoesEnable = permitepermissoes;
            }
            // Set to the requested code even when the list came back empty.
            CodigoUsuarioemTela = codigoemtela;
            FrameBuscaUsuariosVisible = false;
            FrameCadastroNovoUsuarioVisible = false;
            FrameSenhaUsuarioVisible = false;
            FramePermissoesUsuarioVisible = false;
            FrameDadosUsuarioVisible = true;
            return lista;
        }

        /// <summary>
        /// Every setter goes through SetProperty. So resetting Opcao1 from false to false in
        /// PermissoesItemSelected raises no PropertyChanged, and a binding refreshes only on a real
        /// change.
        /// </summary>
        public int CodigoUsuarioemTela { get => codigousuarioemtela; set => SetProperty(ref codigousuarioemtela, value); }
        public string SenhaEmTela { get => senhaemtela; set => SetProperty(ref senhaemtela, value); }
        public IEnumerable ListaItemsUsuarios { get => listaitemsusuarios; set => SetProperty(ref listaitemsusuarios, value); }
        public IEnumerable ListaItemsdadosUsuarios { get => listaitemsdadosusuarios; set => SetProperty(ref listaitemsdadosusuarios, value); }
        public bool FrameBuscaUsuariosVisible { get => framebuscausuariosvisible; set => SetProperty(ref framebuscausuariosvisible, value); }
        public bool FrameCadastroNovoUsuarioVisible { get => framecadastronovousuariovisible; set => SetProperty(ref framecadastronovousuariovisible, value); }
        public bool FrameDadosUsuarioVisible { get => framedadosusuariovisible; set => SetProperty(ref framedadosusuariovisible, value); }
        public bool FrameSenhaUsuarioVisible { get => framesenhausuariovisible; set => SetProperty(ref framesenhausuariovisible, value); }
        public bool FramePermissoesUsuarioVisible { get => framepermissoesusuariovisible; set => SetProperty(ref framepermissoesusuariovisible, value); }
        public bool Opcao1 { get => opcao1; set => SetProperty(ref opcao1, value); }
        public bool Opcao2 { get => opcao2; set => SetProperty(ref opcao2, value); }
        public bool Opcao7 { get => opcao7; set => SetProperty(ref opcao7, value); }
        public bool Opcao9 { get => opcao9; set => SetProperty(ref opcao9, value); }
        public bool Opcao11 { get => opcao11; set => SetProperty(ref opcao11, value); }
        public bool Opcao12 { get => opcao12; set => SetProperty(ref opcao12, value); }
        public bool Opcao13 { get => opcao13; set => SetProperty(ref opcao13, value); }
        public bool Opcao15 { get => opcao15; set => SetProperty(ref opcao15, value); }
        public bool Opcao17 { get => opcao17; set => SetProperty(ref opcao17, value); }
        public bool Opcao24 { get => opcao24; set => SetProperty(ref opcao24, value); }
        public bool Opcao36 { get => opcao36; set => SetProperty(ref opcao36, value); }
        public bool Opcao40 { get => opcao40; set => SetProperty(ref opcao40, value); }
        public bool Opcao80 { get => opcao80; set => SetProperty(ref opcao80, value); }
        public bool Opcao136 { get => opcao136; set => SetProperty(ref opcao136, value); }
        public bool Opcao138 { get => opcao138; set => SetProperty(ref opcao138, value); }
        public bool Opcao139 { get => opcao139; set => SetProperty(ref opcao139, value); }
        public bool Opcao153 { get => opcao153; set => SetProperty(ref opcao153, value); }
    }
}
