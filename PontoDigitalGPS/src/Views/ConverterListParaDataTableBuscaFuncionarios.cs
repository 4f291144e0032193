/*
 * Groups a flat list of strings into rows of six text fields and keeps them in an observable
 * collection, which the object also exposes through its own enumeration. Each call to the
 * conversion method replaces Teams with a new collection, so enumerating before any call yields no
 * rows.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Xamarin.Forms;

namespace Ponto_Digital_GPS.Views
{
    class ConverterListParaDataTableBuscaFuncionarios : System.Collections.IEnumerable
    {
        public System.Collections.ObjectModel.ObservableCollection<Busca> Teams { get; set; }

        public System.Collections.IEnumerable ConverteListParaDataTableBuscaFuncionarios(System.Collections.Generic.List<String> items)
        {
           
            try
            {
                Teams = new ObservableCollection<Busca>();
                // Each row takes six consecutive items: 12 strings give two rows, from indexes 0–5
                // and 6–11. With a count that is not a multiple of six, e.g. 8, the second pass
                // reads index 8 and throws; the catch rethrows it, and Teams keeps the rows added
                // before that.
                for (int c = 0; c <= items.Count - 1; c = c + 6)
                {
                    Teams.Add(new Busca()
                    {
                        Campo1 = items[c].ToString(),
                        Campo2 = items[c+1].ToString(),
                        Campo3 = items[c+2].ToString(),
                        Campo4 = items[c + 3].ToString(),
                        Campo5 = items[c + 4].ToString(),
                        Campo6 = items[c + 5].ToString(),                              
                    });
                }
                return Teams;
            }
            catch(System.Exception e)
            {
                throw e;
            }
        
        }

        public class Busca
        {
            public string Campo1
            {
                get;
                set;
            }

            public string Campo2
            {
                get;
                set;
            }

            public string Campo3
            {
                get;
                set;
            }

            public string Campo4
            {
                get;
                set;
            }

            public string Campo5
            {
                get;
                set;
            }

            public string Campo6
            {
                get;
                set;
            }

        }

        /// <summary>
        /// Falls back to an empty collection, so enumerating before the conversion has run gives no
        /// rows instead of throwing.
        /// </summary>
        public System.Collections.IEnumerator GetEnumerator()
        {
            return (Teams ?? new ObservableCollection<Busca>()).GetEnumerator();
        }
    }
}
