/*
 * Builds a real-time punch-clock grid for the chosen date and company. When the page appears it
 * fills the company picker and picks a background image for the orientation. The analyse button
 * runs RefreshPontoTemporealAsync, which checks the logged-in user's permission, loads the
 * employees and the day's punch records, and packs them into a flat list of 16 strings per
 * employee. ConverterListParaDataTableTempoReal then turns that list into ItemLinhadoDia rows, and
 * assigning them to the view model's ListaMarcacoesdoDia is how they reach the page's bindings.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Ponto_Digital_GPS.Models;
using Ponto_Digital_GPS.ClassesBD;
using System.Threading.Tasks;
using Ponto_Digital_GPS.ViewModels;
using System.Collections.ObjectModel;

namespace Ponto_Digital_GPS.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PontoemTempoReal : ContentPage
    {
        //Busca os dados Funcionarios 
        readonly DadosInseridos classebuscainseridos = new DadosInseridos();
        readonly DadosFuncionarios classebuscafuncionarios = new DadosFuncionarios();
        readonly TradutorViewModel TradutorViewModel = new TradutorViewModel();
        private AjustedePontoViewModel _viewModel = new AjustedePontoViewModel();

        public PontoemTempoReal()
        {
            InitializeComponent();
            // The XAML binds to this view model, so the grid is refreshed by replacing its
            // ListaMarcacoesdoDia list rather than by touching controls directly.
            BindingContext = _viewModel;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // The spinner starts hidden each time the page appears and is only shown while a
            // refresh runs.
            Imgaguardando.IsVisible = false;

            FuncoesXm.CarregaComboEmpresas(ComboEmpresas, true, true);

            SetBackgroundImage();
        }
        void SetBackgroundImage()
        {
            // A landscape layout (width greater than height) gets the horizontal background and
            // every other case gets the portrait one, including a square size.
            if (Width > Height)
                RealPage.BackgroundImageSource = "fundopontodigital_horizontal.png";
            else
                RealPage.BackgroundImageSource = "fundopontodigital.png";
        }
        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);
            // Xamarin.Forms calls OnSizeAllocated again on rotation and resize, so the background
            // is re-chosen whenever the orientation changes.
            SetBackgroundImage();
        }
        private async void CmdAnalisarData_Clicked(object sender, EventArgs e)
        {
            try
            {
                // Any exception thrown by the refresh that escapes its own handlers ends here,
                // where the spinner is hidden and the message is shown as a short alert.
                await RefreshPontoTemporealAsync(TxtDataInicio.Date);
            }
            catch (Exception ex)
            {
                Imgaguardando.IsVisible = false;
                DependencyService.Get<IMessage>().ShortAlert(ex.Message);
            }
        }
        async Task RefreshPontoTemporealAsync(DateTime dataleitura)
        {
            //Spinner do processo de busca da sincronização
            Imgaguardando.IsVisible = true;

            // The spinner spins for two seconds before the queries start.
            await Imgaguardando.RotateTo(360, 2000);
            // RotateTo animates to an absolute angle, so the rotation is reset to 0 so that the
            // next refresh can spin it again from the start.
            Imgaguardando.Rotation = 0;

            int usuariooption = App.Globais.CodigoUsuarioLogado;

            //Verifica se usuario tem permissão para administração de usuarios
            if (FuncoesXm.Verificaseusuariotempermissao(39, usuariooption, App.Globais.tipobase, App.Globais.ConexaoClienteCrypt) == false)
            {
                // Without the permission the refresh stops here, before any data is loaded, and
                // the spinner is hidden again.
                DependencyService.Get<IMessage>().ShortAlert(TradutorViewModel.USUARIONAOPOSSUIPERMISSAO);
                Imgaguardando.IsVisible = false;
                return;
            }

            LblStatus.Text = "Ponto em Tempo Real... Data: " + dataleitura.ToString("dd/MM/yyyy");

            // pegar apenas o codigo da empresa selecionada na combobox
            int spos = ComboEmpresas.SelectedItem.ToString().IndexOf(" - ");

            // Picker entries take the form "name - code", so for "Loja - 12" the separator is
            // found at index 4 and Substring(7) gives "12". If there is no " - " separator, or it
            // sits at index 0, the value stays "0", which the later query uses for all companies.
            string cdempresaescolhida = "0"; //salva o codigo da empresa escolhida ou salva todas as empresas

            if (spos > 0)
            {
                cdempresaescolhida = ComboEmpresas.SelectedItem.ToString().Substring(spos + 3).Trim();
            }

            // busca a listagem do banco de dados de acordo com o codigo da empresa escolhida ou todas
            List<ItemFuncionarios> listafuncionarios = new List<ItemFuncionarios>();
            if (cdempresaescolhida.Length > 0)
            {
                //busca listagem empresa com código de empresa escolhida
                listafuncionarios = classebuscafuncionarios.RetornaDadosFuncionarios(0, "", "", "", true,
                    Convert.ToInt32(cdempresaescolhida), App.Globais.tipobase, App.Globais.ConexaoClienteCrypt);
            }
            else
            {
                // busca listagem empresa todas as empresas
                listafuncionarios = classebuscafuncionarios.RetornaDadosFuncionarios(0, "", "", "", true,
                    0, App.Globais.tipobase, App.Globais.ConexaoClienteCrypt);
            }

            classebuscafuncionarios.RetornaDadosFuncionarios(0, "", "", "", true, 0,
                App.Globais.tipobase, App.Globais.ConexaoClienteCrypt);

            // With no employees there is nothing to build, so the refresh stops with a status
            // message and the previous grid stays in place.
            if (listafuncionarios.Count < 1)
            {
                Imgaguardando.IsVisible = false;
                LblStatus.Text = "Sem registro de Funcionários com a opção escolhida!";
                return;
            }

            //continua o processo e busca no banco de dados a listagem de funcionarios inseridos nessa data
            List<string> listainseridos =
                classebuscainseridos.Retornalistainseridosnadata(dataleitura, App.Globais.tipobase,
                    App.Globais.ConexaoClienteCrypt);
            // A null or empty list of the day's records also ends the refresh before anything is
            // packed, so employees are not listed with empty rows.
            if (listainseridos == null || listainseridos.Count == 0)
            {
                Imgaguardando.IsVisible = false;
                LblStatus.Text = "Não foram encontradas marcações na data escolhida!";
                return;
            }

            //Monta armazem com 16 campos por funcionario:
            //DataModificada DataLida CodigoFuncionario NomeFuncionario e 12 campos de locais/marcações
            List<string> armazem = new List<string>();

            for (int u = 0; u <= listafuncionarios.Count - 1; u++)
            {
                //Busca marcações de todos os funcionarios e monta listagem
                string cdata = dataleitura.ToString("dd/MM/yyyy");
                // The yyyyMMdd form is stored as the first field of each block, next to the
                // dd/MM/yyyy form used for display.
                string cdatamodificada = dataleitura.ToString("yyyyMMdd");
                string cdFuncionario = listafuncionarios[u].codigo.ToString();
                string nmFuncionario = listafuncionarios[u].nome;

                armazem.Add(cdatamodificada);
                armazem.Add(cdata);
                armazem.Add(cdFuncionario); //codigo do funcionario
                armazem.Add(nmFuncionario); //nome do funcionario 

                //busca a lista de locais que esse funcionario bateu o ponto
                List<string> listalocaisdodia =
                    FuncoesXm.Retornalistainseridosnodia(cdFuncionario, listainseridos);

                // Each employee block must be exactly 16 entries long, because the converter reads
                // the list in steps of 16. The empty case adds six "-" and "" pairs, which with
                // the four header fields makes 16.
                if (listalocaisdodia.Count == 0)
                {
                    //monta coluna de locais para esse funcionario caso nao tenha retorno
                    for (int cl = 0; cl <= 11; cl = cl + 2)
                    {
                        armazem.Add("-");
                        armazem.Add("");
                    }
                }
                else
                {
                    //monta a coluna de locais para esse funcionario caso tenha retorno
                    int s;
                    // ncol counts the entries already in this employee's block, starting at 4 for
                    // the header fields.
                    int ncol = 4;
                    for (s = 0; s <= listalocaisdodia.Count - 1; s++)
                    {
                        // local + hora inserido1
                        armazem.Add(listalocaisdodia[s + 2]); //Add codLocal
                        // Each record is read as a group of six strings. Its local code comes from
                        // offset 2, and offsets 0 and 4 are joined with "= " into the second entry
                        // of the pair.
                        armazem.Add(listalocaisdodia[s] + "= " +
                                    listalocaisdodia[s + 4]); //Add Horario do marcação e C-Confirmada ou F-Falha;

                        // Together with the loop's own s++, this moves s forward by 6, to the
                        // start of the next record.
                        s = s + 5;
                        ncol = ncol + 2;

                        // Each record adds two entries, so ncol goes 6, 8, …, 16, and the loop
                        // stops after six records, when the block is full.
                        if (ncol >= 15)
                        {
                            break;
                        }
                    }

                    // This pads the block up to 16 entries. With one record, ncol is 6 and c runs
                    // from 6 to 15, adding 10 empty strings: 4 + 2 + 10 = 16. With six records,
                    // ncol is 16 and nothing is added.
                    for (int c = ncol; c <= 15; c++)
                    {
                        armazem.Add("");
                    }
                }
            }

            try
            {
                //Converte a listagem para data table que será um datagrid na tela para visualização dos dados
                List<ItemLinhadoDia> listaitens_operadores = ConverterListParaDataTableTempoReal(armazem);
                if (listaitens_operadores != null)
                {
                    // Only a non-null result replaces the bound list.
                    _viewModel.ListaMarcacoesdoDia = listaitens_operadores;
                }

                Imgaguardando.IsVisible = false;
                Lblinstrucaomapa.IsVisible = true;
            }
            catch (Exception)
            {
            }
        }
        async void ItemSelecionado()
        {
            ItemMarcacao item = null;
            if (item == null)
            {
                LblStatus.Text = "Analise novamente a data...";
                return;
            }

            string cdata = item.data;
            string ndados = item.codigo.ToString();
            string nfunci = item.codfuncionario.ToString();
            LblStatus.Text = "";

            // Only a value that contains both ":" and "=" counts as a punch with a map. Text built
            // as a time joined by "= " fits this, while "--:--" placeholders do not.
            if (ndados != "" && ndados.IndexOf(":") > 0 && ndados.IndexOf("=") > 0)
            {
                LblStatus.Text = "Visualizando Mapas...";
                // The employee and date are passed to the Mapas route through App.Globais before
                // navigating, not as route parameters.
                App.Globais.codigofuncionario = Convert.ToInt32(nfunci);
                App.Globais.stringbusca = cdata;

                //Spinner do processo de busca da sincronização
                Imgaguardando.IsVisible = true;

                await Imgaguardando.RotateTo(360, 2000);
                Imgaguardando.Rotation = 0;

                Shell.Current.GoToAsync("//Mapas");
            }
            else
            {
                LblStatus.Text = "Não há Mapas a serem visualizados nesta data para este funcionário!";
            }
        }
        public ObservableCollection<ItemLinhadoDia> Teams { get; set; }
        //converte a info da listagem geral em datagrid
        public List<ItemLinhadoDia> ConverterListParaDataTableTempoReal(List<string> items)
        {
            try
            {
                List<ItemLinhadoDia> listalinha = new List<ItemLinhadoDia>();
                
                // Each 16-entry block becomes one row. Only offsets 0 to 11 are read, that is the
                // header fields and the first four pairs, so a fifth or sixth punch pair packed by
                // the refresh is not shown.
                for (int d = 0; d <= items.Count - 1; d = d + 16)
                {
                    //Add lista de colunas na grid dos dados importados
                    string l01 = items[d + 4].ToString();
                    // A cell that is empty, blank or made only of dashes, such as the "-"
                    // placeholder, is shown as "--:--".
                    if (l01.Replace("-", "").Trim() == "")
                    {
                        l01 = "--:--";
                    }

                    string l02 = items[d + 6].ToString();
                    if (l02.Replace("-", "").Trim() == "")
                    {
                        l02 = "--:--";
                    }

                    string l03 = items[d + 8].ToString();
                    if (l03.Replace("-", "").Trim() == "")
                    {
                        l03 = "--:--";
                    }

                    string l04 = items[d + 10].ToString();
                    if (l04.Replace("-", "").Trim() == "")
                    {
                        l04 = "--:--";
                    }

                    Color cordasaida = Color.LightBlue;
                    // The row turns salmon when offset 5 is empty. This happens when the employee
                    // had no records, since that slot then holds the "" placeholder. Otherwise the
                    // row stays light blue.
                    if (items[d + 5].ToString() == "")
                    {
                        cordasaida = Color.Salmon;
                    }

                    listalinha.Add(new ItemLinhadoDia
                    {
                        DataModificada = items[d].ToString(),
                        DataLida = items[d + 1].ToString(),
                        CodigoFuncionario = items[d + 2].ToString(),
                        NomeFuncionario = items[d + 3].ToString(),
                        Entrada01 = l01,
                        CodEntrada01 = items[d + 5].ToString(),
                        Saida01 = l02,
                        CodSaida01 = items[d + 7].ToString(),
                        Entrada02 = l03,
                        CodEntrada02 = items[d + 9].ToString(),
                        Saida02 = l04,
                        CodSaida02 = items[d + 11].ToString(),
                        CordaLinha = (System.Drawing.Color)cordasaida
                    });
                }
                return listalinha;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
    }
}
