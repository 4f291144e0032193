/*
 * User account record with identity fields, an active flag, an expiry string, a pass string and
 * two enable flags. Expiry is a string, so no date check happens here.
 */
namespace Ponto_Digital_GPS.Models
{
    public class ItemUsuarios
    {
        public int codigo { get; set; }
        public string datacadastro { get; set; }
        public string nome { get; set; }
        public string cpf { get; set; }
        public string codexterno { get; set; }
        public string nascimento { get; set; }
        public bool ativo { get; set; }
        public string expiracao { get; set; }
        public string pass { get; set; }
        /// <summary>
        /// SenhaEnable and PermissoesEnable are independent booleans, both false by default, and no
        /// logic here ties them to pass or to any permission entries.
        /// </summary>
        public bool SenhaEnable { get; set; }
        public bool PermissoesEnable { get; set; }
    }
}
