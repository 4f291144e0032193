/*
 * Exports time-clock entries for a date range as a text file with one line per entry, then hands
 * the file to the user. The click handler loads the period's entries and an employee list, and
 * builds each line with FormatarLinha, which finds the employee's registration through
 * RetornaMatriculaFuncionario. On UWP the text is built in memory, saved through IFileService and
 * then opened. Elsewhere it is written straight to disk in ISO-8859-1 and offered through the
 * share sheet. The chosen folder is kept in Preferences under "caminhopadraoexporta" and fills the
 * field again when the page opens.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using Ponto_Digital_GPS.Models;
using Ponto_Digital_GPS.ClassesBD;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace Ponto_Digital_GPS.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ExportaMarcacoes : ContentPage
	{
		public ExportaMarcacoes ()
		{
			InitializeComponent ();
            // The empty-string default makes Trim safe when nothing is stored, and a blank stored
            // value leaves the field untouched.
            string Caminhopadrao= Xamarin.Essentials.Preferences.Get("caminhopadraoexporta", string.Empty);
            if (Caminhopadrao.Trim() != "" )
            {
                TxtCaminhoPadrão.Text = Caminhopadrao.Trim();
            }
        
        }
        private async void CmdGerarRelatorioExportacao_Clicked(object sender, EventArgs e)
        {
            Lblaguarde.Text = "Aguarde..." + Environment.NewLine + "Gerando Arquivo de Marcações de Ponto" + Environment.NewLine + "Data início: " + TxtDataInicio.Date.ToString("dd/MM/yyyy") + " Data Fim: " + TxtDataFim.Date.ToString("dd/MM/yyyy");
            Imgaguardando.IsVisible = true;
            // Awaiting the two-second spin keeps the spinner visible before the work starts.
            // Setting Rotation back to 0 lets the next RotateTo(360) animate again, since it
            // animates from the current angle.
            await Imgaguardando.RotateTo(360, 2000);
            Imgaguardando.Rotation = 0;
            DadosInseridos DadosInseridos = new DadosInseridos();
            List<ItemInserido> ListaDadosInseridos = DadosInseridos.RetornaDadosInseridos_por_periodo(TxtDataInicio.Date, TxtDataFim.Date, App.Globais.tipobase, App.Globais.ConexaoClienteCrypt);
            DadosFuncionarios DadosFuncionarios = new DadosFuncionarios();
            // This list is used only to map each entry's codigofuncionario to that employee's
            // banco value.
            List<ItemFuncionarios> ListaitemFuncionarios = DadosFuncionarios.RetornaDadosFuncionarios(0, "", "", "", false, 0, App.Globais.tipobase, App.Globais.ConexaoClienteCrypt);
            string descricaopasta = Xamarin.Essentials.FileSystem.AppDataDirectory;
            // A blank folder falls back to AppDataDirectory and clears the saved preference, so
            // the field starts empty next time.
            if ((TxtCaminhoPadrão.Text ?? "").Trim()!="")
            {
                descricaopasta = TxtCaminhoPadrão.Text;
                Xamarin.Essentials.Preferences.Set("caminhopadraoexporta", descricaopasta);
            }
            else
            {
                Xamarin.Essentials.Preferences.Set("caminhopadraoexporta", "");
            }
            // The name carries a day-month-year-hour-minute-second stamp with no separators, so
            // each export made in a different second gets a new file.
            string caminhoarquivo = System.IO.Path.Combine(descricaopasta, "ponto_" + DateTime.Now.ToString("ddMMyyyyHHmmss") + ".txt");
            var platform = DeviceInfo.Platform;
            string plataforma = platform.ToString();
            if (plataforma != "UWP")
            {
                // Passing false overwrites any existing file of the same name.
                using (StreamWriter outputFile = new StreamWriter(caminhoarquivo, false, Encoding.GetEncoding("ISO-8859-1")))
                {
                    for (int a = 0; a < ListaDadosInseridos.Count; a++)
                    {
                        outputFile.Write(FormatarLinha(ListaDadosInseridos[a], ListaitemFuncionarios) + Environment.NewLine);
                    }
                    outputFile.Close();
                }
                Lblaguarde.Text = "Arquivo Gerado com Sucesso!" + Environment.NewLine + caminhoarquivo;
                DependencyService.Get<IMessage>().ShortAlert("Arquivo Gerado com Sucesso!");
            }
            else
            {
                string conteudo = "";
                for (int a = 0; a < ListaDadosInseridos.Count; a++)
                {
                    conteudo = conteudo +  FormatarLinha(ListaDadosInseridos[a], ListaitemFuncionarios) + Environment.NewLine;
                }
                // The file service returns a string that starts with "OK" followed by the path it
                // actually saved to; any other value is shown to the user as the error text.
                string retorno= await DependencyService.Get<IFileService>().SaveTextToFile(conteudo, caminhoarquivo);
                if (retorno.Substring(0,2)=="OK")
                {
                    caminhoarquivo = retorno.Substring(2);
                    DependencyService.Get<IMessage>().ShortAlert("Arquivo Gerado com Sucesso!");
                    Lblaguarde.Text = "Arquivo Gerado com Sucesso!" + Environment.NewLine + caminhoarquivo;
                }
                else
                {
                    Lblaguarde.Text = retorno + Environment.NewLine + caminhoarquivo;
                    DependencyService.Get<IMessage>().ShortAlert(retorno);
                }
            }
          
            // After a successful save, caminhoarquivo holds the path returned by the service, so
            // the existence check tests the file that was really written.
            if (plataforma == "UWP")
            {
                //Se estiver no windows abre direto o arquivo
                    if (File.Exists(caminhoarquivo))
                {
                    // Abrir o arquivo
                    await Launcher.OpenAsync(new OpenFileRequest
                    {
                        File = new ReadOnlyFile(caminhoarquivo)
                    });
                }
                else
                {
                    // Trate o caso em que o arquivo não existe no caminho especificado
                    Console.WriteLine("O arquivo especificado não foi encontrado.");
                }
            }
            else
            {
                //Se não estiver no windows manda para compartilhar
                await Share.RequestAsync(new ShareFileRequest
                {
                    Title = "PONTO DIGITAL EXEMPLO SISTEMAS" + Environment.NewLine + "EXPORTAÇÃO DE PONTO",
                    File = new ShareFile(caminhoarquivo)
                });
            }
            // The spinner is hidden only after the open or share call has finished.
            Imgaguardando.IsVisible = false;
        }

        /// <summary>
        /// A valid line has nine zeros, then the registration padded with "0" to length 5, then
        /// ddMMyy, then HHmm, then seven zeros. For example, registration 123 with day 05, month
        /// 03, a year ending in 24 and hora "08:30" gives 000000000 + the padded 123 + 050324 +
        /// 0830 + 0000000. Hour and minute come from characters 0-1 and 3-4 of item.hora.
        /// </summary>
        public string FormatarLinha(ItemInserido item, List<ItemFuncionarios> ListaitemFuncionarios)
        {
            DateTime data = DateTime.Parse(item.data);
            string dia = data.ToString("dd");
            string mes = data.ToString("MM");
            string ano = data.ToString("yyyy").Substring(2);
            string hora = item.hora.Substring(0, 2);
            string minuto = item.hora.Substring(3, 2);
            string matricula = RetornaMatriculaFuncionario(item.codigofuncionario, ListaitemFuncionarios);
            // Slashes are removed and the value is trimmed before padding. An empty result
            // produces a marker line naming the employee code, so the entry is flagged in the file
            // instead of dropped.
            matricula = matricula.Replace("/", "");
            matricula = matricula.Trim();
            matricula = matricula == "" ? "" : FuncoesXm.Espacoadireita(matricula, 5, "0");
            if (matricula.Trim() != "")
            {
                return "000000000" + matricula + dia + mes + ano + hora + minuto + "0000000";
            }
            else
            {
                return "VERIFICARMATRICULAFUNCIONARIOCODIGO:" + item.codigofuncionario;
            }
        }

        /// <summary>
        /// Linear search where the first matching code wins. An unknown code or a null banco
        /// returns an empty string.
        /// </summary>
        private string RetornaMatriculaFuncionario(int codigo, List<ItemFuncionarios> ListaitemFuncionarios)
        {
            for (var b = 0; b < ListaitemFuncionarios.Count; b++)
            {
                if (ListaitemFuncionarios[b].codigo == codigo)
                {
                    return ListaitemFuncionarios[b].banco ?? "";
                }
            }
            return "";
        }
    }
}
