/*
 * One setting (tipo, chave and its value as string, int or bool), as kept in the configuracoes
 * table and in the local SQLite base.
 */
namespace Ponto_Digital_GPS.Models
{
    public class ItemConfiguracoes
    {
        public int codigo { get; set; }
        public string tipo { get; set; }
        public string chave { get; set; }
        public string valorstring { get; set; }
        public int valorint { get; set; }
        public bool valorbool { get; set; }
    }
}
