/*
 * Error code and description; the services throw the description as the exception message.
 */
namespace micertificadocovid.Models
{
    public class ErrorModel
    {
        public string codigo { get; set; }
        public string descripcion { get; set; }
    }
}
