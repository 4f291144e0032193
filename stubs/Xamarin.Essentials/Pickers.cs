// Stand-in for Xamarin.Essentials FilePicker and MediaPicker. There is no file dialog or camera: the
// host answers them. FilePicker asks the host through HostPick (the host prints the picker's title and
// returns the path typed with its `answer` command); MediaPicker.CapturePhotoAsync takes the file the
// host's `photo PATH` command left in NextPhotoPath, or else a blank placeholder PNG.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public class FilePickerFileType
    {
        public FilePickerFileType(IDictionary<DevicePlatform, IEnumerable<string>> fileTypes)
        {
        }
    }

    public class PickOptions
    {
        public string PickerTitle { get; set; }
        public FilePickerFileType FileTypes { get; set; }
    }

    public static class FilePicker
    {
        /// <summary>
        /// Host hook: shows a file picker with the given title and returns the chosen path, or null
        /// or an empty string when the user cancels.
        /// </summary>
        public static Func<string, Task<string>> HostPick { get; set; }

        public static async Task<FileResult> PickAsync(PickOptions options = null)
        {
            var escolher = HostPick;
            if (escolher == null)
                return null;
            var caminho = await escolher(options?.PickerTitle);
            if (string.IsNullOrWhiteSpace(caminho))
                return null;
            caminho = caminho.Trim();
            if (!File.Exists(caminho))
            {
                Console.WriteLine($"[filepicker] no such file: {caminho}");
                return null;
            }
            return new FileResult(Path.GetFullPath(caminho));
        }
    }

    public class MediaPickerOptions
    {
        public string Title { get; set; }
    }

    public static class MediaPicker
    {
        /// <summary>Host hook: the file the next camera capture returns (used once).</summary>
        public static string NextPhotoPath { get; set; }

        /// <summary>
        /// The capture is saved, as a camera would, to a new file in the cache's camera folder: a copy
        /// of NextPhotoPath, or a blank 64x64 white PNG when no photo was given.
        /// </summary>
        public static Task<FileResult> CapturePhotoAsync(MediaPickerOptions options = null)
        {
            var origem = NextPhotoPath;
            NextPhotoPath = null;
            var pasta = Path.Combine(FileSystem.CacheDirectory, "camera");
            Directory.CreateDirectory(pasta);
            var nome = "IMG_" + DateTime.Now.ToString("yyyyMMdd_HHmmss_fff");
            string destino;
            if (!string.IsNullOrWhiteSpace(origem) && File.Exists(origem))
            {
                destino = Path.Combine(pasta, nome + Path.GetExtension(origem));
                File.Copy(origem, destino, true);
            }
            else
            {
                destino = Path.Combine(pasta, nome + ".png");
                File.WriteAllBytes(destino, PngBranco(64, 64));
            }
            Console.WriteLine($"[camera] {options?.Title} -> {destino}");
            return Task.FromResult(new FileResult(destino));
        }

        static byte[] PngBranco(int largura, int altura)
        {
            var bruto = new MemoryStream();
            for (int y = 0; y < altura; y++)
            {
                bruto.WriteByte(0); // filter: none
                for (int x = 0; x < largura * 3; x++)
                    bruto.WriteByte(255);
            }
            var comprimido = new MemoryStream();
            using (var z = new ZLibStream(comprimido, CompressionLevel.Optimal, true))
                bruto.WriteTo(z);

            var png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
            var ihdr = new byte[13];
            Escrever32(ihdr, 0, largura);
            Escrever32(ihdr, 4, altura);
            ihdr[8] = 8;  // bit depth
            ihdr[9] = 2;  // colour type: RGB
            Bloco(png, "IHDR", ihdr);
            Bloco(png, "IDAT", comprimido.ToArray());
            Bloco(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        static void Bloco(Stream s, string tipo, byte[] dados)
        {
            var cab = new byte[4];
            Escrever32(cab, 0, dados.Length);
            s.Write(cab);
            var corpo = new byte[4 + dados.Length];
            for (int i = 0; i < 4; i++)
                corpo[i] = (byte)tipo[i];
            Array.Copy(dados, 0, corpo, 4, dados.Length);
            s.Write(corpo);
            Escrever32(cab, 0, (int)Crc32(corpo));
            s.Write(cab);
        }

        static void Escrever32(byte[] b, int pos, int v)
        {
            b[pos] = (byte)(v >> 24);
            b[pos + 1] = (byte)(v >> 16);
            b[pos + 2] = (byte)(v >> 8);
            b[pos + 3] = (byte)v;
        }

        static uint Crc32(byte[] dados)
        {
            uint crc = 0xFFFFFFFF;
            foreach (var b in dados)
            {
                crc ^= b;
                for (int k = 0; k < 8; k++)
                    crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
            }
            return ~crc;
        }
    }
}
