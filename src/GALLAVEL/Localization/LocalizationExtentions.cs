/*
 * Interpret on a text code: "code".Interpret() is RosettaStone.Interpret("code"), the text the
 * code stands for in the current language, with its parameters filled in.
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
