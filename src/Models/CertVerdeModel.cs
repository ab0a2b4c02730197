/*
 * Response shapes for the PIN check: a result flag, an error, a message, and data that carries a
 * token and a list of Certificados entries.
 */
using System.Collections.Generic;

namespace micertificadocovid.Models
{
    public class CertVerdeDataModel
    {
        public string token { get; set; }
        public List<Certificados> certificados { get; set; }
    }
    public class CertVerdeModel
    {
        public bool resultado { get; set; }
        public InfoModel informacion { get; set; }
        public CertVerdeDataModel datos { get; set; }
        public ErrorModel error { get; set; }
    }

    public class InfoModel
    {
        public string mensaje { get; set; }
    }
}
