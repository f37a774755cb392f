/*
 * Looks up a translated text by key through one shared TranslateExtension. It sets that
 * extension's Text and passes a null service provider, which ProvideValue never reads.
 */
using System.Resources;
using System.Security;
using LANRAREL.classes.helpers.extensions;

namespace LANRAREL.classes.helpers.utils
{
    static class Translator
    {
        private static TranslateExtension translateExtension = new TranslateExtension();
        public static string GetText(string key)
        {
            translateExtension.Text = key;
            return translateExtension.ProvideValue(null).ToString();
        }
    }
}
