/*
 * QR response shape: the qr string inside datos, plus optional informacion and error.
 */
namespace micertificadocovid.Models
{
    public class CertVerdeQRDataModel
    {
        public string qr { get; set; }
    }
    public class CertVerdeQRModel
    {
        public CertVerdeQRDataModel datos { get; set; }
        public InfoModel informacion { get; set; }
        public ErrorModel error { get; set; }
    }
}
