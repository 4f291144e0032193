/*
 * Keeps one application-wide collection of AlternanciaTurno.Turno objects that any code can read,
 * add to or replace, and lets it be reset to an empty collection.
 */
using System.Collections.ObjectModel;

namespace Ponto_Digital_GPS
{
    public static class Turno
    {
        /// <summary>
        /// Static, so every page and class shares the same list for the life of the process. It is
        /// an ObservableCollection, so bound views are notified when items are added to or removed
        /// from this instance.
        /// </summary>
        public static ObservableCollection<AlternanciaTurno.Turno> ListaTurnosTrabalhados { get; set; } = new ObservableCollection<AlternanciaTurno.Turno>();

        /// <summary>
        /// Replaces the collection with a new empty one instead of emptying the current instance.
        /// Any binding or variable still holding the old instance keeps its items and gets no
        /// CollectionChanged event. Code must read ListaTurnosTrabalhados again after calling this.
        /// </summary>
        public static void Clear()
        {
            ListaTurnosTrabalhados = new ObservableCollection<AlternanciaTurno.Turno>();
        }
    }
}
