// Stand-in for Syncfusion's theme dictionaries: the app merges them and overrides their colours;
// the controls that would read them are not drawn here, so they hold nothing of their own.
using Xamarin.Forms;

namespace Syncfusion.XForms.Themes
{
    public class SyncfusionThemeDictionary : ResourceDictionary
    {
    }

    public class DarkTheme : ResourceDictionary
    {
    }

    public class LightTheme : ResourceDictionary
    {
    }
}
