/*
 * Punch marked as disregarded (desconsiderado) for SQLite-net, keyed on codigo; codigogerado is
 * data + hora + employee code.
 */
using SQLite;
using System;

namespace Ponto_Digital_GPS.Models
{
    public class ItemDesconsiderado
    {
        [PrimaryKey, AutoIncrement]
        public int codigo { get; set; }
        public string codigogerado { get; set; }
        public string data { get; set; }
        public string hora { get; set; }
        public int codigofuncionario { get; set; }
        public string motivo { get; set; }
        public int origem { get; set; }
        public DateTime datahora { get; set; }
    }
}
