/*
 * Platform contract, used on iOS by OpenInforme, for opening a file by path.
 */
namespace micertificadocovid.Interfaces
{
    public interface IOpenFile
    {
        void OpenFile(string filePath);
    }
}
