/*
 * Work schedule (carga horaria) header for SQLite-net: name and active flag.
 */
using SQLite;

namespace Ponto_Digital_GPS.Models
{
    public class ItemCargaHoraria
    {
        [PrimaryKey]
        public int codigo { get; set; }
        public string datacadastro { get; set; }
        public string nome { get; set; }
        public int ativo { get; set; }
    }
}
