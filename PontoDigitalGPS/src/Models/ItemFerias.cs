/*
 * Vacation row for SQLite-net linking a period (inicio to fim, as strings) to codfuncionario. It
 * also carries the employee's and user's names, sector and CPF for display.
 */
using SQLite;

namespace Ponto_Digital_GPS.Models
{
    public class ItemFerias
    {
        /// <summary>
        /// codigo has no AutoIncrement, so the caller supplies it, and inserting a second row with
        /// the same value breaks the primary key.
        /// </summary>
        [PrimaryKey]
        public int codigo { get; set; }
        public int codfuncionario { get; set; }
        public string inicio { get; set; }
        public string fim { get; set; }
        public string obs { get; set; }
        public string tipo { get; set; }
        public string datacadastro { get; set; }
        public string codusuario { get; set; }
        public string hash { get; set; }
        public string NomeFuncionario { get; set; }
        public string StringFerias { get; set; }
        public string SetorFuncionario { get; set; }
        public string CPFFuncionario { get; set; }
        public string NomeUsuario { get; set; }
    }
}
