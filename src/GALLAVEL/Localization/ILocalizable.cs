/*
 * Objects that refresh their localized text when asked.
 */
namespace GALLAVEL.Localization
{
    public interface ILocalizable
    {
        void Relocalize();
    }
}
