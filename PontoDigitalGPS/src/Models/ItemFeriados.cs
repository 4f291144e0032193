/*
 * Holiday row for SQLite-net, keyed on codigo, with date, reason and a repeat flag plus the
 * display strings StrRepetir and StrData.
 */
using SQLite;

namespace Ponto_Digital_GPS.Models
{
    public class ItemFeriados
    {
        [PrimaryKey]
        public int codigo { get; set; }
        public string data { get; set; }
        public bool repetir { get; set; }
        public string motivo { get; set; }
        public string StrRepetir { get; set; }
        public string StrData { get; set; }
    }
}
