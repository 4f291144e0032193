/*
 * Helper routines for the time-clock app: sending mail over SMTP, building punch-confirmation and
 * new-client notices, labelling Brazilian states, reading the public IP and the server time from
 * scraped web pages, running one MySQL command, and seeding a fresh MySQL client database. Every
 * mail builder funnels into EnviarEmailSMTPNAORESPONDA, which returns a text code ("1" when sent,
 * or words such as "NEGADO"), and callers turn that code into a bool either through
 * FuncoesXm.IsNumeric or by testing its first character. The two web readers share one scan: find
 * a marker text, skip it plus one character, then copy until the next '<'. Shared state is read
 * from App.Globais (Premium, tipobase, ConexaoClienteCrypt, NomeAplicativo, VersaoGeralApp) and
 * from Xamarin.Essentials Preferences.
 */
using Ponto_Digital_GPS;
using System;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using System.Text;
using Xamarin.Forms;
using System.Net.NetworkInformation;
using Xamarin.Essentials;
using System.Net;
using System.Net.Mail;
using System.Threading.Tasks;
using MySqlConnector;
using System.Data;
using Ponto_Digital_GPS.Models;


namespace Ponto_Digital_GPS
{
    /// <summary>
    /// All public members are static and hold no fields, so calls never share state through this
    /// class; the only instance member is the private IsNumeric helper.
    /// </summary>
    public class Utilitarios
    {

        /// <summary>
        /// Sends one message synchronously and answers with a status string: "REQUER DESTINATÁRIO"
        /// for a blank recipient, "NEGADO" when no client SMTP server is set and the app is not
        /// Premium, and "1" once Send returns. Every other failure surfaces as an exception,
        /// because the catch rethrows.
        /// </summary>
        public static string EnviarEmailSMTPNAORESPONDA(string assunto, string corpodoemail, string destinatario, bool formatohtml, System.Net.Mail.Attachment atach)
        {

            try
            {
                // Trim runs inside the try, so a null recipient raises NullReferenceException,
                // which the catch hands back to the caller rather than turning it into a status
                // text.
                if (destinatario.Trim() == "")
                {
                    return "REQUER DESTINATÁRIO";
                }

                string HOST = "smtp.alfasistemas.example";
                string USER = "naoresponda@alfasistemas.example";
                int PORT = 587;
                // Built-in account password; it is kept only when the ServerAddress preference
                // below is blank.
                string credenciaisEmail = Crypto.Decrypt("3467");
                //Verificar se o cliente tem SMTP cadastrado para utilizar
                string HOSTCLI = Xamarin.Essentials.Preferences.Get("ServerAddress", string.Empty);
                // The port is stored as text and defaults to "587"; a non-numeric saved value
                // makes Convert.ToInt32 at the override throw FormatException, which reaches the
                // caller.
                string PORTCLI = Xamarin.Essentials.Preferences.Get("Port", "587");
                string USERCLI = Xamarin.Essentials.Preferences.Get("Username", string.Empty);
                string PASSCLI = Xamarin.Essentials.Preferences.Get("Password", string.Empty);

                // Any non-blank ServerAddress switches host, port, user and password to the
                // device's own settings, and on this branch Premium is not checked.
                if (HOSTCLI.Trim() != "")
                {
                    //UTILIZAR SMTP DO CLIENTE
                    HOST = HOSTCLI;
                    PORT = Convert.ToInt32(PORTCLI);
                    USER = USERCLI;
                    credenciaisEmail = PASSCLI;
                }
                else
                {
                    // With no client server configured, only Premium users may send through the
                    // built-in account.
                    if (!App.Globais.Premium)
                    {
                        return "NEGADO";
                    }
                }

                SmtpClient smtpClient = new SmtpClient();
                MailMessage mailMessage = new MailMessage();


                smtpClient.Credentials = new NetworkCredential(USER, credenciaisEmail);

                smtpClient.Host = HOST;
                smtpClient.Port = PORT;
                // TLS is tied to the port number alone: 587 turns EnableSsl on, while 465, 25 or
                // any other port leaves it off.
                smtpClient.EnableSsl = PORT == 587;

                // A non-blank Remetente preference becomes the From address; otherwise the login
                // user is the sender, so with a client server and an empty Username the
                // MailAddress constructor throws.
                string v = Preferences.Get("Remetente", string.Empty);
                if (v.Trim() == "")
                {
                    mailMessage.From = new MailAddress(USER);
                }
                else
                {
                    mailMessage.From = new MailAddress(v);
                }

                // MailAddressCollection.Add(string) parses a comma-separated list, so destinatario
                // may carry several addresses.
                mailMessage.To.Add(destinatario);
                mailMessage.Subject = assunto;
                mailMessage.IsBodyHtml = formatohtml;

                mailMessage.Body = corpodoemail;
                if (atach != null)
                {
                    // The attachment object is added as given and is not disposed here.
                    mailMessage.Attachments.Add(atach);
                }
                // Send blocks the calling thread until the server accepts the message or an
                // exception is raised.
                smtpClient.Send(mailMessage);
                return "1";
            }
            catch (System.Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Turns a two-letter code into a "XX - Name" label for the 27 Brazilian federative units.
        /// The match is exact and case-sensitive, so "sp" or " SP" come back unchanged through the
        /// default branch, and so does null.
        /// </summary>
        public static string Retornaestadopelasigla(string sigla)
        {

            switch (sigla)
            {
                case "MA":
                    {
                        return "MA - Maranhão";
                    }
                case "GO":
                    {
                        return "GO - Goiás";
                    }
                case "PE":
                    {
                        return "PE - Pernambuco";
                    }
                case "ES":
                    {
                        return "ES - Espírito Santo";
                    }
                case "DF":
                    {
                        return "DF - Distrito Federal";
                    }
                case "AC":
                    {
                        return "AC - Acre";
                    }
                case "BA":
                    {
                        return "BA - Bahia";
                    }
                case "CE":
                    {
                        return "CE - Ceará";
                    }
                case "PI":
                    {
                        return "PI - Piauí";
                    }
                case "TO":
                    {
                        return "TO - Tocantins";
                    }
                case "RO":
                    {
                        return "RO - Rondônia";
                    }
                case "RR":
                    {
                        return "RR - Roraima";
                    }
                case "AP":
                    {
                        return "AP - Amapá";
                    }
                case "MS":
                    {
                        return "MS - Mato Grosso do Sul";
                    }
                case "MT":
                    {
                        return "MT - Mato Grosso";
                    }
                case "SC":
                    {
                        return "SC - Santa Catarina";
                    }
                case "SE":
                    {
                        return "SE - Sergipe";
                    }
                case "RN":
                    {
                        return "RN - Rio Grande do Norte";
                    }
                case "RS":
                    {
                        return "RS - Rio Grande do Sul";
                    }
                case "PR":
                    {
                        return "PR - Paraná";
                    }
                case "MG":
                    {
                        return "MG - Minas Gerais";
                    }
                case "PA":
                    {
                        return "PA - Pará";
                    }
                case "RJ":
                    {
                        return "RJ - Rio de Janeiro";
                    }
                case "AL":
                    {
                        return "AL - Alagoas";
                    }
                case "PB":
                    {
                        return "PB - Paraíba";
                    }
                case "SP":
                    {
                        return "SP - São Paulo";
                    }
                case "AM":
                    {
                        return "AM - Amazonas";
                    }
                // Unknown codes are echoed rather than rejected, so callers always get a
                // displayable string back.
                default:
                    {
                        return sigla;
                    }
            }

        }

        /// <summary>
        /// Builds an HTML notice to support about a new trial client, loads the client record as a
        /// positional string list, and sends it to a fixed recipient. Returns true only when the
        /// send status starts with "1"; "NEGADO" gives false, and exceptions from the sender
        /// propagate because it rethrows.
        /// </summary>
        public static bool Enviaemailbaseconcluida(int codigobasevazia, int codigoclientecadastrado, string strorigem, string plataforma, int tipobase, string strconexao)
        {
            //Email para o suporte
            string mensagem = "INICIO DE TESTE DE CLIENTE - CADASTRO DE CLIENTE VIA " + strorigem + "<br>";
            mensagem += "Plataforma:" + plataforma + "<br>";
            // A zero base code appends a warning line to the notice; the rest of the message is
            // built the same way.
            if (codigobasevazia == 0)
            {
                mensagem += " ATENÇÃO: NÃO HÁ BASES DE DADOS DISPONÍVEIS (MYSQL) : REQUER CRIAÇÃO DE NOVAS BASES!";

            }
            ClassesBD.DadosClientes dadc = new ClassesBD.DadosClientes();
            // The record is read by position, using indexes 2, 8, 9, 11, 13, 14, 15, 27, 30 and
            // 33, so the list must hold at least 34 items or indexing throws
            // ArgumentOutOfRangeException.
            List<string> dados = dadc.Retornadadosclientes(codigoclientecadastrado, tipobase, strconexao);
            // Each field is HTML-encoded before it is concatenated, because the body is sent with
            // formatohtml set to true.
            string razaosocial = WebUtility.HtmlEncode(dados[2]);
            string nomefantasia = WebUtility.HtmlEncode(dados[9]);
            string cnpj = WebUtility.HtmlEncode(dados[8]);
            string serialnumber = WebUtility.HtmlEncode(dados[11]);
            string logradouro = WebUtility.HtmlEncode(dados[13]);
            string numero = WebUtility.HtmlEncode(dados[14]);
            string complemento = WebUtility.HtmlEncode(dados[15]);
            string telefone = WebUtility.HtmlEncode(dados[30]);
            string whatsapp = WebUtility.HtmlEncode(dados[27]);
            string email1 = WebUtility.HtmlEncode(dados[33]);
            mensagem += "DADOS DO CLIENTE:<br>";

            mensagem += razaosocial + "<br>";
            mensagem += "Responsável:" + nomefantasia + "<br>";
            mensagem += cnpj + "<br>";
            mensagem += "PESSOA JURÍDICA<br>";
            mensagem += "CEP: " + serialnumber + "<br>";
            mensagem += logradouro + "<br>";
            // Number and complement are joined with no separator: "12" and "Sala 3" print as
            // "n°12Sala 3".
            mensagem += "n°" + numero + complemento + "<br>";
            mensagem += "Telefone: " + telefone + "<br>";
            // The WhatsApp link strips dashes, spaces, parentheses and dots from the number and
            // prefixes country code 55: "(21) 99999-0000" becomes 5521999990000. The greeting text
            // is already URL-encoded in the literal.
            string linkwhatsapp = "<a href=\"https://api.whatsapp.com/send?phone=55" + whatsapp.Replace("-", "").Replace(" ", "").Replace("(", "").Replace(")", "").Replace(".", "").Trim() + "&text=Ol%C3%A1!%20Somos%20a%20Alfa%20Sistemas.%20Empresa%20desenvolvedora%20do%20Ponto%20Digital%20GPS.%20Estamos%20a%20disposi%C3%A7%C3%A3o%20em%20caso%20de%20d%C3%BAvidas%20ou%20suporte%20t%C3%A9cnico. \">Enviar Mensagem no WhatsApp</a>";
            mensagem += "Whatsapp: " + whatsapp + "<br>" + linkwhatsapp + "<br>";

            mensagem += "E-mail:" + email1 + "<br>";
            mensagem += "Código Interno de Cadastro (CLIENTE): " + codigoclientecadastrado.ToString() + "<br>";
            mensagem += "Código Interno de Cadastro (BASE DADOS): " + codigobasevazia.ToString() + "<br>";
            mensagem += "Plataforma: " + plataforma + "<br>";


            // Substring(0, 1) is safe here because every status the sender returns is non-empty.
            if (Utilitarios.EnviarEmailSMTPNAORESPONDA("INICIO DE TESTE DE CLIENTE", mensagem + "<br>", "contato@alfasistemas.example", true, null).Substring(0, 1) == "1")
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        public static string GetIpRemoto()
        {
            try
            {
                System.Net.WebRequest wC = System.Net.WebRequest.Create("http://www.alfasistemas.example/servicos/meuip.aspx");
                // Clearing Proxy sends the request directly, bypassing any system proxy.
                wC.Proxy = null;
                System.Net.HttpWebResponse response = (System.Net.HttpWebResponse)wC.GetResponse();
                System.IO.Stream dataStream = response.GetResponseStream();
                System.IO.StreamReader sr = new System.IO.StreamReader(dataStream);
                string responseFromServer = sr.ReadToEnd();
                sr.Close();
                dataStream.Close();
                response.Close();
                string oquebuscardoarquivo = "Meu ip é";
                int indexdepesquisa = responseFromServer.IndexOf(oquebuscardoarquivo) + oquebuscardoarquivo.Length + 1;
                oquebuscardoarquivo = "";
                // The scan only stops at '<'; if none follows, indexing past the end throws and
                // the catch supplies the fallback.
                while (!responseFromServer[indexdepesquisa].ToString().Equals("<"))
                {
                    oquebuscardoarquivo += responseFromServer[indexdepesquisa];
                    indexdepesquisa += 1;
                }

                return oquebuscardoarquivo.Trim();
            }
            catch (System.Exception)
            {
                // A loopback fallback means callers always receive a string and never null.
                return ("127.0.0.1");
            }
        }
        /// <summary>
        /// Opens a MySQL connection from strConexao and runs one non-query command. Returns true
        /// after it executes, and false for an empty command, for the literal text "vbCrLf" or on
        /// any exception.
        /// </summary>
        public static bool Executacomandonoservidor(string strConexao, string comando)
        {

            MySqlConnection connection = new MySqlConnection(strConexao);
            Console.WriteLine("Connecting to MySQL...");
            try
            {
                // "vbCrLf" is compared as a plain seven-letter text, not as a line break. The
                // non-short-circuit & evaluates both comparisons, which changes nothing for these
                // string tests.
                if (comando != "" & comando != "vbCrLf")

                {

                    connection.Open();
                    Console.WriteLine("Comando:" + comando);
                    MySqlCommand command = new MySqlCommand(comando, connection);
                    command.ExecuteNonQuery();
                    connection.Close();
                    return true;
                }
                else
                {
                    return false;

                }
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Accepts whatever double.TryParse accepts under the current culture: "1" gives true,
        /// "NEGADO" gives false.
        /// </summary>
        private bool IsNumeric(string input)
        {
            double number;
            return double.TryParse(input, out number);
        }

        /// <summary>
        /// Plain-text version of the punch confirmation. It returns false for a null employee or a
        /// missing address; otherwise it builds the employer and employee block and sends it with
        /// formatohtml false.
        /// </summary>
        public static bool Enviaremailconfimacaodeponto_old(Models.ItemFuncionarios dadosfuncionario, string data, string hora, string motivo,bool reenvio)
        {
            if (dadosfuncionario == null)
            {
                return false;
            }
            string txt;
            string destinatario = dadosfuncionario.email2;
            // Only an exactly empty email2 falls back to email; a null or whitespace email2 is
            // passed on as the recipient.
            if (destinatario == "")
            {
                destinatario = dadosfuncionario.email;
            }
            if (destinatario == "")
            {
                return false;
            }
            string nomefuncionario = dadosfuncionario.nome;
            string pis = dadosfuncionario.PIS;

            string codempresa = dadosfuncionario.codempresa.ToString();
            string cpf = dadosfuncionario.cpf;
            string assunto = "ALFA SISTEMAS - PONTO REGISTRADO (" + nomefuncionario + ")";
            txt = "Confirmação de Registro de Ponto";

            if (codempresa == "")
            {
                codempresa = "1";
            }

            List<Models.ItemEmpresas> empresabuscada = new List<Models.ItemEmpresas>();

            //DETECTAR SE É PREMIUM E LER OS DADOS DO APLICATIVO. SE NÃO FOR, NÃO EXIBE. 
            if (App.Globais.Premium)
            {
                ClassesBD.DadosEmpresas dadosempresa = new ClassesBD.DadosEmpresas();
                empresabuscada = dadosempresa.RetornaDadosEmpresas(Convert.ToInt32(codempresa), false, App.Globais.tipobase, App.Globais.ConexaoClienteCrypt);
            }
            else
            {
                Models.ItemEmpresas naopremium = new Models.ItemEmpresas();
                naopremium.razaosocial = "SEJA PREMIUM";
                naopremium.numero = "SN";
                naopremium.complemento = "";
                naopremium.estado = "RJ";
                naopremium.municipio = "";
                naopremium.cep = "00000-000";
                empresabuscada.Add(naopremium);

            }
            string ender = "";

            if (empresabuscada != null)
            {
                if (empresabuscada.Count > 0)
                {
                    ender = empresabuscada[0].logradouro + " " + empresabuscada[0].numero;
                    string compl = empresabuscada[0].complemento;
                    if (compl.Trim() != "")
                    {
                        ender += " (" + compl + ")";
                    }
                    // The state is trimmed and cut to two characters, so a stored "RJ - Rio de
                    // Janeiro" label prints as "RJ".
                    string est = empresabuscada[0].estado.Trim();
                    if (est.Length >= 2)
                    {
                        est = est.Substring(0, 2);
                    }
                    ender += Environment.NewLine + empresabuscada[0].municipio + " " + est;
                    ender += Environment.NewLine + "CEP:" + empresabuscada[0].cep;
                }
            }
            txt += Environment.NewLine + "EMPREGADOR:" + empresabuscada[0].razaosocial;
            // The address line is added only when something besides commas and spaces remains.
            if (ender.Replace(",", "").Trim() != "")
            {
                txt += Environment.NewLine + ender;
            }
            txt += Environment.NewLine + "C.N.P.J:" + empresabuscada[0].cnpj;
            txt += Environment.NewLine + "-----------------------------------------------";
            txt += Environment.NewLine + "FUNCIONARIO: " + nomefuncionario;
            txt += Environment.NewLine + "PIS: " + pis;
            txt += Environment.NewLine + "CPF: " + cpf;
            txt += Environment.NewLine + "DATA: " + data + " HORA: " + hora;
            if (motivo.Trim() != "")
            {
                txt += Environment.NewLine + "DESCRICAO: " + motivo;
            }
            txt += Environment.NewLine + "-----------------------------------------------";

            if (reenvio)
            {
                txt += Environment.NewLine + "CONFIRMAÇÃO REENVIADA EM: " + DateTime.Now.ToString();
            }

            txt += Environment.NewLine + App.Globais.NomeAplicativo + " - www.alfasistemas.example";

            // A "1" status counts as numeric and gives true, "NEGADO" gives false, and any
            // exception from the sender propagates.
            var o = FuncoesXm.IsNumeric(Utilitarios.EnviarEmailSMTPNAORESPONDA(assunto, txt, destinatario, false, null));
            return o;
        }

        /// <summary>
        /// HTML version of the punch confirmation. It picks the recipient and employer like the
        /// plain-text one, but falls back on null or whitespace, titles the subject with the trade
        /// name, and HTML-encodes every value before it goes into the page.
        /// </summary>
        public static  bool Enviaremailconfimacaodeponto(Models.ItemFuncionarios dadosfuncionario, string data, string hora, string motivo, bool reenvio)
        {
            if (dadosfuncionario == null) return false;

            // email2 wins unless it is null or whitespace; if email is also blank the method stops
            // with false before anything is sent.
            string destinatario = string.IsNullOrWhiteSpace(dadosfuncionario.email2) ? dadosfuncionario.email : dadosfuncionario.email2;
            if (string.IsNullOrWhiteSpace(destinatario)) return false;

            string nomefuncionario = dadosfuncionario.nome;
            string pis = dadosfuncionario.PIS;
            // A null codempresa becomes "1", so the lookup falls back to employer code 1.
            string codempresa = dadosfuncionario.codempresa?.ToString();
            if (string.IsNullOrEmpty(codempresa)) codempresa = "1";
            string cpf = dadosfuncionario.cpf;

            List<Models.ItemEmpresas> empresabuscada = new List<Models.ItemEmpresas>();

            if (App.Globais.Premium)
            {
                ClassesBD.DadosEmpresas dadosempresa = new ClassesBD.DadosEmpresas();
                empresabuscada = dadosempresa.RetornaDadosEmpresas(Convert.ToInt32(codempresa), false, App.Globais.tipobase, App.Globais.ConexaoClienteCrypt);
            }
            else
            {
                // The placeholder sets fantasia too, so the subject line below always has a name
                // to use.
                empresabuscada.Add(new Models.ItemEmpresas
                {
                    fantasia = "ALFA SISTEMAS",
                    razaosocial = "SEJA PREMIUM",
                    numero = "SN",
                    complemento = "",
                    estado = "RJ",
                    municipio = "",
                    cep = "00000-000",
                    cnpj = "00.000.000/0000-00",
                    logradouro = "Rua Exemplo"
                });
            }

            Models.ItemEmpresas empresa = empresabuscada[0];
            // The subject prefers the trade name and uses the legal name when fantasia is blank.
            string assunto = (string.IsNullOrWhiteSpace(empresa.fantasia) ? empresa.razaosocial : empresa.fantasia)
                             + " - PONTO REGISTRADO (" + nomefuncionario + ")";

            // Each address piece is encoded separately, so the "<br/>" tags added next stay
            // markup; for that reason endereco is inserted into the page below without encoding it
            // again.
            string endereco = WebUtility.HtmlEncode(empresa.logradouro) + " " + WebUtility.HtmlEncode(empresa.numero);
            if (!string.IsNullOrWhiteSpace(empresa.complemento)) endereco += " (" + WebUtility.HtmlEncode(empresa.complemento) + ")";
            // Unlike the plain-text version the state is not trimmed, so " RJ" keeps its leading
            // space and prints as " R".
            string estado = empresa.estado.Length >= 2 ? empresa.estado.Substring(0, 2) : empresa.estado;
            endereco += "<br/>" + WebUtility.HtmlEncode(empresa.municipio) + " " + WebUtility.HtmlEncode(estado) + "<br/>CEP: " + WebUtility.HtmlEncode(empresa.cep);

            // Inside this verbatim interpolated string, doubled braces emit literal CSS braces.
            // The page is assembled in order: head and employee section, optional description,
            // then the footer pieces. The section div opened here is closed by the text appended
            // at 614, so that order must stay.
            string html =
        $@"
<html>
<head>
    <style>
        body {{
            font-family: 'Segoe UI', sans-serif;
            background-color: #f4f4f4;
            color: #333;
            padding: 20px;
        }}
        .container {{
            background-color: #ffffff;
            padding: 20px;
            border-radius: 10px;
            box-shadow: 0 2px 4px rgba(0,0,0,0.1);
            max-width: 600px;
            margin: auto;
        }}
        .header {{
            background-color: #2c3e50;
            color: white;
            padding: 15px;
            border-radius: 10px 10px 0 0;
            text-align: center;
            font-size: 20px;
        }}
        .section {{
            margin-top: 20px;
        }}
        .label {{
            font-weight: bold;
        }}
        .footer {{
            margin-top: 30px;
            font-size: 12px;
            text-align: center;
            color: #888;
        }}
        .line {{
            border-top: 1px solid #ccc;
            margin-top: 20px;
            margin-bottom: 20px;
        }}
    </style>
</head>
<body>
    <div class='container'>
        <div class='header'>Confirmação de Registro de Ponto</div>

        <div class='section'>
            <span class='label'>Empregador:</span> {WebUtility.HtmlEncode(empresa.razaosocial)}<br/>
            <span class='label'>Endereço:</span> {endereco}<br/>
            <span class='label'>CNPJ:</span> {WebUtility.HtmlEncode(empresa.cnpj)}
        </div>

        <div class='line'></div>

        <div class='section'>
            <span class='label'>Funcionário:</span> {WebUtility.HtmlEncode(nomefuncionario)}<br/>
            <span class='label'>PIS:</span> {WebUtility.HtmlEncode(pis)}<br/>
            <span class='label'>CPF:</span> {WebUtility.HtmlEncode(cpf)}<br/>
            <span class='label'>Data:</span> {WebUtility.HtmlEncode(data)}<br/>
            <span class='label'>Hora:</span> {WebUtility.HtmlEncode(hora)}<br/>";

            if (!string.IsNullOrWhiteSpace(motivo))
            {
                // A description line appears only for a non-blank motivo.
                html += $@"<span class='label'>Descrição:</span> {WebUtility.HtmlEncode(motivo)}<br/>";
            }

            html += @"
        </div>

        <div class='line'></div>

        <div class='footer'>";

            if (reenvio)
            {
                // The resend stamp uses the device clock in the form dd/MM/yyyy HH:mm, and the "/"
                // in the pattern is the culture's date separator.
                html += $"Confirmação reenviada em: {DateTime.Now:dd/MM/yyyy HH:mm}<br/>";
            }

            // The footer shows the app name and version from App.Globais and closes all open tags.
            html += $@"{App.Globais.NomeAplicativo} {App.Globais.VersaoGeralApp} - <a href='https://www.alfasistemas.example' style='color:#2c3e50;'>www.alfasistemas.example</a>
        </div>
    </div>
</body>
</html>";

            // Sent as HTML; any numeric status gives true.
            return FuncoesXm.IsNumeric(Utilitarios.EnviarEmailSMTPNAORESPONDA(assunto, html, destinatario, true,null));
        }


        /// <summary>
        /// Asynchronous send that always uses the built-in account, with no Preferences lookup and
        /// no Premium check. Failures inside SendMailAsync are caught and dropped, so the task
        /// completes normally, but errors raised while building the message fault the task.
        /// </summary>
        public async static Task EnviarEmailSMTPNAORESPONDACARBONAsync(string assunto, string corpodoemail, string destinatario, bool formatohtml, System.Net.Mail.Attachment atach)
        {
            string HOST = "smtp.alfasistemas.example";
            string USER = "naoresponda@alfasistemas.example";
            int PORT = 587;
            // The password is decrypted with ClsTripleDES, which is a different helper from the
            // Crypto.Decrypt used by the synchronous sender.
            string credenciaisEmail = ClsTripleDES.Decrypt("ABB34723802940F5A25DB2C05CA40BDD");
            SmtpClient smtpClient = new SmtpClient();
            MailMessage mailMessage = new MailMessage();


            smtpClient.Credentials = new NetworkCredential(USER, credenciaisEmail);

            smtpClient.Host = HOST;
            smtpClient.Port = PORT;
            smtpClient.EnableSsl = PORT == 587;

            mailMessage.From = new MailAddress(USER);
            // To.Add sits outside the try, so an invalid recipient makes the returned task fail
            // instead of being ignored.
            mailMessage.To.Add(destinatario);
            mailMessage.Subject = assunto;
            mailMessage.IsBodyHtml = formatohtml;

            mailMessage.Body = corpodoemail;
            if (atach != null)
            {
                mailMessage.Attachments.Add(atach);
            }
            try
            {
                await smtpClient.SendMailAsync(mailMessage);
            }
            catch (Exception e)
            {
                // The exception text is stored only in a local, so the caller cannot tell a failed
                // send from a successful one.
                var mensagem = e.Message;
            }
        }

        /// <summary>
        /// Fetches the server time from a web page. It returns "PAGINAOFFLINE" when no network
        /// interface is up, a culture-formatted date and time when the text after "Hora Atual"
        /// parses, and null when parsing fails or any exception occurs, so callers need to handle
        /// all three outcomes.
        /// </summary>
        public static string RetornaHoraServidor(bool utilizaproxy)
        {

            try
            {
                System.Net.WebRequest wC = System.Net.WebRequest.Create("https://www.alfasistemas.example/servicos/horaservidor.aspx");
                // Passing true keeps the platform's default proxy; false sends the request
                // directly.
                if (!utilizaproxy)
                {
                    wC.Proxy = null;
                }
                // The network check happens after WebRequest.Create but before any traffic, so
                // offline devices return at once without waiting for a timeout.
                if (!NetworkInterface.GetIsNetworkAvailable())
                {
                    return "PAGINAOFFLINE";
                }
                System.Net.HttpWebResponse response = (System.Net.HttpWebResponse)wC.GetResponse();
                System.IO.Stream dataStream = response.GetResponseStream();
                System.IO.StreamReader sr = new System.IO.StreamReader(dataStream);
                string responseFromServer = sr.ReadToEnd();
                sr.Close();
                dataStream.Close();
                response.Close();
                string oquebuscardoarquivo = "Hora Atual";
                int indexdepesquisa = responseFromServer.IndexOf(oquebuscardoarquivo) + oquebuscardoarquivo.Length + 1;
                oquebuscardoarquivo = "";
                while (!responseFromServer[indexdepesquisa].ToString().Equals("<"))
                {
                    oquebuscardoarquivo += responseFromServer[indexdepesquisa];
                    indexdepesquisa += 1;
                }

                //Validação do Horário para não retornar hora errada
                if (DateTime.TryParse(oquebuscardoarquivo.Trim(), out DateTime resultado))
                {
                    TimeSpan BrazilOffset = DateTimeOffset.Now.Offset;
                    // A parsed value with Unspecified kind is treated as local by ToUniversalTime
                    // and then shifted back by the current local offset. With an offset of -03:00,
                    // a parsed 14:00 becomes 17:00 UTC and then 14:00 again, so the page's
                    // wall-clock time is kept.
                    resultado = resultado.ToUniversalTime().Add(BrazilOffset);
                    return resultado.ToString();
                }
                else
                {
                    return null;
                }
            }
            catch (System.Exception)
            {
                return null;
            }
        }
        /// <summary>
        /// Seeds a newly created MySQL client database. It inserts user 1 under the given name,
        /// user 2 as the support user, company code 1 through DadosEmpresas.GravarEmpresas, and
        /// then access rows that grant both users every code from 1 to 200. The connection string
        /// is used as a MySQL connection despite its parameter name.
        /// </summary>
        public static bool CriarUsuariosIniciaisMySql(string conexaoSQLServer, string nomeusuario, string razaosocial, string cnpjempresa)
        {
            try
            {
                StringBuilder sqlusuarios = new StringBuilder();
                ClassesBD.DadosClientes dadosbusca = new ClassesBD.DadosClientes();


                MySqlConnection sqlServerConexao = new MySqlConnection(conexaoSQLServer);
                string comandoSQLparaExecutar;

                // The registration date is stored as dd/MM/yyyy text, and its "/" follows the
                // current culture's date separator.
                comandoSQLparaExecutar = "INSERT INTO usuarios(codigo, datacadastro, nome, cpf, codexterno, nascimento, ativo, expiracao, pass) VALUES ('1','" + DateTime.Now.ToString("dd/MM/yyyy") + "',@nomeusuario,'000.000.000-00 ','1',' ','-1',' ','k+mDisl+t9Q=')";
                sqlusuarios.Append(Environment.NewLine + comandoSQLparaExecutar);

                MySqlCommand sqlCommand = new MySqlCommand();
                sqlCommand.CommandType = CommandType.Text;
                sqlCommand.CommandText = sqlusuarios.ToString();
                sqlCommand.Connection = sqlServerConexao;
                // Only the user name goes in as a parameter, with " (Senha: 123)" appended: the
                // name "Ana" is stored as "Ana (Senha: 123)".
                sqlCommand.Parameters.AddWithValue("@nomeusuario", nomeusuario + " (Senha: 123)");
                try
                {
                    sqlServerConexao.Open();
                    sqlCommand.ExecuteNonQuery();
                    // A failed first insert, for example a duplicate code 1 on a rerun, only
                    // closes the connection, and seeding carries on.
                    sqlServerConexao.Close();
                }
                catch (Exception e)
                {
                    sqlServerConexao.Close();
                }
                // The parameters are cleared because the same command object is reused for the
                // following inserts, which take none.
                sqlCommand.Parameters.Clear();

                sqlusuarios.Clear();
                // The support user's stored password comes from ClsTripleDES.Encrypt at run time,
                // while user 1's stored value is fixed in the literal above.
                comandoSQLparaExecutar = "INSERT INTO usuarios(codigo, datacadastro, nome, cpf, codexterno, nascimento, ativo, expiracao, pass) VALUES ('2','" + DateTime.Now.ToString("dd/MM/yyyy") + "','Suporte Alfa Sistemas','000.000.000-00 ','1',' ','-1',' ','" + ClsTripleDES.Encrypt("SENHA_SUPORTE_PLACEHOLDER") + "')";
                sqlusuarios.Append(comandoSQLparaExecutar);

                sqlCommand.CommandType = CommandType.Text;
                sqlCommand.CommandText = sqlusuarios.ToString();
                sqlCommand.Connection = sqlServerConexao;
                try
                {
                    sqlServerConexao.Open();
                    sqlCommand.ExecuteNonQuery();
                    sqlServerConexao.Close();
                }
                catch (Exception e)
                {
                    sqlServerConexao.Close();
                }

                #region GRAVAR DADOS CADASTRAIS DA EMPRESA




                ClassesBD.DadosEmpresas dadosempresa = new ClassesBD.DadosEmpresas();
                Models.ItemEmpresas empresa = new Models.ItemEmpresas
                {
                    codigo = 1,
                    razaosocial = razaosocial,
                    fantasia = razaosocial,
                    cnpj = cnpjempresa,
                    datacadastro = DateTime.Now.ToString("dd/MM/yyyy"),
                };

                // The company is saved under App.Globais.tipobase with the same connection string;
                // an exception from it skips the access rows and lands in the outer catch.
                dadosempresa.GravarEmpresas(empresa, App.Globais.tipobase, conexaoSQLServer);


                #endregion

                #region GRAVAÇÃO DOS ACESSOS PELO USUÁRIO TESTE
                sqlusuarios.Clear();
                // Bulk insert of 400 rows, two per code for codes 1 to 200 (users '1' and '2'),
                // all with permite 1. The embedded line breaks are only whitespace to MySQL.
                comandoSQLparaExecutar = "INSERT INTO `acessos` (`codigo`, `codigousuario`, `permite`) VALUES (1, '1', 1), (1, '2', 1),(2, '1', 1),(2, '2', 1),(3, '1', 1), (3, '2', 1), (4, '1', 1), (4, '2', 1), (5, '1', 1), (5, '2', 1), (6, '1', 1), (6, '2', 1),(7, '1', 1),(7, '2', 1),(8, '1', 1), (8, '2', 1), (9, '1', 1), (9, '2', 1), (10, '1', 1), (10, '2', 1),(11, '1', 1),\r\n(11, '2', 1),(12, '1', 1),(12, '2', 1),(13, '1', 1),(13, '2', 1),(14, '1', 1),(14, '2', 1),(15, '1', 1),(15, '2', 1),(16, '1', 1),(16, '2', 1),(17, '1', 1),(17, '2', 1),(18, '1', 1),(18, '2', 1),(19, '1', 1),(19, '2', 1),(20, '1', 1),(20, '2', 1),(21, '1', 1),(21, '2', 1),(22, '1', 1),(22, '2', 1),(23, '1', 1),(23, '2', 1),(24, '1', 1),(24, '2', 1),(25, '1', 1),(25, '2', 1),(26, '1', 1),(26, '2', 1),(27, '1', 1),(27, '2', 1),(28, '1', 1),(28, '2', 1),(29, '1', 1),(29, '2', 1),(30, '1', 1),(30, '2', 1),(31, '1', 1),(31, '2', 1),(32, '1', 1),\r\n(32, '2', 1),(33, '1', 1),(33, '2', 1),(34, '1', 1),(34, '2', 1),(35, '1', 1),(35, '2', 1),(36, '1', 1),(36, '2', 1),(37, '1', 1),(37, '2', 1),(38, '1', 1),(38, '2', 1),(39, '1', 1),(39, '2', 1),(40, '1', 1),(40, '2', 1),(41, '1', 1),(41, '2', 1),(42, '1', 1),(42, '2', 1),(43, '1', 1),(43, '2', 1),(44, '1', 1),(44, '2', 1),(45, '1', 1),(45, '2', 1),(46, '1', 1),(46, '2', 1),(47, '1', 1),(47, '2', 1),(48, '1', 1),(48, '2', 1),(49, '1', 1),(49, '2', 1),(50, '1', 1),(50, '2', 1),(51, '1', 1),(51, '2', 1),(52, '1', 1),(52, '2', 1),(53, '1', 1),(53, '2', 1),(54, '1', 1),(54, '2', 1),(55, '1', 1),(55, '2', 1),(56, '1', 1),(56, '2', 1),(57, '1', 1),(57, '2', 1),(58, '1', 1),(58, '2', 1),(59, '1', 1),(59, '2', 1),(60, '1', 1),(60, '2', 1),(61, '1', 1),(61, '2', 1),(62, '1', 1),(62, '2', 1),(63, '1', 1),(63, '2', 1),(64, '1', 1),(64, '2', 1),(65, '1', 1),(65, '2', 1),(66, '1', 1),(66, '2', 1),(67, '1', 1),(67, '2', 1),(68, '1', 1),(68, '2', 1),(69, '1', 1),\r\n(69, '2', 1),(70, '1', 1),(70, '2', 1),(71, '1', 1),(71, '2', 1),(72, '1', 1),(72, '2', 1),(73, '1', 1),(73, '2', 1),(74, '1', 1),(74, '2', 1),(75, '1', 1),(75, '2', 1),(76, '1', 1),(76, '2', 1),(77, '1', 1),(77, '2', 1),(78, '1', 1),(78, '2', 1),(79, '1', 1),(79, '2', 1),(80, '1', 1),(80, '2', 1),(81, '1', 1),(81, '2', 1),(82, '1', 1),(82, '2', 1),(83, '1', 1),(83, '2', 1),(84, '1', 1),(84, '2', 1),(85, '1', 1),(85, '2', 1),(86, '1', 1),(86, '2', 1),(87, '1', 1),(87, '2', 1),(88, '1', 1),(88, '2', 1),(89, '1', 1),(89, '2', 1),(90, '1', 1),(90, '2', 1),(91, '1', 1),(91, '2', 1),(92, '1', 1),(92, '2', 1),(93, '1', 1),(93, '2', 1),(94, '1', 1),(94, '2', 1),(95, '1', 1),(95, '2', 1),(96, '1', 1),(96, '2', 1),(97, '1', 1),(97, '2', 1),(98, '1', 1),(98, '2', 1),(99, '1', 1),(99, '2', 1),(100, '1', 1),(100, '2', 1),(101, '1', 1),(101, '2', 1),(102, '1', 1),(102, '2', 1),(103, '1', 1),(103, '2', 1),(104, '1', 1),(104, '2', 1),(105, '1', 1),(105, '2', 1),(106, '1', 1),(106, '2', 1),(107, '1', 1),(107, '2', 1),(108, '1', 1),(108, '2', 1),(109, '1', 1),(109, '2', 1),(110, '1', 1),(110, '2', 1),(111, '1', 1),(111, '2', 1),(112, '1', 1),(112, '2', 1),(113, '1', 1),(113, '2', 1),(114, '1', 1),(114, '2', 1),(115, '1', 1),(115, '2', 1),\r\n(116, '1', 1),(116, '2', 1),(117, '1', 1),(117, '2', 1),(118, '1', 1),(118, '2', 1),(119, '1', 1),(119, '2', 1),(120, '1', 1),(120, '2', 1),(121, '1', 1),(121, '2', 1),(122, '1', 1),(122, '2', 1),(123, '1', 1),(123, '2', 1),(124, '1', 1),(124, '2', 1),(125, '1', 1),(125, '2', 1),(126, '1', 1),(126, '2', 1),(127, '1', 1),(127, '2', 1),(128, '1', 1),(128, '2', 1),(129, '1', 1),(129, '2', 1),(130, '1', 1),(130, '2', 1),(131, '1', 1),(131, '2', 1),(132, '1', 1),(132, '2', 1),(133, '1', 1),(133, '2', 1),(134, '1', 1),(134, '2', 1),(135, '1', 1),(135, '2', 1),(136, '1', 1),(136, '2', 1),(137, '1', 1),(137, '2', 1),(138, '1', 1),(138, '2', 1),(139, '1', 1),(139, '2', 1),(140, '1', 1),(140, '2', 1),(141, '1', 1),(141, '2', 1),(142, '1', 1),(142, '2', 1),(143, '1', 1),(143, '2', 1),(144, '1', 1),(144, '2', 1),(145, '1', 1),(145, '2', 1),(146, '1', 1),(146, '2', 1),(147, '1', 1),(147, '2', 1),(148, '1', 1),(148, '2', 1),(149, '1', 1),(149, '2', 1),(150, '1', 1),(150, '2', 1),(151, '1', 1),(151, '2', 1),(152, '1', 1),(152, '2', 1),(153, '1', 1),(153, '2', 1),(154, '1', 1),(154, '2', 1),(155, '1', 1),(155, '2', 1),(156, '1', 1),(156, '2', 1),(157, '1', 1),(157, '2', 1),(158, '1', 1),(158, '2', 1),(159, '1', 1),(159, '2', 1),(160, '1', 1),(160, '2', 1),(161, '1', 1),(161, '2', 1),(162, '1', 1),(162, '2', 1),(163, '1', 1),(163, '2', 1),(164, '1', 1),(164, '2', 1),(165, '1', 1),(165, '2', 1),(166, '1', 1),(166, '2', 1),(167, '1', 1),(167, '2', 1),(168, '1', 1),(168, '2', 1),(169, '1', 1),(169, '2', 1),(170, '1', 1),(170, '2', 1),(171, '1', 1),(171, '2', 1),(172, '1', 1),(172, '2', 1),(173, '1', 1),(173, '2', 1),(174, '1', 1),(174, '2', 1),(175, '1', 1),(175, '2', 1),(176, '1', 1),(176, '2', 1),(177, '1', 1),(177, '2', 1),(178, '1', 1),(178, '2', 1),(179, '1', 1),(179, '2', 1),(180, '1', 1),(180, '2', 1),(181, '1', 1),(181, '2', 1),(182, '1', 1),(182, '2', 1),(183, '1', 1),(183, '2', 1),(184, '1', 1),(184, '2', 1),(185, '1', 1),(185, '2', 1),(186, '1', 1),(186, '2', 1),(187, '1', 1),(187, '2', 1),(188, '1', 1),(188, '2', 1),(189, '1', 1),(189, '2', 1),(190, '1', 1),(190, '2', 1),(191, '1', 1),(191, '2', 1),(192, '1', 1),(192, '2', 1),(193, '1', 1),(193, '2', 1),(194, '1', 1),(194, '2', 1),(195, '1', 1),(195, '2', 1),(196, '1', 1),(196, '2', 1),(197, '1', 1),(197, '2', 1),(198, '1', 1),(198, '2', 1),(199, '1', 1),(199, '2', 1),(200, '1', 1),(200, '2', 1);";
                sqlusuarios.Append(Environment.NewLine + comandoSQLparaExecutar);

                sqlCommand.CommandType = CommandType.Text;
                sqlCommand.CommandText = sqlusuarios.ToString();
                sqlCommand.Connection = sqlServerConexao;
                try
                {
                    sqlServerConexao.Open();
                    sqlCommand.ExecuteNonQuery();
                    sqlServerConexao.Close();
                }
                catch (Exception e)
                {
                    // Unlike the user inserts, a failure here makes the whole method report false.
                    return false;
                }
                sqlusuarios.Clear();
                #endregion
                return true;
            }
            catch (Exception e)
            {
                // An outer exception whose message is exactly "5" still counts as success; any
                // other message gives false.
                if (e.Message == "5")
                {
                    return true;
                }
                else
                {
                    return false;
                }

            }

        }



    }
}
