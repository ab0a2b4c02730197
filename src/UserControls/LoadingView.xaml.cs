/*
 * A content view that works as a loading overlay, with a bindable title copied into the Texto
 * element and a bindable Estado that fades the view in or out. Changes from a binding or from the
 * CLR setters both pass through the static property-changed callbacks, which forward to the
 * instance. Estado starts as NoVisible. Showing sets IsVisible before fading to 0.85 opacity over
 * 500 ms. Hiding fades to 0 first and only then clears IsVisible, so the fade-out stays visible.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace micertificadocovid.UserControls
{
    public partial class LoadingView : ContentView
    {
        #region Enumerador
        public enum Status
        {
            Visible = 0,
            NoVisible = 1
        }
        #endregion
        #region Property

        public static readonly BindableProperty TitleTextProperty =
            BindableProperty.Create(
                propertyName: "TitleText",
                returnType: typeof(string),
                declaringType: typeof(LoadingView),
                defaultValue: "",
                defaultBindingMode: BindingMode.OneWay,
                propertyChanged: TitleTextPropertyChanged);

        /// <summary>
        /// The NoVisible default starts no fade, since the callback runs only when a different
        /// value is set.
        /// </summary>
        public static readonly BindableProperty EstadoProperty =
            BindableProperty.Create(
                propertyName: "Estado",
                returnType: typeof(Status),
                declaringType: typeof(LoadingView),
                defaultValue: Status.NoVisible,
                defaultBindingMode: BindingMode.OneWay,
                propertyChanged: EstadoPropertyChanged);

        public string TitleText { get => (string)GetValue(TitleTextProperty); set => SetValue(TitleTextProperty, value); }
        static void TitleTextPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var _this = (LoadingView)bindable;
            // The new title goes straight into the Texto element, unchanged.
            _this.Texto.Text = (string)newValue;
        }

        /// <summary>
        /// Bindings call SetValue directly and skip the Estado setter, so this handler starts the
        /// fade; setting the value again through the setter would clear the binding.
        /// </summary>
        static void EstadoPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var _this = (LoadingView)bindable;

            if ((Status)newValue == (Status)oldValue)
                return;
            if ((Status)newValue == Status.Visible)
            {
                _this.ShowOrHide(Status.Visible);
            }
            else
            {
                _this.ShowOrHide(Status.NoVisible);
            }
        }

        public Status Estado
        {
            get
            {
                return (Status)GetValue(EstadoProperty);
            }
            set
            {
                SetValue(EstadoProperty, value);
            }
        }
        #endregion

        #region Constructor
        public LoadingView()
        {
            InitializeComponent();
        }
        #endregion

        #region Behavior
        /// <summary>
        /// async void returns at the first await, so callers never wait for the 500 ms fade.
        /// </summary>
        async void ShowOrHide(Status value)
        {
            if (value.Equals(Status.Visible))
            {
                // The view becomes visible before the fade so the fade-in can be seen, and it
                // stops at 0.85 opacity, leaving it slightly see-through.
                IsVisible = true;
                await this.FadeTo(0.85, 500);
            }
            else if (value.Equals(Status.NoVisible))
            {
                await this.FadeTo(0, 500);
                // The view is hidden only after the fade to 0 completes.
                IsVisible = false;
            }
        }
        #endregion
    }
}
