/*
 * Declares asynchronous reading of text from a path and saving text to a path, each yielding a
 * string.
 */
using System.Threading.Tasks;

public interface IFileService
{
    Task<string> ReadTextFromFile(string filePath);

    Task<string> SaveTextToFile(string conteudo, string filePath);
}
