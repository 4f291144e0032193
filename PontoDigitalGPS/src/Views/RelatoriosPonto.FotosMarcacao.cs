/*
 * Turns employees and their clock-in records into one HTML report page. The path helpers decide
 * where each photo lives: a web address built from the global photo base when App.Globais.Premium
 * is set, or otherwise a file URI under the app data folder. The photo helpers load each image
 * once to see whether it is wider than tall, then emit an img tag sized to match, and
 * GerarMarcacaoHtml combines these into one record block. The report method reads all records for
 * the period in a single query, walks the employees appending a header and their record blocks,
 * and returns the page in a small list whose first entry tells the caller which outcome occurred.
 * While it runs it updates the waiting label and spins the waiting image on the page.
 */
using Ponto_Digital_GPS.ClassesBD;
using Ponto_Digital_GPS.Models;
using System;
using System.Collections.Generic;
using System.IO; 
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text; 
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using System.Text.Encodings.Web;
using System.Net.Http.Headers;
using Xamarin.Forms.Internals;
using ZXing;
using ZXing.Common;
using Forms9Patch;
using Xamarin.Forms.Xaml;
using System.Net.Http.Json;
using System.Text.Json;
using ZXing.Net.Mobile.Forms;
using SkiaSharp;



namespace Ponto_Digital_GPS.Views
{
    public partial class RelatoriosPonto : ContentPage
    {
        /// <summary>
        /// Returns the img markup for one clock-in photo. The image is first fetched through
        /// BaixarImagemParaLocalAsync, then its bytes are read and decoded only to compare width
        /// and height. A landscape photo gets a fixed 400 by 300 box, while a portrait one gets
        /// only height 300, so the browser keeps its proportions. Any failure gives the "Foto não
        /// disponível" text instead, including a download error or bytes SkiaSharp cannot decode
        /// (Decode then returns null and reading Width throws). The photo address is the second
        /// parameter here, unlike in GerarHtmlFotoMarcacao_old.
        /// </summary>
        private async Task<string> GerarHtmlFotoMarcacao(string caminhofotofuncionario, string CaminhoFotoMarcacao, bool VerificarFace)
        {
            try
            {
                bool fotolandscape = false;
                var fotomarcacaolocal = await BaixarImagemParaLocalAsync(CaminhoFotoMarcacao);

                using (var webClient = new WebClient())
                {
                    using (var stream = new MemoryStream(webClient.DownloadData(fotomarcacaolocal)))
                    {
                        using (var bitmap = SkiaSharp.SKBitmap.Decode(stream))
                        {
                            // The comparison is strict, so a square 300 by 300 photo counts as
                            // portrait and is sized by height alone.
                            fotolandscape = bitmap.Width > bitmap.Height;
                        }
                    }
                }


                // With face verification off, the tag points at the fetched copy. With it on, the
                // "NÃO RECONHECIDO(A)" text follows the image and the source depends on the plan.
                if (!VerificarFace)
                {
                    // Adiciona a imagem com tamanho ajustado
                    return fotolandscape
                        ? $"<img src='{fotomarcacaolocal}' alt='Foto' width='400' height='300'/>"
                        : $"<img src='{fotomarcacaolocal}' alt='Foto' height='300'/>";
                }
                else
                {  
                   // Without Premium the fetched local copy is referenced. With Premium the
                   // address passed in is used, which GerarCaminhoFotoMarcacao builds from the web
                   // photo base.
                   if (App.Globais.Premium == false)
                   {
                        // Adiciona a imagem com tamanho ajustado
                        return fotolandscape
                        ? $"<img src='{fotomarcacaolocal}' alt='Foto' width='400' height='300'/>NÃO RECONHECIDO(A)"
                        : $"<img src='{fotomarcacaolocal}' alt='Foto' height='300'/>NÃO RECONHECIDO(A)";
                    }
                   else
                   {
                        // Adiciona a imagem com tamanho ajustado
                        return fotolandscape
                        ? $"<img src='{CaminhoFotoMarcacao}' alt='Foto' width='400' height='300'/>NÃO RECONHECIDO(A)"
                        : $"<img src='{CaminhoFotoMarcacao}' alt='Foto' height='300'/>NÃO RECONHECIDO(A)";
                   }
                }

            }
            catch (Exception ex)
            {
                // The error only goes to the console, and the caller still receives markup, so one
                // bad photo does not stop the report.
                Console.WriteLine("Erro: " + ex.Message);
                return "<b>Foto não disponível</b>";
            }
        }

        /// <summary>
        /// Uses the same orientation sizing as GerarHtmlFotoMarcacao but reads the given address
        /// directly and adds no recognition text. It takes the record photo as its first argument
        /// rather than its second.
        /// </summary>
        private string GerarHtmlFotoMarcacao_old(string CaminhoFotoMarcacao, string caminhofotofuncionario, bool VerificarFace)
        {
            try
            {
                using (var webClient = new WebClient())
                {
                    using (var stream = new MemoryStream(webClient.DownloadData(CaminhoFotoMarcacao)))
                    {
                        using (var bitmap = SkiaSharp.SKBitmap.Decode(stream))
                        {
                            bool fotolandscape = bitmap.Width > bitmap.Height;
                            
                             


                            // Adiciona a imagem com tamanho ajustado
                            return fotolandscape
                                ? $"<img src='{CaminhoFotoMarcacao}' alt='Foto' width='400' height='300'/>"
                                : $"<img src='{CaminhoFotoMarcacao}' alt='Foto' height='300'/>";      
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Returns the same fallback markup as the newer helper, so either result fits the
                // record layout.
                return "<b>Foto não disponível</b>";
            }
        }

        private string GerarCaminhoFotoFuncionario(int codigoFuncionario,string CnpjNovo,string pasta )
        {
            if(App.Globais.Premium == true)
            {
                return $"{App.Globais.CaminhoWebFotos}{CnpjNovo}_{codigoFuncionario}_funcionarios.jpg";
            }
           else
            { 
                return new Uri(Path.Combine(pasta, "fotos", $"{codigoFuncionario}_funcionarios.jpg")).AbsoluteUri;
            }
        }

        /// <summary>
        /// Builds the address of one clock-in photo: the CNPJ, then the record code, as the upload
        /// names it, so record 7 ends in "_7_marcacao.jpg". The local copy holds the CNPJ twice and,
        /// unlike employee photos, sits directly in pasta, not in "fotos".
        /// </summary>
        private string GerarCaminhoFotoMarcacao(int codigoMarcacao, string CnpjNovo, string pasta)
        {
            if (App.Globais.Premium == true)
            {
                return $"{App.Globais.CaminhoWebFotos}{CnpjNovo}_{codigoMarcacao}_marcacao.jpg";
            }
            else
            {
                 return new Uri(Path.Combine(pasta,$"{CnpjNovo}_{CnpjNovo}_{codigoMarcacao}_marcacao.jpg")).AbsoluteUri;
            }
        }
                
        /// <summary>
        /// Builds the HTML block for one record: date and time, the address if any, an optional
        /// map, then the photo, ending with a horizontal rule. The map and photo share one flex row
        /// so they print side by side.
        /// </summary>
        private async Task<string> GerarMarcacaoHtml(ItemMarcacao marcacao, double tamanhofontepadrao, string CnpjNovo, string pasta,string CaminhoFotoFuncionario, bool VerificarFace)
        {
            var htmlMarcacao = new StringBuilder();
            // Day first, 24-hour clock, no seconds.
            htmlMarcacao.Append($"<p><b>Data e Hora:</b> {marcacao.dataehora:dd/MM/yyyy HH:mm}<br/>");
            if (!string.IsNullOrWhiteSpace(marcacao.obs))
            {
                // Encoded because the address is free text that may contain characters with HTML
                // meaning.
                htmlMarcacao.Append($"<b>Endereço Aproximado:</b> {WebUtility.HtmlEncode(marcacao.obs)}<br/>");
            }
            string mapUrl;
            // A map is added only when both coordinates are present; one without the other gives
            // no map.
            if (!string.IsNullOrWhiteSpace(marcacao.latitude) && !string.IsNullOrWhiteSpace(marcacao.longitude))
            {
                // Commas become dots, so a coordinate stored with a decimal comma, such as
                // "-23,55", goes into the query as "-23.55".
                mapUrl = $"{App.Globais.CaminhoWeb}plataformaX/geolocalor.htm?{marcacao.latitude.Replace(",", ".")}={marcacao.longitude.Replace(",", ".")}";
                // Encoded once and used for both the link and the iframe, so characters in the
                // coordinates cannot end the quoted attribute.
                var mapUrlHtml = WebUtility.HtmlEncode(mapUrl);
                htmlMarcacao.Append("<div style='display: flex; gap: 20px; align-items: flex-start;'>");
                htmlMarcacao.Append(
                    $"<div><b><a href='{mapUrlHtml}' target='_blank' style='color: blue; text-decoration: none;'>Mapa:</a></b><br>");
                htmlMarcacao.Append($"<iframe src='{mapUrlHtml}' width='400' height='300' frameborder='0'></iframe></div>");
            }
            else
            {
                // The flex row is opened in both branches because the closing div appended at the
                // end expects it.
                htmlMarcacao.Append("<div style='display: flex; gap: 20px; align-items: flex-start;'>");
            }
            // The photo helper receives the full address, and the "Foto:" link points at that same
            // address, so a click opens the photo on its own.
            var fotoMarcacaoUrl = GerarCaminhoFotoMarcacao(marcacao.codigo, CnpjNovo, pasta);
            var fotoMarcacaoHtml = await GerarHtmlFotoMarcacao(CaminhoFotoFuncionario,fotoMarcacaoUrl,VerificarFace);
            htmlMarcacao.Append($"<div><b><a href='{fotoMarcacaoUrl}' target='_blank' style='color: blue; text-decoration: none;'>Foto:</a></b><br>{fotoMarcacaoHtml}</div>");
            // Closes the flex row opened above; the rule then separates this record from the next.
            htmlMarcacao.Append("</div><hr/>");
            return htmlMarcacao.ToString();
        }
       
        /// <summary>
        /// Builds the whole report for the given employees and date range. The returned list holds
        /// "NAOSELECIONADO" alone when no employee was given; otherwise it holds "01", the
        /// application name and the HTML page, in that order. The caller must therefore check the
        /// first entry before reading the others. Records are loaded in one query and matched to
        /// each employee in memory, and record markup is built inline rather than through
        /// GerarMarcacaoHtml.
        /// </summary>
        public async Task<List<string>> GerarRelatorioEnderecoPorFuncionarioAsync_Old(List<ItemFuncionarios> Listadadosfuncionarios, DateTime datainicio, DateTime datafim)
        {
            var pasta = FileSystem.AppDataDirectory;
            // Strips dots, dashes, slashes and spaces from the CNPJ so it can form part of the
            // photo file names.
            var CnpjNovo = App.Globais.ConexaoClienteCNPJ.Replace(".", "").Replace("-", "").Replace("/", "").Replace(" ", "").Trim();
            var VerificarFace = ChkAutenticaFoto.IsChecked;
            List<ItemEmpresas> listadadosempresas = new List<ItemEmpresas>();
            DadosEmpresas bancodadosempresas = new DadosEmpresas();
            // Companies are loaded once up front, and each employee's company header is looked up
            // from this list.
            listadadosempresas = bancodadosempresas.RetornaDadosEmpresas(0, false, App.Globais.tipobase, App.Globais.ConexaoClienteCrypt);

            var tamanhofontepadrao = ComboTamanhoFonte.SelectedIndex + 1;
            
            var listarelatorios = new List<string>();
            // The print-only rule makes each element with class pagebreak end a printed page,
            // which gives every employee their own page.
            var paginahtml = @"<!DOCTYPE html><meta http-equiv=""Content-Type"" content=""text/html; charset=utf-8"">" + Environment.NewLine + "<html>" + Environment.NewLine + "<body>";
                paginahtml = paginahtml + Environment.NewLine + "<style>" + Environment.NewLine;
                paginahtml = paginahtml + "@media print { .pagebreak { clear: both; page-break-after: always; } }" + Environment.NewLine;
                paginahtml = paginahtml + "</style>" + Environment.NewLine;

                // Checked before any waiting text or query, so an empty selection returns at once.
                if (Listadadosfuncionarios.Count == 0)
                {
                    listarelatorios.Add("NAOSELECIONADO");
                    return listarelatorios;
                }

                Lblaguarde.Text = "Analisando Marcações...";
                // RotateTo animates to an absolute angle, so the rotation is reset to 0 after each
                // turn; without the reset, the next RotateTo(360) would not move. Each awaited
                // call holds the work for the two-second animation.
                await Imgaguardando.RotateTo(360, 2000);
                Imgaguardando.Rotation = 0;

                var Bancodadosmarcacoes = new DadosInseridos();
                var RetornaEndereco = ChkRetornaEndereco.IsChecked;

                // One query covers every employee for the period, and the address option chosen on
                // the page is passed through.
                var listadadadosmarcacoes = await Bancodadosmarcacoes.RetornadadosmarcacoesPorPeriodo(0,true, datainicio, datafim,App.Globais.tipobase, App.Globais.ConexaoClienteCrypt, RetornaEndereco);

                Lblaguarde.Text = "Gerando Relatórios...";
                await Imgaguardando.RotateTo(360, 2000);
                Imgaguardando.Rotation = 0;

                foreach (var funcionario in Listadadosfuncionarios)
                {
                    string nomefuncionario = funcionario.nome;
                    string cpf = funcionario.cpf;
                    int codigointerno = funcionario.codigo;

                    string headerHtml = $"<h2>Funcionário: {codigointerno} - {WebUtility.HtmlEncode(nomefuncionario)}</h2>";
                    // The CPF line appears only when something is left after removing dots and
                    // dashes, so a value such as "..-" prints nothing.
                    if (cpf != null)
                        if (cpf.Replace(".", "").Replace("-", "").Trim() != "")
                            headerHtml = headerHtml + $"<p>CPF: {WebUtility.HtmlEncode(cpf)}</p>";

                    // This is the Premium address; it is replaced below by a local path when not
                    // Premium.
                    string fotoUrlFuncionario = $"{App.Globais.CaminhoWebFotos}{CnpjNovo}_{codigointerno}_funcionarios.jpg";
                    if (App.Globais.Premium == false)
                    {
                        fotoUrlFuncionario = Path.Combine(Path.Combine(pasta, "fotos"), $"{codigointerno}_funcionarios.jpg");
                        if (File.Exists(fotoUrlFuncionario))
                        {
                            var fotoPath = "file:///" + fotoUrlFuncionario;
                            try
                            {
                                using (var webClient = new WebClient())
                                {
                                    using (var stream = new MemoryStream(webClient.DownloadData(fotoUrlFuncionario)))
                                    {
                                        using (var bitmap = SkiaSharp.SKBitmap.Decode(stream))
                                        {
                                            // Same orientation rule as the record photos: wider
                                            // than tall gets 400 by 300, anything else gets only
                                            // height 300.
                                            if (bitmap.Width > bitmap.Height)
                                            {
                                                headerHtml = headerHtml + $"<img src='{fotoPath}' alt='Foto do funcionário' width='400' height='300'/><br/>";
                                            }
                                            else
                                            {
                                                headerHtml = headerHtml + $"<img src='{fotoPath}' alt='Foto do funcionário'  height='300'/><br/>";
                                            }
                                        }
                                    }
                                }
                            }
                            catch (Exception ex) { }
                        }
                    }
                   else { 
                        // On Premium the server is asked first, so a missing photo adds nothing
                        // instead of reaching the download.
                        if (FuncoesXm.VerificaSeFotoExisteNoServidor(fotoUrlFuncionario))
                        {
                            try
                            {
                                using (var webClient = new WebClient())
                                {
                                    using (var stream = new MemoryStream(webClient.DownloadData(fotoUrlFuncionario)))
                                    {
                                        using (var bitmap = SkiaSharp.SKBitmap.Decode(stream))
                                        {
                                            if (bitmap.Width > bitmap.Height)
                                            {
                                                headerHtml = headerHtml + $"<img src='{fotoUrlFuncionario}' alt='Foto do funcionário' width='400' height='300'/><br/>";
                                            }
                                            else
                                            {
                                                headerHtml = headerHtml + $"<img src='{fotoUrlFuncionario}' alt='Foto do funcionário'  height='300'/><br/>";
                                            }
                                        }
                                    }
                                }
                            }
                            catch (Exception ex) { }
                        }
                    }

                    var codigoempresastr = funcionario.codempresa;
                    // An empty company code falls back to company 1. codempresa must not be null,
                    // and on Premium it must parse as a whole number for Convert.ToInt32.
                    if(codigoempresastr.Length == 0)
                      codigoempresastr = "1";
                    string cabecalhoempresaHtml = "";
                    // Only Premium gets a company header; otherwise the string stays empty and the
                    // header block below is skipped.
                    if (App.Globais.Premium)
                    {
                       cabecalhoempresaHtml = FuncoesXm.Retornacabecalhoempresanalistaempresas(Convert.ToInt32(codigoempresastr), listadadosempresas, true);
                    }
                    var listaMarcacoes = Relatorios.RetornaMarcacoesFuncionarioNaLista_Completo(codigointerno, listadadadosmarcacoes);
                    // Employees with no records in the period are left out completely, with no
                    // header and no page break.
                    if (listaMarcacoes.Count > 0)
                    {
                        if(cabecalhoempresaHtml.Trim() != "")
                        {
                            paginahtml = paginahtml + "<div>" + "<p style=\"line-height: 10px\">";
                            paginahtml = paginahtml + cabecalhoempresaHtml;
                            paginahtml = paginahtml + "</p>" + "</div>";
                        }

                        paginahtml = paginahtml + headerHtml;
                        // Same layout as GerarMarcacaoHtml, except that the date has two spaces
                        // before the time, the photo is labelled "Foto da Marcação" and no
                        // recognition text is added.
                        foreach (var marcacao in listaMarcacoes)
                        {
                            var timestamp = marcacao.dataehora;
                            var endereco = marcacao.obs;
                            var latitude = marcacao.latitude;
                            var longitude = marcacao.longitude;

                            // Monta o HTML da marcação
                            
                           
                            paginahtml = paginahtml + $"<p><b>Data e Hora:</b> {timestamp:dd/MM/yyyy  HH:mm}<br/>";
                            if (!string.IsNullOrWhiteSpace(endereco))
                            {
                                paginahtml = paginahtml + $"<b>Endereço Aproximado:</b> {WebUtility.HtmlEncode(endereco)}<br/>";
                            }                          

                            string mapUrl;
                            if (!string.IsNullOrWhiteSpace(latitude) && !string.IsNullOrWhiteSpace(longitude))
                            {
                                mapUrl = $"{App.Globais.CaminhoWeb}plataformaX/geolocalor.htm?{latitude.Replace(",", ".")}={longitude.Replace(",",".")}";
                        
                                paginahtml = paginahtml + "<div style='display: flex; gap: 20px; align-items: flex-start;'>";
 
                                var mapUrlHtml = WebUtility.HtmlEncode(mapUrl);
                                paginahtml = paginahtml + $"<div><b><a href='{mapUrlHtml}' target='_blank' style='color: blue; text-decoration: none;'>Mapa:</a></b><br>";
                                paginahtml = paginahtml + $"<iframe src='{mapUrlHtml}' width='400' height='300' frameborder='0'></iframe></div>";

                            }
                            else
                            {
                                paginahtml = paginahtml + "<div style='display: flex; gap: 20px; align-items: flex-start;'>";
                            }
                            // Built the same way as GerarCaminhoFotoMarcacao: the Premium web
                            // address first, replaced by a local file under pasta otherwise.
                            string fotoMarcacaoUrl = $"{App.Globais.CaminhoWebFotos}{CnpjNovo}_{marcacao.codigo}_marcacao.jpg";
                            if (App.Globais.Premium == false)
                            {
                                fotoMarcacaoUrl = Path.Combine(pasta, $"{CnpjNovo}_{CnpjNovo}_{marcacao.codigo}_marcacao.jpg");
                                fotoMarcacaoUrl = "file:///" + fotoMarcacaoUrl;
                         
                            }
                            // Verifica dimensões e ajusta tamanho
                            try
                            {
                                // The bytes are read only to learn the dimensions; the tag still
                                // points at the address, so the page loads the image again when
                                // shown.
                                using (var webClient = new WebClient())
                                {
                                    using (var stream = new MemoryStream(webClient.DownloadData(fotoMarcacaoUrl)))
                                    {
                                        using (var bitmap = SkiaSharp.SKBitmap.Decode(stream))
                                        {
                                            if (bitmap.Width > bitmap.Height)
                                            {
                                                paginahtml = paginahtml + $"<div><b>Foto da Marcação:</b><br><img src='{fotoMarcacaoUrl}' width='400' height='300'/></div>";
                                            }
                                            else
                                            {
                                                paginahtml = paginahtml + $"<div><b>Foto da Marcação:</b><br><img src='{fotoMarcacaoUrl}' height='300'/></div>";
                                            }
                                        }
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                // A failed read puts a notice in the photo slot, so the row still
                                // closes on the next line.
                                paginahtml = paginahtml + $"<div><b>Foto não disponível</b></div>";
                            }

                            // Closes the flex row opened above, whichever map branch was taken.
                            paginahtml = paginahtml + $"</div>";
                            paginahtml = paginahtml + $"</font><hr/>";
                        }
                        // One break follows each employee's records, so the next employee starts
                        // on a new printed page.
                        paginahtml = paginahtml + $"<div class='pagebreak'></div>"; // Quebra de página
                    }
                }


            // The closing tags are added once, after all employees.
            paginahtml = paginahtml + $"</body></html>";
            listarelatorios.Add("01");
            listarelatorios.Add(App.Globais.NomeAplicativo);
            listarelatorios.Add(paginahtml);
            // Hides the stop and waiting images and clears the waiting text once the page is
            // complete.
            ImgStop.IsVisible = false;
            Imgaguardando.IsVisible = false;
            Lblaguarde.Text = "";
            return listarelatorios;
        }

      }
}
