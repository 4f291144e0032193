/*
 * Saves the settings page both on the device and on the server. CmdSalvarDadosServidor_Clicked
 * first runs the local save. It then clears the CONFIGURACOES group through DadosConfiguracoes and
 * writes each setting back as one ItemConfiguracoes, folding every result into one flag that picks
 * the closing snackbar. SalvarConfiguraCoesLocal writes the switches and the report choice to
 * Preferences as "True"/"False" text, sets App.Globais.ModoRelatorio, writes or clears the SMTP
 * entries, and pops the page.
 */
using System;
using Xamarin.Forms;

namespace Ponto_Digital_GPS.Views
{
	public partial class Opcoes
	{
		async void CmdSalvarDadosServidor_Clicked(System.Object sender, System.EventArgs e)
		{
			// This call is not awaited. It runs synchronously up to its await on PopAsync, so
			// Preferences are already written before the reads below. With the SMTP switch off, it
			// has also emptied the four SMTP entries, so the server then receives empty strings
			// for them.
			SalvarConfiguraCoesLocal(); //Salva local e em memoria na tabela Globais

			// Only a non-empty password is encrypted. An empty one is stored empty, which matches
			// CmdRestaurarDadosServidor_Clicked, since that handler decrypts only non-empty
			// values.
			string senha = PasswordEntry.Text.Trim();
			if (senha != "")
				senha = ClsTripleDES.Encrypt(senha);

			Ponto_Digital_GPS.ClassesBD.DadosConfiguracoes dc = new Ponto_Digital_GPS.ClassesBD.DadosConfiguracoes();
			// Runs before any write, so each save refills a CONFIGURACOES group that has just been
			// cleared.
			dc.LimparConfiguracoes("CONFIGURACOES", App.Globais.tipobase, App.Globais.ConexaoClienteCrypt);
			// Starts true and is ANDed with every write's result, so one failed write makes it
			// false. The &= always evaluates its right side, so the remaining writes still run
			// after a failure.
			bool gravado = true;

			Ponto_Digital_GPS.Models.ItemConfiguracoes item = new Ponto_Digital_GPS.Models.ItemConfiguracoes();
			item.tipo = "CONFIGURACOES";
			item.chave = "serverAddress";
			item.valorstring = ServerAddressEntry.Text.Trim();
			gravado &= dc.GravarConfiguracoes(item, App.Globais.tipobase, App.Globais.ConexaoClienteCrypt);

			item = new Ponto_Digital_GPS.Models.ItemConfiguracoes();
			item.tipo = "CONFIGURACOES";
			item.chave = "port";
			item.valorstring = PortEntry.Text.Trim();
			gravado &= dc.GravarConfiguracoes(item, App.Globais.tipobase, App.Globais.ConexaoClienteCrypt);

			item = new Ponto_Digital_GPS.Models.ItemConfiguracoes();
			item.tipo = "CONFIGURACOES";
			item.chave = "username";
			item.valorstring = UsernameEntry.Text.Trim();
			gravado &= dc.GravarConfiguracoes(item, App.Globais.tipobase, App.Globais.ConexaoClienteCrypt);

			item = new Ponto_Digital_GPS.Models.ItemConfiguracoes();
			item.tipo = "CONFIGURACOES";
			item.chave = "password";
			item.valorstring = senha;
			gravado &= dc.GravarConfiguracoes(item, App.Globais.tipobase, App.Globais.ConexaoClienteCrypt);

			item = new Ponto_Digital_GPS.Models.ItemConfiguracoes();
			item.tipo = "CONFIGURACOES";
			item.chave = "remetente";
			item.valorstring = RemetenteEntry.Text.Trim();
			gravado &= dc.GravarConfiguracoes(item, App.Globais.tipobase, App.Globais.ConexaoClienteCrypt);

			// The default "0" means HTML. PNG is tested last, so it wins if both PDF and PNG are
			// checked.
			string opcao = "0";
			if (OptPDF.IsChecked)
				opcao = "1";
			if (OptPNG.IsChecked)
				opcao = "2";

			item = new Ponto_Digital_GPS.Models.ItemConfiguracoes();
			item.tipo = "CONFIGURACOES";
			item.chave = "opcaomodorelatorio";
			item.valorstring = opcao;
			gravado &= dc.GravarConfiguracoes(item, App.Globais.tipobase, App.Globais.ConexaoClienteCrypt);

			// The operating mode is always written as "0", whatever the page shows.
			string opcao_0 = "0";

			item = new Ponto_Digital_GPS.Models.ItemConfiguracoes();
			item.tipo = "CONFIGURACOES";
			item.chave = "opcaomodofuncionamento";
			item.valorstring = opcao_0;
			gravado &= dc.GravarConfiguracoes(item, App.Globais.tipobase, App.Globais.ConexaoClienteCrypt);

			// Switch settings go in valorbool rather than valorstring. The restore handler reads
			// them back with 2 as its last argument.
			Boolean habilita = false;
			if (chkhabilitabiometria.IsToggled)
				habilita = true;

			item = new Ponto_Digital_GPS.Models.ItemConfiguracoes();
			item.tipo = "CONFIGURACOES";
			item.chave = "habilitabiometria";
			item.valorbool = habilita;
			gravado &= dc.GravarConfiguracoes(item, App.Globais.tipobase, App.Globais.ConexaoClienteCrypt);

			habilita = false;
			if (chkhabilitaQRCODE.IsToggled)
				habilita = true;

			item = new Ponto_Digital_GPS.Models.ItemConfiguracoes();
			item.tipo = "CONFIGURACOES";
			item.chave = "habilitaQRCODE";
			item.valorbool = habilita;
			gravado &= dc.GravarConfiguracoes(item, App.Globais.tipobase, App.Globais.ConexaoClienteCrypt);

			habilita = false;
			if (chkhabilitafaceid.IsToggled)
				habilita = true;

			item = new Ponto_Digital_GPS.Models.ItemConfiguracoes();
			item.tipo = "CONFIGURACOES";
			item.chave = "habilitafaceid";
			item.valorbool = habilita;
			gravado &= dc.GravarConfiguracoes(item, App.Globais.tipobase, App.Globais.ConexaoClienteCrypt);

			habilita = false;
			if (chkhabilitareconhecimento.IsToggled)
				habilita = true;

			item = new Ponto_Digital_GPS.Models.ItemConfiguracoes();
			item.tipo = "CONFIGURACOES";
			item.chave = "habilitareconhecimento";
			item.valorbool = habilita;
			gravado &= dc.GravarConfiguracoes(item, App.Globais.tipobase, App.Globais.ConexaoClienteCrypt);

			habilita = false;
			if (chkfotografaponto.IsToggled)
				habilita = true;

			item = new Ponto_Digital_GPS.Models.ItemConfiguracoes();
			item.tipo = "CONFIGURACOES";
			item.chave = "fotografaponto";
			item.valorbool = habilita;
			gravado &= dc.GravarConfiguracoes(item, App.Globais.tipobase, App.Globais.ConexaoClienteCrypt);

			habilita = false;
			if (chkhabilitabarras.IsToggled)
				habilita = true;

			item = new Ponto_Digital_GPS.Models.ItemConfiguracoes();
			item.tipo = "CONFIGURACOES";
			item.chave = "habilitabarras";
			item.valorbool = habilita;
			gravado &= dc.GravarConfiguracoes(item, App.Globais.tipobase, App.Globais.ConexaoClienteCrypt);

			habilita = false;
			if (chkquadrante.IsToggled)
				habilita = true;

			item = new Ponto_Digital_GPS.Models.ItemConfiguracoes();
			item.tipo = "CONFIGURACOES";
			item.chave = "VerificaQuadrante";
			item.valorbool = habilita;
			gravado &= dc.GravarConfiguracoes(item, App.Globais.tipobase, App.Globais.ConexaoClienteCrypt);


			// Either message shows for 3000 ms, after all the writes have finished.
			if (gravado)
				await SnackbarHelper.ShowAsync("Configurações GRAVADAS com Sucesso no Servidor!", 3000);
			else
				await SnackbarHelper.ShowAsync("Configurações NÃO GRAVADAS no Servidor!", 3000);
		} //Fim CmdSalvarDadosServidor_Clicked

		/// <summary>
		/// Called without await by both save buttons, so callers continue once this method reaches
		/// PopAsync.
		/// </summary>
		async void SalvarConfiguraCoesLocal()
		{
			string opcao = "0";
			if (OptPDF.IsChecked)
				opcao = "1";
			if (OptPNG.IsChecked)
				opcao = "2";

			//Salva em Preferencias:

			Xamarin.Essentials.Preferences.Set("OPCOESTexto01", opcao);

			if (chkhabilitabiometria.IsToggled)
				Xamarin.Essentials.Preferences.Set("habilitabiometria", "True");
			else
				Xamarin.Essentials.Preferences.Set("habilitabiometria", "False");

			if (chkhabilitaQRCODE.IsToggled)
				Xamarin.Essentials.Preferences.Set("habilitaQRCODE", "True");
			else
				Xamarin.Essentials.Preferences.Set("habilitaQRCODE", "False");

			if (chkhabilitafaceid.IsToggled)
				Xamarin.Essentials.Preferences.Set("habilitafaceid", "True");
			else
				Xamarin.Essentials.Preferences.Set("habilitafaceid", "False");

			if (chkhabilitareconhecimento.IsToggled)
				Xamarin.Essentials.Preferences.Set("habilitareconhecimento", "True");
			else
				Xamarin.Essentials.Preferences.Set("habilitareconhecimento", "False");

			if (chkfotografaponto.IsToggled)
				Xamarin.Essentials.Preferences.Set("fotografaponto", "True");
			else
				Xamarin.Essentials.Preferences.Set("fotografaponto", "False");

			if (chkhabilitabarras.IsToggled)
				Xamarin.Essentials.Preferences.Set("habilitabarras", "True");
			else
				Xamarin.Essentials.Preferences.Set("habilitabarras", "False");

			// opcao can only be "0", "1" or "2" here, so the conversion cannot fail. The
			// constructor's switch reads this value to check the matching option.
			App.Globais.ModoRelatorio = Convert.ToInt32(opcao);


			if (chkquadrante.IsToggled)
				Xamarin.Essentials.Preferences.Set("VerificaQuadrante", "True");
			else
				Xamarin.Essentials.Preferences.Set("VerificaQuadrante", "False");

			// With the switch off, SalvarConfiguracoesSMTP stores empty strings. Because the Port
			// key then exists, LerConfiguracoesSMTP later reads "" for it instead of its "587"
			// fallback. RemetenteEntry is not cleared and is saved as it stands.
			if (Optservidorsmtp.IsToggled == false)
			{
				ServerAddressEntry.Text = "";
				PortEntry.Text = "";
				UsernameEntry.Text = "";
				PasswordEntry.Text = "";

				SalvarConfiguracoesSMTP(); //Salva NUlos
			}
			else
			{
				// With the switch on but no address typed, nothing SMTP is written, so the
				// previously stored values stay.
				if (ServerAddressEntry.Text.Length > 0)
				{
					SalvarConfiguracoesSMTP(); //Salva 
				}
			}

			if (chkhabilitaNFC.IsToggled)
				Xamarin.Essentials.Preferences.Set("habilitanfc", "True");
			else
				Xamarin.Essentials.Preferences.Set("habilitanfc", "False");

			// This key is set to "True" on every save, with no control deciding it.
			Xamarin.Essentials.Preferences.Set("habilitaenvioemail", "True"); //E-mails sempre enviados

			if (chksincroniaautomatica.IsToggled)
				Xamarin.Essentials.Preferences.Set("sincroniaautomatica", "True");
			else
				Xamarin.Essentials.Preferences.Set("sincroniaautomatica", "False");

			// A zero slider writes nothing, so any earlier stored value is kept. Convert.ToInt32
			// rounds half to even, so 2.5 becomes 2 and 3.5 becomes 4.
			if (minutosSlider.Value != 0)
			{
				int sal = Convert.ToInt32(minutosSlider.Value);
				Xamarin.Essentials.Preferences.Set("tempoajustehora", sal.ToString());
			}

			// The page is popped before the toast. The caller's server writes resume from here,
			// after the SMTP entries have already been set above.
			await Navigation.PopAsync(true);
			Xamarin.Forms.DependencyService.Get<IMessage>().ShortAlert("OPÇÕES GRAVADAS COM SUCESSO!");
		} //Fim SalvarConfiguraCoesLocal
	}
}
