/*
 * Text codes are translated by calling Interpret on the string itself.
 */
namespace GALLAVEL.Localization
{
    public static class LocalizationExtentions
    {
        public static string Interpret(this string textCode)
        {
            return RosettaStone.Interpret(textCode);
        }
    }
}
