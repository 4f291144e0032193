/*
 * Handles the hour-bank page's controls and turns one employee's day of raw clock entries into
 * time stamps. RetornaMarcacoesdoDiadoFuncionario parses the six-field entry records and sorts
 * them by date, writes them back to the caller's list in that order, and asks
 * FuncoesXm.RetornaListaMarcacoes for the day's markings. It returns those markings as DateTime
 * values, or null when the day has none, and along the way updates the shared fields
 * totalizadorfinal, diasfalta, totaldiasmarcado and marcacaoimpar. The report loop gathers these
 * stamps for the whole period, and RetornaSaldoTotalBancodeHoras pairs them into worked spans and
 * fills ListaSomasdosDias. The event handlers look up employees, switch the search frames, and
 * start or cancel report emission through the relatorioiniciado and cancelaemissaorelatorio flags.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Ponto_Digital_GPS.Models;
using Ponto_Digital_GPS.ClassesBD;
using Ponto_Digital_GPS.ViewModels;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Ponto_Digital_GPS.Views
{
    public partial class BancodeHoras : ContentPage
    {
        /// <summary>
        /// Sums worked time by pairing stamps in time order: sorted 08:00, 12:00, 13:00, 17:00 give
        /// 4h + 4h = 8h. The sort covers the whole list, so a pair can cross midnight or span days.
        /// An empty list returns zero. Each pair's span is also appended to ListaSomasdosDias, so
        /// the caller must replace that field before starting a new employee.
        /// </summary>
        System.TimeSpan RetornaSaldoTotalBancodeHoras(List<DateTime> listaDataeHorariosValidos_Banco_de_Hora)
        {
            System.TimeSpan duracao = new System.TimeSpan(0,0,0);
            List<DateTime> listaordenada = listaDataeHorariosValidos_Banco_de_Hora.OrderBy(m => m).ToList();
            // With an odd count the latest stamp is dropped so every entry has an exit; five
            // stamps keep the first four and give two pairs.
            if (listaordenada.Count % 2 != 0) listaordenada.RemoveAt(listaordenada.Count - 1);
            for (int i=0;i< listaordenada.Count; i += 2)
            {
                System.TimeSpan somar = listaordenada[i+1] - listaordenada[i] ;
                duracao = duracao + somar;
                ListaSomasdosDias.Add(somar);
            }
            return duracao;
        }

        /// <summary>
        /// Returns the day's markings as DateTime values on dataatual, or null when there are none,
        /// so callers must test for null. As side effects it clears and refills
        /// listadadosinseridosdofuncionario with the parsed records in time order. On a workday
        /// with no markings it adds the schedule's expected time to totalizadorfinal[14] and counts
        /// the day in diasfalta; on a day with markings it increments totaldiasmarcado.
        /// </summary>
        public List<DateTime> RetornaMarcacoesdoDiadoFuncionario(DateTime dataatual, int codigofuncionario, string ch, List<string> listadadosinseridosdofuncionario, bool dataferiado, List<ItemHorarios> listahorarioscompleta, List<ItemDesconsiderado> listamarcacoesdesconsideradasnoperiodo, int codpreassinalado, List<ItemPreAssinalados> listapreassinaladototal, bool diaferias, List<ItemFerias> listaferiascompleta)
        {


            ItemHorarios itemHorario = new ItemHorarios();
            // & binds tighter than &&, so ToInt16 runs only after both string checks pass; a zero
            // code such as "0000" does not reach the lookup and leaves itemHorario at its default.
            if (ch != "" &  ch!="XXXX" && System.Convert.ToInt16(ch) > 0) itemHorario = FuncoesXm.Retornadadoshorariosnalista(ch, listahorarioscompleta);

            List<string> marcacoesretorno = new List<string>();
            // Pre-fills 202 slots (indexes 0 through 2*100+1) with "--:--"; ctupado is the index
            // of the next slot to fill and ends as the number of markings found.
            for (int i = 0; i <= 2 * 100 + 1; i++) marcacoesretorno.Add("--:--");
            int ctupado = 0;
            string dadosdomes = dataatual.ToString("dd/MM/yyyy") + " " + FuncoesXm.Diasemana(System.Convert.ToInt32(dataatual.DayOfWeek)).Substring(0, 3) + "   ";

            List<ItemDesconsiderado> marcacoesdesconsideradasnoperiodo = FuncoesXm.Retornalistadesconsideradosnadatafuncionarionalista(codigofuncionario, dataatual, listamarcacoesdesconsideradasnoperiodo);

            List<ItemInserido> dadosdoperiodoinseridos = new List<ItemInserido>();

            // This is a second reference to the same list, not a copy. The Clear below therefore
            // empties what this loop reads, which is safe only because this loop finishes first.
            List<string> listadadosinseridosdofuncionario2 = listadadosinseridosdofuncionario;
            // Records are flat runs of six strings: code, date, time, an unread fourth slot,
            // reason and origin. Dots in the date become slashes so it fits the dd/MM/yyyy
            // pattern, and a record whose combined text fails IsDate is dropped.
            for (int i = 0; i < listadadosinseridosdofuncionario2.Count; i += 6)
            {
                int codigo = System.Convert.ToInt32(listadadosinseridosdofuncionario2[i]);
                string data = listadadosinseridosdofuncionario2[i + 1];
                string hora = listadadosinseridosdofuncionario2[i + 2];
                string motivo = listadadosinseridosdofuncionario2[i + 4];
                string origem = listadadosinseridosdofuncionario2[i + 5];
                string datacompleta = data + " " + hora + ":00";
                datacompleta = datacompleta.Replace(".", "/");
                if (FuncoesXm.IsDate(datacompleta))
                {
                    DateTime datavalida = DateTime.ParseExact(datacompleta, "dd/MM/yyyy HH:mm:ss", null);
                    dadosdoperiodoinseridos.Add(new ItemInserido
                    {
                        codigo = codigo,
                        data = data,
                        hora = hora,
                        codigofuncionario = codigofuncionario,
                        motivo = motivo,
                        origem = origem,
                        datahora = datavalida
                    });
                }
            }
            // Sorting on the parsed DateTime puts the entries in clock order whatever order they
            // arrived in.
            dadosdoperiodoinseridos.Sort(delegate (ItemInserido s1, ItemInserido s2)
            {
                return s1.datahora.CompareTo(s2.datahora);
            });


            // Rewrites the caller's list in the same six-field layout, now sorted, without
            // unparseable records, and with the employee code in the fourth slot;
            // RetornaListaMarcacoes reads this rewritten list.
            listadadosinseridosdofuncionario.Clear();
            for (int i = 0; i < dadosdoperiodoinseridos.Count; i++)
            {
                ItemInserido ins = dadosdoperiodoinseridos[i];
                if (ins.codigofuncionario == codigofuncionario)
                {
                    listadadosinseridosdofuncionario.Add(System.Convert.ToString(ins.codigo));
                    listadadosinseridosdofuncionario.Add(System.Convert.ToString(ins.data));
                    listadadosinseridosdofuncionario.Add(System.Convert.ToString(ins.hora));
                    listadadosinseridosdofuncionario.Add(System.Convert.ToString(ins.codigofuncionario));
                    listadadosinseridosdofuncionario.Add(System.Convert.ToString(ins.motivo));
                    listadadosinseridosdofuncionario.Add(System.Convert.ToString(ins.origem));
                }
            }


            List<string> marcacoesretorno2 = FuncoesXm.RetornaListaMarcacoes(listadadosinseridosdofuncionario, codigofuncionario, dataatual, marcacoesdesconsideradasnoperiodo, codpreassinalado, ch, listahorarioscompleta, listapreassinaladototal);

            // The result is read in groups of six (i = i + 5 plus the loop's i++), taking the time
            // at offset 1 of each group. With i at 0, 6, 12 and so on, i + 1 is odd on every pass;
            // marcacaoimpar is a shared field that the report reads afterwards.
            for (int i = 0; i <= marcacoesretorno2.Count - 1; i++)
            {
                string ultimomarcar = marcacoesretorno2[i + 1];
                if (((i + 1) % 2) != 0) marcacaoimpar = true;
                else marcacaoimpar = false;
                marcacoesretorno[ctupado] = ultimomarcar;
                i = i + 5;
                ctupado = ctupado + 1;
            }

            // No markings: a holiday returns null at once. Otherwise the vacation record is
            // checked, and types 0, 1 and 2 also return null, so only days with another type or no
            // record reach the schedule checks.
            if (ctupado == 0)
            {
                if (dataferiado) return null;
                else
                {
                    List<string> dadosferiastabela = new List<string>();
                    dadosferiastabela = FuncoesXm.Retornadadosdasferiasnalista(listaferiascompleta, codigofuncionario, dataatual);

                    // A result with more than one element is read as a full record, with the type
                    // at index 5 and the description at index 4.
                    if (dadosferiastabela.Count>1)
                    {
                        int tipo = System.Convert.ToInt32(dadosferiastabela[5]);
                        switch (tipo)
                        {
                           
                            case 0:                            
                                return null; 
                            case 1:
                                return null; 

                            case 2:
                                string tipodescritivo = dadosferiastabela[4];
                                if (tipodescritivo.Trim() != "")
                                {
                                    if (tipodescritivo.Length > 6)
                                    {
                                        tipodescritivo = tipodescritivo.Substring(0,6);
                                    }
                                    else tipodescritivo = "OUTROS";
                                }
                                return null;                               
                        }
                           
                    }

                    // Days with no schedule ("XXXX" or empty) or with "0000" end here without
                    // changing any counter.
                    if (ch == "XXXX" | ch =="") return null;
                    if(ch=="0000") return null;

                    try
                    {
                         // Only a real schedule outside vacation gets here, and dataferiado is
                         // already false because holidays returned earlier. The schedule's
                         // expected daily total goes into totalizadorfinal[14] and the day counts
                         // in diasfalta. Any exception returns null and keeps the counter updates
                         // made before the throw.
                         if (ch != "" && ch != "0000" && ch != "XXXX" && diaferias==false)
                         {
                            ItemHorarios bhdefault = FuncoesXm.Retornadadoshorariosnalista(ch, listahorarioscompleta);
                            string somarsegundofimestranho = "00:00:00";
                            somarsegundofimestranho = FuncoesXm.Retornasomasertrabalhadach(bhdefault);
                            if (somarsegundofimestranho!= "00:00:00")
                            {
                                totalizadorfinal[14] = FuncoesXm.Somahoras_old(totalizadorfinal[14], somarsegundofimestranho);
                                // A '.' past the first character marks a day-prefixed sum, which
                                // Convertetempototalemhoras rewrites before more time is added.
                                if (totalizadorfinal[14].IndexOf(".") > 0) totalizadorfinal[14] = FuncoesXm.Convertetempototalemhoras(totalizadorfinal[14]);
                            }
                            if (diaferias==false && dataferiado==false) diasfalta = diasfalta + 1;
                         }
                    }                       
                    catch (Exception)
                    {
                        return null;                
                    }                   
                }
            }
            else
            {
                // A day with at least one marking counts in totaldiasmarcado, which the report
                // uses for per-day pay and resets for each employee.
                totaldiasmarcado++;
              
                if (ch != "" && ch != "0000" && ch != "XXXX" && diaferias == false && dataferiado == false)
                {
                    ItemHorarios item = FuncoesXm.Retornadadoshorariosnalista(ch, listahorarioscompleta);
                }                    
            }


            int totalatual = System.Convert.ToInt32(ctupado / 4d);         
            List<DateTime> listadatetimedohorario = new List<DateTime>();
            // The no-marking path always ends with null here, so its only effects are the counter
            // updates above.
            if (ctupado == 0)
            {
                return null;
            }
            else
            {
                // Only the first ctupado slots are converted. Each must read "HH:mm", because
                // ParseExact on dataatual's date throws for any other text.
                for (int i = 0; i < ctupado; i++)
                {
                    DateTime dataconvertida = DateTime.ParseExact(dataatual.ToString("dd/MM/yyyy") + " " + marcacoesretorno[i].ToString() + ":00", "dd/MM/yyyy HH:mm:ss", null);
                    listadatetimedohorario.Add(dataconvertida);
                }
            }

            return listadatetimedohorario;
        }

        /// <summary>
        /// Opens the employee page for the typed code. Empty or non-integer input shows a toast and
        /// returns focus to the field; a valid code is stored in App.Globais.codigobusca before the
        /// page is pushed.
        /// </summary>
        private async void CmdAbreCadastroFuncionarios_Clicked(object sender, EventArgs e)
        {
            string numfuncionario = TxtCodFuncionario.Text;
            if (numfuncionario == null || numfuncionario.Trim() == "")
            {
                var toast = DependencyService.Get<IMessage>();
                toast.ShortAlert("Selecione ou Digite o código do Funcionário!");
                TxtCodFuncionario.Focus();
            }
            else
            {
                int codigodigitado;
                if (!int.TryParse(numfuncionario, out codigodigitado))
                {
                    var toast = DependencyService.Get<IMessage>();
                    toast.ShortAlert("Selecione ou Digite o código do Funcionário!");
                    TxtCodFuncionario.Focus();
                    return;
                }
                FuncionariosViewModel vm = new FuncionariosViewModel();
                App.Globais.codigobusca = codigodigitado;

                vm.ListaItemsdadosFuncionarios = vm.CarregaFuncionarioUnico(System.Convert.ToInt32(numfuncionario), false);                


                vm.CarregandoJanela = false;
                vm.FrameDadosFuncionarioVisible = true;
                vm.FrameBuscaFuncionariosVisible = false;

                await Navigation.PushAsync(new Views.Funcionarios());
            }

        }

        /// <summary>
        /// Cancelling does not stop the running task directly: StopEmissao sets
        /// cancelaemissaorelatorio, and the report loop checks that flag before each employee.
        /// </summary>
        private void CmdStop_Clicked(object sender, EventArgs e)
        {
            var toast = DependencyService.Get<IMessage>();
            toast.ShortAlert("Cancelamento Solicitado!");
            StopEmissao();
        }
        /// <summary>
        /// Besides raising the cancel flag, this hides the stop button and the wait image and
        /// clears the wait label.
        /// </summary>
        private void StopEmissao()
        {
            cancelaemissaorelatorio = true;
            ImgStop.IsVisible = false;
            Imgaguardando.IsVisible = false;
            Lblaguarde.Text = "";
        }
        private void CmdFecharLocaliza_Clicked(object sender, EventArgs e)
        {
            _viewModel.FrameBuscaFuncionariosVisible = false;
            _viewModel.FrameDadosFuncionarioVisible = true;
        }
        /// <summary>
        /// Numeric text searches at any length. Other text searches only when it is longer than
        /// three characters, and shorter text clears the result list.
        /// </summary>
        private void TxtBuscaFuncionarios_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (FuncoesXm.IsNumeric(TxtBuscaFuncionarios.Text.Trim()))
            {
                _viewModel.ListaItemsFuncionarios = FuncoesXm.CarregaListaFuncionarioscomBusca(TxtBuscaFuncionarios.Text, false);
            }
            else
            {
                if (TxtBuscaFuncionarios.Text.Length > 3)
                {
                    _viewModel.ListaItemsFuncionarios = FuncoesXm.CarregaListaFuncionarioscomBusca(TxtBuscaFuncionarios.Text, false);
                }
                else
                {
                    _viewModel.ListaItemsFuncionarios = null;
                }

            }
        }

        /// <summary>
        /// Looks up the employee on every code change, in the online data when App.Globais.Premium
        /// is set and in the offline store otherwise. A conversion or lookup error is shown in a
        /// toast and leaves listadados empty, which resets App.Globais.codigofuncionario to 0 and
        /// blanks the name.
        /// </summary>
        private void TxtCodFuncionario_TextChanged(object sender, TextChangedEventArgs e)
        {

            _viewModel.CaminhoFoto = null;
            string newtext = e.NewTextValue;
            if (newtext == "") return;
            else
            {
                List<ItemFuncionarios> listadados = new List<ItemFuncionarios>();
                try
                {
                    if (App.Globais.Premium)
                    {
                        DadosFuncionarios bd = new DadosFuncionarios();
                        listadados = bd.RetornaDadosFuncionarios(System.Convert.ToInt32(newtext), "", "", "", false, 0, App.Globais.tipobase, App.Globais.ConexaoClienteCrypt);
                    }
                    else
                    {
                        listadados = FuncoesDataBaseOffline.RetornaDadosFuncionariosOFFLINE(System.Convert.ToInt32(newtext), "", "", 0, false, App.Globais.ConexaoClienteCNPJ);
                    }
                }
                catch (Exception erro)
                {
                    var toast = DependencyService.Get<IMessage>();
                    toast.ShortAlert(erro.Message);
                }

                if (listadados.Count > 0)
                {
                    _viewModel.NomeFuncionario = listadados[0].nome;
                    _viewModel.CodigoFuncionario = listadados[0].codigo.ToString();
                    // carregando is raised around this programmatic check so that
                    // ChkUnico_CheckedChanged skips its frame switch.
                    carregando = true;
                    ChkUnico.IsChecked = true;
                    carregando = false;
                    if (listadados[0].ativo == false) _viewModel.NomeFuncionario = _viewModel.NomeFuncionario + " (INATIVO)";
                    App.Globais.codigofuncionario = listadados[0].codigo;
                    {
                        // The photo URL uses the connection's CNPJ with '.', '-', '/' and '\'
                        // removed: "1.2-3/4" becomes "1234", giving CaminhoWebFotos + "1234_" +
                        // code + "_capa.jpg".
                        string newValuecompalavra = App.Globais.ConexaoClienteCNPJ;
                        newValuecompalavra = newValuecompalavra.Replace(".", "").
                                                  Replace("-", "").
                                                  Replace("/", "").
                                                  Replace("\\", "").Trim();

                        string caminhoexatofoto = App.Globais.CaminhoWebFotos + newValuecompalavra + "_" + System.Convert.ToString(App.Globais.codigofuncionario) + "_capa.jpg";
                        var uri = new Uri(caminhoexatofoto);
                        _viewModel.CaminhoFoto = uri;
                    }



                    _viewModel.FrameBuscaFuncionariosVisible = false;
                    _viewModel.FrameCadastroNovoFuncionarioVisible = true;
                }
                else
                {
                    App.Globais.codigofuncionario = 0;
                    _viewModel.NomeFuncionario = "";
                }
            }
        }

        /// <summary>
        /// The company combo is filled only while it still has no items, so later checks reuse the
        /// loaded list.
        /// </summary>
        private void ChkEmpresa_CheckedChanged(object sender, CheckedChangedEventArgs e)
        {
            if (ChkEmpresa.IsChecked == true)
            {
                if (ComboEmpresas.Items.Count == 0) FuncoesXm.CarregaComboEmpresas(ComboEmpresas, true, true);
                FrameSelecionaEmpresa.IsVisible = true;
                ComboEmpresas.Focus();
            }
            else
            {
                FrameSelecionaEmpresa.IsVisible = false;
            }
        }

        private void ChkUnico_CheckedChanged(object sender, CheckedChangedEventArgs e)
        {
            // Checks made while carregando is set by the code-lookup handler are ignored.
            if (ChkUnico.IsChecked == true && carregando == false)
            {
                _viewModel.FrameDadosFuncionarioVisible = false;
                _viewModel.FrameBuscaFuncionariosVisible = true;
            }
        }     


        /// <summary>
        /// SalavarDatasSelecionadas runs before the re-entry test. relatorioiniciado blocks a
        /// second emission while one is being awaited, and it is cleared only after the await
        /// completes without throwing.
        /// </summary>
        private async void CmdGerarRelatorioGeral_Clicked(object sender, EventArgs e)
        {
            SalavarDatasSelecionadas();
            if (relatorioiniciado)
            {
                var toast = DependencyService.Get<IMessage>();
                toast.ShortAlert("Aguarde término da emissão atual!");
            }
            else
            {
                relatorioiniciado = true;
                cancelaemissaorelatorio = false;
                ImgStop.IsVisible = true;
                await GerarrelatorioBancodeHorasempaginaweb(TxtDataInicio.Date, TxtDataFim.Date, 1);
                relatorioiniciado = false;
            }

        }

    }


}
