/*
 * XAML markup extension that looks up Text in the app's resource file. It uses the culture that
 * was current when the extension was created, and returns an empty string when Text is null.
 */
using System;
using System.Globalization;
using System.Reflection;
using System.Resources;
using System.Xml.Serialization;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LANRAREL.classes.helpers.extensions
{
    [ContentProperty("Text")]
    public class TranslateExtension : IMarkupExtension
    {
        private readonly CultureInfo ci;
        private const string ResourceId = "LANRAREL.Translations.AppResources";
        public string Text { get; set; }
        public TranslateExtension()
        {
            ci = CultureInfo.CurrentCulture;

        }

        public object ProvideValue(IServiceProvider serviceProvider)
        {

            if (Text == null)
            {
                return "";
            }
            else
            {
                ResourceManager resourceManager = new ResourceManager(ResourceId,
                    typeof(TranslateExtension).GetTypeInfo().Assembly);

                // The verbatim pattern matches a literal backslash followed by n, so resource
                // texts that store this two-character sequence get real line breaks.
                return resourceManager.GetString(Text, ci).Replace(@"\n", Environment.NewLine);
            }
        }
    }
}
