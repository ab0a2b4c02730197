/*
 * Checks what a start opens on one data folder. A first start shows LoginView with the help over
 * it, and a later start shows LoginView alone. A start after SignIn opens the certificate list
 * from the session kept in the preferences file.
 */
using System.Linq;
using micertificadocovid.ViewModels;
using micertificadocovid.Views;
using Xunit;

namespace micertificadocovid.Tests
{
    public class StartTests : AppTest
    {
        [Fact]
        public void FirstStartShowsHelpOverLogin_NextStartLoginAlone()
        {
            Start();
            Assert.Equal(new[] { "Shown: LoginView", "Shown: LoginHelpView" }, Output.Where(l => l.StartsWith("Shown:")));

            Start();
            Assert.Equal(new[] { "Shown: LoginView", "Shown: LoginHelpView", "Shown: LoginView" }, Output.Where(l => l.StartsWith("Shown:")));
        }

        [Fact]
        public void NextStartWithASavedSessionOpensTheList()
        {
            SignIn();

            Start();

            Assert.IsType<MainView>(Top);
            Assert.Equal(new[] { "REG-VAC-0101", "REG-PDI-0102" }, Model<MainViewModel>().CertVerdeItems.Select(c => c.identificador));
        }
    }
}
