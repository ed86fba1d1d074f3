/*
 * Declares lookup of display text by numeric id, TextMessage key or string.
 */
namespace Zenvedex.nTier.VOps.Client.Data
{
    public interface ITextProvider
    {
        string GetMessage(int id);
        string GetMessage(TextMessage text);
        string GetMessage(string text);
    }
}
