/*
 * Model holding a single string property, Pagina, and nothing else.
 */
namespace micertificadocovid.Models
{
    public class PageTemplateModel
    {
        public string Pagina { get; set; }
    }
}
