/*
 * One entry of the certificados list in CertVerdeDataModel, with a disponible flag.
 */
namespace micertificadocovid.Models
{
    public class Certificados
    {
        public string boton { get; set; }
        public string descripcion { get; set; }
        public string identificador { get; set; }
        public bool disponible { get; set; }
        public string tipoInforme { get; set; }
    }
}
