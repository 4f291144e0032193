/*
 * Declares CloseApp in the Views namespace, separate from the global ICloseApplication that has
 * the same member.
 */
namespace Ponto_Digital_GPS.Views
{
    public interface ICloseApplication
    {
        void CloseApp();
    }
}
