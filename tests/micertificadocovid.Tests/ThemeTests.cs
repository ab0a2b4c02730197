/*
 * Checks that the app's colours follow the device. The merged theme dictionary matches the device
 * theme and is replaced on a switch. On Android each screen writes its status-bar colour, and none
 * is written on iOS.
 */
using System.Linq;
using micertificadocovid.Styles;
using PhoneDevice;
using Xamarin.Forms;
using Xunit;

namespace micertificadocovid.Tests
{
    public class ThemeTests : AppTest
    {
        [Fact]
        public void TheDevicesThemeIsAppliedAndASwitchAppliesTheOther()
        {
            Start("dark");
            // These are the app's own theme classes from micertificadocovid.Styles, not the
            // Syncfusion ones of the same names.
            Assert.IsType<DarkTheme>(App.Resources.MergedDictionaries.Single());

            Phone.Run(() => Phone.SetTheme(OSAppTheme.Light));
            Assert.IsType<LightTheme>(App.Resources.MergedDictionaries.Single());

            Start();
            Assert.IsType<LightTheme>(App.Resources.MergedDictionaries.Single());
        }

        [Fact]
        public void OnAndroidEachScreenSetsTheStatusBar_ClosingOverLoginRestoresLogins()
        {
            string[] StatusBar() => Output.Where(l => l.StartsWith("Status bar:")).ToArray();
            const string Login = "Status bar: #FF0B4166, dark tint";
            const string Menu = "Status bar: #FFE3F2FB, dark tint";

            Start();
            // A first start writes the menu colour, then the login colour.
            Assert.Equal(new[] { Menu, Login }, StatusBar());

            Press(ButtonOf(Top, "Cerrar"));
            Press(ButtonOf(Top, "\uF0C9"));
            Assert.Equal(new[] { Menu, Login, Login, Menu }, StatusBar());

            Press(ButtonOf(Top, "Cerrar"));
            Assert.Equal(Login, StatusBar().Last());

            Start("dark");
            Assert.Equal("Status bar: #FF0E2635, light tint", StatusBar().Last());

            var count = StatusBar().Length;
            Start("iOS");
            // An iOS start adds no status-bar line.
            Assert.Equal(count, StatusBar().Length);
        }
    }
}
