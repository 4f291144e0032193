/*
 * Handles events for the schedule page. The date pickers reload the displayed schedule for the
 * chosen range, and the search box refills the employee list. The generate button turns the weekly
 * pattern held in the view model into one record per calendar month. It saves each record to the
 * premium database or to the offline store and then leaves the page. When no schedule code exists
 * yet, generation first allocates one, links it to the employee and records its header before
 * writing the months.
 */
using System;
using System.Linq;
using Ponto_Digital_GPS.ClassesBD;
using Ponto_Digital_GPS.Models;
using Ponto_Digital_GPS.ViewModels;
using Xamarin.Forms;

namespace Ponto_Digital_GPS.Views
{
public partial class CargaHoraria : ContentPage
{
    /// <summary>
    /// Reloads only once a schedule code exists and janelainiciada is set. Both bounds are read
    /// from the pickers, so the list always spans the full range, and .Date drops the time part.
    /// </summary>
    private void PickerDataFinal_DateSelected(object sender, DateChangedEventArgs e)
    {
        if (_viewModel.CodigoCargaHoraria > 0 && janelainiciada)
        {
            _viewModel.DataFinalSelecionada = PickerDataFinal.Date.Date;
            _viewModel.ListaItemsdadosCargaHoraria = _viewModel.CarregaEscalaMensal(PickerDataInicial.Date.Date, PickerDataFinal.Date.Date, _viewModel.CodigoCargaHoraria);
        }
    }

    /// <summary>
    /// Works like the final-date handler, so changing either bound reloads the same full range.
    /// </summary>
    private void PickerDataInicial_DateSelected(object sender, DateChangedEventArgs e)
    {
        if (_viewModel.CodigoCargaHoraria > 0 && janelainiciada)
        {
            _viewModel.DataInicialSelecionada = PickerDataInicial.Date.Date;
            _viewModel.ListaItemsdadosCargaHoraria = _viewModel.CarregaEscalaMensal(PickerDataInicial.Date.Date, PickerDataFinal.Date.Date, _viewModel.CodigoCargaHoraria);
        }

    }

    private void ListaItemsHorarios_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
         object item1 = e.CurrentSelection.FirstOrDefault() as object;
        if (item1 == null)
            return;
    }

    /// <summary>
    /// Searches only from the fourth character on; shorter text sets the list to null, which
    /// empties the bound CollectionView.
    /// </summary>
    private void TxtBuscaFuncionarios_TextChanged(object sender, TextChangedEventArgs e)
    {
        if (TxtBuscaFuncionarios.Text.Length > 3)
            _viewModel.ListaItemsFuncionarios = FuncoesXm.CarregaListaFuncionarioscomBusca(TxtBuscaFuncionarios.Text, false);
        else
            _viewModel.ListaItemsFuncionarios = null;
    }

    private async void CmdGerarEscala_Clicked(object sender, EventArgs e)
    {
        int codigogeradohorario = _viewModel.CodigoCargaHoraria;

        DadosCargaporMes enviobd = new DadosCargaporMes();

        DateTime DTpDataInicial = PickerDataInicial.Date;
        DateTime dtPdataFinal = PickerDataFinal.Date;

        // Gives the first day of the initial month, built from day "01" with a fixed format and
        // InvariantCulture so parsing does not depend on device culture. The day picked within
        // that month is ignored.
        DateTime primeirodiaperiodo = DateTime.ParseExact($"01/{DTpDataInicial.Month.ToString("0#")}/{DTpDataInicial.Year.ToString()}", "dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture);

        if (codigogeradohorario == 0)
        {
    
            {
                // The new code is the highest stored code plus one, and it is kept in the view
                // model so later runs reuse it instead of allocating again.
                codigogeradohorario = enviobd.RetornaMaiorcodigoCadastradocargapormes(App.Globais.tipobase, App.Globais.ConexaoClienteCrypt) + 1;



				// Inclui na tabela de funcionarios.

				_viewModel.CodigoCargaHoraria = codigogeradohorario; 
				DadosFuncionarios DbFuncionarios = new DadosFuncionarios();
				// The header record is written only if the employee update succeeds, but the
				// monthly rows below use the new code either way.
				if(DbFuncionarios.AlteraCargaHorariaFuncionario(_viewModel.CodigoFuncionario, codigogeradohorario, App.Globais.tipobase, App.Globais.ConexaoClienteCrypt))
				{
					// insere na tabela das cargas horárias (no offline, a tabela local ItemCargaHoraria).
					if(App.Globais.Premium)
					{
						DadosHorarios CHorarios = new DadosHorarios();
						CHorarios.GravarCargaHoraria(codigogeradohorario,$"CARGA HORARIA ({_viewModel.NomeFuncionario})", App.Globais.tipobase, App.Globais.ConexaoClienteCrypt);
					}
					else
						FuncoesDataBaseOffline.GravarCargaHoraria_OFFLINE(codigogeradohorario, $"CARGA HORARIA ({_viewModel.NomeFuncionario})", App.Globais.ConexaoClienteCNPJ);
				}
			}			

        }
        int retornou = 0;
        int y;
        {
            int qtdmesess = 0;
            // Counts the months between the two pickers across years. An initial date in November
            // and a final date in February of the next year give 12 + 2 - 11 = 3, so y runs 0..3,
            // which is four months. A final month earlier than the initial one gives a negative
            // count, and no month is written.
            qtdmesess = ((dtPdataFinal.Year - DTpDataInicial.Year) *12) + dtPdataFinal.Month - DTpDataInicial.Month;
            for (y = 0; y <= qtdmesess; y++) // um registro para cada mes do periodo
            {
                
                DateTime datamesss = primeirodiaperiodo.AddMonths(y); // primeiro dia do mes y do periodo.
                string mess = datamesss.Month.ToString("0#");
                string anoo = datamesss.Year.ToString();
                ItemCargaporMes modelo = new ItemCargaporMes();

                modelo.cargahoraria = codigogeradohorario;
                modelo.mes = mess;
                modelo.ano = anoo;
                // The key joins the two-digit month, the year and the schedule code; for example,
                // month 03 and code 7 give "03", then the year, then "7".
                modelo.codigogerado = modelo.mes.ToString() + modelo.ano.ToString() + codigogeradohorario.ToString();
                
                // Every day of the month is filled regardless of the days shown in the pickers, so
                // the first and last months are written whole.
                for (int i = 1 ; i <= DateTime.DaysInMonth(datamesss.Year, datamesss.Month); i++)
                {
                    DateTime dataatual = new DateTime(datamesss.Year, datamesss.Month, i);
                    // Per-day properties are found by name: day 5 becomes "d05", which is looked
                    // up by reflection and set to that weekday's code from the view model.
                    string nomecolunaa = $"d{i.ToString("00")}";
                    var VarColuna = modelo.GetType().GetProperty(nomecolunaa);

                    switch (dataatual.DayOfWeek)
                    {
                        case DayOfWeek.Friday:
                            VarColuna.SetValue(modelo, _viewModel.Codigo_CH_Sexta);
                            break;
                        case DayOfWeek.Monday:
                            VarColuna.SetValue(modelo, _viewModel.Codigo_CH_Segunda);
                            break;
                        case DayOfWeek.Saturday:
                            VarColuna.SetValue(modelo, _viewModel.Codigo_CH_Sabado);
                            break;
                        case DayOfWeek.Sunday:
                            VarColuna.SetValue(modelo, _viewModel.Codigo_CH_Domingo);
                            break;
                        case DayOfWeek.Thursday:
                            VarColuna.SetValue(modelo, _viewModel.Codigo_CH_Quinta);
                            break;
                        case DayOfWeek.Tuesday:
                            VarColuna.SetValue(modelo, _viewModel.Codigo_CH_Terca);
                            break;
                        case DayOfWeek.Wednesday:
                            VarColuna.SetValue(modelo, _viewModel.Codigo_CH_Quarta);
                            break;
                    }
                }
                if (App.Globais.Premium)
                {                
                    // A record that already exists for this code, month and year is updated;
                    // otherwise a new one is inserted, and the insert counts only if its result is
                    // numeric.
                    if(enviobd.VerificaSeExisteEscalaGerada(codigogeradohorario, mess, anoo, App.Globais.tipobase, App.Globais.ConexaoClienteCrypt))
                    {
						DadosCargaporMes dbatu = new DadosCargaporMes();
						if (dbatu.Atualizarcargapormes(modelo,App.Globais.tipobase, App.Globais.ConexaoClienteCrypt))
                            retornou += 1;
                    }
                    else
                    {
						DadosCargaporMes dbgrav = new DadosCargaporMes();
						if (FuncoesXm.IsNumeric(dbgrav.GravarCargaporMes(modelo, App.Globais.tipobase, App.Globais.ConexaoClienteCrypt)))
							retornou += 1;
                    }                
                    
                }
                else
                {
                    // se for offline...
                    if (FuncoesDataBaseOffline.VerificaSeExisteEscalaGerada_OFFLINE(codigogeradohorario, mess, anoo, App.Globais.ConexaoClienteCNPJ))
                    {
                        if (FuncoesDataBaseOffline.Atualizarcargapormes_OFFLINE(modelo, App.Globais.ConexaoClienteCNPJ))
                            retornou += 1;
                    }
                    else
                    {
                        if (FuncoesDataBaseOffline.GravarCargaporMes_OFFLINE(modelo, App.Globais.ConexaoClienteCNPJ))
                            retornou += 1;
                    }
                }
            }
        }
        // retornou counts the months saved, and if none succeeded nothing is shown and the page
        // stays open. The count is padded to two digits, so 4 shows as "04".
        if(retornou > 0)
        {
            DependencyService.Get<IMessage>().ShortAlert($"Foram Geradas " + retornou.ToString("0#") + " Escalas Mensais!");
            _viewModel.FrameAssistenteSemanalVisible = false;
            await Navigation.PopAsync(true);
		}
    }
    /// <summary>
    /// Builds the last day of the given month from DaysInMonth, keeping its year and month.
    /// </summary>
    static DateTime ObterUltimoDiaDoMes(DateTime data)
    {
        return new DateTime(data.Year, data.Month, DateTime.DaysInMonth(data.Year, data.Month));
    }
}
}
