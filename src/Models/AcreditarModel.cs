/*
 * Response shape holding a result flag, an error, and the numExpediente inside informacion.
 */
namespace micertificadocovid.Models
{
    public class AcreditarModel
    {
        public bool resultado { get; set; }
        public Informacion informacion { get; set; }
        public ErrorModel error { get; set; }
    }
    public class Informacion
    {
        public string numExpediente { get; set; }
    }
}
