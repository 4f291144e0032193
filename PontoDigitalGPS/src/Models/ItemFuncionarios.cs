/*
 * Employee row for SQLite-net, keyed on codigo, holding personal, address, bank, payroll and
 * overtime data as plain properties. It also exposes read-only label properties that fetch
 * localized text. Each label getter passes a fixed key to GetResourceString, which reads the
 * AppResources set for CultureInfo.CurrentCulture through the instance's ResourceManager. Labels
 * therefore follow the current culture at the moment they are read, not at construction.
 */
using SQLite;
using System;
using System.Reflection;
using System.Text;
using Xamarin.Forms;

namespace Ponto_Digital_GPS.Models
{
    public class ItemFuncionarios
    {
        /// <summary>
        /// codigo is a caller-assigned primary key with no AutoIncrement, so it must be unique
        /// before insert.
        /// </summary>
        [PrimaryKey]
        public int codigo { get; set; }

        public string datacadastro { get; set; }
        public string barras { get; set; }
        public string nome { get; set; }
        public string cpf { get; set; }
        public string rg { get; set; }
        public string cargo { get; set; }
        public string setor { get; set; }
        public string nascimento { get; set; }
        public string ctps { get; set; }
        public bool ativo { get; set; }
        public string cep { get; set; }
        public string estado { get; set; }
        public string logradouro { get; set; }
        public string numero { get; set; }
        public string complemento { get; set; }
        public string bairro { get; set; }
        public string municipio { get; set; }
        public string codmunicipio { get; set; }
        public string banco { get; set; }
        public string codigobanco { get; set; }
        public string agencia { get; set; }
        public string conta { get; set; }
        public string operacao { get; set; }
        public string salario { get; set; }
        public bool demitido { get; set; }
        public string datademitido { get; set; }
        public string PIS { get; set; }
        public string PASEP { get; set; }
        public string conjuge { get; set; }
        public string nascimento2 { get; set; }
        public string filhos { get; set; }
        public string nomefilho { get; set; }
        public string telefone { get; set; }
        public string celular { get; set; }
        public string email { get; set; }
        public string email2 { get; set; }
        /// <summary>
        /// Four overtime slots follow one pattern: he0N enables the slot, iniciohe0N and fimhe0N
        /// bound it, and percentual0N (a string) goes with it. Nothing here checks that a disabled
        /// slot has empty times.
        /// </summary>
        public bool he01 { get; set; }
        public string iniciohe01 { get; set; }
        public string fimhe01 { get; set; }
        public bool he02 { get; set; }
        public string iniciohe02 { get; set; }
        public string fimhe02 { get; set; }
        public bool he03 { get; set; }
        public string iniciohe03 { get; set; }
        public string fimhe03 { get; set; }
        public bool he04 { get; set; }
        public string iniciohe04 { get; set; }
        public string fimhe04 { get; set; }
        public string percentual01 { get; set; }
        public string percentual02 { get; set; }
        public string percentual03 { get; set; }
        public string percentual04 { get; set; }
        public string codexterno { get; set; }
        public bool afastado { get; set; }
        public string dataafastado { get; set; }
        public string motivoafastado { get; set; }
        public string codempresa { get; set; }
        public string cargahoraria { get; set; }
        /// <summary>
        /// preassinalado is an int, not a reference object, and tiposalario is also an int whose
        /// values are not interpreted in this class.
        /// </summary>
        public int preassinalado { get; set; }
        public bool vale { get; set; }
        public string folga { get; set; }
        public string periculosidade { get; set; }
        public string insalubridade { get; set; }
        public int tiposalario { get; set; }
        public string jornada { get; set; }
        public string obs { get; set; }
        public string impressaodigital { get; set; }
        public string Foto { get; set; }
        /// <summary>
        /// FotoCapa is a Uri and is null until set, while Foto and FotoFuncionarioLocal are plain
        /// strings with no link to it.
        /// </summary>
        public Uri FotoCapa { get; set; }
        public string FotoFuncionarioLocal { get; set; }

        /// <summary>
        /// BIOMETRIAATIVA and SELECIONADO are simple flags, both false on a new instance.
        /// </summary>
        public bool BIOMETRIAATIVA { get; set; }
        public bool SELECIONADO { get; set; }


        /// <summary>
        /// A ResourceManager is built per instance from this class's assembly and the base name
        /// Ponto_Digital_GPS.Resources.AppResources. The same resource set is therefore loaded for
        /// every employee object.
        /// </summary>
        private readonly System.Resources.ResourceManager _resourceManager
          = new System.Resources.ResourceManager("Ponto_Digital_GPS.Resources.AppResources", typeof(ItemFuncionarios).GetTypeInfo().Assembly);



        /// <summary>
        /// Keys are passed exactly as written, for example "NoME" or "Rg". ResourceManager matches
        /// names case-sensitively by default, so each key must match the resource entry's spelling.
        /// </summary>
        public string NOME
        {
            get
            {
                return GetResourceString("NoME");
            }
        }

        public string CODIGO
        {
            get
            {
                return GetResourceString("CoDIGO");
            }
        }

        public string CADASTRO
        {
            get
            {
                return GetResourceString("CaDASTRO");
            }
        }

        public string CODIGOBARRASMARACAPONTO
        {
            get
            {
                return GetResourceString("CoDIGOBARRASMARACAPONTO");
            }
        }

        public string MATRICULA
        {
            get
            {
                return GetResourceString("MaTRICULA");
            }
        }

        public string SALVARALTERACOES
        {
            get
            {
                return GetResourceString("SaLVARALTERACOES");
            }
        }

        public string LOCALIZARFUNCIONARIOS
        {
            get
            {
                return GetResourceString("LoCALIZARFUNCIONARIOS");
            }
        }
        public string DIGITESUABUSCA
        {
            get
            {
                return GetResourceString("DiGITESUABUSCA");
            }
        }

        public string SETOR
        {
            get
            {
                return GetResourceString("SeTOR");
            }
        }

        public string CARGAHORARIAMENSAL
        {
            get
            {
                return GetResourceString("CaRGAHORARIAMENSAL");
            }
        }
        public string RG
        {
            get
            {
                return GetResourceString("Rg");
            }
        }
        public string ENVIARCOMPROVANTEPONTO
        {
            get
            {
                return GetResourceString("EnVIARCOMPROVANTEPONTO");
            }
        }
        public string CPF
        {
            get
            {
                return GetResourceString("CpF");
            }
        }
        public string PONTODIGITAL
        {
            get
            {
                return GetResourceString("PoNTODIGITAL");
            }
        }

        public string CARGO
        {
            get
            {
                return GetResourceString("CaRGO");
            }
        }
        public string EMAIL
        {
            get
            {
                return GetResourceString("EmAIL");
            }
        }

        public string NASCIMENTO
        {
            get
            {
                return GetResourceString("NaSCIMENTO");
            }
        }
        public string CEP
        {
            get
            {
                return GetResourceString("CeP");
            }
        }

        public string CTPS
        {
            get
            {
                return GetResourceString("CtPS");
            }
        }
        public string CADASTROATIVO
        {
            get
            {
                return GetResourceString("CaDASTROATIVO");
            }
        }
        public string UF
        {
            get
            {
                return GetResourceString("Uf");
            }
        }

        public string LOGRADOURO
        {
            get
            {
                return GetResourceString("LoGRADOURO");
            }
        }
        public string NUMERO
        {
            get
            {
                return GetResourceString("NuMERO");
            }
        }
        public string COMPLEMENTO
        {
            get
            {
                return GetResourceString("CoMPLEMENTO");
            }
        }
        /// <summary>
        /// ResourceManager.GetString falls back from CurrentCulture to parent and neutral
        /// resources. It returns null when no entry has the key, so a label can be null.
        /// </summary>
        private string GetResourceString(string key)
        {
            return _resourceManager.GetString(key, System.Globalization.CultureInfo.CurrentCulture);
        }


    }
}
