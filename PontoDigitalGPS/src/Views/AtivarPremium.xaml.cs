/*
 * Runs the page where a user activates a premium subscription by identifying with an email, a CPF
 * or a CNPJ. Radio options choose which input frame is visible, and the CPF and CNPJ entries are
 * masked as the user types. The verify button checks that the chosen field is filled, then asks
 * FuncoesXm.VerificarStatusEmpregadorAsync about that identifier. On success it stores the
 * identifier in Preferences, sets flags on App.Globais and replaces the whole navigation stack
 * with the premium login page. On a failed email check during a renewal, the page reveals the
 * renewal frame instead. The two help buttons push the premium benefits page.
 */
using Ponto_Digital_GPS.ViewModels;
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Ponto_Digital_GPS.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AtivarPremium : ContentPage
    {
        /// <summary>
        /// Supplies the translated alert texts (INFORMEEMAIL, INFORMECPF, INFORMECNPJ) shown when a
        /// required field is empty.
        /// </summary>
        readonly TradutorViewModel TradutorViewModel = new TradutorViewModel();

        public AtivarPremium()
        {
            InitializeComponent();

            // Runs before the page has been laid out, when Width and Height do not yet reflect a
            // real screen size. OnSizeAllocated picks the image again once the true size is known.
            SetBackgroundImage();

            // Builds the footer label by appending the global version string to a fixed prefix.
            LblVersaoGeralApp.Text = "Vértice Digital© - " + App.Globais.VersaoGeralApp;
        }

        /// <summary>
        /// Chooses the landscape background when the page is wider than it is tall. A square or
        /// not-yet-sized page gets the portrait image.
        /// </summary>
        void SetBackgroundImage()
        {
            if (Width > Height)
                AtivaPremiumPage.BackgroundImageSource = "fundopontodigital_horizontal.png";
            else
                AtivaPremiumPage.BackgroundImageSource = "fundopontodigital.png";
        }

        /// <summary>
        /// Fires on the first layout and on every later size change, such as a rotation, so the
        /// background follows the orientation. The base call comes first so the page finishes its
        /// own layout before the image is swapped.
        /// </summary>
        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);

            SetBackgroundImage();
        }

        protected override void OnAppearing()
        {
        }

        /// <summary>
        /// The branches are checked in a fixed order: individual (CPF), then company (CNPJ), then
        /// email. The first checked option wins and the method returns at once, so exactly one
        /// frame stays visible and its entry gets focus. If no option is checked, the frames are
        /// left as they were.
        /// </summary>
        private void OptTipoPessoa_CheckedChanged(object sender, CheckedChangedEventArgs e)
        {
            if (OptTipoPessoaFisica.IsChecked)
            {
                FrameEmail.IsVisible = false;
                FrameCPF.IsVisible = true;
                FrameCNPJ.IsVisible = false;
                TxtCPF.Focus();
                return;
            }

            if (OptTipoPessoaJuridica.IsChecked)
            {
                FrameEmail.IsVisible = false;
                FrameCPF.IsVisible = false;
                FrameCNPJ.IsVisible = true;
                TxtCNPJ.Focus();
                return;
            }

            if (OptTipoEmail.IsChecked)
            {
                FrameEmail.IsVisible = true;
                FrameCPF.IsVisible = false;
                FrameCNPJ.IsVisible = false;
                TxtEMAIL.Focus();
                return;
            }
        }

        /// <summary>
        /// Only the email branch trims the input. The CPF and CNPJ texts are used as they stand,
        /// which relies on the mask handlers below having reduced them to digits and separators.
        /// </summary>
        private async void CmdVerificarUtilizador_Clicked(object sender, EventArgs e)
        {
            if (OptTipoEmail.IsChecked)
            {
                // Treats null, empty and whitespace-only input alike. It alerts and refocuses the
                // email field without contacting the verification service.
                if (TxtEMAIL.Text == null || TxtEMAIL.Text.Trim() == "")
                {
                    DependencyService.Get<IMessage>().ShortAlert(TradutorViewModel.INFORMEEMAIL);
                    TxtEMAIL.Focus();
                    return;
                }

                // The second argument is false on this email path and true on the CPF/CNPJ path
                // below.
                var status = await FuncoesXm.VerificarStatusEmpregadorAsync(TxtEMAIL.Text.Trim(), false);
                if (status)
                {
                    DependencyService.Get<IMessage>().ShortAlert("Ativando Assinatura...");

                    // Both stored keys receive the email itself here, because this path has no
                    // company name to store in the second key.
                    Preferences.Set("CNPJTexto01", TxtEMAIL.Text.Trim());
                    Preferences.Set("CNPJTexto02", TxtEMAIL.Text.Trim());
                    Preferences.Set("OPCOESTexto02", "2");

                    App.Globais.ConexaoClienteCNPJ = TxtEMAIL.Text.Trim();

                    // Premium is set only on this email path. IniciaTelaLoginPremium is set on
                    // both success paths so the next page knows to open in premium login mode.
                    App.Globais.Premium = true;
                    App.Globais.IniciaTelaLoginPremium = true;

                    var Page = new AcessoUsuarioModoPremium();
                    var rootPage = new NavigationPage(Page);

                    // Pops the current stack before swapping MainPage. The new NavigationPage then
                    // becomes the only stack, and the user cannot go back to this page.
                    await Navigation.PopToRootAsync();

                    App.Current.MainPage = rootPage;
                }
                else
                {
                    // A failed check only changes the screen while a renewal is in progress. The
                    // email is then kept in App.Globais so the renewal flow can reuse it. Outside
                    // renewal, nothing visible happens here.
                    if (App.Globais.RenovandoAssinatura)
                    {
                        App.Globais.EmailUsuarioLogado = TxtEMAIL.Text.Trim();
                        FrameRenovaAssinatura.IsVisible = true;
                    }
                }
                return;
            }
            else
            {
                // Starts from the CNPJ text and switches to the CPF text only when the individual
                // option is checked. Any state other than individual is therefore treated as a
                // CNPJ.
                string TextoInserido = TxtCNPJ.Text;

                if (OptTipoPessoaFisica.IsChecked)
                {
                    TextoInserido = TxtCPF.Text;
                    if (TextoInserido == null || TextoInserido == "")
                    {
                        DependencyService.Get<IMessage>().ShortAlert(TradutorViewModel.INFORMECPF);
                        TxtCPF.Focus();
                        return;
                    }
                }
                else
                {
                    if (TextoInserido == null || TextoInserido == "")
                    {
                        DependencyService.Get<IMessage>().ShortAlert(TradutorViewModel.INFORMECNPJ);
                        TxtCNPJ.Focus();
                        return;
                    }
                }

                var status = await FuncoesXm.VerificarStatusEmpregadorAsync(TextoInserido, true);

                if (status)
                {
                    Preferences.Set("CNPJTexto01", TextoInserido);
                    // Unlike the email path, the second key gets App.Globais.RazaoSocialEmpresa as
                    // it stands after the verification call.
                    Preferences.Set("CNPJTexto02", App.Globais.RazaoSocialEmpresa);
                    Preferences.Set("OPCOESTexto02", "2");

                    App.Globais.IniciaTelaLoginPremium = true;

                    var Page = new AcessoUsuarioModoPremium();
                    var rootPage = new NavigationPage(Page);

                    await Navigation.PopToRootAsync();

                    App.Current.MainPage = rootPage;
                }
            }
        }

        /// <summary>
        /// Resets navigation the same way as a successful activation: pops to root, then replaces
        /// MainPage with a new stack rooted at AboutPage.
        /// </summary>
        private async void CarregarTelaAbout()
        {
            Page Inicio = new AboutPage();
            NavigationPage rootPage = new NavigationPage(Inicio);
            await Navigation.PopToRootAsync();
            App.Current.MainPage = rootPage;
        }

        private void TxtCNPJ_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (e.NewTextValue != null)
            {
                if (e.NewTextValue != e.OldTextValue)
                {
                    var entry = (Entry)sender;

                    // Keeps only digits, so pasted or masked text like "11.222.333/4444-55" goes
                    // back to its 14 digits before the mask is reapplied.
                    string textoFormatado = System.Text.RegularExpressions.Regex.Replace(e.NewTextValue, "[^0-9]", "");
                    // Pads to 14 characters so every Insert index below exists. String.Insert
                    // throws when the index is past the end of the string, so partial input would
                    // fail without this.
                    textoFormatado = textoFormatado.PadRight(14);

                    // PadRight never shortens a string, so any digits beyond the 14th are cut
                    // here.
                    if (textoFormatado.Length > 14)
                    {
                        textoFormatado = textoFormatado.Remove(14);
                    }

                    // Example: "11222333444455" becomes "11.222.333/4444-55". For the partial
                    // input "123", the padded string gets its separators among the spaces. TrimEnd
                    // then strips the trailing spaces and dangling separators, which leaves
                    // "12.3".
                    textoFormatado = textoFormatado.Insert(2, ".").Insert(6, ".").Insert(10, "/").Insert(15, "-").TrimEnd(new char[] { ' ', '.', '-', '/' });

                    // Assigning Text raises TextChanged again. On that second pass the
                    // already-masked text reformats to the same string, so this check stops the
                    // loop.
                    if (entry.Text != textoFormatado)
                    {
                        entry.Text = textoFormatado;
                    }
                }
            }
        }

        private void TxtCPF_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (e.NewTextValue != null)
            {
                if (e.NewTextValue != e.OldTextValue)
                {
                    var entry = (Entry)sender;

                    // Same masking as the CNPJ handler, but with 11 digits. Non-digits are removed
                    // first.
                    string textoFormatado = System.Text.RegularExpressions.Regex.Replace(e.NewTextValue, "[^0-9]", "");
                    // Padding guarantees that indexes 3, 7 and 11 exist for the inserts below,
                    // even when fewer digits have been typed.
                    textoFormatado = textoFormatado.PadRight(11);

                    if (textoFormatado.Length > 11)
                    {
                        textoFormatado = textoFormatado.Remove(11);
                    }

                    // Example: "11122233344" becomes "111.222.333-44". With only "1112" typed, the
                    // result after trimming is "111.2".
                    textoFormatado = textoFormatado.Insert(3, ".").Insert(7, ".").Insert(11, "-").TrimEnd(new char[] { ' ', '.', '-' });

                    // Prevents the reassignment from re-raising TextChanged endlessly, because the
                    // masked text reproduces itself on the next pass.
                    if (entry.Text != textoFormatado)
                    {
                        entry.Text = textoFormatado;
                    }
                }
            }
        }



        /// <summary>
        /// Opens the benefits page on top of this one with animation, so the back button returns
        /// here.
        /// </summary>
        private async void CmdSolicitarAjuda_Clicked(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new VentagensPremium(), true);
        }

        private void OptTipoEmail_CheckedChanged(object sender, CheckedChangedEventArgs e)
        {
        }

        /// <summary>
        /// Goes to the same benefits page as the help button. This button's frame is shown only
        /// after a failed email check during a renewal.
        /// </summary>
        private async void CmdRenovaAssinatura_Clicked(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new VentagensPremium(), true);
        }
    }
}
