/*
 * Row of the usuariosmono table (a registered supporter with address, contacts and leader).
 */
using System;

namespace Ponto_Digital_GPS.Models
{
    /// <summary>
    /// Unlike the other table rows here, this class carries no SQLite attributes, so nothing marks
    /// codigo as a key.
    /// </summary>
    public class ItemUsuariosMono
    {
        public int codigo { get; set; }
        /// <summary>
        /// datacadastro and nascimento are non-nullable DateTime, so an unset value is
        /// DateTime.MinValue rather than null.
        /// </summary>
        public DateTime datacadastro { get; set; }
        public string nome { get; set; }
        public string cpf { get; set; }
        public string rg { get; set; }
        public string cnh { get; set; }
        public DateTime nascimento { get; set; }
        public string cep { get; set; }
        public string estado { get; set; }
        public string logradouro { get; set; }
        public string municipio { get; set; }
        public string bairro { get; set; }
        public string numero { get; set; }
        public string complemento { get; set; }
        public string telefone { get; set; }
        public string whatsapp { get; set; }
        public string email { get; set; }
        public string facebook { get; set; }
        public string instagram { get; set; }
        public string observacoes { get; set; }
        public string funcao { get; set; }
        /// <summary>
        /// idcadastro and idlideranca are short, so they only hold values up to 32767, while codigo
        /// and idcliente are int.
        /// </summary>
        public short idcadastro { get; set; }
        public short idlideranca { get; set; }
        public int idcliente { get; set; }
        public string sha256 { get; set; }
        /// <summary>
        /// ativo is set to 1 on each new instance, so a row built without setting it carries 1.
        /// </summary>
        public int ativo { get; set; } = 1;
        public string nomelideranca { get; set; }
        public string pass { get; set; }
    }
}
