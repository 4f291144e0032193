/*
 * Manually inserted clock-in row for SQLite-net, keyed on codigo and tied to codigofuncionario.
 */
using SQLite;
using System;

namespace Ponto_Digital_GPS.Models
{
    public class ItemInserido
    {
        [PrimaryKey]
        public int codigo { get; set; }

        public string data { get; set; }
        public string hora { get; set; }
        public int codigofuncionario { get; set; }
        public string motivo { get; set; }
        public string origem { get; set; }
        /// <summary>
        /// datahora is separate from the string data and hora; nothing here keeps them in step.
        /// </summary>
        public DateTime datahora { get; set; }
    }
}
