/*
 * Hour-bank entry for SQLite-net: tipo 0 = debit, otherwise credit; tempo is "HH:mm".
 */
using SQLite;

namespace Ponto_Digital_GPS.Models
{
    public class ItemBancodeHoras
    {
        /// <summary>
        /// codigo is a primary key without AutoIncrement, so the caller must supply it, and a new
        /// row cannot reuse a codigo already stored.
        /// </summary>
        [PrimaryKey]
        public int codigo { get; set; }
        public string datacadastro { get; set; }
        public string codfuncionario { get; set; }
        public string descricao { get; set; }
        public int tipo { get; set; }
        public string tempo { get; set; }
        public int origem { get; set; }
        /// <summary>
        /// datainicio, datafim and datacadastro are strings, so any sorting or comparing of them in
        /// queries is textual, not by date.
        /// </summary>
        public string datainicio { get; set; }
        public string datafim { get; set; }
        public string funcionariologado { get; set; }
    }
}
