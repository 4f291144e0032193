/*
 * Shift rotation: Turno is one worked shift of the list that the static class Turno keeps.
 */
namespace Ponto_Digital_GPS
{
    public class AlternanciaTurno
    {
        public class Turno
        {
        }
    }
}
