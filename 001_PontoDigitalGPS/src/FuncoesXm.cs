/*
 * Shared helpers of the whole app (static). This part holds the checks of typed values, the time
 * arithmetic the reports rest on ("HH:mm[:ss]" strings, totals over 24 hours, negative balances),
 * the fixed-width fields and CRC-16 of the fiscal files, the look-ups in lists already loaded for a
 * report, record navigation and the central database connection. The screen-related members are
 * in FuncoesXmTelas.cs.
 *
 * Time strings: Somahoras and Difhoras answer in TimeSpan form ("[-][d.]hh:mm:ss"), which is why the
 * callers hand any result holding a "." to Convertetempototalemhoras ("[-]HHH:mm:ss", total hours);
 * Diferencadehoras answers "[-]HH:mm" (the callers append ":00"). All of them read any of these forms.
 */
using Ponto_Digital_GPS.Models;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

namespace Ponto_Digital_GPS
{
    public static partial class FuncoesXm
    {
        #region Verificações de valores
        public static bool IsNumeric(this string valor)
        {
            double number;
            return double.TryParse(valor, out number);
        }

        public static bool IsDate(this string valor)
        {
            if (string.IsNullOrWhiteSpace(valor)) { return false; }
            DateTime data;
            return DateTime.TryParse(valor, new CultureInfo("pt-BR"), DateTimeStyles.None, out data);
        }

        public static bool IsValidEmail(string email)
        {
            if (string.IsNullOrWhiteSpace(email)) { return false; }
            try
            {
                var endereco = new System.Net.Mail.MailAddress(email.Trim());
                return endereco.Address == email.Trim() && Regex.IsMatch(email.Trim(), @"^[^@\s]+@[^@\s]+\.[^@\s]+$");
            }
            catch (Exception)
            {
                return false;
            }
        }
        #endregion

        #region Serviços
        public static void EnviarEmailSMTPNAORESPONDACARBONAsync(string assunto, string corpodoemail, string destinatario, bool formatohtml, System.Net.Mail.Attachment atach)
        {
            _ = Utilitarios.EnviarEmailSMTPNAORESPONDACARBONAsync(assunto, corpodoemail, destinatario, formatohtml, atach);
        }

        // código de serviço gravado em clientesuso para a assinatura do produto comprado na loja
        public static int RetornaCodServicoViaIDProduto(string IdProduto)
        {
            if (IdProduto == App.Globais.IdProdutoANDROID || IdProduto == App.Globais.IdProdutoIOS || IdProduto == App.Globais.IdProdutoUWP || IdProduto == App.Globais.IdProdutoGlobal)
            {
                return 3;
            }
            return 0;
        }

        // conexão da base central (clientes uso / assinaturas), lida da configuração PONTO_CENTRAL_DB
        public static string RetornaConexaoClienteUso()
        {
            return Environment.GetEnvironmentVariable("PONTO_CENTRAL_DB") ?? string.Empty;
        }

        // endereço de uma posição GPS pelo serviço de geolocalização reversa (PONTO_GEO_URL)
        public static async Task<string> RetornaEnderecoGPS(string latitude, string longitude)
        {
            string baseurl = Environment.GetEnvironmentVariable("PONTO_GEO_URL");
            if (string.IsNullOrWhiteSpace(baseurl)) { return string.Empty; }
            try
            {
                using (HttpClient cliente = new HttpClient { Timeout = TimeSpan.FromSeconds(5) })
                {
                    string url = baseurl.TrimEnd('/') + "/reverse?lat=" + Uri.EscapeDataString(latitude ?? "") + "&lon=" + Uri.EscapeDataString(longitude ?? "");
                    string endereco = await cliente.GetStringAsync(url);
                    return (endereco ?? string.Empty).Trim();
                }
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }
        #endregion

        #region Tempo
        // lê "[-][d.]h:mm[:ss]" (horas acima de 23 aceitas)
        private static TimeSpan LerTempo(string tempo)
        {
            if (string.IsNullOrWhiteSpace(tempo)) { return TimeSpan.Zero; }
            string t = tempo.Trim();
            bool negativo = t.StartsWith("-");
            t = t.Replace("-", "");
            long dias = 0;
            int ponto = t.IndexOf('.');
            int doispontos = t.IndexOf(':');
            if (ponto >= 0 && (doispontos < 0 || ponto < doispontos))
            {
                dias = Convert.ToInt64(t.Substring(0, ponto));
                t = t.Substring(ponto + 1);
            }
            string[] partes = t.Split(':');
            long horas = partes.Length > 0 && partes[0].Trim() != "" ? Convert.ToInt64(partes[0]) : 0;
            long minutos = partes.Length > 1 ? Convert.ToInt64(partes[1]) : 0;
            double segundos = partes.Length > 2 ? double.Parse(partes[2], CultureInfo.InvariantCulture) : 0;
            TimeSpan resultado = TimeSpan.FromHours(dias * 24 + horas) + TimeSpan.FromMinutes(minutos) + TimeSpan.FromSeconds(Math.Truncate(segundos));
            return negativo ? resultado.Negate() : resultado;
        }

        // forma do TimeSpan: "[-][d.]hh:mm:ss"
        private static string FormaTimeSpan(TimeSpan tempo)
        {
            return new TimeSpan(tempo.Ticks - tempo.Ticks % TimeSpan.TicksPerSecond).ToString();
        }

        // total em horas: "[-]HH:mm[:ss]"
        private static string FormaHoras(TimeSpan tempo, bool segundos)
        {
            string sinal = tempo < TimeSpan.Zero ? "-" : "";
            TimeSpan t = tempo.Duration();
            long horas = (long)Math.Floor(t.TotalHours);
            string texto = sinal + horas.ToString("00") + ":" + t.Minutes.ToString("00");
            if (segundos) { texto = texto + ":" + t.Seconds.ToString("00"); }
            return texto;
        }

        public static string Somahoras(string tempo1, string tempo2)
        {
            return FormaTimeSpan(LerTempo(tempo1) + LerTempo(tempo2));
        }

        public static string Somahoras_old(string tempo1, string tempo2)
        {
            return Somahoras(tempo1, tempo2);
        }

        // tempo1 - tempo2, em "HH:mm"
        public static string Diferencadehoras(string tempo1, string tempo2)
        {
            return FormaHoras(LerTempo(tempo1) - LerTempo(tempo2), false);
        }

        // tempo do primeiro ao segundo (tempo2 - tempo1)
        public static string Difhoras(string tempo1, string tempo2)
        {
            return FormaTimeSpan(LerTempo(tempo2) - LerTempo(tempo1));
        }

        // "d.hh:mm:ss" -> "HHH:mm:ss"
        public static string Convertetempototalemhoras(string tempo)
        {
            return FormaHoras(LerTempo(tempo), true);
        }

        public static int ConverteHoraParaMinutos(string tempo)
        {
            return (int)LerTempo(tempo).TotalMinutes;
        }

        public static string Diasemana(int dia)
        {
            switch (dia)
            {
                case 0: return "Domingo";
                case 1: return "Segunda-feira";
                case 2: return "Terça-feira";
                case 3: return "Quarta-feira";
                case 4: return "Quinta-feira";
                case 5: return "Sexta-feira";
                case 6: return "Sábado";
                default: return string.Empty;
            }
        }

        private static TimeSpan Intervalo(string entrada, string saida)
        {
            if (!IsDate(entrada) || !IsDate(saida)) { return TimeSpan.Zero; }
            TimeSpan e = LerTempo(entrada);
            TimeSpan s = LerTempo(saida);
            if (s < e) { s = s + TimeSpan.FromDays(1); } // saída depois da meia-noite
            return s - e;
        }

        // jornada do dia: (saida01 - entrada01) + (saida02 - entrada02), "HH:mm:ss"
        public static string TempoTotalAserTrabalhadoCh(string entrada01, string saida01, string entrada02, string saida02)
        {
            return FormaHoras(Intervalo(entrada01, saida01) + Intervalo(entrada02, saida02), true);
        }

        public static string Retornasomasertrabalhadach(ItemHorarios horario)
        {
            if (horario == null) { return "00:00:00"; }
            return TempoTotalAserTrabalhadoCh(horario.entrada01, horario.saida01, horario.entrada02, horario.saida02);
        }

        // jornada que passa da meia-noite
        public static bool Verificasechnoturno(ItemHorarios horario)
        {
            if (horario == null) { return false; }
            bool Vira(string e, string s) => IsDate(e) && IsDate(s) && LerTempo(s) < LerTempo(e);
            return Vira(horario.entrada01, horario.saida01) || Vira(horario.entrada02, horario.saida02) || Vira(horario.saida01, horario.entrada02);
        }

        // valor do tempo trabalhado: horas (decimais) x valor por hora
        public static string Retornavalortempotrabalhado(string tempo, double valorporhora, string opcao)
        {
            double valor = LerTempo(tempo).TotalHours * valorporhora;
            return valor.ToString("0.00");
        }
        #endregion

        #region Arquivos fiscais
        // campo de tamanho fixo (AFD/AEJ, colunas dos relatórios): os chamadores usam as duas
        // funções para números com "0" e para textos com " ", e o leiaute pede números completados
        // com zeros à esquerda e textos com espaços à direita; o que passa do tamanho é cortado
        public static string Espacoadireita(string valor, int tamanho, string caractere)
        {
            return Espacoaesquerda(valor, tamanho, caractere);
        }

        public static string Espacoaesquerda(string valor, int tamanho, string caractere)
        {
            valor = valor ?? string.Empty;
            if (valor.Length >= tamanho) { return valor.Substring(0, tamanho); }
            char preenche = string.IsNullOrEmpty(caractere) ? ' ' : caractere[0];
            return preenche == '0' ? valor.PadLeft(tamanho, preenche) : valor.PadRight(tamanho, preenche);
        }

        // CRC-16/KERMIT (polinômio 0x1021 refletido, início 0) da linha, 4 dígitos hexadecimais
        public static string RetornaCRC16String(string linha)
        {
            byte[] dados = Encoding.GetEncoding("ISO-8859-1").GetBytes(linha ?? string.Empty);
            ushort crc = 0;
            foreach (byte b in dados)
            {
                crc ^= b;
                for (int i = 0; i < 8; i++)
                {
                    crc = (crc & 1) != 0 ? (ushort)((crc >> 1) ^ 0x8408) : (ushort)(crc >> 1);
                }
            }
            return crc.ToString("X4");
        }
        #endregion

        #region Listas carregadas
        public static string RetornaCPFFuncionarionaLista(int codigofuncionario, List<ItemFuncionarios> listadadosfuncionarios)
        {
            return Views.Relatorios.RetornaCPFFuncionarionaLista(codigofuncionario, listadadosfuncionarios);
        }

        public static string RetornaNomeFuncionarionaLista(int codigofuncionario, List<ItemFuncionarios> listadadosfuncionarios)
        {
            return Views.Relatorios.RetornaNomeFuncionarionaLista(codigofuncionario, listadadosfuncionarios);
        }

        public static ItemFuncionarios Retornadadosfuncionarionalista(int codigofuncionario, List<ItemFuncionarios> lista)
        {
            return lista?.FirstOrDefault(f => f.codigo == codigofuncionario);
        }

        public static ItemHorarios Retornadadoshorariosnalista(string ch, List<ItemHorarios> lista)
        {
            if (lista == null || ch == null) { return null; }
            return lista.FirstOrDefault(h => h.CH == ch) ?? lista.FirstOrDefault(h => IsNumeric(ch) && h.codigo == Convert.ToInt32(ch));
        }

        public static void IncluirCHnalistaCHutilizados(List<ItemHorarios> listautilizados, string ch, List<ItemHorarios> listacompleta)
        {
            if (listautilizados == null || listautilizados.Any(h => h.CH == ch)) { return; }
            ItemHorarios horario = Retornadadoshorariosnalista(ch, listacompleta);
            if (horario != null) { listautilizados.Add(horario); }
        }

        // código do horário (CH) do dia na escala mensal da carga horária
        public static string Retornachdodianalista(DateTime data, int cargahoraria, List<ItemCargaporMes> lista)
        {
            if (lista == null) { return string.Empty; }
            ItemCargaporMes escala = lista.FirstOrDefault(c => c.cargahoraria == cargahoraria && c.mes == data.Month.ToString("00") && c.ano == data.Year.ToString());
            if (escala == null) { return string.Empty; }
            var dia = typeof(ItemCargaporMes).GetProperty("d" + data.Day.ToString("00"));
            return (dia.GetValue(escala) as string) ?? string.Empty;
        }

        // os registros de inseridos vêm em 6 campos: codigo, data, hora, codigofuncionario, motivo, origem
        public static List<string> Retornadadosinseridosdofuncionarionalista(List<string> lista, int codigofuncionario)
        {
            List<string> retorno = new List<string>();
            if (lista == null) { return retorno; }
            for (int i = 0; i + 5 < lista.Count; i += 6)
            {
                if (lista[i + 3] == codigofuncionario.ToString())
                {
                    retorno.AddRange(lista.GetRange(i, 6));
                }
            }
            return retorno;
        }

        public static List<string> Retornalistainseridosnodia(string codigofuncionario, List<string> lista)
        {
            return Retornadadosinseridosdofuncionarionalista(lista, IsNumeric(codigofuncionario) ? Convert.ToInt32(codigofuncionario) : -1);
        }

        public static List<ItemDesconsiderado> Retornalistadesconsideradosnadatafuncionarionalista(int codigofuncionario, DateTime data, List<ItemDesconsiderado> lista)
        {
            if (lista == null) { return new List<ItemDesconsiderado>(); }
            string stringdata = data.ToString("dd/MM/yyyy");
            return lista.Where(d => d.codigofuncionario == codigofuncionario && d.data == stringdata).ToList();
        }

        public static bool Verificaseexistehoradesconsideradanalista(List<ItemDesconsiderado> lista, string hora)
        {
            return lista != null && lista.Any(d => d.hora == hora);
        }

        // marcações do funcionário na data, em ordem de hora, sem as desconsideradas, seis campos por
        // marcação como os chamadores leem (hora no índice 1): data, hora, código, funcionário, motivo,
        // origem; com só duas marcações e pré-assinalado, o intervalo pré-assinalado entra junto
        public static List<string> RetornaListaMarcacoes(List<string> listainseridos, int codigofuncionario, DateTime data, List<ItemDesconsiderado> listadesconsiderados, int codpreassinalado, string ch, List<ItemHorarios> listahorarios, List<ItemPreAssinalados> listapreassinalados)
        {
            string stringdata = data.ToString("dd/MM/yyyy");
            List<ItemDesconsiderado> desconsiderados = Retornalistadesconsideradosnadatafuncionarionalista(codigofuncionario, data, listadesconsiderados);
            List<string> inseridos = Retornadadosinseridosdofuncionarionalista(listainseridos, codigofuncionario);
            List<string[]> marcacoes = new List<string[]>();
            for (int i = 0; i + 5 < inseridos.Count; i += 6)
            {
                if (inseridos[i + 1].Replace(".", "/") == stringdata && !Verificaseexistehoradesconsideradanalista(desconsiderados, inseridos[i + 2]))
                {
                    marcacoes.Add(new[] { stringdata, inseridos[i + 2], inseridos[i], inseridos[i + 3], inseridos[i + 4], inseridos[i + 5] });
                }
            }
            if (codpreassinalado > 0 && listapreassinalados != null && marcacoes.Count == 2)
            {
                ItemPreAssinalados pre = listapreassinalados.FirstOrDefault(p => p.codigo == codpreassinalado);
                if (pre != null && IsDate(pre.saida) && IsDate(pre.retorno))
                {
                    marcacoes.Add(new[] { stringdata, pre.saida, "0", codigofuncionario.ToString(), "", "" });
                    marcacoes.Add(new[] { stringdata, pre.retorno, "0", codigofuncionario.ToString(), "", "" });
                }
            }
            return marcacoes.OrderBy(m => LerTempo(m[1])).SelectMany(m => m).ToList();
        }

        public static List<ItemJustificativas> Retornaapresentacoesdofuncionarionalistaapresentacoes(int codigofuncionario, List<ItemJustificativas> lista)
        {
            if (lista == null) { return new List<ItemJustificativas>(); }
            return lista.Where(j => j.codfuncionario == codigofuncionario.ToString()).ToList();
        }

        private static bool DataNoPeriodo(DateTime data, string inicio, string fim, string formato)
        {
            DateTime di, df;
            if (!DateTime.TryParseExact(inicio ?? "", formato, null, DateTimeStyles.None, out di)) { return false; }
            if (!DateTime.TryParseExact(fim ?? "", formato, null, DateTimeStyles.None, out df)) { df = di; }
            return data.Date >= di.Date && data.Date <= df.Date;
        }

        // apresentação de atestado médico (tipo 7, como a página Justificativas grava) do funcionário na data
        public static bool Verificaseapresentacaoeatestado(int codigofuncionario, DateTime data, List<ItemJustificativas> lista)
        {
            return Retornaapresentacoesdofuncionarionalistaapresentacoes(codigofuncionario, lista)
                .Any(j => j.tipo == 7 && DataNoPeriodo(data, j.datainicio, j.datafim, "dd/MM/yyyy"));
        }

        // apresentação que abona a jornada da data (marcacoesefetuadas; a lista já é a do funcionário)
        public static bool Verificasedatapossuiapresentacaoabonada(DateTime data, List<ItemJustificativas> lista)
        {
            return lista != null && lista.Any(j => j.marcacoesefetuadas && DataNoPeriodo(data, j.datainicio, j.datafim, "dd/MM/yyyy"));
        }

        // feriados em "ddMMyyyy"; os que se repetem valem todo ano
        public static bool Verificasedataeferiadonalista(DateTime data, List<ItemFeriados> lista)
        {
            if (lista == null) { return false; }
            foreach (ItemFeriados feriado in lista)
            {
                string f = (feriado.data ?? "").Replace("/", "");
                if (f.Length < 4) { continue; }
                if (f == data.ToString("ddMMyyyy")) { return true; }
                if (feriado.repetir && f.Substring(0, 4) == data.ToString("ddMM")) { return true; }
            }
            return false;
        }

        public static List<ItemFerias> Retornadadosferiasnalista(DateTime data, List<ItemFerias> lista, int codigofuncionario)
        {
            if (lista == null) { return new List<ItemFerias>(); }
            return lista.Where(f => f.codfuncionario == codigofuncionario && DataNoPeriodo(data, f.inicio, f.fim, "ddMMyyyy")).ToList();
        }

        public static bool VerificasedataeFERIASnalista(string data, List<ItemFerias> lista, int codigofuncionario)
        {
            DateTime d;
            if (!DateTime.TryParseExact(data ?? "", "dd/MM/yyyy", null, DateTimeStyles.None, out d)) { return false; }
            return Retornadadosferiasnalista(d, lista, codigofuncionario).Count > 0;
        }

        // campos das férias da data: codigo, codfuncionario, inicio, fim, obs, tipo, datacadastro, codusuario
        public static List<string> Retornadadosdasferiasnalista(List<ItemFerias> lista, int codigofuncionario, DateTime data)
        {
            List<string> retorno = new List<string>();
            ItemFerias f = Retornadadosferiasnalista(data, lista, codigofuncionario).FirstOrDefault();
            if (f != null)
            {
                retorno.AddRange(new[] { f.codigo.ToString(), f.codfuncionario.ToString(), f.inicio, f.fim, f.obs, f.tipo, f.datacadastro, f.codusuario });
            }
            return retorno;
        }

        public static List<ItemBancodeHoras> Retornalistadadosbancodehorasnalistacompleta(int codigofuncionario, List<ItemBancodeHoras> lista)
        {
            if (lista == null) { return new List<ItemBancodeHoras>(); }
            return lista.Where(b => b.codfuncionario == codigofuncionario.ToString()).ToList();
        }

        // saldo dos lançamentos do banco de horas na data (tipo 0 = débito), "HH:mm:ss" ou "-HH:mm:ss"
        public static string RetornaSaldodadatanalistabancodehoras(DateTime data, List<ItemBancodeHoras> lista)
        {
            TimeSpan saldo = TimeSpan.Zero;
            if (lista != null)
            {
                foreach (ItemBancodeHoras b in lista.Where(b => b.datainicio == data.ToString("dd/MM/yyyy")))
                {
                    saldo = b.tipo == 0 ? saldo - LerTempo(b.tempo) : saldo + LerTempo(b.tempo);
                }
            }
            return FormaHoras(saldo, true);
        }

        // cabeçalho do relatório com os dados da empresa (HTML com quebras <br> quando html = true)
        public static string Retornacabecalhoempresanalistaempresas(int codigoempresa, List<ItemEmpresas> lista, bool html)
        {
            ItemEmpresas empresa = lista?.FirstOrDefault(e => e.codigo == codigoempresa);
            if (empresa == null) { return string.Empty; }
            string quebra = html ? "<br>" : Environment.NewLine;
            return empresa.razaosocial + quebra + "CNPJ: " + empresa.cnpj + quebra + empresa.logradouro + ", " + empresa.numero + " - " + empresa.bairro + " - " + empresa.municipio + "/" + empresa.estado + quebra;
        }

        // <img> do logotipo da empresa, se estiver na lista de fotos
        public static string RetornaSTRHTMLimagemempresanalista(string codigoempresa, List<string> listafotos)
        {
            string foto = listafotos?.FirstOrDefault(f => f != null && System.IO.Path.GetFileNameWithoutExtension(f).EndsWith("_" + codigoempresa));
            if (foto == null) { return string.Empty; }
            return "<img src=\"" + foto + "\" height=\"60\">";
        }
        #endregion

        #region Navegação de registros
        public static string AvancarRegistro(List<string> listacodigos, string atual)
        {
            if (listacodigos == null) { return string.Empty; }
            int posicao = PosicaoCodigo(listacodigos, atual);
            if (posicao >= 0 && posicao < listacodigos.Count - 1) { return listacodigos[posicao + 1]; }
            return string.Empty;
        }

        public static string VoltarRegistro(List<string> listacodigos, string atual)
        {
            if (listacodigos == null) { return string.Empty; }
            int posicao = PosicaoCodigo(listacodigos, atual);
            if (posicao > 0) { return listacodigos[posicao - 1]; }
            return string.Empty;
        }

        // as listas de códigos vêm com zeros à esquerda ("0000000#") e as telas passam o código sem eles
        private static int PosicaoCodigo(List<string> listacodigos, string atual)
        {
            string codigo = (atual ?? "").Trim().TrimStart('0');
            return listacodigos.FindIndex(c => (c ?? "").Trim().TrimStart('0') == codigo);
        }
        #endregion
    }
}
