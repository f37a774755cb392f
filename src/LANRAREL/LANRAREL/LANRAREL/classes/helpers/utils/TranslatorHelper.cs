using System.Resources;
using System.Security;
using LANRAREL.classes.helpers.extensions;

namespace LANRAREL.classes.helpers.utils
{
    static class Translator
    {
        private static TranslateExtension tranlateExtension = new TranslateExtension();
        public static string GetText(string key)
        {
            tranlateExtension.Text = key;
            return tranlateExtension.ProvideValue(null).ToString();
        }
    }
}
