/*
 * Declares conversion of HTML text into PDF content returned as a byte array.
 */
namespace Ponto_Digital_GPS
{
    public interface IPdfService
    {
        byte[] GeneratePdfFromHtml(string html);
    }
}
