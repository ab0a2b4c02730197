/*
 * Chooses the carousel template from each item's string value. "P2" gets PageII_Template, while
 * "P1" and every other value get PageI_Template, including null and non-string items, which `as
 * string` turns into null.
 */
using micertificadocovid.Models;
using Prism;
using Prism.Mvvm;
using Xamarin.Forms;

namespace micertificadocovid.UserControls
{
    public class CarouselPageSelector : DataTemplateSelector
    {
        public DataTemplate PageI_Template { get; set; }
        public DataTemplate PageII_Template { get; set; }
        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            switch (item as string)
            {
                case "P1":
                    return PageI_Template;
                case "P2":
                    return PageII_Template;
                default:
                    return PageI_Template;
            }
        }
    }
}
