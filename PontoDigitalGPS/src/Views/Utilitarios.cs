/*
 * Static helpers for sending mail, formatting Brazilian state codes, looking up the device's
 * public IP, running MySQL commands and seeding a new client database. The synchronous sender
 * reads SMTP overrides from Xamarin.Essentials Preferences and falls back to a built-in account
 * only when App.Globais.Premium is set. The two notification builders compose message bodies from
 * database or employee data and pass them to that sender, turning its "1"/"NEGADO" result into a
 * bool. The seeding method inserts two users, the first company and access rows through separate
 * connections, reading App.Globais.tipobase as well. The asynchronous sender always uses the
 * built-in account and swallows send errors.
 */
using MySqlConnector;
using Ponto_Digital_GPS.Models;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using TripleDES;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Ponto_Digital_GPS.Views
{
    /// <summary>
    /// Holds only static members, so it keeps no state of its own; shared settings come from
    /// Preferences and App.Globais.
    /// </summary>
    class Utilitarios
    {
        /// <summary>
        /// Returns "1" once SmtpClient.Send completes, or "NEGADO" when no custom server is
        /// configured and the app is not premium. Any other failure, such as a bad port, an invalid
        /// address or an SMTP error, is rethrown to the caller.
        /// </summary>
        public static string EnviarEmailSMTPNAORESPONDA(string assunto, string corpodoemail, string destinatario, bool formatohtml, System.Net.Mail.Attachment atach)
        {
            try
            {
                // Pegando Email de origem,destino , senha ctz e do client necessario para envio do email



                #region Configurações de E-mail

                string servidorEmail = "smtp.melvivex.example";
                string emailOrigem = "naoresponda@melvivex.example";
                int portaSmtpEmail = 587;
                // The built-in account's password is kept encrypted here and decrypted at call
                // time. It is used only if no ServerAddress preference replaces it below.
                string senhaNaoResponda = Crypto.Decrypt("lZl3X98qMas+kJlWoKZCK+dg/chUODSi");

                // Se parametros do email não estiverem em branco, esses valores serão utilizados para enviar email
                var ServerAddress = Preferences.Get("ServerAddress", string.Empty);
                // Port defaults to the string "587", so an unset preference keeps the same port as
                // the built-in account.
                var Port = Preferences.Get("Port", "587");
                var Username = Preferences.Get("Username", string.Empty);
                var Password = Preferences.Get("Password", string.Empty);


                // A non-blank ServerAddress switches all four settings to the stored preferences
                // together. Username then also becomes the From address unless Remetente overrides
                // it.
                if (ServerAddress.Trim() != "")
                {
                    servidorEmail = ServerAddress;
                    // Convert.ToInt32 throws FormatException on a non-numeric Port preference, and
                    // the catch below passes it on.
                    portaSmtpEmail = Convert.ToInt32(Port);
                    emailOrigem = Username;
                    senhaNaoResponda = Password;

                }

                else
                {
                    // The premium check runs only on the built-in account path. A user with a
                    // custom server can always send.
                    if (!App.Globais.Premium) // se não for premium não pode enviar email
                    {
                        // Se não existir parâmetro de envio de e-mail não envia
                        DependencyService.Get<IMessage>().ShortAlert("SEJA PREMIUM!" + System.Environment.NewLine + "ENVIO NÃO PERMITIDO!");
                        // The toast appears before returning, so callers need not show their own
                        // message for this case.
                        return "NEGADO";
                    }
                }
                #endregion

                // criando objeto para envio do email
                System.Net.Mail.SmtpClient smtp = new System.Net.Mail.SmtpClient();
                System.Net.Mail.MailMessage Email = new System.Net.Mail.MailMessage();

                smtp.Credentials = new System.Net.NetworkCredential(emailOrigem, senhaNaoResponda);
                smtp.Host = servidorEmail;
                smtp.Port = portaSmtpEmail;
                // SSL is enabled only for port 587. For example, a custom Port of "465" or "25"
                // sends with EnableSsl false.
                smtp.EnableSsl = portaSmtpEmail == 587;

                // se não existir remetente usa o email, caso contrário usa o parâmetro remetente.
                string remetente = Preferences.Get("Remetente", string.Empty); // email usado para mostrar apresentação do email no cliente

                // A blank Remetente keeps the authenticated account as sender. Otherwise the From
                // address differs from the credentials user.
                if (remetente.Trim() == "")
                {
                    Email.From = new System.Net.Mail.MailAddress(emailOrigem);
                }
                else
                {
                    Email.From = new System.Net.Mail.MailAddress(remetente);
                }

                // MailAddressCollection.Add throws on an empty or malformed destinatario, and that
                // exception reaches the caller through the rethrow.
                Email.To.Add(destinatario);

                Email.Subject = assunto;
                Email.IsBodyHtml = formatohtml;
                Email.Body = corpodoemail;

                //Se o objeto for diferente de nulo ele adicionará no email, caso contrario, não irá adicionar nenhum anexo.
                if (atach != null)
                {
                    // The attachment is added by reference, so the caller keeps owning its stream.
                    Email.Attachments.Add(atach);
                }

                //Mandando o email efetivamente.
                smtp.Send(Email);

                // Callers test this value by its first character or as a number, so "1" must stay
                // the success marker.
                return "1";

            }

            // Lança uma exceção caso ocorra algum erro no envio

            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Maps a two-letter code to "code - name" for all 26 states plus DF, for example "RJ"
        /// gives "RJ - Rio de Janeiro".
        /// </summary>
        public static string Retornaestadopelasigla(string sigla)
        {
            // The match is case-sensitive, so "rj" misses every case.
            switch (sigla)
            {
                case "MA":
                    return "MA - Maranhão";
                case "GO":
                    return "GO - Goiás";
                case "PE":
                    return "PE - Pernambuco";

                case "ES":
                    return "ES - Espírito Santo";
                case "DF":
                    return "DF - Distrito Federal";
                case "AC":
                    return "AC - Acre";
                case "BA":
                    return "BA - Bahia";
                case "CE":
                    return "CE - Ceará";
                case "PI":
                    return "PI - Piauí";
                case "TO":
                    return "TO - Tocantins";
                case "RO":
                    return "RO - Rondônia";
                case "RR":
                    return "RR - Roraima";
                case "AP":
                    return "AP - Amapá";
                case "MS":
                    return "MS - Mato Grosso do Sul";
                case "MT":
                    return "MT - Mato Grosso";
                case "SC":
                    return "SC - Santa Catarina";
                case "SE":
                    return "SE - Sergipe";
                case "RN":
                    return "RN - Rio Grande do Norte";
                case "RS":
                    return "RS - Rio Grande do Sul";
                case "PR":
                    return "PR - Paraná";
                case "MG":
                    return "MG - Minas Gerais";
                case "PA":
                    return "PA - Pará";
                case "RJ":
                    return "RJ - Rio de Janeiro";
                case "AL":
                    return "AL - Alagoas";
                case "PB":
                    return "PB - Paraíba";
                case "SP":
                    return "SP - São Paulo";
                case "AM":
                    return "AM - Amazonas";

                // Unknown or lower-case codes come back unchanged, and a null sigla also falls
                // here and returns null.
                default:
                    return sigla;

            }

        }

        // envia o e-mail de controle do cadastro de cliente teste
        public static bool Enviaemailbaseconcluida(int codigobasevazia, int codigoclientecadastrado, string strorigem, string plataforma, int tipobase, string strconexao)
        {
            // Builds an HTML body announcing a newly registered trial client and mails it to a
            // fixed control address. Every free-text value is HtmlEncoded because the message is
            // sent with formatohtml true.
            string corpodoemail = "INICIO DE TESTE DE CLIENTE - CADASTRO DE CLIENTE VIA " + WebUtility.HtmlEncode(strorigem) + "<br>";

            corpodoemail = corpodoemail + "Plataforma:" + WebUtility.HtmlEncode(plataforma) + "<br>";

            // A codigobasevazia of 0 means no spare MySQL base was available, so the warning is
            // appended right after the header.
            if (codigobasevazia == 0)
                corpodoemail += " ATENÇÃO: NÃO HÁ BASES DE DADOS DISPONÍVEIS (MYSQL) : REQUER CRIAÇÃO DE NOVAS BASES!";


            // Busco os dados do cliente cadastradado
            ClassesBD.DadosClientes dadosclientescls = new ClassesBD.DadosClientes();

            // The list is read by fixed positions up to index 33, so Retornadadosclientes must
            // return at least 34 entries or the indexing throws.
            List<string> dados = dadosclientescls.Retornadadosclientes(codigoclientecadastrado, tipobase, strconexao);

            string um = WebUtility.HtmlEncode(dados[2]);
            string dois = WebUtility.HtmlEncode(dados[9]);
            string tres = WebUtility.HtmlEncode(dados[8]);
            string quarto = WebUtility.HtmlEncode(dados[11]);
            string cinco = WebUtility.HtmlEncode(dados[13]);
            string seis = WebUtility.HtmlEncode(dados[14]);
            string sete = WebUtility.HtmlEncode(dados[15]);
            string oito = WebUtility.HtmlEncode(dados[30]);
            // The WhatsApp value is left raw here because it is cleaned for the link below and
            // HtmlEncoded separately when shown as text. A null becomes "" so the Replace calls
            // cannot fail.
            string nove = dados[27] ?? "";
            string dez = WebUtility.HtmlEncode(dados[33]);

            #region Corpo do e-mail

            corpodoemail += "DADOS DO CLIENTE:<br>";
            corpodoemail = corpodoemail + um + "<br>";
            corpodoemail = corpodoemail + "Responsável:" + dois + "<br>";
            corpodoemail = corpodoemail + tres + "<br>";
            corpodoemail += "PESSOA JURÍDICA<br>";
            corpodoemail = corpodoemail + "CEP: " + quarto + "<br>";
            corpodoemail = corpodoemail + cinco + "<br>";
            corpodoemail = corpodoemail + "n°" + seis + sete + "<br>";
            corpodoemail = corpodoemail + "Telefone: " + oito + "<br>";

            // Strips the characters - space ( ) and . and then escapes what remains. For example,
            // "(11) 1234-5678" becomes "1112345678", and "55" is prefixed as the country code.
            string newline = "<a href=\"https://api.whatsapp.com/send?phone=55" + Uri.EscapeDataString(nove.Replace("-", "").Replace(" ", "").Replace("(", "").Replace(")", "").Replace(".", "").Trim())
           + "&text=Ol%C3%A1!%20Somos%20a%20Lumivex.%20Empresa%20desenvolvedora%20do%20Ponto%20Digital%20GPS.%20Estamos%20a%20disposi%C3%A7%C3%A3o%20em%20caso%20de%20d%C3%BAvidas%20ou%20suporte%20t%C3%A9cnico. \">Enviar Mensagem no WhatsApp</a>";

            corpodoemail = corpodoemail + "Whatsapp: " + WebUtility.HtmlEncode(nove) + "<br>" + newline + "<br>";
            corpodoemail = corpodoemail + "E-mail:" + dez + "<br>";

            // The two internal codes are integers, so they are appended without encoding.
            corpodoemail = corpodoemail + "Código Interno de Cadastro (CLIENTE): " + codigoclientecadastrado + "<br>";
            corpodoemail = corpodoemail + "Código Interno de Cadastro (BASE DADOS): " + codigobasevazia + "<br>";
            // After this line the body goes to EnviarEmailSMTPNAORESPONDA with no attachment. A
            // result starting with "1" returns true, "NEGADO" returns false, and send exceptions
            // propagate out of this method.
            corpodoemail = corpodoemail + "Plataforma: " + WebUtility.HtmlEncode(plataforma) + "<br>";


            #endregion

            // envia e-mail de controle
            if (EnviarEmailSMTPNAORESPONDA("INICIO DE TESTE DE CLIENTE", corpodoemail + "<br>", "obnovex@obnovex.example", true, null).Substring(0, 1) == "1")
                return true;
            else
                return false;
        }


        /// <summary>
        /// Fetches a page that prints the caller's IP and extracts the text between the marker "Meu
        /// ip é" and the next "&lt;".
        /// </summary>
        public static string GetIpRemoto()
        {
            try
            {
                WebRequest request = WebRequest.Create("http://www.obnovex.example/melvivex/meuip.aspx");
                // Set the Proxy property to null if no proxy info is specified.
                request.Proxy = null;

                // Proxy is set to null just before this call, so the request goes out directly.
                HttpWebResponse response = (HttpWebResponse)request.GetResponse();

                Stream stream = response.GetResponseStream();
                StreamReader reader = new StreamReader(stream);

                string texto = reader.ReadToEnd();

                // The whole body is read before any parsing, so the reader and the response can be
                // closed first.
                reader.Close();
                stream.Close();
                response.Close();

                string pesquisaip = "Meu ip é";
                // The start index skips the marker's 8 characters plus one space. For a body
                // containing "Meu ip é X<br>", reading starts at X and stops before "<".
                int vezes = texto.IndexOf(pesquisaip) + pesquisaip.Length + 1;
                pesquisaip = string.Empty;
                // The loop copies one character at a time until it reaches "<". Running past the
                // end of the text throws, which lands in the catch below.
                while (texto[vezes].ToString() != "<")
                {
                    pesquisaip = pesquisaip + texto[vezes];
                    vezes++;
                }

                return pesquisaip.Trim();
            }
            catch (Exception)
            {
                // Any failure, whether network, HTTP or parsing, returns the loopback address, so
                // callers always get a string.
                return "127.0.0.1";
            }
        }

        /// <summary>
        /// Runs one non-query statement on a fresh connection and reports true only when it
        /// executes without throwing.
        /// </summary>
        public static bool Executacomandonoservidor(string strConexao, string comando)
        {
            MySqlConnection conection = new MySqlConnection(strConexao);
            Console.WriteLine("Connecting to MySQL...");
            try
            {

                // An empty command or the literal text "vbCrLf" returns false without opening a
                // connection.
                if (comando != "" & comando != "vbCrLf")
                {
                    conection.Open();
                    Console.WriteLine("Comando:" + comando);
                    var command = new MySqlCommand(comando, conection);
                    command.ExecuteNonQuery();
                    conection.Close();
                    return true;
                }
                return false;
            }
            catch (Exception)
            {
                // Connection and SQL errors are turned into false, so callers cannot tell them
                // apart from a skipped command.
                return false;
            }

        }

        /// <summary>
        /// Seeds a new database in a fixed order: user 1, user 2, company 1, then access rows. Only
        /// the access insert can make it return false, while failures of the earlier user inserts
        /// are ignored.
        /// </summary>
        public static bool CriarUsuariosIniciaisMySql(string conexaoSQLServer, string nomeusuario, string razaosocial, string cnpjempresa)
        {
            try
            {
                StringBuilder text = new StringBuilder();

                ClassesBD.DadosClientes dadosclientescls = new ClassesBD.DadosClientes();

                // Inserindo um usuário padrão.

                // inserindo um usuário logado pelo sistema

                string SQL = "INSERT INTO usuarios(codigo, datacadastro, nome, cpf, codexterno, nascimento, ativo, expiracao, pass) VALUES ('1','" + DateTime.Now.ToString("dd/MM/yyyy") + "',CONCAT(@nome, ' (Senha: 123)'),'000.000.000-00 ','1',' ','-1',' ','k+mDisl+t9Q=')";


                // The SQL is prefixed with a newline, which MySQL ignores as leading whitespace.
                text.Append(Environment.NewLine + SQL); // adicionando

                MySqlCommand command = new MySqlCommand(text.ToString());
                command.CommandType = CommandType.Text;
                command.CommandText = text.ToString();
                // Only the name is parameterised, and a null nomeusuario is stored as "". CONCAT
                // appends the password hint to whatever name is given.
                command.Parameters.AddWithValue("@nome", nomeusuario ?? "");

                command.Connection = new MySqlConnection(conexaoSQLServer);

                try
                {
                    command.Connection.Open();
                    command.ExecuteNonQuery();
                    command.Connection.Close();



                }

                catch (Exception e)
                {
                    // The message is captured and dropped, so a failed insert (for example a
                    // duplicate codigo 1 on a re-run) does not stop the seeding.
                    string erro = e.Message;
                }



                // The builder is cleared so the next statement does not carry the first INSERT
                // with it.
                text.Clear(); // limpando a variável stringbuilder

                // senha 123 criptografado é k+mDisl+t9Q=
                // criptografada no mysql k+mDisl+t9Q=
                // inserindo o usuario suporte
                SQL = "INSERT INTO usuarios(codigo, datacadastro, nome, cpf, codexterno, nascimento, ativo, expiracao, pass) VALUES ('2','" +
                    DateTime.Now.ToString("dd/MM/yyyy") + "','Suporte Lumivex','000.000.000-00 ','1',' ','-1',' ','"
                    + ClsTripleDES.Encrypt("SUPPORT_PASSWORD") + "')";

                text.Append(SQL);

                // The same command object is reused. Its @nome parameter stays attached but is not
                // referenced by this text.
                command.CommandType = CommandType.Text;
                command.CommandText = text.ToString();

                // Each statement gets a new MySqlConnection, because the previous one was closed
                // after executing.
                command.Connection = new MySqlConnection(conexaoSQLServer);

                try
                {
                    command.Connection.Open();
                    command.ExecuteNonQuery();
                    command.Connection.Close();

                }

                catch (Exception e)
                {
                    string erro = e.Message;
                }

                // inserindo a primeira empresa da base

                ClassesBD.DadosEmpresas dadosEmpresas = new ClassesBD.DadosEmpresas();

                // The "/" in "dd/MM/yyyy" is the current culture's date separator, so the stored
                // text follows the device culture.
                ItemEmpresas itemEmpresa = new ItemEmpresas()
                {
                    codigo = 1,
                    razaosocial = razaosocial,
                    fantasia = razaosocial,
                    cnpj = cnpjempresa,
                    datacadastro = DateTime.Now.ToString("dd/MM/yyyy")
                };

                // The company goes through GravarEmpresas with App.Globais.tipobase rather than a
                // raw INSERT, and any exception it throws reaches the outer catch.
                dadosEmpresas.GravarEmpresas(itemEmpresa, App.Globais.tipobase, conexaoSQLServer);

                #region acessos
                text.Clear();

                // Grants permite 1 for access codes 1 through 200 to both users '1' and '2', which
                // gives 400 rows in one statement.
                SQL = "INSERT INTO `acessos` (`codigo`, `codigousuario`, `permite`) VALUES (1, '1', 1), (1, '2', 1)," +
                "(2, '1', 1),(2, '2', 1),(3, '1', 1), (3, '2', 1), (4, '1', 1), (4, '2', 1), (5, '1', 1), (5, '2', 1), (6, '1', 1), (6, '2', 1),(7, '1', 1),(7, '2', 1),(8, '1', 1), (8, '2', 1), (9, '1', 1), (9, '2', 1), (10, '1', 1), (10, '2', 1),"
                + "(11, '1', 1),\r\n(11, '2', 1),(12, '1', 1),(12, '2', 1),(13, '1', 1),(13, '2', 1),(14, '1', 1),(14, '2', 1),(15, '1', 1),(15, '2', 1),(16, '1', 1),(16, '2', 1),(17, '1', 1),(17, '2', 1),(18, '1', 1),(18, '2', 1),(19, '1', 1),(19, '2', 1),(20, '1', 1),(20, '2', 1),(21, '1', 1),(21, '2', 1),(22, '1', 1),(22, '2', 1),(23, '1', 1),(23, '2', 1),(24, '1', 1),(24, '2', 1),(25, '1', 1),(25, '2', 1),(26, '1', 1),(26, '2', 1),(27, '1', 1),(27, '2', 1),(28, '1', 1),(28, '2', 1),(29, '1', 1),(29, '2', 1),(30, '1', 1),(30, '2', 1),(31, '1', 1),(31, '2', 1),(32, '1', 1),\r\n"
                + "(32, '2', 1),(33, '1', 1),(33, '2', 1),(34, '1', 1),(34, '2', 1),(35, '1', 1),(35, '2', 1),(36, '1', 1),(36, '2', 1),(37, '1', 1),(37, '2', 1),(38, '1', 1),(38, '2', 1),(39, '1', 1),(39, '2', 1),(40, '1', 1),(40, '2', 1),(41, '1', 1),(41, '2', 1),(42, '1', 1),(42, '2', 1),(43, '1', 1),(43, '2', 1),(44, '1', 1),(44, '2', 1),(45, '1', 1),(45, '2', 1),(46, '1', 1),(46, '2', 1),(47, '1', 1),(47, '2', 1),(48, '1', 1),(48, '2', 1),(49, '1', 1),(49, '2', 1),(50, '1', 1),(50, '2', 1),(51, '1', 1),(51, '2', 1),(52, '1', 1),(52, '2', 1),(53, '1', 1),(53, '2', 1),(54, '1', 1),(54, '2', 1),(55, '1', 1),(55, '2', 1),(56, '1', 1),(56, '2', 1),(57, '1', 1),(57, '2', 1),(58, '1', 1),(58, '2', 1),(59, '1', 1),(59, '2', 1),(60, '1', 1),(60, '2', 1),"
                + "(61, '1', 1),(61, '2', 1),(62, '1', 1),(62, '2', 1),(63, '1', 1),(63, '2', 1),(64, '1', 1),(64, '2', 1),(65, '1', 1),(65, '2', 1),(66, '1', 1),(66, '2', 1),(67, '1', 1),(67, '2', 1),(68, '1', 1),(68, '2', 1),(69, '1', 1),\r\n"
                + "(69, '2', 1),(70, '1', 1),(70, '2', 1),(71, '1', 1),(71, '2', 1),(72, '1', 1),(72, '2', 1),(73, '1', 1),(73, '2', 1),(74, '1', 1),(74, '2', 1),(75, '1', 1),(75, '2', 1),(76, '1', 1),(76, '2', 1),(77, '1', 1),(77, '2', 1),(78, '1', 1),(78, '2', 1),(79, '1', 1),(79, '2', 1),(80, '1', 1),(80, '2', 1),(81, '1', 1),(81, '2', 1),(82, '1', 1),(82, '2', 1),(83, '1', 1),(83, '2', 1),(84, '1', 1),(84, '2', 1),(85, '1', 1),"
                + "(85, '2', 1),(86, '1', 1),(86, '2', 1),(87, '1', 1),(87, '2', 1),(88, '1', 1),(88, '2', 1),(89, '1', 1),(89, '2', 1),(90, '1', 1),(90, '2', 1),(91, '1', 1),(91, '2', 1),(92, '1', 1),(92, '2', 1),(93, '1', 1),(93, '2', 1),(94, '1', 1),(94, '2', 1),(95, '1', 1),(95, '2', 1),(96, '1', 1),(96, '2', 1),(97, '1', 1),(97, '2', 1),(98, '1', 1),(98, '2', 1),(99, '1', 1),(99, '2', 1),(100, '1', 1),(100, '2', 1),(101, '1', 1),(101, '2', 1),(102, '1', 1),(102, '2', 1),(103, '1', 1),(103, '2', 1),(104, '1', 1),(104, '2', 1),(105, '1', 1),(105, '2', 1),(106, '1', 1),(106, '2', 1),(107, '1', 1),(107, '2', 1),(108, '1', 1),(108, '2', 1),(109, '1', 1),(109, '2', 1),(110, '1', 1),(110, '2', 1),(111, '1', 1),(111, '2', 1),"
                + "(112, '1', 1),(112, '2', 1),(113, '1', 1),(113, '2', 1),(114, '1', 1),(114, '2', 1),(115, '1', 1),(115, '2', 1),\r\n"
                + "(116, '1', 1),(116, '2', 1),(117, '1', 1),(117, '2', 1),(118, '1', 1),(118, '2', 1),(119, '1', 1),(119, '2', 1),(120, '1', 1),(120, '2', 1),(121, '1', 1),(121, '2', 1),(122, '1', 1),(122, '2', 1),(123, '1', 1),(123, '2', 1),(124, '1', 1),(124, '2', 1),(125, '1', 1),(125, '2', 1),(126, '1', 1),(126, '2', 1),(127, '1', 1),(127, '2', 1),(128, '1', 1),(128, '2', 1),(129, '1', 1),(129, '2', 1),(130, '1', 1),(130, '2', 1),(131, '1', 1),(131, '2', 1),(132, '1', 1),(132, '2', 1),(133, '1', 1),(133, '2', 1),(134, '1', 1),(134, '2', 1),(135, '1', 1),(135, '2', 1),(136, '1', 1),(136, '2', 1),(137, '1', 1),(137, '2', 1),(138, '1', 1),(138, '2', 1),(139, '1', 1),(139, '2', 1),(140, '1', 1),(140, '2', 1),(141, '1', 1),(141, '2', 1),(142, '1', 1),(142, '2', 1),"
                + "(143, '1', 1),(143, '2', 1),(144, '1', 1),(144, '2', 1),(145, '1', 1),(145, '2', 1),(146, '1', 1),(146, '2', 1),(147, '1', 1),(147, '2', 1),(148, '1', 1),(148, '2', 1),(149, '1', 1),(149, '2', 1),(150, '1', 1),(150, '2', 1),(151, '1', 1),(151, '2', 1),(152, '1', 1),(152, '2', 1),(153, '1', 1),(153, '2', 1),(154, '1', 1),(154, '2', 1),(155, '1', 1),(155, '2', 1),(156, '1', 1),(156, '2', 1),(157, '1', 1),(157, '2', 1),(158, '1', 1),(158, '2', 1),(159, '1', 1),(159, '2', 1),(160, '1', 1),(160, '2', 1),(161, '1', 1),(161, '2', 1),(162, '1', 1),(162, '2', 1),(163, '1', 1),(163, '2', 1),(164, '1', 1),(164, '2', 1),(165, '1', 1),(165, '2', 1),(166, '1', 1),(166, '2', 1),(167, '1', 1),(167, '2', 1),(168, '1', 1),(168, '2', 1),(169, '1', 1),(169, '2', 1),(170, '1', 1),(170, '2', 1),"
                + "(171, '1', 1),(171, '2', 1),(172, '1', 1),(172, '2', 1),(173, '1', 1),(173, '2', 1),(174, '1', 1),(174, '2', 1),(175, '1', 1),(175, '2', 1),(176, '1', 1),(176, '2', 1),(177, '1', 1),(177, '2', 1),(178, '1', 1),(178, '2', 1),(179, '1', 1),(179, '2', 1),(180, '1', 1),(180, '2', 1),(181, '1', 1),(181, '2', 1),(182, '1', 1),(182, '2', 1),(183, '1', 1),(183, '2', 1),(184, '1', 1),(184, '2', 1),(185, '1', 1),(185, '2', 1),(186, '1', 1),(186, '2', 1),(187, '1', 1),(187, '2', 1),(188, '1', 1),(188, '2', 1),(189, '1', 1),(189, '2', 1),(190, '1', 1),(190, '2', 1),(191, '1', 1),(191, '2', 1),(192, '1', 1),(192, '2', 1),(193, '1', 1),(193, '2', 1),(194, '1', 1),(194, '2', 1),(195, '1', 1),(195, '2', 1),"
                + "(196, '1', 1),(196, '2', 1),(197, '1', 1),(197, '2', 1),(198, '1', 1),(198, '2', 1),(199, '1', 1),(199, '2', 1),(200, '1', 1),(200, '2', 1);";

                text.Append(Environment.NewLine + SQL); // adicionando

                command.CommandType = CommandType.Text;
                command.CommandText = text.ToString();

                command.Connection = new MySqlConnection(conexaoSQLServer);

                try
                {
                    command.Connection.Open();
                    command.ExecuteNonQuery();
                    command.Connection.Close();
                }

                catch (Exception e)
                {
                    string erro = e.Message;
                    // This is the only inner failure that makes the method report false.
                    return false;
                }

                #endregion

                text.Clear(); // limpando a variável stringbuilder

                return true;

            }

            catch (Exception excecao)
            {
                // An outer exception whose message is exactly "5" is still reported as success;
                // every other outer exception returns false.
                if (excecao.Message == "5")
                    return true;

                else
                    return false;
            }
        }

        /// <summary>
        /// Sends a plain-text confirmation of a time-clock punch to the employee. It returns false
        /// early when there is no employee or no e-mail address, and otherwise returns the numeric
        /// check of the sender's result.
        /// </summary>
        public static bool Enviaremailconfimacaodeponto(Models.ItemFuncionarios dadosfuncionario, string data, string hora, string motivo, bool reenvio)
        {
            if (dadosfuncionario == null)
                return false;


            string assunto;
            string body;
            // email2 is preferred, and the code falls back to email only when email2 is the empty
            // string.
            string funcionarioemail = dadosfuncionario.email2;
            if (funcionarioemail == "")
                funcionarioemail = dadosfuncionario.email;

            // The return comment notes that no e-mail is registered; in that case nothing is sent.
            if (funcionarioemail == "")
                return false;  // não existe email cadastrado

            string nome = dadosfuncionario.nome;
            string pis = dadosfuncionario.PIS;
            string empresacod = dadosfuncionario.codempresa.ToString();

            assunto = "LUMIVEX - PONTO REGISTRADO (" + nome + ")";
            body = "Confirmação de Registro de Ponto";

            // An empty company code falls back to company 1.
            if (empresacod == "")
                empresacod = "1";

            // busco o nome da empresa que será usada na impressão

            var listaempresa = new List<ItemEmpresas>();

            // Premium users get the real company read from the client database through
            // App.Globais.ConexaoClienteCrypt. Others get a placeholder employer whose name asks
            // them to go premium.
            if (App.Globais.Premium)
            {
                ClassesBD.DadosEmpresas EmpresasService = new ClassesBD.DadosEmpresas();
                listaempresa = EmpresasService.RetornaDadosEmpresas(Convert.ToInt32(empresacod), false, App.Globais.tipobase, App.Globais.ConexaoClienteCrypt);
            }
            else
            {
                // The placeholder sets only the fields the address block reads, apart from
                // logradouro and cnpj.
                ItemEmpresas itemempresa = new ItemEmpresas();

                itemempresa.razaosocial = "SEJA PREMIUM";
                itemempresa.numero = "SN";
                itemempresa.complemento = "";
                itemempresa.estado = "RJ";
                itemempresa.municipio = "";
                itemempresa.cep = "00000-000";

                listaempresa.Add(itemempresa);


            }


            string enderecoempresa = "";
            // The address is built as street and number, an optional complement in parentheses,
            // then the city and state line and the CEP line.
            if (listaempresa != null && listaempresa.Count > 0)
            {
                enderecoempresa = listaempresa[0].logradouro + " " + listaempresa[0].numero;

                var complemento = listaempresa[0].complemento;
                // Trim is called on complemento here and on estado below, so the record needs both
                // to be non-null.
                if (complemento.Trim() != "")
                    enderecoempresa += " (" + complemento + ")";

                var estado = listaempresa[0].estado.Trim();
                string sigla = "";

                if (estado.Length >= 2)
                    sigla = estado.Substring(0, 2);

                enderecoempresa += System.Environment.NewLine + listaempresa[0].municipio + " " + estado;
                enderecoempresa += System.Environment.NewLine + "CEP:" + listaempresa[0].cep;
            }


            // The employer block reads listaempresa[0] directly, so it relies on the list having
            // at least one company.
            body += Environment.NewLine + "EMPREGADOR:" + listaempresa[0].razaosocial;
            // Commas are removed before the blank test, so an address made only of spaces and
            // commas is left out of the body.
            if (enderecoempresa.Replace(",", "").Trim() != "")
                body += Environment.NewLine + enderecoempresa;
            body += Environment.NewLine + "C.N.P.J:" + listaempresa[0].cnpj;
            body += Environment.NewLine + "-----------------------------------------------";
            body += Environment.NewLine + "FUNCIONARIO: " + nome;
            body += Environment.NewLine + "PIS: " + pis;

            body += Environment.NewLine + "DATA: " + data + " HORA: " + hora;
            // The description line appears only when motivo has non-blank text.
            if (motivo.Trim() != "")
                body += Environment.NewLine + "DESCRICAO: " + motivo;

            body += Environment.NewLine + "-----------------------------------------------";
            // A resend stamps the current time, so the recipient can tell it apart from the first
            // confirmation.
            if (reenvio)
                body += Environment.NewLine + "CONFIRMAÇÃO REENVIADA EM: " + DateTime.Now.ToString();


            body += Environment.NewLine + App.Globais.NomeAplicativo + " - www.melvivex.example";

            // The body is sent as plain text with no attachment. Send exceptions are not caught
            // here and reach the caller.
            return (FuncoesXm.IsNumeric(EnviarEmailSMTPNAORESPONDA(assunto, body, funcionarioemail, false, null)));



        }


        // envio de E-MAIL ASYNCronoso            

        public static async Task EnviarEmailSMTPNAORESPONDACARBONAsync(string assunto, string corpodoemail, string destinatario, bool formatohtml, System.Net.Mail.Attachment atach)
        {
            // Pegando Email de origem,destino , senha ctz e do client necessario para envio do email



            #region Configurações de E-mail

            string servidorEmail = "smtp.melvivex.example";
            // Always sends through the built-in account, ignoring the Preferences overrides, the
            // Remetente setting and the premium check.
            string emailOrigem = "naoresponda@melvivex.example";
            int portaSmtpEmail = 587;
            // This decrypts with ClsTripleDES rather than the Crypto class used by the synchronous
            // sender.
            string senhaNaoResponda = ClsTripleDES.Decrypt("lZl3X98qMas+kJlWoKZCK+dg/chUODSi");




            #endregion



            // criando objeto para envio do email
            System.Net.Mail.SmtpClient smtp = new System.Net.Mail.SmtpClient();
            System.Net.Mail.MailMessage Email = new System.Net.Mail.MailMessage();

            smtp.Credentials = new System.Net.NetworkCredential(emailOrigem, senhaNaoResponda);
            smtp.Host = servidorEmail;
            smtp.Port = portaSmtpEmail;
            // As in the synchronous sender, SSL is enabled only for port 587.
            smtp.EnableSsl = portaSmtpEmail == 587;
            Email.From = new System.Net.Mail.MailAddress(emailOrigem);

            Email.To.Add(destinatario);

            Email.Subject = assunto;
            Email.IsBodyHtml = formatohtml;
            Email.Body = corpodoemail;

            //Se o objeto for diferente de nulo ele adicionará no email, caso contrario, não irá adicionar nenhum anexo.
            if (atach != null)
            {
                Email.Attachments.Add(atach);
            }

            //Mandando o email efetivamente.
            try
            {
                // Send errors are caught and discarded, so the returned task completes normally
                // even when no mail went out. Errors thrown before this try, such as a malformed
                // destinatario, still fault the task.
                await smtp.SendMailAsync(Email);

            }
            catch (Exception e)
            {
                string teste = e.Message;
            }




        }









        // fim das classes
    }



    // fim do programa
}
