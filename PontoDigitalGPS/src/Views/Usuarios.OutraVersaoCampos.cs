/*
 * Declares part of the Usuarios page, holding public state fields, a nested string-only record for
 * user rows, and a constructor that builds the XAML layout.
 */
using MySql.Data.MySqlClient;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Ponto_Digital_GPS.Data;
using System.Text.Json;
using Ponto_Digital_GPS.Modules;
using Xamarin.Essentials;
using Ponto_Digital_GPS.Models;
using System.Net.Http;
using Newtonsoft.Json;
using System.Security.Cryptography;

using static Ponto_Digital_GPS.Views.Usuarios;

namespace Ponto_Digital_GPS.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Usuarios : ContentPage

    {

        public int tipo_insert;
        public string id_original, id_associado;
        public byte[] a, b, c, d;
        public int grupointerno;
        public string categoriatitle, cartaotitle;

        public class ItemUsuarios
        {
            /// <summary>
            /// Every property, dates included, is a plain string, with no parsing or validation
            /// here.
            /// </summary>
            public string nome { get; set; }
            public string cpf { get; set; }
            public string expiracao { get; set; }
            public string nascimento { get; set; }
            public string codexterno { get; set; }

        }

        public Usuarios()
        {
            // Builds the XAML-compiled layout and must run before any named page element is used.
            InitializeComponent();

        }



    }
}
