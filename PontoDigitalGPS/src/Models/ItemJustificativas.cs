/*
 * Justification row for SQLite-net, keyed on codigo, holding type codes, a date range and the
 * employee it concerns.
 */
using SQLite;

namespace Ponto_Digital_GPS.Models
{
    public class ItemJustificativas
    {

        [PrimaryKey]
        public int codigo { get; set; }

        /// <summary>
        /// tipo and opcaotipo are plain ints whose meaning is not defined in this class.
        /// </summary>
        public int tipo { get; set; }
        public int opcaotipo { get; set; }
        public bool marcacoesefetuadas { get; set; }
        /// <summary>
        /// These string fields default to empty string rather than null, so a new row saves empty
        /// text for them. nomefuncionario and the display fields below default to null.
        /// </summary>
        public string datacadastro { get; set; } = string.Empty;
        public string codfuncionario { get; set; } = string.Empty;
        public string nomefuncionario { get; set; }

        public string descricao { get; set; } = string.Empty;
        public string motivoopcao { get; set; } = string.Empty;
        public string datainicio { get; set; } = string.Empty;
        public string datafim { get; set; } = string.Empty;
        public string funcionariologado { get; set; } = string.Empty;
        public string StringJustificativa { get; set; }

        public string SetorFuncionario { get; set; }

        public string CPFFuncionario { get; set; }

        public string StringAbonada { get; set; }

        public string NomeUsuario { get; set; }
    }
}
