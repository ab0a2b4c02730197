/*
 * Walks the two-page sign-in carousel of LoginView against the local certificate service. A valid
 * identity moves to the PIN page, and a valid PIN opens the list and stores the session. Wrong
 * data shows the service's message as an alert. Entries of the wrong shape are flagged on their
 * fields without any request. The loading overlay shows once per request. Position 0 is the
 * identity page and 1 the PIN page.
 */
using System.Collections.Generic;
using System.Linq;
using micertificadocovid.UserControls;
using micertificadocovid.ViewModels;
using micertificadocovid.Views;
using Syncfusion.XForms.TextInputLayout;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xunit;

namespace micertificadocovid.Tests
{
    public class SignInTests : AppTest
    {
        int Position => Top.FindByName<CarouselView>("carouselView").Position;

        /// <summary>
        /// Alert lines read "Alert: title | message | button".
        /// </summary>
        IEnumerable<string> Alerts => Output.Where(l => l.StartsWith("Alert:"));

        [Fact]
        public void IdentityThenPinListsTheCertificatesAndSavesTheSession()
        {
            Start();
            Press(ButtonOf(Top, "Cerrar"));

            // A lower-case letter in the ID still signs in; SignIn uses the upper-case form.
            EnterIdentity("12345678z", "600111222");
            Assert.Equal(1, Position);

            EnterPin("1234");
            Assert.IsType<MainView>(Top);
            Assert.Equal(new[] { "REG-VAC-0101", "REG-PDI-0102" }, Model<MainViewModel>().CertVerdeItems.Select(c => c.identificador));
            Assert.Equal("EXP-000101", Preferences.Get("numExpediente", ""));
            Assert.NotEqual("", Preferences.Get("tokenUser", ""));
        }

        [Fact]
        public void AWrongIdentityOrPinShowsTheServiceMessage()
        {
            Start();
            Press(ButtonOf(Top, "Cerrar"));

            EnterIdentity("12345678Z", "600999999");
            Assert.Equal("Alert: error | Los datos introducidos no corresponden a ninguna persona registrada. | Aceptar", Alerts.Single());
            // The failed identity raises exactly one alert, and the carousel stays on the identity
            // page.
            Assert.Equal(0, Position);

            EnterIdentity("12345678Z", "600111222");
            EnterPin("9999");
            Assert.Equal("Alert: error | El código SMS no es correcto. | Aceptar", Alerts.Last());
            Assert.IsType<LoginView>(Top);
            Assert.Equal("", Preferences.Get("tokenUser", ""));
        }

        [Fact]
        public void MisshapenEntriesAreFlaggedWithoutACall_CancelClearsThePin()
        {
            Start();
            Press(ButtonOf(Top, "Cerrar"));
            var loading = Top.Descendants().OfType<LoadingView>().Single();
            var shown = false;
            // This is set if the overlay is visible at any of its property changes, so it records
            // whether the overlay appeared at all.
            loading.PropertyChanged += (s, e) => shown |= loading.IsVisible;

            EnterIdentity("1234567", "600111222");
            // The query is lazy: at each assertion it reads HasError anew from this same page,
            // with the ID field first and the phone field second.
            var fields = LoginPage("P1").Descendants().OfType<SfTextInputLayout>().Select(f => f.HasError);
            Assert.Equal(new[] { true, false }, fields);

            // With eight digits for the phone, only that field is now in error.
            EnterIdentity("12345678Z", "60011122");
            Assert.Equal(new[] { false, true }, fields);
            Assert.False(shown);
            Assert.Equal(0, Position);

            EnterIdentity("12345678Z", "600111222");
            EnterPin("12");
            Assert.True(LoginPage("P2").Descendants().OfType<SfTextInputLayout>().Single().HasError);
            Assert.IsType<LoginView>(Top);

            Press(ButtonOf(LoginPage("P2"), "Cancelar"));
            Assert.Equal(0, Position);
            // A freshly made PIN page already shows an empty PIN.
            Assert.Equal("", LoginPage("P2").Descendants().OfType<Entry>().Single().Text);
            Assert.Empty(Alerts);
        }

        [Fact]
        public void TheLoadingOverlayShowsItsTextWhileARequestRuns()
        {
            Start();
            Press(ButtonOf(Top, "Cerrar"));
            var loading = Top.Descendants().OfType<LoadingView>().Single();
            var visible = new List<bool>();
            loading.PropertyChanged += (s, e) =>
            {
                if (e.PropertyName == nameof(VisualElement.IsVisible))
                    visible.Add(loading.IsVisible);
            };

            EnterIdentity("12345678Z", "600111222");

            // There is exactly one show and one hide for the identity request, and the label keeps
            // its text after the hide.
            Assert.Equal(new[] { true, false }, visible);
            Assert.Equal("Realizando autenticación", loading.FindByName<Label>("Texto").Text);
        }
    }
}
