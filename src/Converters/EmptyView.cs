namespace micertificadocovid.Converters
{
    /// <summary>
    /// Shows a list while its NoData flag is false: the inverse of the bound bool.
    /// </summary>
    public class EmptyView : InverseBoolConverter
    {
    }
}
