/*
 * Address returned by the CEP (post code) look-up, FuncoesXm.BuscarEnderecoPorCEP; the property
 * names are those of the ViaCEP-style JSON answer.
 */
namespace Ponto_Digital_GPS
{
    public class Endereco
    {
        public string Cep { get; set; }
        public string Logradouro { get; set; }
        public string Complemento { get; set; }
        public string Bairro { get; set; }
        public string Localidade { get; set; }
        public string Uf { get; set; }
    }
}
