using System;
using System.Drawing;
using PGNucleo.Clases.Areas.PGBuscador;

namespace PGNucleo
{
    /// <summary>
    /// Lo que el programa cliente (la ventana principal) ofrece a acciones, entidades y ventanas.
    /// </summary>
    public interface PGIContenedorCliente
    {
        /// <summary>Clase de entidad (p.ej. "Entidad_Recurso") registrada en el cliente; null si no existe.</summary>
        Type ClaseDeEntidad(string nombreClase);

        /// <summary>Abre la ventana de la clase de entidad dada con el elemento id (null: nuevo).</summary>
        void AbrirVentanaEntidad(Type claseEntidad, int? id);

        /// <summary>Muestra el buscador de forma modal y devuelve el id elegido (null si se cancela).</summary>
        int? BuscarElementoModal(PGConfigBuscador configuracion);

        /// <summary>Icono de la imagen dada con la marca del tipo de icono.</summary>
        Image CrearIconoCompuesto(Image imagen, PGTipoIcono tipo, Size tamaño);

        /// <summary>Icono de la clase de entidad dada con la marca del tipo de icono.</summary>
        Image CrearIconoCompuesto(Type claseEntidad, PGTipoIcono tipo, Size tamaño);

        /// <summary>Sesión del usuario conectado.</summary>
        PGSesion Sesion { get; }

        /// <summary>Envía un evento al servidor de aplicaciones (que lo reparte a los clientes).</summary>
        void EnviarEventoAlServidor(PGEvento evento);
    }

    /// <summary>Sesión del usuario en el cliente.</summary>
    public class PGSesion
    {
        public int IDUsuario { get; set; }
    }

    /// <summary>Base de los eventos que el cliente envía al servidor de aplicaciones.</summary>
    [Serializable]
    public abstract class PGEvento
    {
    }
}
