/*
 * A Xamarin.Forms page that picks a landscape or portrait background image from its current size,
 * rechecks it whenever layout assigns a new size, and has three buttons that each push a different
 * page onto the navigation stack.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;
using Ponto_Digital_GPS.Models;

namespace Ponto_Digital_GPS.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AjustarPonto : ContentPage
    {

        public AjustarPonto()
        {
            InitializeComponent();
            // Before the first layout, Width and Height are both -1, so the comparison is false
            // and the portrait image is shown until OnSizeAllocated runs.
            SetBackgroundImage();
        }

        private void SetBackgroundImage()
        {
            if (Width > Height)
            {
                AjustaPage.BackgroundImageSource = "fundopontodigital_horizontal.png";
            }
            else
            {
                AjustaPage.BackgroundImageSource = "fundopontodigital.png";
            }
        }
        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);

            // A rotation, such as 800×480, makes Width exceed Height and switches to the
            // horizontal image.
            SetBackgroundImage();
        }

        private void CmdAjustedePonto_Clicked(object sender, EventArgs e)
        {
            // Each tap pushes a new page instance.
            Navigation.PushAsync(new AjustedePonto());
        }

        private void CmdDesconsiderar_Clicked(object sender, EventArgs e)
        {
            Navigation.PushAsync(new DesconsiderarMarcacao());
        }

        private void CmdIncluirMarcacao_Clicked(object sender, EventArgs e)
        {
            Navigation.PushAsync(new IncluirMarcacao());
        }
    }
}
