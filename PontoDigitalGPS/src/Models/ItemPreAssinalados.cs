/*
 * Pre-set break row for SQLite-net, keyed on codigo, with a description and its exit and return
 * times as strings.
 */
using SQLite;

namespace Ponto_Digital_GPS.Models
{
    public class ItemPreAssinalados
    {
        [PrimaryKey]
        public int codigo { get; set; }
        public string descricao { get; set; }
        public string saida { get; set; }
        public string retorno { get; set; }
    }
}
