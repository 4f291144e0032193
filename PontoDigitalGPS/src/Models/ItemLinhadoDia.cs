/*
 * One day's row for display: the two entry/exit pairs, each with a code field beside it, plus the
 * employee and a line colour.
 */
using System.Drawing;

namespace Ponto_Digital_GPS.Models
{
    public class ItemLinhadoDia
    {
        /// <summary>
        /// DataModificada and DataLida are separate strings; nothing here derives one from the
        /// other.
        /// </summary>
        public string DataModificada { get; set; }
        public string DataLida { get; set; }
        public string CodigoFuncionario { get; set; }
        public string NomeFuncionario { get; set; }
        public string Entrada01 { get; set; }
        public string CodEntrada01 { get; set; }
        public string Saida01 { get; set; }
        public string CodSaida01 { get; set; }

        public string Entrada02 { get; set; }
        public string CodEntrada02 { get; set; }
        public string Saida02 { get; set; }
        public string CodSaida02 { get; set; }
        /// <summary>
        /// CordaLinha is System.Drawing.Color, not the Xamarin.Forms Color, and is Color.Empty
        /// until assigned.
        /// </summary>
        public Color CordaLinha { get; set; }
    }
}
