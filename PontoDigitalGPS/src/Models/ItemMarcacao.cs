/*
 * Recorded clock-in with date, time, map link and coordinates, plus flags marking it as inserted
 * or disregarded.
 */
using System;

namespace Ponto_Digital_GPS.Models
{
    public class ItemMarcacao
    {
        public int codigo { get; set; }
        public int codfuncionario { get; set; }
        public string urlmapa { get; set; }
        public string data { get; set; }
        public string hora { get; set; }
        public string motivo { get; set; }
        public bool inserido { get; set; }
        public bool desconsiderado { get; set; }
        /// <summary>
        /// latitude and longitude are strings, so callers must parse them and cope with empty text.
        /// </summary>
        public string latitude { get; set; }
        public string longitude { get; set; }
        public string obs { get; set; }
        public DateTime dataehora { get; set; }
        /// <summary>
        /// nome, cpf and origem are internal fields rather than public properties. They are
        /// reachable only inside this assembly and are skipped by tools that read public
        /// properties.
        /// </summary>
        internal string nome;
        internal string cpf;
        internal int origem;
    }
}
