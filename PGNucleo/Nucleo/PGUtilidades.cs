using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace PGNucleo
{
    /// <summary>Registro del cliente: escribe en Trace.</summary>
    public static class PGLog
    {
        public static void LogInfo(string mensaje) => Trace.TraceInformation(mensaje);

        /// <summary>Detalle solo para depuración.</summary>
        public static void LogInfoDebug(string mensaje) => Trace.WriteLine(mensaje, "Debug");
    }

    public static class PGUtilidades
    {
        /// <summary>Copia de la imagen escalada al tamaño dado (null si no hay imagen).</summary>
        public static Bitmap GenerarBitmapDeImagen(Image imagen, Size tamaño)
        {
            if (imagen == null)
                return null;
            var bmp = new Bitmap(tamaño.Width, tamaño.Height);
            using (Graphics g = Graphics.FromImage(bmp))
            {
                g.InterpolationMode = InterpolationMode.HighQualityBicubic;
                g.DrawImage(imagen, new Rectangle(Point.Empty, tamaño));
            }
            return bmp;
        }
    }

    /// <summary>
    /// Licencia del producto. No hay ninguna licencia cargada, así que no permite nada: las comprobaciones que la
    /// consultan rechazan.
    /// </summary>
    public static class PGLicencia
    {
        /// <summary>Id con que la licencia cuenta los lectores ZKTeco en modo presencia (no es un tipo de recurso de BD).</summary>
        public const int IDLectorZKTeco_Presencia = -1000;

        /// <summary>Si la licencia admite tener numRecursos recursos instalados del tipo: sin licencia, no.</summary>
        public static bool PermiteRecursos(int idTipoRecurso, int numRecursos) => false;

        /// <summary>Si la licencia admite tener numRecursos recursos en total: sin licencia, no.</summary>
        public static bool PermiteTotalRecursos(int numRecursos) => false;
    }
}

namespace PGNucleo.Properties
{
    /// <summary>Imágenes del núcleo; nadie las tiene: marcadores en blanco (16x16 transparentes).</summary>
    public static class Resources
    {
        public static Bitmap Historico => new Bitmap(16, 16);
        public static Bitmap Abrir => new Bitmap(16, 16);
    }
}
