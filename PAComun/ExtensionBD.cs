using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;
using BD;
using PAComun.ConfiguracionRecursosXML;
using PGNucleo;

namespace PAComun
{
    /// <summary>
    /// Operaciones sobre las tablas de BD: imágenes y configuración XML de los recursos
    /// </summary>
    public static class ExtensionBD
    {
        #region Imágenes

        /// <summary>
        /// Guarda la imagen (PNG) con su nombre, y su icono de 32x32 en Icono32
        /// </summary>
        public static void EscribirImagen(this PAC_Imagen pacImagen, Image imagen, string nombre)
        {
            pacImagen.Nombre = nombre;
            pacImagen.Imagen = imagen == null ? null : APng(imagen);
            using (Bitmap icono = PGUtilidades.GenerarBitmapDeImagen(imagen, new Size(32, 32)))
                pacImagen.Icono32 = icono == null ? null : APng(icono);
        }

        /// <summary>
        /// Imagen guardada (null si no tiene)
        /// </summary>
        public static Image LeerImagen(this PAC_Imagen pacImagen)
        {
            if (pacImagen?.Imagen == null || pacImagen.Imagen.Length == 0)
                return null;
            using (MemoryStream ms = new MemoryStream(pacImagen.Imagen))
            using (Image leida = Image.FromStream(ms))
                return new Bitmap(leida);
        }

        private static byte[] APng(Image imagen)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                imagen.Save(ms, ImageFormat.Png);
                return ms.ToArray();
            }
        }

        #endregion

        #region Configuración de recursos

        /// <summary>
        /// Configuración del recurso, de la clase que nombra su tipo (REC_TipoRecurso.ClaseXML). Si no tiene guardada
        /// ninguna (o la guardada es de otra clase) devuelve una nueva con los valores por defecto; null si el tipo no
        /// tiene configuración.
        /// </summary>
        public static ConfiguracionRecursoXML LeerConfiguracion(this REC_Recurso recurso)
        {
            Type clase = ClaseConfiguracion(recurso.REC_TipoRecurso);
            if (clase == null)
                return null;
            string xml = recurso.Configuracion;
            if (!string.IsNullOrEmpty(xml))
            {
                using (XmlReader lector = XmlReader.Create(new StringReader(xml)))
                {
                    XmlSerializer serializador = new XmlSerializer(clase);
                    if (serializador.CanDeserialize(lector))
                        return (ConfiguracionRecursoXML)serializador.Deserialize(lector);
                }
            }
            return (ConfiguracionRecursoXML)Activator.CreateInstance(clase);
        }

        /// <summary>
        /// Configuración nueva, con los valores por defecto, de la clase que nombra el tipo; null si no nombra ninguna
        /// </summary>
        public static ConfiguracionRecursoXML NuevaConfiguracion(this REC_TipoRecurso tipo)
        {
            Type clase = ClaseConfiguracion(tipo);
            return clase == null ? null : (ConfiguracionRecursoXML)Activator.CreateInstance(clase);
        }

        /// <summary>
        /// Guarda la configuración en el recurso (null la borra)
        /// </summary>
        public static void EscribirConfiguracion(this REC_Recurso recurso, ConfiguracionRecursoXML configuracion)
        {
            if (configuracion == null)
            {
                recurso.Configuracion = null;
                return;
            }
            XmlSerializerNamespaces sinEspacios = new XmlSerializerNamespaces();
            sinEspacios.Add("", "");
            StringWriter texto = new StringWriter();
            using (XmlWriter escritor = XmlWriter.Create(texto, new XmlWriterSettings { OmitXmlDeclaration = true }))
                new XmlSerializer(configuracion.GetType()).Serialize(escritor, configuracion, sinEspacios);
            recurso.Configuracion = texto.ToString();
        }

        /// <summary>
        /// Clase de configuración que nombra el tipo (por nombre corto o completo); null si no nombra ninguna
        /// </summary>
        private static Type ClaseConfiguracion(REC_TipoRecurso tipo)
        {
            string nombre = tipo?.ClaseXML;
            if (string.IsNullOrWhiteSpace(nombre))
                return null;
            nombre = nombre.Trim();
            return typeof(ConfiguracionRecursoXML).Assembly.GetTypes().FirstOrDefault(t =>
                !t.IsAbstract && typeof(ConfiguracionRecursoXML).IsAssignableFrom(t) && (t.Name == nombre || t.FullName == nombre));
        }

        #endregion
    }
}
