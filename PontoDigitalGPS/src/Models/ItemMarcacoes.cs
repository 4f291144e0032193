/*
 * Clock-in record carrying person, timestamp, coordinates, origin, IP, a sha256 string and a
 * status code.
 */
using System;

namespace Ponto_Digital_GPS.Models
{
    public class ItemMarcacoes
    {
        public int codigo { get; set; }
        /// <summary>
        /// datacadastro and dataehora are DateTime values that stay DateTime.MinValue if never set.
        /// </summary>
        public DateTime datacadastro { get; set; }
        public string cpf { get; set; }
        public int idapoaidor { get; set; }
        public int idlideranca { get; set; }

        public string nome { get; set; }
        public DateTime dataehora { get; set; }
        public string latitude { get; set; }
        public string longitude { get; set; }
        public int origem { get; set; }
        public string ip { get; set; }
        public string obs { get; set; }
        /// <summary>
        /// sha256 is stored as given; this class neither computes nor checks it.
        /// </summary>
        public string sha256 { get; set; }
        public int status { get; set; }
    }
}
