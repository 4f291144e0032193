/*
 * Result of a payment, holding success flag, payer email, payment id, token, product id, month
 * count and a hash.
 */
using System;

namespace Ponto_Digital_GPS.Models
{
    public class ItemRetornoPagamentoEfetuado
    {
        public int codigo { get; set; }
        public DateTime datacadastro { get; set; }
        public bool Success { get; set; }
        public string UserEmail { get; set; }
        public string IdPagamento { get; set; }
        /// <summary>
        /// DataPagamentoUTC is an ordinary DateTime; this class does not set or check its Kind.
        /// </summary>
        public DateTime DataPagamentoUTC { get; set; }

        public string TokenPagamento { get; set; }

        public string IdProduto { get; set; }
        public int codbase { get; set; }

        /// <summary>
        /// numeromeses is an int with no range check here; 0 is its default.
        /// </summary>
        public int numeromeses { get; set; }

        public string hash { get; set; }
    }
}
