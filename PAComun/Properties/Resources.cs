using System.Drawing;

namespace PAComun.Properties
{
    /// <summary>
    /// Recursos de PAComun: los textos que usan los módulos y las imágenes de los apartados (en blanco: nadie tiene
    /// las originales).
    /// </summary>
    public static class Resources
    {
        public static Image Apartado_Recurso => new Bitmap(32, 32);

        public static Image Apartado_IncidenciasSistema => new Bitmap(32, 32);

        public static string Recursos_LaAplicacionEstaEnModoDeDesarrolloPorLoTantoSe_Etc =>
            "La aplicación está en modo de desarrollo (sin licencia), por lo tanto no se pueden añadir más recursos.";

        public static string LicenciaExcedidaTipoRecurso =>
            "La licencia no permite añadir o instalar más recursos de este tipo.";
    }
}
