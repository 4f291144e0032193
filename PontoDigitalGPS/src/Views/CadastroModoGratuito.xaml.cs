/*
 * Registration page for free mode: it requires a name, creates the offline database, records the
 * name, email and WhatsApp values, and, when free mode starts, swaps itself for a LoginPage in the
 * navigation stack. The background image follows orientation, and a CPF entry handler reformats
 * typed digits.
 */
using Ponto_Digital_GPS;
using System;
using System.Text.RegularExpressions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace Ponto_Digital_GPS.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CadastroModoGratuito : ContentPage
    {
        /// <summary>
        /// Supplies the localized alert text shown when the name is missing.
        /// </summary>
        private readonly ViewModels.TradutorViewModel TradutorViewModel = new ViewModels.TradutorViewModel();

        public CadastroModoGratuito()
        {
            InitializeComponent();
            Txtnomeusuario.Focus();
            FrameImportante.IsVisible = false;
            // Before layout, Width and Height are still unset, so the portrait image is chosen
            // here until OnSizeAllocated runs with real sizes.
            SetBackgroundImage();}

        private void SetBackgroundImage()
        {
            if (Width > Height)
            {
                mainPage.BackgroundImageSource = "fundopontodigital_horizontal.png";
            }
            else
            {
                mainPage.BackgroundImageSource = "fundopontodigital.png";
            }
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);
            // Runs on every size change, so rotating the device switches between the horizontal
            // and portrait images.
            SetBackgroundImage();
        }

        private async void CmdIniciarUsoGratis_Clicked(object sender, EventArgs e)
        {
            if(Txtnomeusuario.Text == null || Txtnomeusuario.Text.Trim() == "")
            {
                DependencyService.Get<IMessage>().ShortAlert(TradutorViewModel.NOMEOBRIGATORIO);
                Txtnomeusuario.Focus();
                return;
            }

            FuncoesDataBaseOffline.CriarBancoDeDados("00.000.000/0000-00", true);
            FuncoesXm.Cadastrar_Inicio_Free(Txtnomeusuario.Text, Txtemail.Text, Txtwhatsapp.Text);

            // If this returns false, the page stays open with no message shown.
            if (FuncoesXm.Inicia_Modo_Gratuito(Txtemail.Text, Txtwhatsapp.Text))
            {
                // Adiciona a página pai à pilha de navegação.
                Navigation.InsertPageBefore(new LoginPage(), this);

                // Remove esta página da pilha de navegação.
                await Navigation.PopAsync();
            }
        }

        private void Txtwhatsapp_TextChanged(object sender, TextChangedEventArgs e)
        {
            var entry = (Entry)sender;
            var str = entry.Text;
        }

        private void TxtCPF_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (e.NewTextValue == null)
                return;

            if (e.NewTextValue != e.OldTextValue)
            {
                var entry = (Entry)sender;
                var textOnlyNumeric = Regex.Replace(e.NewTextValue, "[^0-9]", "");
                // Space padding guarantees that positions 3, 7 and 11 exist for the inserts:
                // "12345" becomes "123.45 .   -  ", which the trim turns into "123.45". Eleven
                // digits "12345678901" give "123.456.789-01".
                textOnlyNumeric = textOnlyNumeric.PadRight(11);

                if (textOnlyNumeric.Length > 11)
                {
                    textOnlyNumeric = textOnlyNumeric.Remove(11);
                }

                textOnlyNumeric = textOnlyNumeric.Insert(3, ".").Insert(7, ".").Insert(11, "-").TrimEnd(new char[] { ' ', '.', '-' });

                // Assigning Text raises TextChanged again; the second pass yields the same string,
                // so nothing is assigned and the loop ends.
                if (entry.Text != textOnlyNumeric)
                {
                    entry.Text = textOnlyNumeric;
                }
            }
        }
    }
}
