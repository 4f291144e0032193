/*
 * Generic lookup row for SQLite-net, with tipo, a description and two string values.
 */
using SQLite;

namespace Ponto_Digital_GPS.Models
{
    public class ItemSubCadastros
    {
        /// <summary>
        /// The primary key is codigo alone, so codigo must be unique across all tipo values, not
        /// just within one.
        /// </summary>
        [PrimaryKey]
        public int codigo { get; set; }
        public int tipo { get; set; }
        public string descricao { get; set; }
        public string valor { get; set; }
        public string valor2 { get; set; }
    }

}
