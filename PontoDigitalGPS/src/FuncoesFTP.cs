/*
 * Sends files to the app's web server over FTP (FluentFTP): employee and punch photos into the
 * folder "fotos" (served as App.Globais.CaminhoWebFotos) and HTML reports into "relatorios" (served
 * under App.Globais.CaminhoWeb). Server and account come from the settings PONTO_FTP_HOST,
 * PONTO_FTP_PORT, PONTO_FTP_USER and PONTO_FTP_PASSWORD. Remote file names start with the
 * customer's CNPJ digits, as the web addresses of the photos do.
 * GravarArquivoServidor and ExcluirArquivoServidor answer "1" on success and the error text
 * otherwise (callers test FuncoesXm.IsNumeric); GravarRelatorionaWEB answers the report's web
 * address, or "" when the upload failed.
 */
using System;
using System.IO;
using FluentFTP;
using Ponto_Digital_GPS.Models;

namespace Ponto_Digital_GPS
{
    public static class FuncoesFTP
    {
        static FtpClient CriarClienteFTP()
        {
            string servidor = Environment.GetEnvironmentVariable("PONTO_FTP_HOST") ?? "127.0.0.1";
            string usuario = Environment.GetEnvironmentVariable("PONTO_FTP_USER") ?? "";
            string senha = Environment.GetEnvironmentVariable("PONTO_FTP_PASSWORD") ?? "";
            int porta = 21;
            int.TryParse(Environment.GetEnvironmentVariable("PONTO_FTP_PORT") ?? "21", out porta);
            FtpClient cliente = new FtpClient(servidor, usuario, senha, porta);
            cliente.Config.ConnectTimeout = 10000;
            return cliente;
        }

        /// <summary>
        /// Remote path: the item's folder plus the file name, prefixed with the CNPJ digits unless
        /// the name already starts with them.
        /// </summary>
        static string RetornaCaminhoRemoto(string pasta, string caminholocal)
        {
            string cnpj = App.Globais.ConexaoClienteCNPJ.Replace(".", "").Replace("-", "").Replace("/", "").Replace("\\", "").Trim();
            string nomearquivo = Path.GetFileName(caminholocal);
            if (cnpj != "" && !nomearquivo.StartsWith(cnpj + "_"))
            {
                nomearquivo = cnpj + "_" + nomearquivo;
            }
            if (string.IsNullOrWhiteSpace(pasta))
            {
                return "/" + nomearquivo;
            }
            return "/" + pasta.Trim('/') + "/" + nomearquivo;
        }

        public static string GravarArquivoServidor(ItemArmazenamento itemArmazenamento, string caminhoarquivolocal)
        {
            if (caminhoarquivolocal == null || !File.Exists(caminhoarquivolocal))
            {
                return "Arquivo não localizado: " + caminhoarquivolocal;
            }
            try
            {
                using (FtpClient cliente = CriarClienteFTP())
                {
                    cliente.Connect();
                    string caminhoremoto = RetornaCaminhoRemoto(itemArmazenamento?.Directory, string.IsNullOrWhiteSpace(itemArmazenamento?.Name) ? caminhoarquivolocal : itemArmazenamento.Name);
                    FtpStatus status = cliente.UploadFile(caminhoarquivolocal, caminhoremoto, FtpRemoteExists.Overwrite, true);
                    cliente.Disconnect();
                    if (status == FtpStatus.Failed)
                    {
                        return "Não foi possível enviar o arquivo ao servidor!";
                    }
                    return "1";
                }
            }
            catch (Exception ex)
            {
                return "Erro ao enviar arquivo ao servidor: " + ex.Message;
            }
        }

        public static string ExcluirArquivoServidor(ItemArmazenamento itemArmazenamento)
        {
            try
            {
                using (FtpClient cliente = CriarClienteFTP())
                {
                    cliente.Connect();
                    string caminhoremoto = RetornaCaminhoRemoto(itemArmazenamento.Directory, itemArmazenamento.Name);
                    if (!cliente.FileExists(caminhoremoto))
                    {
                        cliente.Disconnect();
                        return "Arquivo não existe no servidor!";
                    }
                    cliente.DeleteFile(caminhoremoto);
                    cliente.Disconnect();
                    return "1";
                }
            }
            catch (Exception ex)
            {
                return "Erro ao excluir arquivo do servidor: " + ex.Message;
            }
        }

        public static string GravarRelatorionaWEB(string caminhorelatoriolocal)
        {
            string retorno = GravarArquivoServidor(new ItemArmazenamento { Directory = "relatorios", SaveToAlbum = false, Name = caminhorelatoriolocal }, caminhorelatoriolocal);
            if (retorno != "1")
            {
                return "";
            }
            return App.Globais.CaminhoWeb + RetornaCaminhoRemoto("relatorios", caminhorelatoriolocal).TrimStart('/');
        }
    }
}
