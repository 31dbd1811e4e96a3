/*
 * Declares an interface with a single parameterless method that returns nothing.
 */
namespace FirmwareUpdate.Interfaces
{
    public interface ILocalizeText
    {
        void LocalizeText();
    }
}
