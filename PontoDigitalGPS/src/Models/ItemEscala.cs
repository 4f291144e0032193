/*
 * One schedule day, holding the day's entry and exit times as strings alongside a DateTime date.
 */
using System;

namespace Ponto_Digital_GPS.Models
{
    public  class ItemEscala
    {
        public int codigo { get; set; }
        public string diasemana { get; set; }
        public string chdodia { get; set; }
        public string entrada01 { get; set; }
        public string entrada02 { get; set; }
        public string saida01 { get; set; }
        public string saida02 { get; set; }
        public string datacompleta { get; set; }
        public string descricao { get; set; }
        public string CorEscala { get; set; }

        /// <summary>
        /// DataEscala and the string datacompleta are independent. An unset DataEscala stays
        /// DateTime.MinValue, and CodigoCargaHoraria stays 0.
        /// </summary>
        public DateTime DataEscala { get; set; }
        public int CodigoCargaHoraria { get; set; }
    }
}
