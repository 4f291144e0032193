/*
 * Wires the schedule page's controls to view-model properties by name, in code rather than in
 * XAML. The constructor first loads the XAML and then calls AplicarBindings, which binds the
 * employee search frame, its placeholder, the employee list and five weekday buttons to matching
 * property paths.
 */
using System.Runtime.CompilerServices;
using System.Text.Json;
using Newtonsoft.Json;
using System.Transactions;

using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Plugin.Fingerprint;
using Plugin.Fingerprint.Abstractions;

using Ponto_Digital_GPS.Classes;
using Ponto_Digital_GPS.ViewModels;
using Ponto_Digital_GPS.Models;
using SkiaSharp;

namespace Ponto_Digital_GPS.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CargaHoraria : ContentPage
    {

        public CargaHoraria()
        {
            // Must run before AplicarBindings, because the named controls it binds are created
            // while the XAML loads.
            InitializeComponent();
            AplicarBindings();
        }

        /// <summary>
        /// Each binding gives only a path, so it resolves against the control's inherited
        /// BindingContext, and nameof supplies just the property name string.
        /// </summary>
        private void AplicarBindings()
        {
            FrameBuscaFuncionarios.SetBinding(VisualElement.IsVisibleProperty, nameof(CargaHorariaViewModel.FrameBuscaFuncionariosVisible));
            TxtBuscaFuncionarios.SetBinding(Entry.PlaceholderProperty, nameof(CargaHorariaViewModel.DIGITESUABUSCA));
            // The path is only the string "ListaItemsFuncionarios", so whatever BindingContext is
            // set needs a property with that name.
            ListaItemsFuncionarios.SetBinding(ItemsView.ItemsSourceProperty, nameof(FuncionariosViewModel.ListaItemsFuncionarios));

            // Each weekday button binds its label and its background color to separate properties.
            CmdBotaoSegunda.SetBinding(Button.TextProperty, nameof(CargaHorariaViewModel.TextoBotaoSegunda));
            CmdBotaoSegunda.SetBinding(VisualElement.BackgroundColorProperty, nameof(CargaHorariaViewModel.CorSegunda));

            CmdBotaoTerca.SetBinding(Button.TextProperty, nameof(CargaHorariaViewModel.TextoBotaoTerca));
            CmdBotaoTerca.SetBinding(VisualElement.BackgroundColorProperty, nameof(CargaHorariaViewModel.CorTerca));

            CmdBotaoQuarta.SetBinding(Button.TextProperty, nameof(CargaHorariaViewModel.TextoBotaoQuarta));
            CmdBotaoQuarta.SetBinding(VisualElement.BackgroundColorProperty, nameof(CargaHorariaViewModel.CorQuarta));

            CmdBotaoQuinta.SetBinding(Button.TextProperty, nameof(CargaHorariaViewModel.TextoBotaoQuinta));
            CmdBotaoQuinta.SetBinding(VisualElement.BackgroundColorProperty, nameof(CargaHorariaViewModel.CorQuinta));

            CmdBotaoSexta.SetBinding(Button.TextProperty, nameof(CargaHorariaViewModel.TextoBotaoSexta));
            CmdBotaoSexta.SetBinding(VisualElement.BackgroundColorProperty, nameof(CargaHorariaViewModel.CorSexta));
        }

    }
}
