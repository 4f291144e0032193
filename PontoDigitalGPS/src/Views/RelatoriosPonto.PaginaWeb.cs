using System;
using System.Collections.Generic;
using System.Linq;
using Ponto_Digital_GPS.Models;
using Ponto_Digital_GPS.ViewModels;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Essentials;
using System.Net.Http;
using Ponto_Digital_GPS.ClassesBD;
using System.Drawing;
using Forms9Patch;
using Color = System.Drawing.Color;

namespace Ponto_Digital_GPS.Views
{
    public partial class RelatoriosPonto : ContentPage
    {
#if OUTRA_VERSAO
        public static bool cancelaemissaorelatorio;
#endif

        public async Task Gerarrelatorioempaginaweb(DateTime datainicio, DateTime datafim, bool compartilhar, bool salvaservidorftp, int tiporelatorio)
        {
            var StrConexao = App.Globais.ConexaoClienteCrypt;
            if (App.Globais.Premium == true & StrConexao == "") { DependencyService.Get<IMessage>().ShortAlert("Requer Autenticação da Empresa"); return; }
            var dadosfuncionarios = new DadosFuncionarios();
            var funcionariosfiltrados = 0;
            List<ItemFuncionarios> ListaFuncionariosSelecionados = new List<ItemFuncionarios>();
            if (ChkTodos.IsChecked) ListaFuncionariosSelecionados = dadosfuncionarios.RetornaDadosFuncionarios(0, "", "", "", true, 0, App.Globais.tipobase, App.Globais.ConexaoClienteCrypt);
            if (ChkSelecionarLista.IsChecked) ListaFuncionariosSelecionados = CarregaFuncionariosSelecionados();
            if (ChkUnico.IsChecked)
            {
                if (TxtCodFuncionario.Text == "") { DependencyService.Get<IMessage>().ShortAlert("Selecione o Funcionário para emissão!"); return; }
                if (App.Globais.Premium == true) ListaFuncionariosSelecionados = dadosfuncionarios.RetornaDadosFuncionarios(Convert.ToInt32(TxtCodFuncionario.Text), "", "", "", true, 0, App.Globais.tipobase, App.Globais.ConexaoClienteCrypt);
                else ListaFuncionariosSelecionados = FuncoesDataBaseOffline.RetornaDadosFuncionariosOFFLINE(Convert.ToInt32(TxtCodFuncionario.Text), "", "", 0, false, App.Globais.ConexaoClienteCNPJ);
            }
            if (ChkEmpresa.IsChecked == true)
            {
                if (_viewModel.ListaFuncionariosSelecionados != null) ListaFuncionariosSelecionados = (List<ItemFuncionarios>)_viewModel.ListaFuncionariosSelecionados;
                else
                {
                    if (ComboEmpresas.SelectedItem.ToString().IndexOf("TODAS AS EMPRESAS") > 0) ListaFuncionariosSelecionados = dadosfuncionarios.RetornaDadosFuncionarios(0, "", "", "", true, 0, App.Globais.tipobase, App.Globais.ConexaoClienteCrypt);
                    else
                    {
                        var pos = ComboEmpresas.SelectedItem.ToString().IndexOf("-");
                        var strcodempresa = ComboEmpresas.SelectedItem.ToString().Substring(pos + 2);
                        int intempresa;
                        if (FuncoesXm.IsNumeric(strcodempresa)) intempresa = Convert.ToInt32(strcodempresa); else intempresa = 1;
                        if (App.Globais.Premium == true) ListaFuncionariosSelecionados = dadosfuncionarios.RetornaDadosFuncionarios(0, "", "", "", true, intempresa, App.Globais.tipobase, App.Globais.ConexaoClienteCrypt);
                        else ListaFuncionariosSelecionados = FuncoesDataBaseOffline.RetornaDadosFuncionariosOFFLINE(0, "", "", intempresa, false, App.Globais.ConexaoClienteCNPJ);
                    }
                }
            }
            if (ListaFuncionariosSelecionados != null) funcionariosfiltrados = ListaFuncionariosSelecionados.Count;
            if (funcionariosfiltrados == 0) { DependencyService.Get<IMessage>().ShortAlert("Não há funcionários com critério escolhido!"); return; }
            var relatoriogeral = "";
            Imgaguardando.IsVisible = true;
            Lblaguarde.IsVisible = true;
            Lblaguarde.Text = "Lendo dados Iniciais...";
            await Imgaguardando.RotateTo(360, 2000);
            Imgaguardando.Rotation = 0;
            var horafim = "05:59";
            var horainicio = "22:00";
            horainicio = horainicio + ":00";
            if (FuncoesXm.IsDate(horainicio) == false) horainicio = "21:59:59"; else horainicio = Convert.ToDateTime(horainicio).AddSeconds(-1).ToString("HH:mm:ss");
            horafim = horafim + ":00";
            if (FuncoesXm.IsDate(horafim) == false) horafim = "04:59:59"; else horafim = Convert.ToDateTime(horafim).AddSeconds(-1).ToString("HH:mm:ss");
            var lconfiguracoesPonto = new List<string>();
            var configuracoesobj = new DadosConfiguracoes();
            try { lconfiguracoesPonto = configuracoesobj.RetornaParametrosLocal(103, App.Globais.tipobase, StrConexao); } catch (Exception) { DependencyService.Get<IMessage>().ShortAlert("Ajustar Tabela Parâmetros"); };
            if (lconfiguracoesPonto == null || lconfiguracoesPonto.Count < 10)
            {
                lconfiguracoesPonto = new List<string>(); lconfiguracoesPonto.Add("103"); lconfiguracoesPonto.Add("true");
                lconfiguracoesPonto.Add("true"); lconfiguracoesPonto.Add("0"); lconfiguracoesPonto.Add("false");
                lconfiguracoesPonto.Add("true"); lconfiguracoesPonto.Add("false"); lconfiguracoesPonto.Add("false");
                lconfiguracoesPonto.Add("100"); lconfiguracoesPonto.Add("100");
            }
            var configuracoesobj104 = new DadosConfiguracoes(); var lconfiguracoesPonto104 = configuracoesobj104.RetornaParametrosLocal(104, App.Globais.tipobase, StrConexao);
            if (lconfiguracoesPonto104.Count < 9)
            {
                lconfiguracoesPonto104.Clear();
                lconfiguracoesPonto104.Add("104");
                lconfiguracoesPonto104.Add("false");
                lconfiguracoesPonto104.Add("true");
                lconfiguracoesPonto104.Add("true");
                lconfiguracoesPonto104.Add("false");
                lconfiguracoesPonto104.Add("false");
                lconfiguracoesPonto104.Add("false");
                lconfiguracoesPonto104.Add("0");
                lconfiguracoesPonto104.Add("false");
                lconfiguracoesPonto104.Add("50");
            }
            var atribuifolgaferiado = Convert.ToBoolean(lconfiguracoesPonto[2]);
            var tempotolerancia = Convert.ToInt32(lconfiguracoesPonto[3]);
            var descontadiasfalta = Convert.ToBoolean(lconfiguracoesPonto[6]);
            var separafolgaeferiado = Convert.ToBoolean(lconfiguracoesPonto[7]);
            var percentualfolga = lconfiguracoesPonto[8];
            bool siglannga = true;
            bool siglacodigo = true;
            bool siglaocorrenciaobs = true;
            bool exibesomadiaria = ChkExibeSomaDiaria.IsChecked;
            var ModoSimples = lconfiguracoesPonto104[3];
            bool modosimples = true;
            if (ModoSimples == "0" || ModoSimples == "false") modosimples = false;
            bool adicionalnoturno = Convert.ToBoolean(lconfiguracoesPonto104[4]);

            //CONFIGURACOES DO BANCO DE HORAS
            var configbancohoras = configuracoesobj.RetornaParametrosLocal(102, App.Globais.tipobase, StrConexao);
            if (configbancohoras.Count < 3)
            {
                configbancohoras.Add("102");
                configbancohoras.Add("");
                configbancohoras.Add("");
                configbancohoras.Add("");
                configbancohoras.Add("");
                configbancohoras.Add("");
                configbancohoras.Add("True");
            }
            bool contadorpagina = false;
            bool descontadiafaltabanco = Convert.ToBoolean(lconfiguracoesPonto104[6]);
            var tamanhofonte = ComboTamanhoFonte.SelectedIndex + 1;
            var tempoe = lconfiguracoesPonto104[7];
            if (tempoe == "" | FuncoesXm.IsNumeric(tempoe) == false) tempoe = "0";
            var percentualextra100 = lconfiguracoesPonto[9];
            string siglas = "0";
            var temposintetico = "00:00";
            var percentualsintetico = "0";
            if (tamanhofonte < 0) tamanhofonte = 0;
            cancelaemissaorelatorio = false;

            var opcoesrelatorio = new OpcoesRelatorioObj
            {
                tipobasedados = App.Globais.tipobase,
                ConexaoClienteCrypt = App.Globais.ConexaoClienteCrypt,
                datainicio = datainicio,
                datafim = datafim,
                inicionoturno = horainicio,
                fimnoturno = horafim,
                caminhopastapdf = "",
                caminhohtml = "",
                listafuncionarios = ListaFuncionariosSelecionados,
                imprimelogo = false,
                bancodehoras = false,
                apresentacao = true,
                incluisetor = siglacodigo,
                incluicargo = siglannga,
                opcaoch = true,
                exibesomadiaria = exibesomadiaria,
                atribuifolgaferiado = atribuifolgaferiado,
                verificatolerancia = false,
                tempotolerancia = tempotolerancia,
                exiberesumo = modosimples,
                controleHEeDevedora = false,
                descontadiasfalta = descontadiasfalta,
                diferenciahe = true,
                separafolgaeferiado = separafolgaeferiado,
                percentualextra50 = lconfiguracoesPonto104[9],
                percentualextra100 = percentualextra100,
                percentualfolga = percentualfolga,
                adicionalnoturno = adicionalnoturno,
                contadorpagina = contadorpagina,
                nomeaplicativo = App.Globais.NomeAplicativo,
                versaoplataforma = "Ponto Digital GPS",
                descontadiafaltabanco = descontadiafaltabanco,
                tamanhofonte = tamanhofonte,
                modobancoresumido = siglaocorrenciaobs,
                toleranciabancodehoras = Convert.ToInt32(tempoe),
                tiposintetico = siglas,
                temposintetico = temposintetico,
                percentualsintetico = percentualsintetico,
            };
            await Imgaguardando.RotateTo(360, 2000);
            Imgaguardando.Rotation = 0;

            List<string> listaretorno;
            if (tiporelatorio == 2)  //RELATORIO EM MODO RESUMIDO
            {
                var codempresa = 0;
                if (ChkEmpresa.IsChecked == true && ComboEmpresas.SelectedItem.ToString().IndexOf("TODAS AS EMPRESAS") <= 0)
                {
                    var pos = ComboEmpresas.SelectedItem.ToString().IndexOf("-");
                    var strcodempresa = ComboEmpresas.SelectedItem.ToString().Substring(pos + 2);
                    if (FuncoesXm.IsNumeric(strcodempresa)) codempresa = Convert.ToInt32(strcodempresa);
                }
                compartilhar = true; //O RELATORIO RESUMIDO SE FORMATA DENTRO DO HTML
                listaretorno = await GerarRelatorioResumidodeJornadas(opcoesrelatorio, codempresa);
            }
            else listaretorno = await GerarRelatorioConvencionaldePontoAsync(opcoesrelatorio);

            for (int i = 0; i <= listaretorno.Count - 1; i = i + 3)
            {
                if (listaretorno.Count > 1) relatoriogeral = relatoriogeral + "<br>" + listaretorno[i + 2];
                else relatoriogeral = relatoriogeral + "<br>" + listaretorno[i];
            }
            var cab = "<!DOCTYPE html><HEAD></HEAD>";
            relatoriogeral = relatoriogeral.Replace("<!DOCTYPE html>", cab);
            App.Globais.PaginaemHTML = relatoriogeral;
            App.Globais.TipoPagina = 0;
            var mdlviewpage = new VisualizaemNavegadorModel();
            var navpage = new FuncoesAi();
            await navpage.NavegarParaPaginaVisualizaemNavegador(mdlviewpage, false);
            Imgaguardando.IsVisible = false;
            if (!cancelaemissaorelatorio) DependencyService.Get<IMessage>().ShortAlert("Relatório emitido com sucesso!");
            ImgStop.IsVisible = false;
            Lblaguarde.Text = "";
        }
        private async Task CompartilharRelatorioAsync(string relatoriogeral, bool salvaservidorftp)
        {
            if (salvaservidorftp == true)
            {
                var caminhorelatorio = FuncoesXm.GravarRelatorioLocal(relatoriogeral);
                var urlretornada = "";
                if (caminhorelatorio != "")
                    urlretornada = FuncoesFTP.GravarRelatorionaWEB(caminhorelatorio);
                else urlretornada = ""; 
                if (string.IsNullOrEmpty(urlretornada)) { DependencyService.Get<IMessage>().ShortAlert("Não foi possível gravar o relatório!"); return; }
                var req = new ShareTextRequest { Uri = urlretornada };
                req.Title = "Ponto Digital GPS" + Environment.NewLine + "Relatório de Marcações por Período";
                await Share.RequestAsync(req);
            }
            else
            {
                try
                {
                    webview1.Source = new HtmlWebViewSource { Html = relatoriogeral };
                }
                catch (Exception)
                {
                    DependencyService.Get<IMessage>().ShortAlert("Exportação de PDF indiponível neste dispositivo!" + Environment.NewLine + "Utilize o formato HTML");
                }
            }
        }
        private async void CmdCompartilharRelatorio_Clicked(object sender, EventArgs e)
        {
            if (App.Globais.TipoRelatorio == 1)
            {
                if (ChkUnico.IsChecked) await GerarrelatorioEnderecoempaginaweb(true, false);
                else await GerarrelatorioEnderecoempaginaweb(true, true); return;
            }
            if (ChkUnico.IsChecked) await Gerarrelatorioempaginaweb(TxtDataInicio.Date, TxtDataFim.Date, true, false, 0);
            else await Gerarrelatorioempaginaweb(TxtDataInicio.Date, TxtDataFim.Date, true, true, 0);
        }
    }
}
