/*
 * Monthly schedule row for SQLite-net: the shift code (CH) of each day d01..d31 of one month of a
 * work schedule (cargahoraria), keyed on codigogerado (mes + ano + cargahoraria).
 */
using SQLite;

namespace Ponto_Digital_GPS.Models
{
    /// <summary>
    /// A whole month sits in one row of fixed columns, so the shift of a given day is read from the
    /// property whose two-digit suffix matches the day number; for example, day 7 is d07 and day 23
    /// is d23.
    /// </summary>
    public class ItemCargaporMes
    {
        public int cargahoraria { get; set; }
        public string d01 { get; set; }
        public string d02 { get; set; }
        public string d03 { get; set; }
        public string d04 { get; set; }
        public string d05 { get; set; }
        public string d06 { get; set; }
        public string d07 { get; set; }
        public string d08 { get; set; }
        public string d09 { get; set; }
        public string d10 { get; set; }
        public string d11 { get; set; }
        public string d12 { get; set; }
        public string d13 { get; set; }
        public string d14 { get; set; }
        public string d15 { get; set; }
        public string d16 { get; set; }
        public string d17 { get; set; }
        public string d18 { get; set; }
        public string d19 { get; set; }
        public string d20 { get; set; }
        public string d21 { get; set; }
        public string d22 { get; set; }
        public string d23 { get; set; }
        public string d24 { get; set; }
        public string d25 { get; set; }
        public string d26 { get; set; }
        public string d27 { get; set; }
        public string d28 { get; set; }
        /// <summary>
        /// Columns d29 to d31 exist for every month, even those with fewer days; nothing in this
        /// class ties a column to a real calendar date.
        /// </summary>
        public string d29 { get; set; }
        public string d30 { get; set; }
        public string d31 { get; set; }
        public string mes { get; set; }
        public string ano { get; set; }
        /// <summary>
        /// The key is codigogerado, not cargahoraria, so one schedule can hold one row per month
        /// and year; since the key is a string, mes, ano and cargahoraria must be joined the same
        /// way each time, or the same month gets a second row.
        /// </summary>
        [PrimaryKey]
        public string codigogerado { get; set; }
    }
}
