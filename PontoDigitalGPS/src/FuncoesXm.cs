/*
 * Shared helpers of the whole app (static): the checks of typed values, the time arithmetic the
 * reports rest on ("HH:mm[:ss]" strings, totals over 24 hours, negative balances), the fixed-width
 * fields and CRC-16 of the fiscal files, the look-ups in lists already loaded for a report, record
 * navigation and the central database connection.
 *
 * Time strings: Somahoras and Difhoras answer in TimeSpan form ("[-][d.]hh:mm:ss"), which is why the
 * callers hand any result holding a "." to Convertetempototalemhoras ("[-]HHH:mm:ss", total hours);
 * Diferencadehoras answers "[-]HH:mm" (the callers append ":00"). All of them read any of these forms.
 *
 * Then the part the screens call: start of the free mode and of the Premium login (licence check
 * in the central database), lists and pickers filled from the current base, settings switches,
 * permissions, synchronisation of offline punches, local files (photos, reports, the SQLite bases),
 * GPS position and the CEP / CNPJ web look-ups.
 *
 * Most members pick their source as the Dados* classes do: App.Globais.Premium reads the customer's
 * server base (App.Globais.tipobase, App.Globais.ConexaoClienteCrypt); otherwise the local SQLite
 * base of FuncoesDataBaseOffline, keyed by App.Globais.ConexaoClienteCNPJ.
 * Web look-ups: PONTO_CEP_URL answers GET {url}/{cep}/json/ with ViaCEP fields ("erro" when the CEP
 * is unknown); PONTO_CNPJ_URL answers GET {url}/{cnpj digits} with a flat JSON object (nome,
 * fantasia, uf, cep, telefone, logradouro, numero, municipio, bairro; "status":"ERROR" when unknown).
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
using Newtonsoft.Json.Linq;
using Ponto_Digital_GPS.ClassesBD;
using System.IO;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Ponto_Digital_GPS
{
    public static class FuncoesXm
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
            return lista.Where(f => f.codfuncionario == codigofuncionario && DataNoPeriodo(data, f.inicio?.Replace("/", ""), f.fim?.Replace("/", ""), "ddMMyyyy")).ToList();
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

        const string CNPJModoGratuito = "00.000.000/0000-00";

        #region Início do modo gratuito e do modo Premium
        /// <summary>
        /// Records who started the free mode (name, e-mail, WhatsApp) on the device.
        /// </summary>
        public static void Cadastrar_Inicio_Free(string nome, string email, string whatsapp)
        {
            Preferences.Set("USUARIOTexto01", nome ?? "");
            Preferences.Set("EmailUsuarioLogado", email ?? "");
            Preferences.Set("WhatsappUsuario", whatsapp ?? "");
            App.Globais.NomeUsuarioLogado = nome ?? "";
            App.Globais.EmailUsuarioLogado = email ?? "";
        }

        /// <summary>
        /// Puts the device in free mode: the local base of CNPJ 00.000.000/0000-00 (created when it
        /// does not exist yet) and the mode "1" in Preferences. True when the local base is ready.
        /// </summary>
        public static bool Inicia_Modo_Gratuito(string email, string whatsapp)
        {
            string caminhobase = Path.Combine(FileSystem.AppDataDirectory, "cadastros" + CNPJModoGratuito.Replace(".", "").Replace("/", "").Replace("-", "") + ".db");
            if (!File.Exists(caminhobase) && !FuncoesDataBaseOffline.CriarBancoDeDados(CNPJModoGratuito, false))
            {
                return false;
            }
            App.Globais.ConexaoClienteCNPJ = CNPJModoGratuito;
            App.Globais.ConexaoClienteCrypt = "";
            App.Globais.EmailUsuarioLogado = email ?? "";
            App.Globais.CodigoUsuarioLogado = 1;   // the base's owner, code 1 as the first user of a new base
            Preferences.Set("CNPJTexto01", CNPJModoGratuito);
            Preferences.Set("CNPJTexto02", "");
            Preferences.Set("OPCOESTexto02", "1");
            Preferences.Set("EmailUsuarioLogado", email ?? "");
            if (whatsapp != null && whatsapp.Trim() != "")
            {
                Preferences.Set("WhatsappUsuario", whatsapp);
            }
            MessagingCenter.Send((Xamarin.Forms.Application.Current as App), "MENUUSUARIOGRATIS", "");
            return true;
        }

        /// <summary>
        /// Start of a Premium device (AboutPage): checks the employer in the central database and,
        /// when it is active, turns the Premium mode on as the activation pages do. With auto-login
        /// the saved user (Preferences USUARIO*) is logged in when its saved password still matches;
        /// otherwise AutoLogin is turned off so that the user login page opens.
        /// The page AcessoUsuarioModoPremium does the same steps with its own controls.
        /// </summary>
        public static async Task<bool> Iniciar_Login_Com_CNPJ(string CNPJ, bool AutoLogin)
        {
            if (CNPJ == null || CNPJ.Trim() == "")
            {
                return false;
            }
            App.Globais.ConexaoClienteCNPJ = CNPJ;
            bool statusEmpregador = await VerificarStatusEmpregadorAsync(CNPJ, false);
            if (statusEmpregador == false)
            {
                return false;
            }
            App.Globais.Premium = true;

            if (AutoLogin && App.Globais.CodigoUsuarioLogado == 0)
            {
                int codigousuario = 0;
                int.TryParse(Preferences.Get("USUARIOValornumerico", "0"), out codigousuario);
                string senhasalva = Preferences.Get("USUARIOTexto02", string.Empty);
                bool logado = false;
                if (codigousuario > 0 && senhasalva.Trim() != "")
                {
                    DadosUsuarios dadosusuarios = new DadosUsuarios();
                    List<ItemUsuarios> dados = dadosusuarios.RetornaDadosUsuarios(codigousuario, true, App.Globais.tipobase, App.Globais.ConexaoClienteCrypt);
                    if (dados != null && dados.Count > 0 && dados[0].pass != null && dados[0].pass != "")
                    {
                        string senhausuario = ClsTripleDES.Decrypt(dados[0].pass);
                        if (senhausuario.Trim() != "" && ClsTripleDES.Decrypt(senhasalva) == senhausuario)
                        {
                            string expiracaouser = (dados[0].expiracao ?? "").Trim();
                            App.Globais.EmpresaUsuarioLogado = IsNumeric(expiracaouser) ? Convert.ToInt32(expiracaouser) : 1;
                            App.Globais.CodigoUsuarioLogado = codigousuario;
                            App.Globais.NomeUsuarioLogado = Preferences.Get("USUARIOTexto01", dados[0].nome);
                            logado = true;
                        }
                    }
                }
                if (!logado)
                {
                    App.Globais.AutoLogin = false;
                }
            }
            MessagingCenter.Send((Xamarin.Forms.Application.Current as App), "MENUUSUARIOPREMIUM", "");
            return true;
        }

        /// <summary>
        /// Asks the central licence database (clientesuso, assinaturas) whether the employer given by
        /// CNPJ, CPF or e-mail may use the Premium mode. On success the connection to the employer's
        /// own base is set (App.Globais.ConexaoClienteCrypt, tipobase) with its company name; the
        /// callers then turn the Premium mode on. ativacao: the device is being activated, which the
        /// employer's record must allow (permiteativacao). An e-mail (store subscriber) also needs a
        /// subscription still in force; when it has run out, RenovandoAssinatura is set.
        /// </summary>
        public static async Task<bool> VerificarStatusEmpregadorAsync(string CNPJ, bool ativacao = false)
        {
            if (CNPJ == null || CNPJ.Trim() == "" || CNPJ.Trim() == CNPJModoGratuito)
            {
                return false;
            }
            string identificador = CNPJ.Trim();
            string conexaocentral = RetornaConexaoClienteUso();
            if (conexaocentral.Trim() == "")
            {
                DependencyService.Get<IMessage>().ShortAlert("Não foi possível conectar ao servidor de licenças!");
                return false;
            }

            List<ItemClienteUso> dadoscliente = await Task.Run(() => new Clientesuso().RetornadadosclienteusoservidorVIACNPJ(identificador, conexaocentral));
            if (dadoscliente == null)
            {
                DependencyService.Get<IMessage>().ShortAlert("Não foi possível conectar ao servidor de licenças!");
                return false;
            }
            if (dadoscliente.Count == 0)
            {
                if (identificador.Contains("@"))
                {
                    App.Globais.RenovandoAssinatura = true;
                }
                DependencyService.Get<IMessage>().ShortAlert("EMPREGADOR NÃO LOCALIZADO OU SEM ASSINATURA ATIVA!" + Environment.NewLine + identificador);
                return false;
            }

            ItemClienteUso cliente = dadoscliente[0];
            if (ativacao && cliente.permiteativacao == 0)
            {
                string mensagem = (cliente.mensagem ?? "").Trim();
                DependencyService.Get<IMessage>().ShortAlert(mensagem != "" ? mensagem : "ATIVAÇÃO NÃO PERMITIDA PARA ESTE EMPREGADOR!");
                return false;
            }

            if (identificador.Contains("@"))
            {
                DadosAssinaturas dadosassinaturas = new DadosAssinaturas();
                List<ItemAssinaturas> assinaturas = await Task.Run(() => dadosassinaturas.RetornaDadosAssinaturas(0, identificador, "", App.Globais.tipobase));
                bool assinaturavigente = false;
                if (assinaturas != null)
                {
                    foreach (ItemAssinaturas assinatura in assinaturas)
                    {
                        int meses = assinatura.numeromeses > 0 ? assinatura.numeromeses : 1;
                        if (assinatura.DataPagamentoUTC.AddMonths(meses) >= DateTime.UtcNow)
                        {
                            assinaturavigente = true;
                        }
                    }
                }
                if (!assinaturavigente)
                {
                    App.Globais.RenovandoAssinatura = true;
                    DependencyService.Get<IMessage>().ShortAlert("ASSINATURA VENCIDA OU NÃO LOCALIZADA!" + Environment.NewLine + "RENOVE SUA ASSINATURA.");
                    return false;
                }
            }

            string conexaocliente = new DadosAssinaturas().RetornaStrConexaobasenova(identificador, 0, cliente.tipobase, conexaocentral);
            if (conexaocliente == "")
            {
                DependencyService.Get<IMessage>().ShortAlert("Base de dados do empregador não configurada!");
                return false;
            }

            string mensagemservidor = (cliente.mensagem ?? "").Trim();
            if (mensagemservidor != "")
            {
                DependencyService.Get<IMessage>().LongAlert(mensagemservidor);
            }
            FuncoesDataBaseOffline.CriarBancoDeDados(identificador, false); // every punch is kept on the device first: its base of this CNPJ
            App.Globais.ConexaoClienteCrypt = conexaocliente;
            App.Globais.tipobase = cliente.tipobase;
            App.Globais.RazaoSocialEmpresa = cliente.razaosocial;
            App.Globais.RenovandoAssinatura = false;
            return true;
        }

        /// <summary>
        /// After a store subscription: checks the subscriber's e-mail in the central database and,
        /// when the subscription is in force, marks the device as Premium for that e-mail.
        /// </summary>
        public static async Task<bool> LiberarModoPremium_AssinaturaAsync(string EmailUsuario)
        {
            if (EmailUsuario == null || EmailUsuario.Trim() == "")
            {
                return false;
            }
            bool liberado = await VerificarStatusEmpregadorAsync(EmailUsuario.Trim(), true);
            if (!liberado)
            {
                return false;
            }
            DadosAssinaturas dadosassinaturas = new DadosAssinaturas();
            dadosassinaturas.ATIVAR_ASSINATURA_NO_DISPOSITIVO(EmailUsuario.Trim());
            Preferences.Set("EmailUsuarioLogado", EmailUsuario.Trim());
            App.Globais.Premium = true;
            return true;
        }

        /// <summary>
        /// Keeps the logged user for the next start (auto-login): code, name and the encrypted
        /// password, and whether auto-login is on.
        /// </summary>
        public static void GravandoDadosAutoLoginUsuario(string idusuario, string nomeusuario, string senhacriptografada, bool autologin)
        {
            Preferences.Set("USUARIOValornumerico", idusuario ?? "0");
            Preferences.Set("USUARIOTexto01", nomeusuario ?? "");
            Preferences.Set("USUARIOTexto02", senhacriptografada ?? "");
            Preferences.Set("CNPJValorboolean", autologin.ToString());
            App.Globais.AutoLogin = autologin;
        }

        /// <summary>
        /// Forgets the company and the session on this device: the mode, the employer, the default
        /// employee and the saved user go back to their first-use values.
        /// </summary>
        public static void ReiniciaEmpresaAsync()
        {
            Preferences.Set("CNPJTexto01", CNPJModoGratuito);
            Preferences.Set("CNPJTexto02", "");
            Preferences.Set("CNPJValorboolean", "False");
            Preferences.Set("OPCOESTexto02", "0");
            Preferences.Set("OPCOESValorboolean", "False");
            Preferences.Set("OPCOESValornumerico", "0");
            Preferences.Set("USUARIOValornumerico", "0");
            Preferences.Set("USUARIOTexto01", "");
            Preferences.Set("USUARIOTexto02", "");
            Preferences.Set("EmailUsuarioLogado", "");

            App.Globais.Premium = false;
            App.Globais.ConexaoClienteCNPJ = CNPJModoGratuito;
            App.Globais.ConexaoClienteCrypt = "";
            App.Globais.CodigoUsuarioLogado = 0;
            App.Globais.NomeUsuarioLogado = "";
            App.Globais.EmailUsuarioLogado = "";
            App.Globais.AutoLogin = false;
            App.Globais.ModoFuncionamento = 0;
            App.Globais.CodigoFuncionarioColeta = 0;
            App.Globais.ModoOFFLINE = false;
            App.Globais.AtivacaoQRCODE = false;
            MessagingCenter.Send((Xamarin.Forms.Application.Current as App), "MENUUSUARIO_NAOLOGADO", "");
        }

        /// <summary>
        /// Copies the settings saved on the server (table configuracoes, type CONFIGURACOES) into the
        /// device's Preferences, as Opcoes shows them when restoring.
        /// </summary>
        public static void RestaurarConfiguracoesdoServidor()
        {
            DadosConfiguracoes dadosconfig = new DadosConfiguracoes();
            List<ItemConfiguracoes> lista = dadosconfig.RetornaListaConfiguracoes("CONFIGURACOES", "", App.Globais.tipobase, App.Globais.ConexaoClienteCrypt);
            if (lista == null)
            {
                return;
            }
            Preferences.Set("ServerAddress", dadosconfig.Retorna_Configuracao_na_Lista(lista, "CONFIGURACOES", "serverAddress", 0) ?? "");
            Preferences.Set("Port", dadosconfig.Retorna_Configuracao_na_Lista(lista, "CONFIGURACOES", "port", 0) ?? "");
            Preferences.Set("Username", dadosconfig.Retorna_Configuracao_na_Lista(lista, "CONFIGURACOES", "username", 0) ?? "");
            string senha = dadosconfig.Retorna_Configuracao_na_Lista(lista, "CONFIGURACOES", "password", 0);
            if (string.IsNullOrEmpty(senha) == false)
            {
                senha = ClsTripleDES.Decrypt(senha);
            }
            Preferences.Set("Password", senha ?? "");
            Preferences.Set("Remetente", dadosconfig.Retorna_Configuracao_na_Lista(lista, "CONFIGURACOES", "remetente", 0) ?? "");

            string modorelatorio = dadosconfig.Retorna_Configuracao_na_Lista(lista, "CONFIGURACOES", "opcaomodorelatorio", 0);
            if (modorelatorio == "1" || modorelatorio == "2")
            {
                Preferences.Set("OPCOESTexto01", modorelatorio);
                App.Globais.ModoRelatorio = Convert.ToInt32(modorelatorio);
            }
            else
            {
                Preferences.Set("OPCOESTexto01", "0");
                App.Globais.ModoRelatorio = 0;
            }

            foreach (string chave in new[] { "habilitabiometria", "habilitaQRCODE", "habilitafaceid", "habilitareconhecimento", "fotografaponto", "habilitabarras", "VerificaQuadrante" })
            {
                bool valor;
                bool.TryParse(dadosconfig.Retorna_Configuracao_na_Lista(lista, "CONFIGURACOES", chave, 2), out valor);
                Preferences.Set(chave, valor ? "True" : "False");
            }
        }
        #endregion

        #region Permissões e opções do aparelho
        /// <summary>
        /// True when the user may use the function with this permission code (table acessos). The
        /// free mode has no users' permissions: everything is allowed there.
        /// </summary>
        public static bool Verificaseusuariotempermissao(int codigopermissao, int codigousuario, int tipobase, string strConexao)
        {
            if (!App.Globais.Premium)
            {
                return true;
            }
            DadosUsuarios dadosusuarios = new DadosUsuarios();
            List<ItemPermissoes> permissoes = dadosusuarios.RetornaListaPermissoesdoUsuario(codigousuario, tipobase, strConexao);
            if (permissoes == null)
            {
                return false;
            }
            ItemPermissoes permissao = permissoes.FirstOrDefault(p => p.Codigo == codigopermissao);
            return permissao != null && permissao.Permite;
        }

        public static bool Verificaseestahabilitadobiometria()
        {
            return Preferences.Get("habilitabiometria", "False") == "True";
        }

        public static bool Verificaseestahabilitadocodigobarras()
        {
            return Preferences.Get("habilitabarras", "False") == "True";
        }

        public static bool VerificaseFotografaaoMarcarPonto()
        {
            return Preferences.Get("fotografaponto", "False") == "True";
        }
        #endregion

        #region Listas de busca e combos
        /// <summary>
        /// Companies whose name, trade name, CNPJ or person in charge holds the text.
        /// </summary>
        public static List<ItemEmpresas> CarregaListaEmpresascomBusca(string textobusca, bool somenteativos)
        {
            textobusca = textobusca ?? "";
            if (!App.Globais.Premium)
            {
                return FuncoesDataBaseOffline.RetornaDadosBuscaEmpresas(textobusca, App.Globais.ConexaoClienteCNPJ, somenteativos);
            }
            DadosEmpresas dadosempresas = new DadosEmpresas();
            List<ItemEmpresas> lista = dadosempresas.RetornaDadosEmpresas(0, somenteativos, App.Globais.tipobase, App.Globais.ConexaoClienteCrypt);
            if (lista == null || textobusca.Trim() == "")
            {
                return lista;
            }
            return lista.Where(e => Contem(e.razaosocial, textobusca) || Contem(e.fantasia, textobusca) || Contem(e.cnpj, textobusca) || Contem(e.responsavel, textobusca)).ToList();
        }

        public static List<ItemFerias> CarregaListaFeriascomBusca(string textobusca, bool somenteativos)
        {
            if (!App.Globais.Premium)
            {
                return FuncoesDataBaseOffline.RetornaDadosBuscaFerias(textobusca ?? "", App.Globais.ConexaoClienteCNPJ);
            }
            DadosFerias dadosferias = new DadosFerias();
            List<ItemFerias> lista = dadosferias.Retornadadosferias(0, textobusca ?? "", App.Globais.tipobase, App.Globais.ConexaoClienteCrypt);
            // the server table has no employee name: taken from the employee, as the vacation card does
            List<ItemFuncionarios> funcionarios = CarregaListaFuncionarioscomBusca("");
            lista?.ForEach(item => item.NomeFuncionario = Retornadadosfuncionarionalista(item.codfuncionario, funcionarios)?.nome);
            return lista;
        }

        public static List<ItemFuncionarios> CarregaListaFuncionarioscomBusca(string textobusca, bool somenteativos = false)
        {
            if (!App.Globais.Premium)
            {
                return FuncoesDataBaseOffline.RetornaDadosBuscaFuncionarios(textobusca ?? "", App.Globais.ConexaoClienteCNPJ, somenteativos);
            }
            DadosFuncionarios dadosfuncionarios = new DadosFuncionarios();
            return dadosfuncionarios.RetornaDadosFuncionarios(0, textobusca ?? "", "", "", somenteativos, 0, App.Globais.tipobase, App.Globais.ConexaoClienteCrypt);
        }

        /// <summary>
        /// Work-hour templates; 0 gives all of them.
        /// </summary>
        public static List<ItemHorarios> CarregaListaHorarioscomBusca(int codigohorario)
        {
            if (!App.Globais.Premium)
            {
                return FuncoesDataBaseOffline.RetornaDadosBuscaHorarios(codigohorario, "", App.Globais.ConexaoClienteCNPJ);
            }
            DadosHorarios dadoshorarios = new DadosHorarios();
            return dadoshorarios.RetornaDadosHorarios(codigohorario, "", App.Globais.tipobase, App.Globais.ConexaoClienteCrypt);
        }

        /// <summary>
        /// Work-hour templates offered for each weekday of the weekly schedule assistant, those
        /// whose CH code holds the text (all with an empty text).
        /// </summary>
        public static List<ItemHorarios> CarregaListaHorariosDiasSemanacomBusca(string textobusca)
        {
            List<ItemHorarios> lista = CarregaListaHorarioscomBusca(0);
            if (lista == null || textobusca == null || textobusca.Trim() == "")
            {
                return lista;
            }
            return lista.Where(h => Contem(h.CH, textobusca)).ToList();
        }

        public static List<ItemJustificativas> CarregaListaJustificativascomBusca(string textobusca)
        {
            if (!App.Globais.Premium)
            {
                return FuncoesDataBaseOffline.RetornaDadosBuscaJustificativas(textobusca ?? "", App.Globais.ConexaoClienteCNPJ);
            }
            DadosJustificativas dadosjustificativas = new DadosJustificativas();
            return dadosjustificativas.RetornadadosJustificativas("", textobusca ?? "", App.Globais.tipobase, App.Globais.ConexaoClienteCrypt);
        }

        public static List<ItemSubCadastros> CarregaListaSubCadastroscomBusca(string textobusca, bool somenteativos, int tiposubcadastro)
        {
            if (!App.Globais.Premium)
            {
                return FuncoesDataBaseOffline.RetornaDadosBuscaSubCadastros(textobusca ?? "", tiposubcadastro, App.Globais.ConexaoClienteCNPJ);
            }
            DadosSubCadastros dadossubcadastros = new DadosSubCadastros();
            return dadossubcadastros.RetornadadosSubCadastros(0, textobusca ?? "", tiposubcadastro, App.Globais.tipobase, App.Globais.ConexaoClienteCrypt);
        }

        /// <summary>
        /// Users whose name or CPF holds the text.
        /// </summary>
        public static List<ItemUsuarios> CarregaListaUsuarioscomBusca(string textobusca, bool somenteativos)
        {
            textobusca = textobusca ?? "";
            if (!App.Globais.Premium)
            {
                return FuncoesDataBaseOffline.RetornaDadosBuscaUsuarios(textobusca, App.Globais.ConexaoClienteCNPJ, somenteativos);
            }
            DadosUsuarios dadosusuarios = new DadosUsuarios();
            List<ItemUsuarios> lista = dadosusuarios.RetornaDadosUsuarios(0, somenteativos, App.Globais.tipobase, App.Globais.ConexaoClienteCrypt);
            if (lista == null || textobusca.Trim() == "")
            {
                return lista;
            }
            return lista.Where(u => Contem(u.nome, textobusca) || Contem(u.cpf, textobusca)).ToList();
        }

        /// <summary>
        /// Fills the picker with "COMPANY NAME - code" items (the pages read the code after the
        /// dash), optionally first with an item for all companies.
        /// </summary>
        public static void CarregaComboEmpresas(Picker combo, bool incluitodas, bool somenteativos)
        {
            List<ItemEmpresas> empresas;
            if (App.Globais.Premium)
            {
                DadosEmpresas dadosempresas = new DadosEmpresas();
                empresas = dadosempresas.RetornaDadosEmpresas(0, somenteativos, App.Globais.tipobase, App.Globais.ConexaoClienteCrypt);
            }
            else
            {
                empresas = FuncoesDataBaseOffline.RetornaDadosBuscaEmpresas("", App.Globais.ConexaoClienteCNPJ, somenteativos);
            }
            combo.Items.Clear();
            if (incluitodas)
            {
                combo.Items.Add("*** TODAS AS EMPRESAS ***");
            }
            if (empresas != null)
            {
                foreach (ItemEmpresas empresa in empresas.OrderBy(e => e.codigo))
                {
                    combo.Items.Add((empresa.razaosocial ?? "").Replace("-", " ").Trim() + " - " + empresa.codigo.ToString());
                }
            }
            if (combo.Items.Count > 0)
            {
                combo.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Fills the picker with an "all" entry, then the active employees as "NAME - code".
        /// </summary>
        public static void CarregaComboFuncionarios(Picker combo, bool baselocal)
        {
            List<ItemFuncionarios> funcionarios;
            if (baselocal)
            {
                funcionarios = FuncoesDataBaseOffline.RetornaDadosFuncionariosOFFLINE(0, "", "", 0, true, App.Globais.ConexaoClienteCNPJ);
            }
            else
            {
                DadosFuncionarios dadosfuncionarios = new DadosFuncionarios();
                funcionarios = dadosfuncionarios.RetornaDadosFuncionarios(0, "", "", "", true, 0, App.Globais.tipobase, App.Globais.ConexaoClienteCrypt);
            }
            combo.Items.Clear();
            combo.Items.Add("TODOS OS FUNCIONÁRIOS - EMPRESA");   // no employee code: CarbonFace makes the company's QR code
            if (funcionarios == null)
            {
                return;
            }
            foreach (ItemFuncionarios funcionario in funcionarios.OrderBy(f => f.nome))
            {
                combo.Items.Add((funcionario.nome ?? "").Trim() + " - " + funcionario.codigo.ToString());
            }
        }

        /// <summary>
        /// Fills the login picker with the active users as "NAME - code".
        /// </summary>
        public static void Carregacombousuarios(Picker combo, bool baselocal)
        {
            List<ItemUsuarios> usuarios;
            if (baselocal)
            {
                usuarios = FuncoesDataBaseOffline.RetornaDadosUsuariosOFFLINE(0, App.Globais.ConexaoClienteCNPJ);
            }
            else
            {
                DadosUsuarios dadosusuarios = new DadosUsuarios();
                usuarios = dadosusuarios.RetornaDadosUsuarios(0, true, App.Globais.tipobase, App.Globais.ConexaoClienteCrypt);
            }
            combo.Items.Clear();
            if (usuarios == null)
            {
                return;
            }
            foreach (ItemUsuarios usuario in usuarios)
            {
                combo.Items.Add((usuario.nome ?? "").Trim() + " - " + usuario.codigo.ToString());
            }
            if (App.Globais.CodigoUsuarioLogado > 0)
            {
                int indice = usuarios.FindIndex(u => u.codigo == App.Globais.CodigoUsuarioLogado);
                if (indice >= 0)
                {
                    combo.SelectedIndex = indice;
                }
            }
        }

        /// <summary>
        /// Employee whose card (NFC serial, kept as the badge code) is this one; 0 or less when none.
        /// The server base is asked in Premium (active employees only: the punch pages tell "não
        /// cadastrado ou INATIVO"), the local copy otherwise or when the server cannot be reached.
        /// </summary>
        public static int RetornaCodFuncionarioViaNFC(string serialnfc, int tipobase, string strConexao)
        {
            if (serialnfc == null || serialnfc.Trim() == "")
            {
                return 0;
            }
            if (App.Globais.Premium)
            {
                DadosFuncionarios dadosfuncionarios = new DadosFuncionarios();
                List<ItemFuncionarios> funcionarios = dadosfuncionarios.RetornaDadosFuncionarios(0, "", serialnfc, "", true, 0, tipobase, strConexao);
                if (funcionarios != null)
                {
                    return funcionarios.Count > 0 ? funcionarios[0].codigo : 0;
                }
            }
            return FuncoesDataBaseOffline.RetornaCodFuncionarioViaNFC_OFFLINE(serialnfc, App.Globais.ConexaoClienteCNPJ);
        }

        static bool Contem(string valor, string textobusca)
        {
            return valor != null && valor.IndexOf(textobusca.Trim(), StringComparison.OrdinalIgnoreCase) >= 0;
        }
        #endregion

        #region Sincronia
        /// <summary>
        /// Sends the punches kept on the device to the server (those not there yet) and answers how
        /// many were included. resetar: the device's punches are then cleared, when all were sent.
        /// Only in Premium mode.
        /// </summary>
        public static int Sincronizar_Marcacoes(bool resetar)
        {
            if (!App.Globais.Premium)
            {
                return 0;
            }
            List<ItemInserido> marcacoeslocais = FuncoesDataBaseOffline.RetornadadosInseridos_OFFLINE(0, App.Globais.ConexaoClienteCNPJ);
            if (marcacoeslocais == null)
            {
                return 0;
            }
            DadosInseridos dadosinseridos = new DadosInseridos();
            int incluidas = 0;
            bool todasenviadas = true;
            foreach (ItemInserido marcacao in marcacoeslocais)
            {
                DateTime datahora = marcacao.datahora;
                DateTime datahoratexto;
                if (DateTime.TryParseExact((marcacao.data ?? "") + " " + (marcacao.hora ?? ""), "dd/MM/yyyy HH:mm", System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out datahoratexto))
                {
                    datahora = datahoratexto;
                }
                int existe = dadosinseridos.Verificasemarcacaoinseridosexiste(marcacao.codigofuncionario, datahora, App.Globais.tipobase, App.Globais.ConexaoClienteCrypt);
                if (existe < 0)
                {
                    todasenviadas = false;
                    break;
                }
                if (existe > 0)
                {
                    continue;
                }
                int gravado = dadosinseridos.GravarPontoInserido(datahora.ToString("dd/MM/yyyy"), datahora.ToString("HH:mm"), 0, marcacao.codigofuncionario, marcacao.motivo, marcacao.origem, App.Globais.tipobase, App.Globais.ConexaoClienteCrypt);
                if (gravado > 0)
                {
                    incluidas++;
                }
                else
                {
                    todasenviadas = false;
                }
            }
            if (resetar && todasenviadas)
            {
                FuncoesDataBaseOffline.ResetarMarcacoes_OFFLINE(App.Globais.ConexaoClienteCNPJ);
            }
            return incluidas;
        }

        /// <summary>
        /// The sync of the settings page (Opcoes.SincronizarDados), for the pages that have no Opcoes.
        /// </summary>
        public static void SincronizarDados(bool resetar)
        {
            Views.Opcoes.SincronizarDados(resetar);
        }

        /// <summary>
        /// In Premium, copies the server's employees to the device's base (made when missing).
        /// </summary>
        public static void VerificaeSincronizaBasedeDadosFuncionariosOFFLINE(string CNPJ)
        {
            if (!App.Globais.Premium)
            {
                return;
            }
            FuncoesDataBaseOffline.CriarBancoDeDados(CNPJ, false); // the device's base of this CNPJ, made the first time (an existing one stays)
            if (!FuncoesDataBaseOffline.Sincronizar_Funcionarios_OFFLINE(CNPJ))
            {
                DependencyService.Get<IMessage>().ShortAlert("Não foi possível sincronizar os funcionários!");
            }
        }

        /// <summary>
        /// In Premium with internet, sends the punches kept on the device while offline.
        /// </summary>
        public static async Task VerificaMarcacoesOffline(bool resetar)
        {
            if (!App.Globais.Premium || Connectivity.NetworkAccess != NetworkAccess.Internet)
            {
                return;
            }
            int enviadas = await Task.Run(() => Sincronizar_Marcacoes(resetar));
            if (enviadas > 0)
            {
                DependencyService.Get<IMessage>().ShortAlert("FORAM SINCRONIZADAS " + enviadas.ToString("0#") + " MARCAÇÕES OFFLINE!");
            }
        }
        #endregion

        #region Arquivos locais
        /// <summary>
        /// Copies a photo; a destination without folder goes to the app's data folder.
        /// </summary>
        public static void CopiarFotoLocal(string origem, string destino)
        {
            if (string.IsNullOrWhiteSpace(origem) || string.IsNullOrWhiteSpace(destino) || !File.Exists(origem))
            {
                return;
            }
            if (!Path.IsPathRooted(destino))
            {
                destino = Path.Combine(FileSystem.AppDataDirectory, destino);
            }
            if (Path.GetFullPath(origem) == Path.GetFullPath(destino))
            {
                return;
            }
            string pasta = Path.GetDirectoryName(destino);
            if (!string.IsNullOrEmpty(pasta))
            {
                Directory.CreateDirectory(pasta);
            }
            File.Copy(origem, destino, true);
        }

        /// <summary>
        /// Deletes every local SQLite base (cadastros*.db) of the app.
        /// </summary>
        public static bool ExcluirTodasasBasesdeDadosLocal()
        {
            try
            {
                foreach (string arquivo in Directory.GetFiles(FileSystem.AppDataDirectory, "cadastros*.db"))
                {
                    File.Delete(arquivo);
                }
                return true;
            }
            catch (Exception ex)
            {
                DependencyService.Get<IMessage>().ShortAlert("Não foi possível excluir as bases de dados: " + ex.Message);
                return false;
            }
        }

        static string RetornaPastaRelatorios()
        {
            string pasta = Path.Combine(FileSystem.AppDataDirectory, "relatorios");
            Directory.CreateDirectory(pasta);
            return pasta;
        }

        static string RetornaNomeRelatorio()
        {
            string cnpj = (App.Globais.ConexaoClienteCNPJ ?? "").Replace(".", "").Replace("/", "").Replace("-", "").Replace("\\", "").Trim();
            return "Relatorio_" + (cnpj != "" ? cnpj + "_" : "") + DateTime.Now.ToString("yyyyMMddHHmmssfff");
        }

        /// <summary>
        /// Writes the report's HTML to a file of the app and answers its path ("" on failure).
        /// </summary>
        public static string GravarRelatorioLocal(string relatoriohtml)
        {
            try
            {
                string caminho = Path.Combine(RetornaPastaRelatorios(), RetornaNomeRelatorio() + ".html");
                File.WriteAllText(caminho, relatoriohtml ?? "");
                return caminho;
            }
            catch (Exception)
            {
                return "";
            }
        }

        /// <summary>
        /// Path of a new PDF file for a report.
        /// </summary>
        public static string RetornaCaminhoLocalCompleto_PDF()
        {
            return Path.Combine(RetornaPastaRelatorios(), RetornaNomeRelatorio() + ".pdf");
        }
        #endregion

        #region Localização e serviços web
        /// <summary>
        /// Current GPS position (the last known one when no fix comes); null without either. The
        /// coordinates are written in the current culture, as the punch screens parse them.
        /// </summary>
        public static async Task<ItemLocalizacao> RetornaLocalizacaoGPSAsync()
        {
            try
            {
                Location localizacao = await Geolocation.GetLocationAsync(new GeolocationRequest(GeolocationAccuracy.Medium, TimeSpan.FromSeconds(10)));
                if (localizacao == null)
                {
                    localizacao = await Geolocation.GetLastKnownLocationAsync();
                }
                if (localizacao == null)
                {
                    return null;
                }
                return new ItemLocalizacao
                {
                    latitude = localizacao.Latitude.ToString(),
                    longitude = localizacao.Longitude.ToString()
                };
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Address of a CEP from the CEP service (PONTO_CEP_URL); null when the CEP is unknown or the
        /// service does not answer.
        /// </summary>
        public static async Task<Endereco> BuscarEnderecoPorCEP(string cep)
        {
            string baseurl = Environment.GetEnvironmentVariable("PONTO_CEP_URL");
            string cepnumeros = new string((cep ?? "").Where(char.IsDigit).ToArray());
            if (string.IsNullOrWhiteSpace(baseurl) || cepnumeros.Length != 8)
            {
                return null;
            }
            try
            {
                using (HttpClient cliente = new HttpClient { Timeout = TimeSpan.FromSeconds(10) })
                {
                    HttpResponseMessage resposta = await cliente.GetAsync(baseurl.TrimEnd('/') + "/" + cepnumeros + "/json/");
                    if (!resposta.IsSuccessStatusCode)
                    {
                        return null;
                    }
                    JObject json = JObject.Parse(await resposta.Content.ReadAsStringAsync());
                    if (json["erro"] != null)
                    {
                        return null;
                    }
                    return json.ToObject<Endereco>();
                }
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Asks the CNPJ service (PONTO_CNPJ_URL) about a company and puts each field of the answer in
        /// the list as "campo:valor"; the list stays empty when the CNPJ is unknown.
        /// </summary>
        public static void ConsultaeretornadadosCNPJ(string CNPJ, List<string> resultado)
        {
            string baseurl = Environment.GetEnvironmentVariable("PONTO_CNPJ_URL");
            string cnpjnumeros = new string((CNPJ ?? "").Where(char.IsDigit).ToArray());
            if (resultado == null || string.IsNullOrWhiteSpace(baseurl) || cnpjnumeros == "")
            {
                return;
            }
            try
            {
                string texto = Task.Run(async () =>
                {
                    using (HttpClient cliente = new HttpClient { Timeout = TimeSpan.FromSeconds(10) })
                    {
                        HttpResponseMessage resposta = await cliente.GetAsync(baseurl.TrimEnd('/') + "/" + cnpjnumeros);
                        return resposta.IsSuccessStatusCode ? await resposta.Content.ReadAsStringAsync() : "";
                    }
                }).GetAwaiter().GetResult();
                if (texto.Trim() == "")
                {
                    return;
                }
                JObject json = JObject.Parse(texto);
                if (((string)json["status"] ?? "").ToUpperInvariant() == "ERROR")
                {
                    return;
                }
                foreach (JProperty campo in json.Properties())
                {
                    if (campo.Value.Type != JTokenType.Object && campo.Value.Type != JTokenType.Array)
                    {
                        resultado.Add(campo.Name + ":" + campo.Value.ToString());
                    }
                }
            }
            catch (Exception)
            {
                resultado.Clear();
            }
        }

        /// <summary>
        /// Value of a field put in the list by ConsultaeretornadadosCNPJ ("" when absent).
        /// </summary>
        public static string Retornaitemnalistajson(List<string> lista, string campo)
        {
            if (lista == null)
            {
                return "";
            }
            foreach (string item in lista)
            {
                int separador = item.IndexOf(':');
                if (separador > 0 && item.Substring(0, separador) == campo)
                {
                    return item.Substring(separador + 1).Trim();
                }
            }
            return "";
        }

        /// <summary>
        /// True when the photo's web address answers.
        /// </summary>
        public static bool VerificaSeFotoExisteNoServidor(string urlfoto)
        {
            if (string.IsNullOrWhiteSpace(urlfoto))
            {
                return false;
            }
            try
            {
                return Task.Run(async () =>
                {
                    using (HttpClient cliente = new HttpClient { Timeout = TimeSpan.FromSeconds(5) })
                    {
                        HttpResponseMessage resposta = await cliente.SendAsync(new HttpRequestMessage(HttpMethod.Head, urlfoto));
                        return resposta.IsSuccessStatusCode;
                    }
                }).GetAwaiter().GetResult();
            }
            catch (Exception)
            {
                return false;
            }
        }
        #endregion
    }
}
