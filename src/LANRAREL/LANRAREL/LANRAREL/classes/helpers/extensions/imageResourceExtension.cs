/*
 * XAML markup extension that turns a short name into an embedded resource image by adding a fixed
 * prefix, so logo.png becomes LANRAREL.Images.logo.png. A null name gives null.
 */
using System;
using System.Xml.Serialization;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LANRAREL.classes.helpers.extensions
{
    [ContentProperty("Source")]
    public class ImageResourceExtension : IMarkupExtension
    {
        public const string ResourcePrefix = "LANRAREL.Images.";
        public string Source { get; set; }

        public object ProvideValue(IServiceProvider serviceProvider)
        {
            if (Source == null)
            {
                return null;
            }

           return Xamarin.Forms.ImageSource.FromResource(ResourcePrefix + Source);
        }
    }
}
