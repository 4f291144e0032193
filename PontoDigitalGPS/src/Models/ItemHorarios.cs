/*
 * Work-hours row for SQLite-net with two entry/exit pairs and a colour, keyed on codigo.
 */
using SQLite;

namespace Ponto_Digital_GPS.Models
{
    public class ItemHorarios
    {
        [PrimaryKey]
        public int codigo { get; set; }
        public string cor { get; set; }
        public string entrada01 { get; set; }
        public string saida01 { get; set; }
        public string entrada02 { get; set; }
        public string saida02 { get; set; }
        /// <summary>
        /// CH starts as an empty string rather than null, so reading it on a fresh instance is safe
        /// from null checks.
        /// </summary>
        public string CH { get; set; } = string.Empty;
    }
}
