/*
 * A file to store on the server: folder, file name and whether it also goes to the album.
 */
namespace Ponto_Digital_GPS.Models
{
    public class ItemArmazenamento
    {
        public string Directory { get; set; }
        public string Name { get; set; }
        public bool SaveToAlbum { get; set; }
    }
}
