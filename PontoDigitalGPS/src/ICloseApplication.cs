/// <summary>
/// Declares a single parameterless CloseApp operation with no result, in the global namespace.
/// </summary>
public interface ICloseApplication
{
    void CloseApp();
}
