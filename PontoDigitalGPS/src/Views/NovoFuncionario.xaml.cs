/*
 * Registers a new employee from a Xamarin.Forms page. The background image follows the screen
 * orientation, both at construction and on every layout pass. Saving checks the name, applies a
 * five-employee cap when the account is not premium, and fills an employee record, with an
 * automatic barcode if none was typed. On a numeric result it stores the new code globally and
 * swaps this page for the employee list. The CPF entry is reformatted as the user types.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Ponto_Digital_GPS.ClassesBD;
using Ponto_Digital_GPS.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Ponto_Digital_GPS.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class NovoFuncionario : ContentPage
	{
		public NovoFuncionario ()
		{
			InitializeComponent ();
			// Before the first layout, Width and Height still hold their unset defaults, so this
			// first call takes the vertical branch.
			SetBackgroundImage();
		}

		
		private void SetBackgroundImage()
		{
			// Verificar a orientação da tela e ajustar a imagem de fundo conforme necessário
			if (Width > Height)
			{
				// Orientação horizontal
				NovoFuncionarioPage.BackgroundImageSource = "fundopontodigital_horizontal.png";
			}
			else
			{
				// Orientação vertical
				NovoFuncionarioPage.BackgroundImageSource = "fundopontodigital.png";
			}
		}
		protected override void OnSizeAllocated(double width, double height)
		{
			base.OnSizeAllocated(width, height);
			// This override runs on each size change, including rotation, so the background is
			// switched again here.
			SetBackgroundImage(); // Atualizar a imagem de fundo quando a orientação é alterada
		}
		private async void CMDSalvarFuncionario_Clicked(object sender, EventArgs e)
		{
			if ((TxtNome.Text ?? "").Trim() == "") { DependencyService.Get<IMessage>().ShortAlert("DIGITE O NOME DO FUNCIONÁRIO!"); TxtNome.Focus(); return; }

			try
			{
				ItemFuncionarios cnv = new ItemFuncionarios();
				DadosFuncionarios dcnv = new DadosFuncionarios();

				if (App.Globais.Premium == false)
				{
					var listafunc = FuncoesDataBaseOffline.RetornalistadecodigoscadastradosFuncionarios(App.Globais.ConexaoClienteCNPJ);
					// A null list skips the limit check entirely; otherwise the save is blocked
					// once five or more codes exist.
					if (listafunc != null)	{ if (listafunc.Count >= 5) { DependencyService.Get<IMessage>().ShortAlert("SEJA PREMIUM! " + Environment.NewLine + "LIMITE MÁXIMO DE FUNCIONÁRIOS ATINGIDO NA VERSÃO GRATUITA!"); return; } }
					
				}
				cnv.datacadastro = DateTime.Now.ToString("dd/MM/yyyy");
				cnv.ativo = true;
				cnv.he04 = false;
				cnv.nome = TxtNome.Text;
				string barra = TxtBarras.Text ?? "";
				if (barra.Trim()== "")
				{
					// An empty barcode becomes the highest registered code plus one, so a highest
					// code of 7 gives "8".
					barra = (dcnv.RetornaMaiorcodigoCadastradoFuncionarios( App.Globais.tipobase, App.Globais.ConexaoClienteCrypt)+1).ToString();
				}
				cnv.barras = barra;
				cnv.cpf = TxtCPF.Text;
				string retorno = dcnv.Gravarfuncionarios(cnv,App.Globais.tipobase, App.Globais.ConexaoClienteCrypt);

				// A numeric return value is taken as the new employee's code; any other text
				// counts as a failed save.
				if (FuncoesXm.IsNumeric(retorno)==true)
				{
					App.Globais.codigobusca = Convert.ToInt32(retorno);
					App.Globais.CodigoFuncionarioemTela = Convert.ToInt32(retorno);
					DependencyService.Get<IMessage>().ShortAlert("FUNCIONÁRIO cadastrado com sucesso!");
					// The form is popped before the list is pushed, so going back skips this form.
					await Navigation.PopAsync();
					await Navigation.PushAsync(new Funcionarios());
				}
				else
				{
					DependencyService.Get<IMessage>().ShortAlert("Não foi possível cadastrar novo funcionário...");
				}

			}
			catch (Exception mm)
			{
				var erro = mm.Message;
				DependencyService.Get<IMessage>().ShortAlert("Não foi possível SALVAR novo funcionário..."+Environment.NewLine+ "Tente Novamente!") ;
			}

		}

		private void CmdExibeMaisDadosNovoCadastro_Clicked(object sender, EventArgs e)
		{
			if(FrameMaisDadosNovoCadastro.IsVisible == false) { FrameMaisDadosNovoCadastro.IsVisible = true; } else { FrameMaisDadosNovoCadastro.IsVisible = false; }
		}

		private void TxtCPF_TextChanged(object sender, TextChangedEventArgs e)
		{
			if (e.NewTextValue == null) return;
			if (e.NewTextValue != e.OldTextValue)
			{
				var entry = (Entry)sender;

				// Keep only the digits
				var text = Regex.Replace(e.NewTextValue, "[^0-9]", "");

				// Padding to 11 keeps the Insert positions valid for short input. For example,
				// "1234567" becomes "123.456.7   -" plus padding, which trims to "123.456.7",
				// while 11 digits give "123.456.789-01".
				text = text.PadRight(11);
				if (text.Length > 11)
					text = text.Remove(11);

				text = text
					.Insert(3, ".")
					.Insert(7, ".")
					.Insert(11, "-").TrimEnd(' ', '.', '-');

				// Setting Text raises TextChanged again; comparing first lets that second pass end
				// without another write.
				if (entry.Text != text)
					entry.Text = text;
			}
			
		}
	}
}
