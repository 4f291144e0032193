/*
 * Builds one of two fixed-layout labour text files for a chosen company and date range, optionally
 * signs it with a certificate from the user's store, and hands it to the share sheet. The generate
 * button checks premium mode, reads the company code from the picker and runs either the AEJ or
 * the AFD builder. Each builder loads its rows through the Dados* classes, writes numbered record
 * types in a fixed order to a new file in the app data folder, then reads the file back for Sign.
 * The static cancelaemissao flag, raised by StopEmissao, is polled by the record loops so the stop
 * button can end a run. The device identifier, certificate subject and time zone are kept in
 * Preferences and restored by the constructor.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading.Tasks;
using Ponto_Digital_GPS.ClassesBD;
using Ponto_Digital_GPS.Models;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Ponto_Digital_GPS.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ArquivosFiscais : ContentPage
	{
		/// <summary>
		/// Ids of all system time zones, bound to timezonePicker; the selected id supplies the UTC
		/// offset suffix written into every timestamp of both files.
		/// </summary>
		List<string> timezones;
		/// <summary>
		/// Static, so every instance of the page shares it; each builder resets it to false at
		/// start, StopEmissao sets it to true, and the record loops test it at the top of every
		/// pass.
		/// </summary>
		public static bool cancelaemissao;
		public ArquivosFiscais()
		{
			InitializeComponent();
			// Only UWP gets an icon on the options toolbar item; other platforms show the text
			// alone, and both wire the same toggle handler.
			if (DeviceInfo.Platform.ToString() == "UWP")
			{
				ToolbarItem toolbarItem = new ToolbarItem
				{
					Text = "Opções",
					IconImageSource = "config_icon.png",
					Order = ToolbarItemOrder.Primary
				};
				toolbarItem.Clicked += CmdOpcoes_Clicked;
				ToolbarItems.Add(toolbarItem);
			}
			else
			{
				ToolbarItem toolbarItem = new ToolbarItem
				{
					Text = "Opções",
					Order = ToolbarItemOrder.Primary
				};
				toolbarItem.Clicked += CmdOpcoes_Clicked;
				ToolbarItems.Add(toolbarItem);
			}
			// Companies are loaded only while the picker is still empty, so items already present
			// are kept.
			if (ComboEmpresas.Items.Count == 0)
			{
				FuncoesXm.CarregaComboEmpresas(ComboEmpresas, true, true);
			}
			FrameSelecionaEmpresa.IsVisible = true;
			timezones = new List<string>();
			foreach (TimeZoneInfo z in TimeZoneInfo.GetSystemTimeZones())
			{
				timezones.Add(z.Id);
			}
			timezonePicker.ItemsSource = timezones;
			// Saved options are applied only when non-blank, so otherwise the defaults from the
			// markup stay (identifier 0001, empty certificate field, no zone selected).
			string strIdentificadorREP = Preferences.Get("IdentificadorREP", string.Empty);
			string strCNPJCERTIFICADO = Preferences.Get("CNPJCERTIFICADO", string.Empty);
			string strTimeZone = Preferences.Get("ZonaFusoHorario", string.Empty);
			if (strIdentificadorREP.Trim() != "")
			{
				TxtIdentificadorREP.Text = strIdentificadorREP;
			}
			if (strCNPJCERTIFICADO.Trim() != "")
			{
				TxtCNPJCERTIFICADO.Text = strCNPJCERTIFICADO;
			}
			// Reselects the saved zone id so the offset used by both builders survives a restart.
			if (strTimeZone != "")
			{
				timezonePicker.SelectedItem = strTimeZone;
			}
		}
		/// <summary>
		/// Both frames sit in the same grid cell, so this swaps which one is visible; because the
		/// options frame starts visible in the markup, the first tap hides it and shows the main
		/// frame.
		/// </summary>
		private void CmdOpcoes_Clicked(object sender, EventArgs e)
		{
			if (FrameOpcoes.IsVisible == false)
			{
				FramePrincipal.IsVisible = false;
				FrameOpcoes.IsVisible = true;
			}
			else
			{
				FramePrincipal.IsVisible = true;
				FrameOpcoes.IsVisible = false;
			}
		}
		private async void CMDGerarArquivo_Clicked(object sender, EventArgs e)
		{
			// In free mode only an alert is shown and no file is built.
			if (App.Globais.Premium == false)
			{
				DependencyService.Get<IMessage>().ShortAlert("SEJA PREMIUM!" + Environment.NewLine + "FUNÇÃO NÃO DISPONÍVEL NO MODO GRATUITO");
				return;
			}
			// Company 1 is used when the picker is empty, nothing is selected, or the text after
			// the dash isn't numeric.
			int codigoempresa = 1;
			if (ComboEmpresas.Items.Count > 0)
			{
				if (ComboEmpresas.SelectedIndex >= 0)
				{
					// The code is read from two characters past the first dash: for an item
					// 'EMPRESA X - 12' the dash is at index 10 and Substring(12) gives '12'.
					int LocalTraco = ComboEmpresas.SelectedItem.ToString().IndexOf("-");
					string Valor = ComboEmpresas.SelectedItem.ToString().Substring(LocalTraco + 2);
					if (FuncoesXm.IsNumeric(Valor))
					{
						codigoempresa = Convert.ToInt32(Valor);
					}
				}
			}
			// The radio buttons share one group, so exactly one builder runs per tap; AEJ is
			// checked by default in the markup.
			if (ChkAEJ.IsChecked)
			{
				await GerarArquivo_ELETRONICO_JORNADA_AEJ(TxtDataInicio.Date, TxtDataFim.Date, codigoempresa);
			}
			else if (ChkAFD.IsChecked)
			{
				await GerarArquivo_Fonte_de_Dados_AFD_003Async(TxtDataInicio.Date, TxtDataFim.Date, codigoempresa);
			}
		}
		/// <summary>
		/// Writes the AFD: a type 1 header, a type 2 employer line, one type 5 line per employee
		/// registered in the period, one type 7 line per stored punch, and a type 9 trailer with
		/// counts. Types 1, 2 and 5 end with a CRC string over the line so far; type 7 lines end
		/// with a SHA-256 string instead. Serial numbers (NSR) run upward from 2 across the type 5
		/// and type 7 lines.
		/// </summary>
		private async Task GerarArquivo_Fonte_de_Dados_AFD_003Async(DateTime datainicio, DateTime datafim, int codigoempresa)
		{
			Lblaguarde.Text = "Aguarde..." + Environment.NewLine + "Gerando Arquivo Fonte de Dados (AFD)" + Environment.NewLine + "Data início: " + datainicio.ToString("dd/MM/yyyy") + " Data Fim: " + datafim.ToString("dd/MM/yyyy");
			// Cleared before any work so a stop pressed during an earlier run doesn't cancel this
			// one.
			cancelaemissao = false;
			ImgStop.IsVisible = true;
			Imgaguardando.IsVisible = true;
			// The awaited turn spins the icon for two seconds before loading starts; Rotation is
			// put back to 0 so the next RotateTo(360) turns again instead of already being at 360.
			await Imgaguardando.RotateTo(360, 2000);
			Imgaguardando.Rotation = 0.0;
			DadosHorarios dadoshorarios = new DadosHorarios();
			DadosInseridos dadosinseridos = new DadosInseridos();
			DadosFuncionarios dadosfuncionarios = new DadosFuncionarios();
			DadosEmpresas dadosempresas = new DadosEmpresas();
			string DirTemporario = FileSystem.AppDataDirectory;
			// The name carries the generation time, so each run writes a separate file.
			string arquivoemissao = Path.Combine(DirTemporario, "AFD_" + DateTime.Now.ToString("ddMMyyyyhhmmss") + ".txt");
			List<ItemEmpresas> listadadosempresa = dadosempresas.RetornaDadosEmpresas(codigoempresa, false, App.Globais.tipobase, App.Globais.ConexaoClienteCrypt);
			// Without company data there is nothing for the header, so the run stops and
			// StopEmissao resets the UI.
			if (listadadosempresa == null || listadadosempresa.Count == 0)
			{
				DependencyService.Get<IMessage>().ShortAlert("NÃO FOI POSSÍVEL CARREGAR OS DADOS DA EMPRESA: " + codigoempresa.ToString());
				StopEmissao();
				return;
			}
			// All employees are loaded here, with 0 as the company argument, whereas the AEJ
			// builder passes the chosen company code.
			List<ItemFuncionarios> listadadosfuncionarios = dadosfuncionarios.RetornaDadosFuncionarios(0, "", "", "", false, 0, App.Globais.tipobase, App.Globais.ConexaoClienteCrypt);
			if (listadadosfuncionarios == null || listadadosfuncionarios.Count == 0)
			{
				DependencyService.Get<IMessage>().ShortAlert("NÃO FOI POSSÍVEL CARREGAR OS DADOS DE FUNCIONÁRIOS!");
				StopEmissao();
				return;
			}
			List<ItemInserido> listadadosinseridos = dadosinseridos.RetornaDadosInseridos_por_periodo(datainicio, datafim, App.Globais.tipobase, App.Globais.ConexaoClienteCrypt);
			// Defaults to -3 hours with no zone picked. With a zone, only the whole-hour part of
			// BaseUtcOffset is kept: -03:00 gives 'UTC-3' and then '-3', and +05:30 gives '+5'.
			string fusohorario = "-3";
			if (!string.IsNullOrEmpty(timezonePicker.SelectedItem as string))
			{
				TimeSpan uTC_RelPre = TimeZoneInfo.FindSystemTimeZoneById(timezonePicker.SelectedItem as string).BaseUtcOffset;
				fusohorario = (uTC_RelPre.Hours >= 0 ? string.Format("UTC+{0}", uTC_RelPre.Hours) : string.Format("UTC{0}", uTC_RelPre.Hours)).Replace("UTC", "");
			}
			// The sign is split off and the hour count becomes HHmm by adding it to midnight: '-3'
			// gives sign '-', 3 hours, 03:00, so ZZZZZ is '-0300'.
			string sinal = "+";
			if (fusohorario.IndexOf("-") >= 0)
			{
				sinal = "-";
			}
			int qtdhorasfuso = Convert.ToInt16(fusohorario.Replace("-", ""));
			DateTime dtAgora = DateTime.Today;
			dtAgora = dtAgora.AddHours(qtdhorasfuso);
			string zona_fusohorario = sinal + dtAgora.ToString("HHmm");
			string ZZZZZ = zona_fusohorario;
			// Generation stamp takes the device clock and appends the picked zone suffix, in the
			// form yyyy-MM-ddTHH:mm:00-0300.
			string detimegerado = DateTime.Now.ToString("yyyy-MM-dd") + "T" + DateTime.Now.ToString("HH:mm") + ":00" + ZZZZZ;
			int tipoempregador = 1;
			// Employer fields come from the first company row only.
			string dataregistroempregador = listadadosempresa[0].datacadastro;
			string CPFResponsavelEmpregador = listadadosempresa[0].cpfcontador;
			// The responsible person's document is cut down to digits before being padded into
			// records 2 and 5.
			CPFResponsavelEmpregador = CPFResponsavelEmpregador.Replace(".", "").Replace("-", "").Replace("/", "").Trim();
			int tipoempregador2 = listadadosempresa[0].tipopessoa;
			string municipioempregador = listadadosempresa[0].municipio;
			string CNPJEMPREGADOR = listadadosempresa[0].cnpj;
			string cei = listadadosempresa[0].cei;
			string crccontador = listadadosempresa[0].crccontador;
			string razaosocialempregador = listadadosempresa[0].razaosocial;
			// The employer number is cut down to digits; a 15-character value loses its first
			// character, and only 11 (CPF) or 14 (CNPJ) characters pass the length check below.
			string idtEmpregador = CNPJEMPREGADOR.Replace("/", "").Replace(" ", "").Replace("-", "").Replace(".", "").Replace("\\", "");
			if (idtEmpregador.Length == 15)
			{
				idtEmpregador = idtEmpregador.Substring(1);
			}
			// Tipopessoa 0 writes employer type 2; any other value keeps type 1.
			if (tipoempregador2 == 0)
			{
				tipoempregador = 2;
			}          
			if (idtEmpregador.Length != 11 && idtEmpregador.Length != 14)
			{
				DependencyService.Get<IMessage>().ShortAlert("CNPJ ou CNPJ INVÁLIDO:" + idtEmpregador + Environment.NewLine + "Verifique no cadastro do empregador");
				return;
			}
			// Fixed-width fields: CEI padded to 14 and the accountant's CRC number to 12 with '0',
			// and the company name to 150 with spaces, through the FuncoesXm padding helpers.
			cei = FuncoesXm.Espacoadireita(cei, 14, "0");
			string nrinscricaofonte = FuncoesXm.Espacoadireita(crccontador, 12, "0");
			string nomedoempregador = FuncoesXm.Espacoaesquerda(razaosocialempregador, 150, " ");
			string dtinicial = datainicio.Date.ToString("yyyy-MM-dd");
			string dtfinal = datafim.Date.ToString("yyyy-MM-dd");
			// ISO-8859-1 stores each accented letter as one byte, so the character widths produced
			// by padding equal the byte widths in the file.
			using (StreamWriter file = new StreamWriter(arquivoemissao, false, Encoding.GetEncoding("ISO-8859-1")))
			{
				//****************************************************************************************
				//Registro tipo 1
				//****************************************************************************************
				string identificadorrep = TxtIdentificadorREP.Text;
				// The REP number defaults to 1 padded to 9 and takes the entered identifier only
				// when that is numeric.
				string numerorep = FuncoesXm.Espacoadireita("1", 9, "0");
				if (identificadorrep != "" && FuncoesXm.IsNumeric(identificadorrep))
				{
					numerorep = FuncoesXm.Espacoadireita(identificadorrep, 9, "0");
				}
				string tipoidreprp = "3";
				string idreprp = "00BR5120220004054";
				string identificadorprograma = App.Globais.VersaoGeralApp;
				string cnpjsh = "11222333000181";
				// Header starts with NSR 000000000 and type 1, then employer type, number (14
				// wide), CEI, upper-cased name, the fixed REP id, period start and end, generation
				// stamp, the literal 0031, cnpjsh and 30 spaces; the CRC is computed over all of
				// that.
				string linha = "000000000" + "1" + tipoempregador.ToString() + FuncoesXm.Espacoaesquerda(idtEmpregador, 14, "0") + cei + nomedoempregador.ToUpper() + idreprp + dtinicial + dtfinal + detimegerado + "0031" + cnpjsh + FuncoesXm.Espacoaesquerda(" ", 30, " ");
				string crcEncontrado = FuncoesXm.RetornaCRC16String(linha);
				// The CRC string is padded to 4 and appended before the line break, so the newline
				// is never part of the checked text.
				linha = linha + FuncoesXm.Espacoadireita(crcEncontrado, 4, "0");
				linha = linha + Environment.NewLine;
				file.Write(linha);
				//****************************************************************************************
				//Registro tipo 2
				//****************************************************************************************
				string dtregvinc = Convert.ToDateTime(dataregistroempregador).ToString("yyyy-MM-dd") + "T" + "13:00:00" + ZZZZZ;
				// Type 2 opens with NSR 000000001 and '2', then the employer registration date at
				// a fixed 13:00:00 plus zone suffix, responsible CPF (14), employer type and
				// number, '00' with the CRC field, name (150) and municipality (100), closed by a
				// CRC. The registration date text is parsed with the device culture, so it must
				// match that culture's date format.
				linha = "0000000012";
				linha = linha + dtregvinc;
				linha = linha + FuncoesXm.Espacoadireita(CPFResponsavelEmpregador, 14, "0");
				linha = linha + tipoempregador.ToString() + FuncoesXm.Espacoaesquerda(idtEmpregador, 14, "0");
				linha = linha + "00" + nrinscricaofonte;
				linha = linha + FuncoesXm.Espacoaesquerda(razaosocialempregador, 150, " ");
				linha = linha + FuncoesXm.Espacoaesquerda(municipioempregador, 100, " ");
				crcEncontrado = FuncoesXm.RetornaCRC16String(linha);
				linha = linha + FuncoesXm.Espacoadireita(crcEncontrado, 4, "0");
				linha = linha + Environment.NewLine;
				file.Write(linha);
				//****************************************************************************************
				//Registro tipo 5
				//****************************************************************************************
				int NSR = 2;
				//Contador linha, enviado em Registro Trailler
				int ContadorRegistro05 = 0;
				// Only employees registered inside the period get a line, an NSR and a count.
				for (int t = 0; t <= listadadosfuncionarios.Count - 1; t++)
				{
					string idreg = listadadosfuncionarios[t].codigo.ToString();
					string datacadastro = listadadosfuncionarios[t].datacadastro;
					string cpffunc = listadadosfuncionarios[t].cpf;
					string pisfunc = listadadosfuncionarios[t].PIS;
					string nomecolaborador = listadadosfuncionarios[t].nome;
					cpffunc = cpffunc.Replace(".", "").Replace(" ", "").Replace("-", "");
					pisfunc = pisfunc.Replace(".", "").Replace(" ", "").Replace("-", "");
					// Registration dates are set to noon and accepted from datainicio up to
					// datafim plus one day at 00:00: with an end date of the 10th, a registration
					// on the 10th is inside and one on the 11th is not.
					DateTime datacolaborador = Convert.ToDateTime(datacadastro + " 12:00:00");
					string dtapartirde = datacolaborador.ToString("yyyy-MM-dd") + "T" + datacolaborador.ToString("HH:mm") + ":00" + ZZZZZ;
					bool estadentrodoperiodo = (datacolaborador >= datainicio & datacolaborador <= datafim.AddDays(1));
					if (estadentrodoperiodo == true)
					{
						ContadorRegistro05++;
						// NSR is formatted to 9 digits (2 gives 000000002), then type 5, the date,
						// 'I', CPF (12), name (52), employee code (4) and responsible CPF (11),
						// closed by a CRC.
						linha = NSR.ToString("00000000#") + "5";
						linha += dtapartirde;
						linha += "I";
						linha += FuncoesXm.Espacoadireita(cpffunc, 12, "0");
						linha += FuncoesXm.Espacoaesquerda(nomecolaborador, 52, " ");
						linha += FuncoesXm.Espacoadireita(idreg, 4, "0");
						linha += FuncoesXm.Espacoadireita(CPFResponsavelEmpregador, 11, "0");
						crcEncontrado = FuncoesXm.RetornaCRC16String(linha);
						linha += FuncoesXm.Espacoadireita(crcEncontrado, 4, "0");
						// NSR advances only when a line is written, so numbers stay contiguous
						// into the type 7 records.
						NSR++;
						linha += Environment.NewLine;
						file.Write(linha);
					}
				}
				//****************************************************************************************
				//Registro tipo 7
				//****************************************************************************************
				int ContadorRegistro06 = 0;
				// The type 7 loop sits in its own try so any bad punch cancels the run with a
				// message instead of leaving the page mid-run.
				int ContadorRegistro07 = 0;
				try
				{
					await Imgaguardando.RotateTo(360, 1000);
					Imgaguardando.Rotation = 0.0;
					for (int t = 0; t <= listadadosinseridos.Count - 1; t++)
					{
						// Returning inside the using block closes the partial file; nothing is
						// signed or shared.
						if (cancelaemissao == true)
						{
							Lblaguarde.Text = "Emissão Cancelada!";
							return;
						}
						Lblaguarde.Text = "Analisando Marcações..." + (t + 1).ToString("0#") + " de " + listadadosinseridos.Count.ToString("0#");
						ContadorRegistro07++;
						int codfunc = listadadosinseridos[t].codigofuncionario;
						string origemregistro = listadadosinseridos[t].origem;
						string justificativa = listadadosinseridos[t].motivo;
						// The CPF is looked up in the employee list by the punch's employee code
						// through FuncoesXm, then loses its punctuation.
						string cpfcolaborador = FuncoesXm.RetornaCPFFuncionarionaLista(codfunc, listadadosfuncionarios);
						cpfcolaborador = cpfcolaborador.Replace(".", "").Replace("-", "").Replace("/", "");
						string datanoformatop = listadadosinseridos[t].data;
						string horanoformatop = listadadosinseridos[t].hora;
						// Date and time text are joined and parsed with the device culture; a
						// parse failure goes to the catch below.
						DateTime dataHoramarcacao = Convert.ToDateTime(datanoformatop + " " + horanoformatop + ":00");
						string dataregistrook = dataHoramarcacao.ToString("yyyy-MM-dd") + "T" + dataHoramarcacao.ToString("HH:mm") + ":00" + ZZZZZ;
						// The same timestamp is written twice, on both sides of the 12-wide CPF.
						linha = NSR.ToString("00000000#") + "7";
						linha += dataregistrook;
						linha += FuncoesXm.Espacoadireita(cpfcolaborador, 12, "0");
						linha += dataregistrook;
						string tipoevento;
						// Origin '9' is written as event 01 and every other origin as 03.
						if (origemregistro == "9")
						{
							tipoevento = "01";
						}
						else
						{
							tipoevento = "03";
						}
						linha += tipoevento;
						// Flag 1 marks punches whose reason contains OFFLINE; the match is
						// case-sensitive.
						if (justificativa.IndexOf("OFFLINE") >= 0)
						{
							linha += "1";
						}
						else
						{
							linha += "0";
						}
						NSR++;
						// The string from Crypto.GenerateSHA256String over the line so far closes
						// the record in place of a CRC.
						string shapontodigital = Crypto.GenerateSHA256String(linha);
						linha += shapontodigital;
						linha += Environment.NewLine;
						file.Write(linha);
					}
				}
				catch (Exception errorInsert)
				{
					// Any failure while writing punches shows its message and resets the UI
					// through StopEmissao.
					DependencyService.Get<IMessage>().ShortAlert("EMISSÃO CANCELADA!" + Environment.NewLine + errorInsert.Message);
					StopEmissao();
					return;
				}
				//****************************************************************************************
				//Registro tipo 9
				//****************************************************************************************
				//Contador de linha 05
				//Contador de linha 7
				int QTD_Tipo2 = 1;
				// Trailer: nine 9s, then the type 2 count (always 1), two zero counts, and the
				// type 5, 6 and 7 counters, each 9 wide, ending with '9'.
				string registrotrailler = "999999999";
				registrotrailler += FuncoesXm.Espacoaesquerda(QTD_Tipo2.ToString(), 9, "0");
				registrotrailler += FuncoesXm.Espacoaesquerda("0", 9, "0");
				registrotrailler += FuncoesXm.Espacoaesquerda("0", 9, "0");
				registrotrailler += FuncoesXm.Espacoaesquerda(ContadorRegistro05.ToString(), 9, "0");
				registrotrailler += FuncoesXm.Espacoaesquerda(ContadorRegistro06.ToString(), 9, "0");
				registrotrailler += FuncoesXm.Espacoaesquerda(ContadorRegistro07.ToString(), 9, "0");
				registrotrailler += "9";
				registrotrailler += Environment.NewLine;
				file.Write(registrotrailler);
				file.Close();
			}
            // The finished file is read back whole with the same encoding, and that text is what
            // gets signed and rewritten.
            string readText = "";
			using (StreamReader asd = new StreamReader(arquivoemissao, Encoding.GetEncoding("ISO-8859-1")))
			{
				readText = asd.ReadToEnd();
			}
            // The certificate is searched by the option field when filled, else by the employer
            // number.
            string certSubject = idtEmpregador;
			if (TxtCNPJCERTIFICADO.Text.Trim() != "")
			{
				certSubject = TxtCNPJCERTIFICADO.Text;
			}
			// Sign returns null when no certificate subject matches; the file is then shared
			// unsigned.
			byte[] signature = Sign(readText, certSubject);
			if (signature != null)
			{
				// The signature bytes are decoded as UTF-8 text and its first 100 characters are
				// appended after the file content, rewriting the file from scratch.
				string sas = Encoding.UTF8.GetString(signature);
				sas = sas.Substring(0, 100);
				File.Delete(arquivoemissao);
				using (StreamWriter file = new StreamWriter(arquivoemissao, false, Encoding.GetEncoding("ISO-8859-1")))
				{
					file.Write(readText);
					file.Write(sas);
				}
			}
			else
			{
				// With no certificate found and an empty field, the employer number is shown
				// there; it is stored only when Salvar Opções is tapped.
				if (TxtCNPJCERTIFICADO.Text.Trim() == "")
				{
					TxtCNPJCERTIFICADO.Text = idtEmpregador;
				}
			}
			Lblaguarde.Text = "Arquivo Gerado com Sucesso!" + Environment.NewLine + arquivoemissao;
			DependencyService.Get<IMessage>().ShortAlert("Arquivo Gerado com Sucesso!");
			// The share sheet is awaited, and the progress icons are hidden only after it returns.
			ShareFileRequest asdf = new ShareFileRequest();
			asdf.Title = "PONTO DIGITAL NIMBUS" + Environment.NewLine + "ARQUIVOAFD";
			asdf.File = new ShareFile(arquivoemissao);
			await Share.RequestAsync(asdf);
			Imgaguardando.IsVisible = false;
			ImgStop.IsVisible = false;
		}
		/// <summary>
		/// Writes the AEJ: type 01 header, 02 device, 03 employees, 04 schedules, 05 punches, 06
		/// employee references, 07 hour-bank entries, 08 software details and 09 counts, with no
		/// CRC or hash on the lines. Re-reading, signing and sharing follow the same steps as the
		/// AFD builder. Everything sits in a try whose catch only hides the icons, so failures
		/// outside the punch loop end the run without a message.
		/// </summary>
		private async Task GerarArquivo_ELETRONICO_JORNADA_AEJ(DateTime datainicio, DateTime datafim, int codigoempresa)
		{
			try
			{
				Lblaguarde.Text = "Aguarde..." + Environment.NewLine + "Gerando Arquivo Eletrônico de Jornada" + Environment.NewLine + "Data início: " + datainicio.ToString("dd/MM/yyyy") + " Data Fim: " + datafim.ToString("dd/MM/yyyy");
				cancelaemissao = false;
				ImgStop.IsVisible = true;
				Imgaguardando.IsVisible = true;
				await Imgaguardando.RotateTo(360, 2000);
				Imgaguardando.Rotation = 0.0;
				DadosHorarios dadoshorarios = new DadosHorarios();
				DadosInseridos dadosinseridos = new DadosInseridos();
				DadosDesconsiderados dadosdesconsiderados = new DadosDesconsiderados();
				DadosEmpresas dadosempresas = new DadosEmpresas();
				DadosFuncionarios dadosfuncionarios = new DadosFuncionarios();
				int tipobase = App.Globais.tipobase;
				string conexao = App.Globais.ConexaoClienteCrypt;
				string DirTemporario = FileSystem.AppDataDirectory;
				string arquivoemissao = Path.Combine(DirTemporario, "AEJ_" + DateTime.Now.ToString("ddMMyyyyhhmmss") + ".txt");
				// Employees are filtered by the chosen company; schedules, punches, disregarded
				// entries and monthly workloads are loaded with 0 or empty filters for the period.
				List<ItemEmpresas> listadadosempresa = dadosempresas.RetornaDadosEmpresas(codigoempresa, false, tipobase, conexao);
				List<ItemFuncionarios> listadadosfuncionarios = dadosfuncionarios.RetornaDadosFuncionarios(0, "", "", "", false, codigoempresa, tipobase, conexao);
				List<ItemHorarios> listadadoshorarios = dadoshorarios.RetornaDadosHorarios(0, "", tipobase, conexao);
				List<string> listadadosinseridos = dadosinseridos.Retornalistainseridosnoperiodo(datainicio, datafim, tipobase, conexao);
				List<ItemDesconsiderado> listadadosdesconsiderados = dadosdesconsiderados.Retornalistadesconsideradosnoperiodo(0, datainicio, datafim, tipobase, conexao);
				string anodatainicio = datainicio.Year.ToString();
				string anodatafim = datafim.Year.ToString();
				DadosCargaporMes dadoscargapormes = new DadosCargaporMes();
				List<ItemCargaporMes> listacargaporMes = new List<ItemCargaporMes>();
				listacargaporMes = dadoscargapormes.RetornaDadosCargaporMes(0, "", "", tipobase, conexao);
				int tipoempregador = 1;
				// Company fields come from the first row; an empty list throws here and lands in
				// the outer catch.
				string tipoempregador2 = listadadosempresa[0].tipopessoa.ToString();
				string CNPJEMPREGADOR = listadadosempresa[0].cnpj;
				string cei = listadadosempresa[0].cei;
				string crccontador = listadadosempresa[0].crccontador;
				string razaosocialempregador = listadadosempresa[0].razaosocial;
				string idtEmpregador = CNPJEMPREGADOR.Replace("/", "").Replace(" ", "").Replace("-", "").Replace(".", "").Replace("\\", "");
				if (idtEmpregador.Length == 15)
				{
					idtEmpregador = idtEmpregador.Substring(1);
				}
				if (tipoempregador2 == "0")
				{
					tipoempregador = 2;
				}
				if (idtEmpregador.Length != 11 && idtEmpregador.Length != 14)
				{
					DependencyService.Get<IMessage>().ShortAlert("CNPJ ou CNPJ INVÁLIDO:" + idtEmpregador + Environment.NewLine + "Verifique no cadastro do empregador");
					return;
				}
				cei = FuncoesXm.Espacoadireita(cei, 14, "0");
				string nrinscricaofonte = FuncoesXm.Espacoadireita(crccontador, 12, "0");
				string nomedoempregador = FuncoesXm.Espacoaesquerda(razaosocialempregador, 150, " ");
				string dtinicial = datainicio.Date.ToString("yyyy-MM-dd");
				string dtfinal = datafim.Date.ToString("yyyy-MM-dd");
				// Same offset derivation as the AFD builder: a +02:00 zone gives sign '+', 2 hours
				// and ZZZZZ '+0200'.
				string fusohorario = "-3";
				if (!string.IsNullOrEmpty(timezonePicker.SelectedItem as string))
				{
					TimeSpan uTC_RelPre = TimeZoneInfo.FindSystemTimeZoneById(timezonePicker.SelectedItem as string).BaseUtcOffset;
					fusohorario = (uTC_RelPre.Hours >= 0 ? string.Format("UTC+{0}", uTC_RelPre.Hours) : string.Format("UTC{0}", uTC_RelPre.Hours)).Replace("UTC", "");
				}
				string sinal = "+";
				if (fusohorario.IndexOf("-") >= 0)
				{
					sinal = "-";
				}
				int qtdhorasfuso = Convert.ToInt16(fusohorario.Replace("-", ""));
				DateTime dtAgora = DateTime.Today;
				dtAgora = dtAgora.AddHours(qtdhorasfuso);
				string zona_fusohorario = sinal + dtAgora.ToString("HHmm");
				string ZZZZZ = zona_fusohorario;
				string detimegerado = DateTime.Now.ToString("yyyy-MM-dd") + "T" + DateTime.Now.ToString("HH:mm") + ":00" + ZZZZZ;
				string emitente = "001"; //de acordo com 4.6, figura 1, 001 - Empregador/Registrador
				using (StreamWriter file = new StreamWriter(arquivoemissao, false, Encoding.GetEncoding("ISO-8859-1")))
				{
					//****************************************************************************************
					//Registro tipo 1
					//****************************************************************************************
					string linha;
					// Header: '01', employer type, number, CEI, CRC number field, upper-cased
					// name, period, generation stamp, zone and emitter, joined with no separators.
					linha = "01" + tipoempregador.ToString();
					linha += idtEmpregador + cei + nrinscricaofonte + nomedoempregador.ToUpper() + dtinicial + dtfinal + detimegerado + zona_fusohorario + emitente;
					linha += Environment.NewLine;
					file.Write(linha);
					//****************************************************************************************
					//Registro tipo 2
					//****************************************************************************************
					linha = "02";
					string identificadorrep = TxtIdentificadorREP.Text;
					string numerorep = FuncoesXm.Espacoadireita("1", 9, "0");
					if (identificadorrep != "" && FuncoesXm.IsNumeric(identificadorrep))
					{
						numerorep = FuncoesXm.Espacoadireita(identificadorrep, 9, "0");
					}
					string tipoidreprp = "3";
					string idreprp = "00BR5120220004054";
					// Written as '02', the 9-digit REP number, id type 3 and the fixed id;
					// numerorep is reused at the end of every type 05 prefix.
					linha = "02" + numerorep + tipoidreprp + idreprp;
					linha += Environment.NewLine;
					file.Write(linha);
					//****************************************************************************************
					//Registro tipo 3
					//****************************************************************************************
					linha = "03";
					int ContadorRegistro03 = 0;
					// One '03' line per company employee: code (9), CPF digits (11) and name
					// (150).
					for (int t = 0; t <= listadadosfuncionarios.Count - 1; t++)
					{
						ContadorRegistro03++;
						string idreg = listadadosfuncionarios[t].codigo.ToString();
						string cpffunc = listadadosfuncionarios[t].cpf;
						string nomecolaborador = listadadosfuncionarios[t].nome;
						cpffunc = cpffunc.Replace(".", "").Replace(" ", "").Replace("-", "");
						linha = "03" + FuncoesXm.Espacoaesquerda(idreg, 9, "0") + FuncoesXm.Espacoaesquerda(cpffunc, 11, "0") + FuncoesXm.Espacoaesquerda(nomecolaborador, 150, " ");
						linha += Environment.NewLine;
						file.Write(linha);
					}
					//****************************************************************************************
					//Registro tipo 4
					//****************************************************************************************
					linha = "04";
					int ContadorRegistro04_1 = 0;
					// One '04' line per schedule: workload code (30), daily minutes (12) and the
					// four times with their colons removed.
					for (int t = 0; t <= listadadoshorarios.Count - 1; t++)
					{
						ContadorRegistro04_1++;
						string chdiario = listadadoshorarios[t].CH;
						chdiario = FuncoesXm.Espacoadireita(chdiario, 30, "0");
						string entrada01 = listadadoshorarios[t].entrada01;
						string saida01 = listadadoshorarios[t].saida01;
						string entrada02 = listadadoshorarios[t].entrada02;
						string saida02 = listadadoshorarios[t].saida02;
						// The daily total comes from FuncoesXm as h:mm:ss text; '24:00:00' becomes
						// '00:00:00' because DateTime parsing rejects hour 24, so a 24-hour total
						// is written as 0 minutes. For '08:00:00' TotalMinutes is 480.
						string totaltdiario = FuncoesXm.TempoTotalAserTrabalhadoCh(entrada01, saida01, entrada02, saida02);
						if (totaltdiario == "24:00:00") totaltdiario = "00:00:00";
						TimeSpan time = Convert.ToDateTime(totaltdiario).TimeOfDay;
						double minutes = time.TotalMinutes;

						entrada01 = entrada01.Replace(":", "");
						saida01 = saida01.Replace(":", "");
						entrada02 = entrada02.Replace(":", "");
						saida02 = saida02.Replace(":", "");

						linha = "04" + chdiario + FuncoesXm.Espacoaesquerda(minutes.ToString(), 12, "0") + entrada01 + saida01 + entrada02 + saida02;
						linha += Environment.NewLine;
						file.Write(linha);
					}
					//****************************************************************************************
					//Registro tipo 5
					//****************************************************************************************
					int ContadorRegistro05_1 = 0;
					// Holds (employee, date-time text) pairs of punches already numbered, read
					// back by RetornaTotalSequenciamarcacoes.
					List<string> listamarcacoes = new List<string>();
					try
					{
						// Punches arrive as a flat string list in groups of six: offset 1 date, 2
						// time, 3 employee value, 4 reason, 5 event type; offset 0 isn't read. A
						// length that isn't a multiple of six runs past the end on the last group
						// and lands in the catch.
						for (int t = 0; t <= listadadosinseridos.Count - 1; t += 6)
						{
							if (cancelaemissao == true)
							{
								Lblaguarde.Text = "Emissão Cancelada!";
								return;
							}
							Lblaguarde.Text = "Analisando Marcações...";
							// Only the punches of the employees written in the '03' lines.
							if (!listadadosfuncionarios.Exists(f => f.codigo.ToString() == listadadosinseridos[t + 3])) continue;
							//contador contar as linhas 05
							ContadorRegistro05_1++;
							string codigocolaborador = listadadosinseridos[t + 3];
							string datanoformatop = listadadosinseridos[t + 1];
							string horanoformatop = listadadosinseridos[t + 2];
							string tipoevento = listadadosinseridos[t + 5];
							string motivo = listadadosinseridos[t + 4];
							DateTime dataHoramarcacao = Convert.ToDateTime(datanoformatop + " " + horanoformatop + ":00");
							string dataregistrook = dataHoramarcacao.ToString("yyyy-MM-dd") + "T" + dataHoramarcacao.ToString("HH:mm") + ":00" + ZZZZZ;
							// Prefix: '05', the employee value padded to 9, the timestamp with
							// zone, and the REP number.
							linha = "05" + FuncoesXm.Espacoaesquerda(codigocolaborador, 9, "0") + dataregistrook + numerorep;

							string tipomarcacao = "E";
							int totalsequenciaacima = 0;
							string codigohorariocontratual = " ";
							// Unless the FuncoesXm check finds this HH:mm among the disregarded
							// entries for the employee and date, the punch goes into
							// listamarcacoes and gets numbered; a disregarded punch gets 'D',
							// keeps sequence 0 and doesn't count toward later numbers.
							if (FuncoesXm.Verificaseexistehoradesconsideradanalista(FuncoesXm.Retornalistadesconsideradosnadatafuncionarionalista(Convert.ToInt32(codigocolaborador), dataHoramarcacao, listadadosdesconsiderados), dataHoramarcacao.ToString("HH:mm")) == false)
							{
								listamarcacoes.Add(codigocolaborador);
								listamarcacoes.Add(dataHoramarcacao.ToString());
								// The sequence counts kept punches for this employee on this date
								// so far, this one included, in list order: 1 and 3 are odd and
								// give 'E', 2 and 4 give 'S'.
								totalsequenciaacima = RetornaTotalSequenciamarcacoes(listamarcacoes, codigocolaborador, dataHoramarcacao.Date);
								if ((totalsequenciaacima % 2) != 0)
								{
									tipomarcacao = "E";
								}
								else
								{
									tipomarcacao = "S";
								}
								// Only the day's first punch carries the workload code from
								// Retornachdodianalista, with the employee's cargahoraria parsed
								// as an int; a null or blank value gives '0000'. Either way it is
								// padded to 30, and every other punch gets 30 spaces.
								if ((totalsequenciaacima == 1) && (tipomarcacao == "E"))
								{
									string carghoraria = RetornaCargaHorariaFuncionarionaLista(codigocolaborador, listadadosfuncionarios);
									if (carghoraria != null && carghoraria.Trim() != "")
									{
										codigohorariocontratual = FuncoesXm.Retornachdodianalista(dataHoramarcacao, Convert.ToInt32(carghoraria), listacargaporMes);
									}
									else
									{
										codigohorariocontratual = "0000";
									}
									codigohorariocontratual = FuncoesXm.Espacoaesquerda(codigohorariocontratual, 30, " ");
								}
								else
								{
									codigohorariocontratual = FuncoesXm.Espacoaesquerda(" ", 30, " ");
								}
							}
							else
							{
								tipomarcacao = "D";
							}
							linha += tipomarcacao;
							// The '00#' format pads to three digits: 1 gives 001, and a 'D' punch
							// gives 000.
							linha += totalsequenciaacima.ToString("00#");
							// Event type '4' is written as 'I' and always carries the reason;
							// other types are 'O' and carry the reason only when disregarded, else
							// 150 spaces.
							if (tipoevento == "4")
							{
								linha += "I";
								linha += codigohorariocontratual;
								linha += FuncoesXm.Espacoaesquerda(motivo, 150, " ");
							}
							else
							{
								linha += "O";
								linha += codigohorariocontratual;
								if (tipomarcacao == "D")
								{
									linha += FuncoesXm.Espacoaesquerda(motivo, 150, " ");
								}
								else
								{
									linha += FuncoesXm.Espacoaesquerda(" ", 150, " ");
								}
							}
							linha += Environment.NewLine;
							file.Write(linha);
						}
					}
					catch (Exception eqd)
					{
						DependencyService.Get<IMessage>().ShortAlert("EMISSÃO CANCELADA!" + Environment.NewLine + eqd.Message);
						StopEmissao();
						return;
					}
					//****************************************************************************************
					//Registro tipo 6
					//****************************************************************************************
					int ContadorRegistro06 = 0;
					int ContadorLinhaRegistro06Encontrada = 0;
					// One '06' line per employee: code (9) and the rg field without punctuation,
					// padded to 30.
					for (int it = 0; it <= listadadosfuncionarios.Count - 1; it++)
					{
						if (cancelaemissao == true)
						{
							Lblaguarde.Text = "Emissão Cancelada!";
							return;
						}
						ContadorRegistro06++;
						string idreg = listadadosfuncionarios[it].codigo.ToString();
						string cpffunc = listadadosfuncionarios[it].rg;
						cpffunc = cpffunc.Replace(".", "").Replace(" ", "").Replace("-", "");
						string nomecolaborador = listadadosfuncionarios[it].nome;
						linha = "06" + FuncoesXm.Espacoaesquerda(idreg, 9, "0") + FuncoesXm.Espacoaesquerda(cpffunc, 30, " ");
						linha += Environment.NewLine;
						file.Write(linha);
					}
					//****************************************************************************************
					//Registro tipo 7
					//****************************************************************************************
					int ContadorRegistro08 = 0;
					// Hour-bank entries in the period become '07' lines: code (9), literal '3',
					// start date (10), minutes from FuncoesXm (12), and 1 for a '+' entry or 2 for
					// any other. ContadorLinhaRegistro06Encontrada counts them and feeds the type
					// 7 total in the trailer.
					DadosBancodeHoras dadosbanco = new DadosBancodeHoras();
					List<ItemBancodeHoras> listadebanco = dadosbanco.RetornaDadosBancodeHorasPorPeriodo(datainicio, datafim, tipobase, conexao);
					if (listadebanco != null && listadebanco.Count > 0)
					{
						for (int i = 0; i <= listadebanco.Count - 1; i++)
						{
							ContadorLinhaRegistro06Encontrada++;
							string codfuncionario = listadebanco[i].codfuncionario;
							codfuncionario = FuncoesXm.Espacoaesquerda(codfuncionario, 9, "0");
							int tempo = FuncoesXm.ConverteHoraParaMinutos(listadebanco[i].tempo);
							string datadobancodehoras = listadebanco[i].datainicio;
							linha = "07" + codfuncionario + "3";
							linha += FuncoesXm.Espacoaesquerda(datadobancodehoras, 10, "0");
							linha += FuncoesXm.Espacoaesquerda(tempo.ToString(), 12, "0");
							if (listadebanco[i].tipo.ToString() == "+")
							{
								linha += "1";
							}
							else
							{
								linha += "2";
							}
							linha += Environment.NewLine;
							file.Write(linha);
						}
					}
					//****************************************************************************************
					//Registro tipo 8
					//****************************************************************************************
					string cabneco = "Ponto Digital Nimbus";
					// The '08' line pads the product label and the name to 150, the version to 8
					// and the e-mail to 50, with persoh and cnpjsh between them.
					string versao = App.Globais.VersaoGeralApp;
					string persoh = "1";
					string cnpjsh = "11222333000181";
					string nome = "NIMBUS TECNOLOGIAS";
					string email = "contato@nimbus.example";
					linha = "08" + FuncoesXm.Espacoaesquerda(cabneco, 150, " ") + FuncoesXm.Espacoadireita(versao, 8, " ") + persoh + cnpjsh + FuncoesXm.Espacoaesquerda(nome, 150, " ") + FuncoesXm.Espacoaesquerda(email, 50, " ");
					linha += Environment.NewLine;
					file.Write(linha);
					ContadorRegistro08++;
					//****************************************************************************************
					//Registro tipo 9
					//****************************************************************************************
					int qtdreg1, qtdreg2, qtdreg3, qtdreg4, qtdreg5, qtdreg6, qtdreg7, qtdreg8;
					// Trailer '09' lists the counts for types 1 to 8 in order, each padded to 9;
					// types 1 and 2 always have one line.
					qtdreg1 = 1;
					qtdreg2 = 1;
					qtdreg3 = ContadorRegistro03;
					qtdreg4 = ContadorRegistro04_1;
					qtdreg5 = ContadorRegistro05_1;
					qtdreg6 = ContadorRegistro06;
					qtdreg7 = ContadorLinhaRegistro06Encontrada;
					qtdreg8 = ContadorRegistro08;
					string linhafinal = "09" + FuncoesXm.Espacoaesquerda(qtdreg1.ToString(), 9, "0");
					linhafinal += FuncoesXm.Espacoaesquerda(qtdreg2.ToString(), 9, "0");
					linhafinal += FuncoesXm.Espacoaesquerda(qtdreg3.ToString(), 9, "0");
					linhafinal += FuncoesXm.Espacoaesquerda(qtdreg4.ToString(), 9, "0");
					linhafinal += FuncoesXm.Espacoaesquerda(qtdreg5.ToString(), 9, "0");
					linhafinal += FuncoesXm.Espacoaesquerda(qtdreg6.ToString(), 9, "0");
					linhafinal += FuncoesXm.Espacoaesquerda(qtdreg7.ToString(), 9, "0");
					linhafinal += FuncoesXm.Espacoaesquerda(qtdreg8.ToString(), 9, "0");
					linhafinal += Environment.NewLine;
					file.Write(linhafinal);
					file.Close();
				}
				// From here the steps match the AFD builder: read back, sign if a certificate
				// matches, append 100 characters, share.
				Lblaguarde.Text = "Dados Tratados com Sucesso!";
				string readText = "";
				using (StreamReader asd = new StreamReader(arquivoemissao, Encoding.GetEncoding("ISO-8859-1")))
				{
					readText = asd.ReadToEnd();
				}
				string certSubject = idtEmpregador;
				if (TxtCNPJCERTIFICADO.Text.Trim() != "")
				{
					certSubject = TxtCNPJCERTIFICADO.Text;
				}
				byte[] signature = Sign(readText, certSubject);
				if (signature != null)
				{
					string sas = Encoding.UTF8.GetString(signature);
					sas = sas.Substring(0, 100);
					File.Delete(arquivoemissao);
					using (StreamWriter file = new StreamWriter(arquivoemissao, false, Encoding.GetEncoding("ISO-8859-1")))
					{
						file.Write(readText);
						file.Write(sas);
					}
				}
				else
				{
					if (TxtCNPJCERTIFICADO.Text.Trim() == "")
					{
						TxtCNPJCERTIFICADO.Text = idtEmpregador;
					}
				}
				DependencyService.Get<IMessage>().ShortAlert("Arquivo Gerado com Sucesso!");
				ShareFileRequest asdf = new ShareFileRequest();
				asdf.Title = "PONTO DIGITAL NIMBUS" + Environment.NewLine + "ARQUIVOAEJ";
				asdf.File = new ShareFile(arquivoemissao);
				await Share.RequestAsync(asdf);
				Imgaguardando.IsVisible = false;
				ImgStop.IsVisible = false;
			}
			catch (Exception)
			{
				// Reached by failures such as an empty company list or an unparsable schedule
				// total; only the progress icons are hidden.
				Imgaguardando.IsVisible = false;
				ImgStop.IsVisible = false;
			}
		}
		/// <summary>
		/// Compares each employee's codigo as text with the given value and returns that employee's
		/// cargahoraria, possibly null; returns '0' for an empty list or no match.
		/// </summary>
		private string RetornaCargaHorariaFuncionarionaLista(string codigofuncionario, List<ItemFuncionarios> listadadosfuncionarios)
		{
			if (listadadosfuncionarios == null || listadadosfuncionarios.Count == 0)
			{
				return "0";
			}
			for (int i = 0; i < listadadosfuncionarios.Count; i++)
			{
				if (listadadosfuncionarios[i].codigo.ToString() == codigofuncionario)
				{
					return listadadosfuncionarios[i].cargahoraria;
				}
			}
			return "0";
		}
		/// <summary>
		/// Formats minutes as hours:minutes with at least two hour digits: 125 gives 02:05 and 6000
		/// gives 100:00.
		/// </summary>
		private string horasemminutos(int minutos)
		{
			int hr = minutos / 60;
			int min = minutos % 60;
			string strhoras = string.Format("{0:#0#}:{1:00}", hr, min);
			return strhoras;
		}
		/// <summary>
		/// Walks the list as (employee, date-time text) pairs and counts those for the given
		/// employee on the given date. The text was made with DateTime.ToString and is parsed back
		/// with Convert.ToDateTime, both under the device culture.
		/// </summary>
		private int RetornaTotalSequenciamarcacoes(List<string> listamarcacoes, string codigofuncionario, DateTime data)
		{
			int contadormarcacoes = 0;
			for (int i = 0; i <= listamarcacoes.Count - 1; i += 2)
			{
				if (codigofuncionario == listamarcacoes[i] & data.Date == Convert.ToDateTime(listamarcacoes[i + 1]).Date)
				{
					contadormarcacoes = contadormarcacoes + 1;
				}
			}
			return contadormarcacoes;
		}
		/// <summary>
		/// Checks a signature with the public key of a certificate file, hashing the UTF-16 bytes
		/// of text with SHA-1 exactly as Sign does; the key must be an RSACryptoServiceProvider or
		/// the cast throws.
		/// </summary>
		public static bool Verify(string text, byte[] signature, string certPath)
		{
			X509Certificate2 cert2 = new X509Certificate2(certPath);
			RSACryptoServiceProvider publickey = (RSACryptoServiceProvider)cert2.PublicKey.Key;

			SHA1Managed Hashing = new SHA1Managed();
			byte[] dataBytes = new UnicodeEncoding().GetBytes(text);
			byte[] hash = Hashing.ComputeHash(dataBytes);
			return publickey.VerifyHash(hash, CryptoConfig.MapNameToOID("SHA1"), signature);
		}
		/// <summary>
		/// Takes the first certificate in the current user's personal store whose Subject contains
		/// certSubject, uses its RSA private key, and signs (PKCS#1) the SHA-1
		/// hash of the UTF-16 bytes of text. Returns null when no subject matches; when several
		/// match, store order decides.
		/// </summary>
		public static byte[] Sign(string text, string certSubject)
		{
			// Access Personal (MY) certificate store of current user
			X509Store my = new X509Store(StoreName.My, StoreLocation.CurrentUser);
			my.Open(OpenFlags.ReadOnly);

			// Find the certificate we'll use to sign
			RSA csp = null;
			foreach (X509Certificate2 cert in my.Certificates)
			{
				if (cert.Subject.Contains(certSubject))
				{
					// We found it.
					// Get its RSA private key (PrivateKey is an RSACryptoServiceProvider only on
					// .NET Framework and Mono)

					csp = cert.GetRSAPrivateKey();
					break;
				}
			}
			if (csp == null)
			{
				return null;
			}

			// Hash the data
			SHA1Managed sha1 = new SHA1Managed();
			// UnicodeEncoding yields UTF-16 little-endian bytes, so the hash covers the text as
			// characters, not the ISO-8859-1 bytes stored in the file.
			byte[] data = new UnicodeEncoding().GetBytes(text);
			byte[] hash = sha1.ComputeHash(data);

			// Sign the hash
			return csp.SignHash(hash, HashAlgorithmName.SHA1, RSASignaturePadding.Pkcs1);
		}
		/// <summary>
		/// The running builder sees the raised flag at its next loop pass.
		/// </summary>
		private void CmdStop_Clicked(object sender, EventArgs e)
		{
			DependencyService.Get<IMessage>().ShortAlert("Cancelamento Solicitado!");
			StopEmissao();
		}
		/// <summary>
		/// Shared by the stop button, the load failures and the punch catch: raises the flag, hides
		/// the progress icons and clears the message.
		/// </summary>
		private void StopEmissao()
		{
			cancelaemissao = true;
			ImgStop.IsVisible = false;
			Imgaguardando.IsVisible = false;
			Lblaguarde.Text = "";
		}
		/// <summary>
		/// Values are trimmed before saving, and no selected zone is stored as empty, which the
		/// constructor then skips on restore; saving also brings the main frame back.
		/// </summary>
		private void CmdSalvarOpcoes_Clicked(object sender, EventArgs e)
		{
			Preferences.Set("IdentificadorREP", TxtIdentificadorREP.Text.Trim());
			Preferences.Set("CNPJCERTIFICADO", TxtCNPJCERTIFICADO.Text.Trim());
			Preferences.Set("ZonaFusoHorario", timezonePicker.SelectedItem?.ToString() ?? string.Empty);
			DependencyService.Get<IMessage>().ShortAlert("OPÇÕES GRAVADAS com Sucesso!");
			FrameOpcoes.IsVisible = false;
			FramePrincipal.IsVisible = true;
		}
	}
}
