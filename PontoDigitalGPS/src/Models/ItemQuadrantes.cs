/*
 * Geofence (quadrante) for SQLite-net: a point and a radius in metres; status 1 = active.
 */
using SQLite;
using System;

namespace Ponto_Digital_GPS.Models
{
    public class ItemQuadrantes
    {
        [PrimaryKey]
        public int codigo { get; set; }
        public DateTime datacadastro { get; set; }
        public string identificacao { get; set; }
        public int codusuario { get; set; }
        public string latitude { get; set; }
        public string longitude { get; set; }
        public double distancia { get; set; }
        public int status { get; set; }
    }
}
