/*
 * A Xamarin.Forms page offering a menu of report kinds. Each report button writes a report type
 * code and a zeroed employee code into the shared App.Globais state, then pushes a new
 * RelatoriosPonto page. The background image switches between landscape and portrait versions
 * whenever the page size changes. Static helpers search employee and time-mark lists by employee
 * code.
 */
using Ponto_Digital_GPS.Models;
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Ponto_Digital_GPS.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Relatorios : ContentPage
    {
        public Relatorios()
        {
            InitializeComponent();
            // The platform is detected by comparing its name with "UWP"; only there are the
            // stack's children laid side by side.
            if (Xamarin.Essentials.DeviceInfo.Platform.ToString() == "UWP")
            {
                StackRelatorio.Orientation = StackOrientation.Horizontal;
            }


            // Before layout the page's Width and Height are both -1, so this first call picks the
            // portrait image; OnSizeAllocated repeats the choice once the real size is known.
            SetBackgroundImage();

        }
        void SetBackgroundImage()
        {
            // Only a page strictly wider than tall gets the landscape image; a square page gets
            // the portrait one.
            if (this.Width > this.Height)
            {
                RelatoriosPage.BackgroundImageSource = "fundopontodigital_horizontal.png";
            }
            else
            {
                RelatoriosPage.BackgroundImageSource = "fundopontodigital.png";
            }
        }
        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);
            SetBackgroundImage();
        }

        private async void CmdRelatoriosEnderecos_Clicked(object sender, EventArgs e)
        {
            // Each report button sets a different TipoRelatorio value (0, 1, 2 or 3) and zeroes
            // codigofuncionario before pushing the report page.
            App.Globais.TipoRelatorio = 1;
            App.Globais.codigofuncionario = 0;
            await Navigation.PushAsync(new RelatoriosPonto());
        }
        private async void CmdRelatorioCOnvencional_Clicked(object sender, EventArgs e)
        {
            App.Globais.TipoRelatorio = 0;
            App.Globais.codigofuncionario = 0;
            await Navigation.PushAsync(new RelatoriosPonto());
        }

        private async void CmdRelatorioResumido_Clicked(object sender, EventArgs e)
        {
            App.Globais.TipoRelatorio = 2;
            App.Globais.codigofuncionario = 0;
            await Navigation.PushAsync(new RelatoriosPonto());

        }

        /// <summary>
        /// Linear search where the first matching code wins. A miss returns a readable message
        /// containing the code instead of null, so callers can always print the result. For
        /// example, an absent code 42 gives text ending in "CÓDIGO: 42".
        /// </summary>
        internal static string RetornaNomeFuncionarionaLista(int codigofuncionario, List<ItemFuncionarios> listadadosfuncionarios)
        {
            int i;
            int len = listadadosfuncionarios.Count;
            for (i = 0; i < len; i++)
            {
                if (codigofuncionario == listadadosfuncionarios[i].codigo)
                {
                    return listadadosfuncionarios[i].nome;
                }
            }
            return "FUNCIONÁRIO NÃO ENCONTRADO OU INATIVO - CÓDIGO: " + codigofuncionario.ToString();
        }
        /// <summary>
        /// Same search as the name lookup, but returns cpf. A miss returns the same not-found
        /// message, so that text appears wherever the CPF would.
        /// </summary>
        internal static string RetornaCPFFuncionarionaLista(int codigofuncionario, List<ItemFuncionarios> listadadosfuncionarios)
        {
            int i;
            int len = listadadosfuncionarios.Count;
            for (i = 0; i < len; i++)
            {
                if (codigofuncionario == listadadosfuncionarios[i].codigo)
                {
                    return listadadosfuncionarios[i].cpf;
                }
            }
            return "FUNCIONÁRIO NÃO ENCONTRADO OU INATIVO - CÓDIGO: " + codigofuncionario.ToString();
        }
        /// <summary>
        /// A null or empty input list returns null, not an empty list. Otherwise the result is a
        /// list, possibly empty, of this employee's marks on the day of datafiltra, kept in input
        /// order.
        /// </summary>
        internal static List<ItemMarcacao> RetornaMarcacoesFuncionarioNaLista(int codigofuncionario, List<ItemMarcacao> listadadadosmarcacoes, DateTime datafiltra)
        {
            List<ItemMarcacao> retorna = new List<ItemMarcacao>();
            if ((listadadadosmarcacoes == null) || (listadadadosmarcacoes.Count == 0)) { return null; }

            int totalmarcacoes;
            totalmarcacoes = listadadadosmarcacoes.Count;
            string datafiltraStr;
            // Both sides are formatted from their Date parts, so the comparison matches on
            // calendar day and ignores time. Marks at 08:00 and 17:30 on the same day both pass.
            datafiltraStr = datafiltra.Date.ToString("dd/MM/yyyy");
            int i;
            for (i = 0; i < totalmarcacoes; i++)
            {
                if (listadadadosmarcacoes[i].codfuncionario == codigofuncionario)
                {
                    if (listadadadosmarcacoes[i].dataehora.Date.ToString("dd/MM/yyyy") == datafiltraStr)
                    {
                        retorna.Add(listadadadosmarcacoes[i]);

                    }
                }
            }
            return retorna;
        }
        /// <summary>
        /// Same as the day-filtered version but keeps all of the employee's marks; it also returns
        /// null for a null or empty input.
        /// </summary>
        internal static List<ItemMarcacao> RetornaMarcacoesFuncionarioNaLista_Completo(int codigofuncionario, List<ItemMarcacao> listadadadosmarcacoes)
        {
            List<ItemMarcacao> retorna = new List<ItemMarcacao>();
            if ((listadadadosmarcacoes == null) || (listadadadosmarcacoes.Count == 0)) { return null; }

            int totalmarcacoes;
            totalmarcacoes = listadadadosmarcacoes.Count;
            int i;
            for (i = 0; i < totalmarcacoes; i++)
            {
                if (listadadadosmarcacoes[i].codfuncionario == codigofuncionario)
                {
                    retorna.Add(listadadadosmarcacoes[i]);

                }
            }
            return retorna;
        }

        private async void OnReturnToAcessoUsuarioModoPremiumClicked(object sender, EventArgs e)
        {
            // Returns to the page that pushed this one.
            await Navigation.PopAsync();
        }

        private async void CmdRelatorioHoraDetalhada_Clicked(object sender, EventArgs e)
        {
            App.Globais.TipoRelatorio = 3;
            App.Globais.codigofuncionario = 0;
            await Navigation.PushAsync(new RelatoriosPonto());

        }
    }
}
