/*
 * Shows a page for registering and deleting work shifts, each made of four times, a four-digit
 * code and a colour. The constructor binds a CargaHorariaViewModel, resets the time pickers to
 * default times and fills ListaItemsHorarios. Saving builds an ItemHorarios from the pickers and
 * the view model's colour and writes it through DadosHorarios. Deleting takes an offline or a
 * remote path depending on App.Globais.Premium. After a successful save or delete, the page pops
 * itself and pushes a fresh Horarios, so the fields and the list are rebuilt.
 */
using Ponto_Digital_GPS.ClassesBD;
using Ponto_Digital_GPS.Models;
using Ponto_Digital_GPS.ViewModels;
using System;
using Xamarin.Forms;

namespace Ponto_Digital_GPS.Views
{
    public partial class Horarios : ContentPage
    {
        CargaHorariaViewModel _viewModel = new CargaHorariaViewModel();

        public Horarios()
        {
            InitializeComponent();
            // The field and BindingContext hold the same instance, so values set in code
            // (FrameVisualizaHorario, ListaItemsHorarios) reach the bindings and EditedColor can
            // be read back at save time.
            BindingContext = _viewModel = new CargaHorariaViewModel();

            // Runs after InitializeComponent, because it writes to the named pickers and TxtCH.
            LimpaTelaTurnos();

            _viewModel.ListaItemsHorarios = FuncoesXm.CarregaListaHorarioscomBusca(0);

            SetBackgroundImage();
        }

        private void SetBackgroundImage()
        {
            // Verifique se é paisagem (largura maior que altura)
            if (this.Width > this.Height)
            {
                HorariosPage.BackgroundImageSource = "fundopontodigital_horizontal.png";
            }
            else
            {
                HorariosPage.BackgroundImageSource = "fundopontodigital.png";
            }
        }

        /// <summary>
        /// The page reports new sizes on rotation, so the background is re-chosen each time; during
        /// the constructor, Width and Height may not yet be final.
        /// </summary>
        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);
            // Chame o método para definir a imagem de fundo novamente quando o tamanho mudar
            SetBackgroundImage();
        }


        private async void CmdSalvarCH_Clicked(object sender, EventArgs e)
        {
            try
            {
                ItemHorarios _itensHorarios = new ItemHorarios();
                DadosHorarios _dadosHorarios = new DadosHorarios();

                // TimeSpan.ToString() gives "hh:mm:ss", so 08:00 becomes "08:00:00" and the first
                // five characters keep "08:00".
                _itensHorarios.entrada01 = TxtEntrada01.Time.ToString().Substring(0, 5).Trim();
                _itensHorarios.entrada02 = TxtEntrada02.Time.ToString().Substring(0, 5).Trim();
                _itensHorarios.saida01 = TxtSaida01.Time.ToString().Substring(0, 5).Trim();
                _itensHorarios.saida02 = TxtSaida02.Time.ToString().Substring(0, 5).Trim();

                // Incrementa o código do turno
                int codigoturno = _dadosHorarios.RetornaMaiorcodigoCadastradoHorarios(App.Globais.tipobase, App.Globais.ConexaoClienteCrypt) + 1;

                // Formata o código para 4 dígitos com zeros à esquerda
                String CodigoTurnoCriado = codigoturno.ToString("000#");

                // Converte a cor escolhida de volta para o formato HTML antes de salvar
                Color _corEscolhida = _viewModel.EditedColor;
                // Colour channels are 0–1, so they are scaled to 0–255, truncated, and written as
                // two hex digits each; alpha is dropped. For example, R=1, G=0.5, B=0 gives
                // "#FF7F00".
                string htmlcor = $"#{(int)(_corEscolhida.R * 255):X2}{(int)(_corEscolhida.G * 255):X2}{(int)(_corEscolhida.B * 255):X2}";
                _itensHorarios.cor = htmlcor;

                _itensHorarios.CH = CodigoTurnoCriado;

                String retorno = _dadosHorarios.GravarHorarios(_itensHorarios, App.Globais.tipobase, App.Globais.ConexaoClienteCrypt);
                // Only a numeric return counts as success; that number is then kept in
                // App.Globais.codigobusca.
                if (FuncoesXm.IsNumeric(retorno))
                {
                    App.Globais.codigobusca = Convert.ToInt32(retorno);
                    DependencyService.Get<IMessage>().ShortAlert("Horário/Turno cadastrado com sucesso!");
                    await Navigation.PopAsync();
                    await Navigation.PushAsync(new Horarios());
                }
                else
                {
                    DependencyService.Get<IMessage>().ShortAlert("Não foi possível cadastrar novo turno...");                
                }
            }
            catch(Exception ex)
            {
                // Any exception in building, numbering or writing the shift ends here with a
                // generic retry alert.
                DependencyService.Get<IMessage>().ShortAlert($"Não foi possível SALVAR novo turno...{Environment.NewLine}Tente Novamente!");
            }
        }

        void LimpaTelaTurnos()
        {
            // Defaults are 08:00, 12:00, 13:00 and 18:00, with code "0000" shown and the detail
            // frame hidden.
            TxtEntrada01.Time = new TimeSpan(8, 0, 0);
            TxtEntrada02.Time = new TimeSpan(12, 0, 0);
            TxtSaida01.Time = new TimeSpan(13, 0, 0);
            TxtSaida02.Time = new TimeSpan(18, 0, 0);

            TxtCH.Text = "0000";

            _viewModel.FrameVisualizaHorario = false;
        }

        void TxtEntrada01_TextChanged(object sender, TextChangedEventArgs e)
        {
            var entry = (Entry)sender;
            // Setting entry.Text below raises TextChanged again, so the handler is detached until
            // it has finished.
            entry.TextChanged -= TxtEntrada01_TextChanged; // Desconectar para evitar loop

            string newValue = e.NewTextValue;

            // Verificar se o usuário está digitando um novo número
            if (newValue.Length == 2 && (e.OldTextValue == null || e.OldTextValue.Length <= 2))
            {
                // Adicionar os dois pontos automaticamente
                entry.Text = newValue + ":";
            }
            // Verificar se o formato é válido e corrigir números maiores
            else if (newValue.Length >= 5 && !IsValidTime(newValue))
            {
                // Restaurar o valor antigo se o formato for inválido
                entry.Text = e.OldTextValue;
            }

            entry.TextChanged += TxtEntrada01_TextChanged; // Reconectar
        }

        bool IsValidTime(string value)
        {
            // Verifica se o valor segue o formato HH:mm e está em um intervalo válido
            if (string.IsNullOrWhiteSpace(value) || value.Length != 5 || value[2] != ':')
                return false;

            var parts = value.Split(':');
            // A second colon, as in "12:3:", splits into three parts and is rejected.
            if (parts.Length != 2) return false;

            int hours, minutes;
            return int.TryParse(parts[0], out hours) && int.TryParse(parts[1], out minutes) &&
                   hours >= 0 && hours < 24 && minutes >= 0 && minutes < 60;
        }

        private async void CmdExcluirCH_Clicked(object sender, EventArgs e)
        {
            bool apagadoOK = false;
            if (!App.Globais.Premium)
            {
                // Non-premium users delete from the offline store keyed by the CNPJ connection.
                // Premium users delete through DadosHorarios. Both use the view model's
                // CodigoHorario.
                apagadoOK = FuncoesDataBaseOffline.ExcluirHorario_OFFLINE(_viewModel.CodigoHorario, App.Globais.ConexaoClienteCNPJ);
            }
            else
            {
                DadosHorarios apagarhorario = new DadosHorarios();
                apagadoOK = apagarhorario.Excluirhorario(_viewModel.CodigoHorario, App.Globais.tipobase, App.Globais.ConexaoClienteCrypt);
            }

            if (apagadoOK)
            {
                // volta para a tela inicial
                await Navigation.PopAsync();
                await Navigation.PushAsync(new Horarios());
                // The alert is raised after the fresh page has been pushed, so it appears over the
                // reloaded list.
                DependencyService.Get<IMessage>().ShortAlert("Turno Excluído com Sucesso!");
            }
            else
            {
                DependencyService.Get<IMessage>().ShortAlert("Não foi possível Excluir Turno!");
            }
        }

        private void CmdFechaHorario_Clicked(object sender, EventArgs e)
        {
            _viewModel.FrameVisualizaHorario = false;
        }

        private void CmdEscolhaCor_Clicked(object sender, EventArgs e)
        {
            // Only reveals the colour chooser; the colour used when saving is read from
            // _viewModel.EditedColor.
            FrameEscolheCor.IsVisible = true;
        }
    }
}
