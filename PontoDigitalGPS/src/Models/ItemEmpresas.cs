/*
 * Company record as a plain set of auto-properties with no logic, attributes or validation. Dates,
 * amounts and codes are all strings, so any parsing or checking falls to the code that fills or
 * reads the object. The class holds no database attributes of its own. Each instance is
 * independent and shares no state with other instances.
 */
namespace Ponto_Digital_GPS.Models
{
    public class ItemEmpresas
    {
        /// <summary>
        /// codigo is the only integer key-like member; the other identifiers here (cnpj, ie, im,
        /// codexterno) are free strings with no format enforced.
        /// </summary>
        public int codigo { get; set; }
        public string razaosocial { get; set; }
        public string cnpj { get; set; }
        public string datacadastro { get; set; }
        public int tipopessoa { get; set; }
        public bool ativo { get; set; }
        public string fantasia { get; set; }
        public string ie { get; set; }
        public string im { get; set; }
        public string responsavel { get; set; }
        public string codexterno { get; set; }
        /// <summary>
        /// Address fields come in three parallel sets of eight: unsuffixed (cep..codmunicipio),
        /// suffix 1 (cep1..codmunicipio1) and suffix 2 (cep2..codmunicipio2). A change to one set
        /// usually needs mirroring in the other two.
        /// </summary>
        public string cep { get; set; }
        public string estado { get; set; }
        public string logradouro { get; set; }
        public string numero { get; set; }
        public string complemento { get; set; }
        public string bairro { get; set; }
        public string municipio { get; set; }
        public string codmunicipio { get; set; }
        public string cep1 { get; set; }
        public string estado1 { get; set; }
        public string logradouro1 { get; set; }
        public string numero1 { get; set; }
        public string complemento1 { get; set; }
        public string bairro1 { get; set; }
        public string municipio1 { get; set; }
        public string codmunicipio1 { get; set; }
        /// <summary>
        /// Phone and email slots are numbered separately (tel..tel5, email..email3) and are not a
        /// list, so adding a slot means a new property.
        /// </summary>
        public string tel3 { get; set; }
        public string tel2 { get; set; }
        public string tel1 { get; set; }
        public string tel { get; set; }
        public string email2 { get; set; }
        public string email1 { get; set; }
        public string email { get; set; }
        public string fundacao { get; set; }
        public string suframa { get; set; }
        public string pais { get; set; }
        public string codpais { get; set; }
        public string banco { get; set; }
        public string codbanco { get; set; }
        public string agencia { get; set; }
        public string conta { get; set; }
        public string operacao { get; set; }
        /// <summary>
        /// limcred is a string even though it reads like an amount, so callers must parse it and
        /// handle empty or non-numeric text.
        /// </summary>
        public string limcred { get; set; }
        /// <summary>
        /// simples and ativo default to false when a new instance is created.
        /// </summary>
        public bool simples { get; set; }
        public string obs { get; set; }
        public string cep2 { get; set; }
        public string estado2 { get; set; }
        public string logradouro2 { get; set; }
        public string numero2 { get; set; }
        public string complemento2 { get; set; }
        public string bairro2 { get; set; }
        public string municipio2 { get; set; }
        public string codmunicipio2 { get; set; }
        public string tel4 { get; set; }
        public string tel5 { get; set; }
        public string email3 { get; set; }
        public string cei { get; set; }
        public string arqfiscal { get; set; }
        public string atividade { get; set; }
        public string nomecontador { get; set; }
        public string cpfcontador { get; set; }
        public string crccontador { get; set; }
        public string cnpjcontador { get; set; }
        public string pis { get; set; }
        public string confins { get; set; }
        public string icms { get; set; }
        public string codrec { get; set; }
        public string csticms { get; set; }
        public string codcedente { get; set; }
        public string digitoagencia { get; set; }
        public string digitoconta { get; set; }
        public string digitocedente { get; set; }
        public string convenio { get; set; }
        public string chave { get; set; }
        public string enderecocompleto { get; set; }
        /// <summary>
        /// Nothing in this class ties StrTipoPessoa to tipopessoa, or StringCNPJ and
        /// StringRazaoSocial to cnpj and razaosocial. Setting one of a pair leaves the other
        /// unchanged.
        /// </summary>
        public string StrTipoPessoa { get; set; }
        public string StringCNPJ { get; set; }
        public string StringRazaoSocial { get; set; }
    }
}
