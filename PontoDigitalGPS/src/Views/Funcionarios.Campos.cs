/*
 * Adds an ItemFuncionarios field, itemFuncionarios, to the Funcionarios page.
 */
using Ponto_Digital_GPS.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Ponto_Digital_GPS.Views
{
    public partial class Funcionarios : ContentPage
    {
        private ItemFuncionarios itemFuncionarios;

    }
}
