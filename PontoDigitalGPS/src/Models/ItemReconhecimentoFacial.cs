/*
 * Face reference for one employee, pairing an array of System.Drawing rectangles with identifying
 * fields.
 */
using System.Drawing;

namespace Ponto_Digital_GPS.Models
{
    public class ItemReconhecimentoFacial
    {
        public int CodigoFuncionario { get; set; }
        /// <summary>
        /// FaceReferencia is null on a new instance, so readers must check it before indexing.
        /// </summary>
        public Rectangle[] FaceReferencia { get; set; }
        public string Mat { get; set; }
        public string Nomefuncionario { get; set; }
        public string Codigobarras { get; set; }
        public string CpfFuncionario { get; set; }
    }
}
