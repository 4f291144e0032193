/*
 * Kind of server database in App.Globais.tipobase: 2 = MySQL/MariaDB (MySqlConnector), otherwise
 * SQL Server (System.Data.SqlClient).
 */
namespace Ponto_Digital_GPS
{
    public enum TipoBases
    {
        SQLSERVER = 1,
        MYSQL = 2
    }
}
