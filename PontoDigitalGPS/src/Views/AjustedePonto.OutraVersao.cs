/*
 * Shows an employee's clock-in adjustments for roughly the last month and lets the user share,
 * approve or delete them, pushing approvals and deletions to a remote API. MostraPontoAsync is the
 * hub: it runs on every appearance and again after each delete, reads records from local tables,
 * turns them into items and rebuilds the scrollable list from view holders. The tap handlers all
 * cast the sender to a StackLayout and take its BindingContext as the ItemMarcacao, so they only
 * work on layouts whose context is set that way. API posts are started without being awaited and
 * report their own errors through the shared fala instance.
 */
namespace Ponto_Digital_GPS.Views;

using System;
using System.Diagnostics;
using System.Threading.Tasks;
using Ponto_Digital_GPS.Controllers.Network.POST;
using Ponto_Digital_GPS.Controllers.Operations;
using Ponto_Digital_GPS.Models;
using Ponto_Digital_GPS.Repositorio;
using Ponto_Digital_GPS.Repositorio.DataTable;
using Ponto_Digital_GPS.ViewModels;
using Ponto_Digital_GPS.Views.ViewHolder;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class AjustedePonto : ContentPage
{
    /// <summary>
    /// Rebuilt on each MostraPontoAsync call that finds items; it holds the item list as its
    /// BindingContext and one view holder View per item.
    /// </summary>
    private StackLayout containerPonto = null;
    private string link = "https://portaria.example/rh/#/funcionario/login-qr?qrvalue=";
    /// <summary>
    /// Last share text built by TapCompartilha; it is rebuilt on every share.
    /// </summary>
    private string comp = "";
    /// <summary>
    /// Single fala instance used for every confirmation dialog, notice and error display on this
    /// page.
    /// </summary>
    private fala message = new fala();

    /// <summary>
    /// Binds the page to a fresh FuncionariosViewModel, so the template's RelativeBindingSource
    /// lookups for ItemCompartilhaTapped and ItemExcluiInseridoTapped can find it as an ancestor
    /// context.
    /// </summary>
    public AjustedePonto()
    {
        InitializeComponent();

        this.Title = "Ajuste de Ponto";
        this.BackgroundColor = Color.White;
        this.BindingContext = new FuncionariosViewModel();
    }

    /// <summary>
    /// Builds the per-item card in code: a rounded Frame around a centred FlexLayout with the time,
    /// a share button and a delete button. Binding(".") makes each item's own BindingContext the
    /// command parameter. The commands come from the nearest ancestor whose BindingContext is a
    /// FuncionariosViewModel, so they only work inside such a context.
    /// </summary>
    private static DataTemplate CriaTemplateMarcacao()
    {
        return new DataTemplate(() =>
        {
            var frame = new Frame
            {
                CornerRadius = 20,
                Padding = new Thickness(0)
            };

            var flex = new FlexLayout
            {
                Padding = new Thickness(0),
                HorizontalOptions = LayoutOptions.Center,
                AlignItems = FlexAlignItems.Center
            };

            // Tapping anywhere on the row runs the same share command as the share button.
            var tap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            tap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("ItemCompartilhaTapped",
                source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestorBindingContext, typeof(FuncionariosViewModel))));
            tap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
            flex.GestureRecognizers.Add(tap);

            var labelHora = new Label
            {
                Margin = new Thickness(10),
                FontSize = 20
            };
            labelHora.SetBinding(Label.TextProperty, new Binding("hora"));
            flex.Children.Add(labelHora);

            var botaoCompartilha = new ImageButton
            {
                Source = "icon_web.png",
                Margin = new Thickness(10),
                WidthRequest = 30
            };
            botaoCompartilha.SetBinding(ImageButton.CommandProperty, new Binding("ItemCompartilhaTapped",
                source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestorBindingContext, typeof(FuncionariosViewModel))));
            botaoCompartilha.SetBinding(ImageButton.CommandParameterProperty, new Binding("."));
            flex.Children.Add(botaoCompartilha);

            var botaoExclui = new ImageButton
            {
                Source = "icon_close.png",
                WidthRequest = 15
            };
            // The delete button shows only for items whose inserido flag is true, so only inserted
            // punches can be removed from the card.
            botaoExclui.SetBinding(VisualElement.IsVisibleProperty, new Binding("inserido"));
            botaoExclui.SetBinding(ImageButton.CommandProperty, new Binding("ItemExcluiInseridoTapped",
                source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestorBindingContext, typeof(FuncionariosViewModel))));
            botaoExclui.SetBinding(ImageButton.CommandParameterProperty, new Binding("."));
            flex.Children.Add(botaoExclui);

            frame.Content = flex;
            return frame;
        });
    }

    /// <summary>
    /// Shares a web link and the tapped item's date range through the platform share sheet. The
    /// terminal lookup for the logged-in employee runs first, so a failure there stops the share
    /// and is shown as an error.
    /// </summary>
    private async void TapCompartilha(object sender, EventArgs e)
    {
        try
        {
            StackLayout content = (StackLayout)sender;
            ItemMarcacao item = (ItemMarcacao)content.BindingContext;

            DevolveTerminal myDB = new();
            var tt = myDB.TerminalQR(App.Funcionario.nrecadastro);
            string myTerminal = $"{tt.id_terminal}";
            if (DeviceInfo.Platform == DevicePlatform.Android)
                link = "https://portaria.example/rh/#/funcionario/login-qr?qrvalue=";
            else
                link = $"https://portaria.example/rh/#/funcionario/login-qr?qrvalue=";

            comp = $"Segue o seu espelho de ponto.\nData inicial {item.datainicial} e Data final: {item.datafinal} \nO Acesso ao PONTO WEB é REALIZADO atravÉs do seguinte link:\n{link}";

            // The notice below follows whenever RequestAsync completes without throwing; it does
            // not show whether the user actually picked a share target.
            await Share.RequestAsync(new ShareTextRequest
            {
                Uri = $"{link}",
                Text = comp,
                Title = "Compartilhar Espelho de Ponto"
            });
            message.DisplayException("Código copiado no clipboard !!!", false, true);
        }
        catch (Exception ex)
        {
            Debug.WriteLine($"AjustedePonto - TapCompartilha 1 Exception: {ex}");
            message.DisplayException(ex, true, true);
        }
        finally { }
    }

    /// <summary>
    /// Approves the tapped item by sending it to the server as an update. Time, note and type come
    /// from the tapped item, while latitude, longitude and nsqfunc come from the stored marcação
    /// with the same id, so that stored row must exist for the approval to be sent.
    /// </summary>
    private void AprovaTapped(object sender, EventArgs e)
    {
        try
        {
            StackLayout content = (StackLayout)sender;
            ItemMarcacao item = (ItemMarcacao)content.BindingContext;

            MarcacoesDB myDB = new();
            var obj = myDB.GetMarcacao(item.id_marcacao);

            int id = item.id_marcacao;
            string hora = item.hora;
            string observacao = item.observacao;
            int grupo_acesso = item.grupo_acesso;
            string latitude = obj.latitude;
            string longitude = obj.longitude;
            int nsqfunc = obj.nsqfunc;
            int id_terminal = 256; // Valor Fixo para o Terminal MOBILE
            int tipo = item.tipo;
            DateTime hora_servidor = obj.hora_servidor;

            // Started without await: the handler returns at once, and any failure in the post is
            // shown by PostIntervencaoAprovadaAsync's own catch, not the one here.
            _ = PostIntervencaoAprovadaAsync(id, hora, tipo, latitude, longitude, nsqfunc, observacao);
        }
        catch (Exception ex)
        {
            Debug.WriteLine($"AjustedePonto - AprovaTapped - 1 Exception: {ex}");
            message.DisplayException(ex, true, true);
        }
    }

    /// <summary>
    /// Permanently removes a locally inserted punch by its own id after confirmation, then reloads
    /// the list; nothing is sent to the server here.
    /// </summary>
    private void ExcluiInseridoTapped(object sender, EventArgs e)
    {
        try
        {
            StackLayout content = (StackLayout)sender;
            ItemMarcacao item = (ItemMarcacao)content.BindingContext;

            int id = item.id_marcacao;

            bool response = message.DisplayDialogo(
                "Confirme",
                $"Deseja remover definitivamente a Marcação de Id {id} - {item.desc_ajuste} ?",
                "Confirmar",
                "Cancelar"
                );

            // Cancelling the dialog leaves the record untouched.
            if (!response)
                return;

            MarcacoesDB myMarc = new();
            myMarc.ExcluiById(item.id_marcacao);

            message.DisplayException("Marcação removida com sucesso !!!", false, true);

            // The reload is not awaited, so the handler finishes while the list rebuilds.
            MostraPontoAsync();
        }
        catch (Exception ex)
        {
            Debug.WriteLine($"AjustedePonto - ExcluiTapped 1 Exception: {ex}");
            message.DisplayException(ex, true, true);
        }
        finally { }
    }

    /// <summary>
    /// Removes a punch after confirmation and reports the removal to the server as an annulment.
    /// The deleted record is not looked up by the tapped id: the view row supplies the time, and
    /// the marcações row found for that time supplies the id that is deleted and posted. When two
    /// rows share a time, the one GetHoraAsync returns is the one affected.
    /// </summary>
    private void ExcluiTapped(object sender, EventArgs e)
    {
        try
        {
            StackLayout content = (StackLayout)sender;
            ItemMarcacao item = (ItemMarcacao)content.BindingContext;

            bool response = message.DisplayDialogo(
                "Confirme",
                $"Deseja remover a Marcação pretendida de {item.hora} - {item.desc_ajuste} ?",
                "Confirmar",
                "Cancelar"
                );
            if (!response)
                return;

            VW_MarcacoesDB myvw_Marc = new();
            var obj = myvw_Marc.GetMarcacaoById(item.id_marcacao);

            string hora = obj.hora;
            string observacao = obj.observacao;
             
            MarcacoesDB myMarc = new();
            var marc = myMarc.GetHoraAsync(hora);   

            int id = marc.id_marcacao;

            myMarc.ExcluiById(id);

            // Posted as type 4 with anula set; it is not awaited, so the success notice below
            // appears before the server answers.
            _ = PostAjusteRealizadoAsync(id, hora, tipo: 4, observacao, anula: true);

            message.DisplayException("Marcação removida com sucesso !!!", false, true);

            MostraPontoAsync();
        }   
        catch (Exception ex)
        {
            Debug.WriteLine($"AjustedePonto - ExcluiTapped 1 Exception: {ex}");
            message.DisplayException(ex, true, true);
        }
        finally { }
    }

    /// <summary>
    /// Reloads on every appearance so the list reflects changes made elsewhere; the task is
    /// discarded, and its errors are handled inside MostraPontoAsync.
    /// </summary>
    protected override void OnAppearing()
    {
        _ = MostraPontoAsync();
    }

    /// <summary>
    /// Builds the list of adjustments for the logged-in employee, from the Sunday four weeks back
    /// up to today. Each item goes through a view holder whose IncrementGrid is awaited in turn, so
    /// views are added in list order with rows 0, 1, 2 and so on.
    /// </summary>
    public async Task MostraPontoAsync()
    {
        try
        {
            var info = new GridStructure(Grid.GetRowDefinitions, Grid.GetColumnDefinitions);

            DevolveFuncionario myFunc = new();
            var func = myFunc.GetFuncionario(App.Funcionario.nrecadastro);

            // 28 days is four whole weeks, so the start falls on today's weekday, and the loop
            // then steps back to the Sunday on or before it. Example: on a Wednesday, 28 days back
            // is also a Wednesday, and three more steps reach Sunday, 31 days ago. On a Sunday the
            // loop does not run.
            DateTime ultima_sexta = DateTime.Now.AddDays(-28);
            while (ultima_sexta.DayOfWeek != DayOfWeek.Sunday)
            {
                ultima_sexta = ultima_sexta.AddDays(-1);
            }

            VW_MarcacoesDB myMarc = new();
            var Intervencoes = myMarc.GetMarcacoes($"{App.Funcionario.nrecadastro}", $"{ultima_sexta.Date:yyyy-MM-dd}", $"{DateTime.Now.Date:yyyy-MM-dd}", 2);

            DataTableMarcacoes myDataTable = new DataTableMarcacoes();
            var marcacoes = myDataTable.GetDataTableIntervencoes(func.nrecadastro, func.nomefunc, func.nsqfunc, Intervencoes);
            Debug.WriteLine(marcacoes);

            var mygrid = new Grid
            {
                BackgroundColor = Color.Transparent,
                Margin = new Thickness(0, 10, 0, 0),
                RowSpacing = 20,
                AutomationId = "grid"
            };

            // With nothing to show, the list area is emptied; dataFuncionario keeps whatever
            // employee it was bound to before.
            if (marcacoes == null || marcacoes.Count == 0)
            {
                ListViewHolder.Content = null;
                return;
            }

            this.containerPonto = new StackLayout()
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Margin = new Thickness(0, 0, 0, 0),
                MinimumWidthRequest = 200,
                AutomationId = "container",
                BindingContext = marcacoes
            };

            int row = 0;

            // The employee header is bound only when there are items to list.
            dataFuncionario.BindingContext = func;

            foreach (var item in marcacoes)
            {
                item.reset = 1;

                // Every holder is sized from the same grid structure, computed once above.
                var viewHolder = new AjustesViewsHolders(info.rowDefinitions.Count, 1);
                await viewHolder.IncrementGrid(item, row);
                this.containerPonto.Children.Add(viewHolder.View);
                row++;
            }

            // Assigning new content replaces the previous list in one step.
            ListViewHolder.Content = new ScrollView
            {
                Content = containerPonto,
                Orientation = ScrollOrientation.Vertical,
            };
        }
        catch (Exception ex)
        {
            Debug.WriteLine($"AjustedePonto - MostraPontoAsync - 1 Exception: {ex}");
            message.DisplayException(ex, true, true);
        }
    }

    /// <summary>
    /// Sends an update for an approved punch from the fixed mobile terminal 256, stamped with the
    /// device clock as server time and marked inserted and not annulled. Errors are caught here
    /// because callers start it without awaiting it.
    /// </summary>
    private async Task PostIntervencaoAprovadaAsync(int id, string hora, int tipo, string latitude, string longitude, int nsqfunc, string observacao)
    {
        try
        {
            Intervencao intervencao = new Intervencao
            {
                id_marcacao = id,
                hora = hora,
                tipo = tipo,
                latitude = latitude,
                longitude = longitude,
                nsqfunc = nsqfunc,
                id_terminal = 256,
                observacao = observacao,
                anula = false,
                crud_channel = Channel_Type.Mobile03,
                crud_operation = Crud_Type.Update,
                hora_servidor = DateTime.Now,
                inserido = true
            };

            Sincroniza sync = new();

            PostIntervencaoAprovadaApi post = new PostIntervencaoAprovadaApi();

            Debug.WriteLine("PostIntervencaoAprovada - Início");
            await post.PostIntervencaoAprovadaAsync(intervencao);
            Debug.WriteLine("PostIntervencaoAprovada - Término");
        }
        catch (Exception ex)
        {
            Debug.WriteLine($"PostIntervencaoAprovada Exception: {ex}");
            message.DisplayException(ex, true, true);
        }
    }

    /// <summary>
    /// Sends a delete for a removed punch. The Intervencao posted has anula set to true, empty
    /// coordinates and the logged-in employee's nsqfunc, whatever the caller passes for anula.
    /// </summary>
    private async Task PostAjusteRealizadoAsync(int id, string hora, int tipo, string observacao, bool anula)
    {
        try
        {
            JustificativaPonto justificativa = new()
            {
                id = id,
                observacao = observacao,
                crud_channel = Channel_Type.Mobile03,
                crud_operation = Crud_Type.Delete,
                hora_servidor = DateTime.Now,
                anula = anula
            };

            Intervencao intervencao = new Intervencao
            {
                id_marcacao = id,
                hora = hora,
                tipo = tipo,
                latitude = "",
                longitude = "",
                nsqfunc = App.Funcionario.nsqfunc,
                id_terminal = 256, // Valor Fixo para o Terminal MOBILE
                observacao = observacao,
                anula = true, // Anulação...
                crud_channel = Channel_Type.Mobile03,
                crud_operation = Crud_Type.Delete,
                hora_servidor = DateTime.Now,
                inserido = true
            };

            Sincroniza sync = new();

            PostAjusteRealizadoApi post = new PostAjusteRealizadoApi();

            Debug.WriteLine("PostAjusteRealizadoAsync - Início");
            await post.PostAjusteRealizadoAsync(intervencao);
            Debug.WriteLine("PostAjusteRealizadoAsync - Término");

        }
        catch (Exception ex)
        {
            Debug.WriteLine($"AjustedePonto 4 Exception: {ex}");
            message.DisplayException(ex, true, true);
        }
    }
}
