using System;
using System.Configuration;
using System.Drawing;
using System.Linq;
using System.Reflection;
using PGNucleo;
using PGNucleo.Clases.Areas.PGBuscador;
using ServidorAplicaciones;

namespace Cliente
{
    /// <summary>
    /// Lo que el cliente ofrece a las acciones, entidades y ventanas del módulo de recursos.
    /// </summary>
    public class ContenedorCliente : PGIContenedorCliente
    {
        private readonly Assembly _Modulo;

        /// <summary>Crea el contenedor de las entidades, ventanas y acciones del ensamblado del módulo.</summary>
        public ContenedorCliente(Assembly modulo, PGServidorAplicaciones servidor)
        {
            _Modulo = modulo;
            Servidor = servidor;
            Sesion = new PGSesion { IDUsuario = int.Parse(ConfigurationManager.AppSettings["IDUsuario"]) };
        }

        /// <summary>Servidor de aplicaciones al que se envían los eventos.</summary>
        public PGServidorAplicaciones Servidor { get; }

        public PGSesion Sesion { get; }

        /// <summary>Entidad del módulo con ese nombre; null si es de un módulo que no forma parte de este programa.</summary>
        public Type ClaseDeEntidad(string nombreClase) =>
            _Modulo.GetTypes().FirstOrDefault(t => t.Name == nombreClase && typeof(PGEntidadBD).IsAssignableFrom(t));

        /// <summary>Abre la ficha (la PGVentanaEntidad cuya ClaseEntidad es la dada) del elemento id, o de uno nuevo.</summary>
        public void AbrirVentanaEntidad(Type claseEntidad, int? id)
        {
            PGVentanaEntidad ventana = null;
            foreach (Type tipo in _Modulo.GetTypes().Where(t => claseEntidad != null && typeof(PGVentanaEntidad).IsAssignableFrom(t) && typeof(PGIFormularioEntidad).IsAssignableFrom(t)))
            {
                PGVentanaEntidad candidata = (PGVentanaEntidad)Activator.CreateInstance(tipo);
                if (((PGIFormularioEntidad)candidata).ClaseEntidad == claseEntidad)
                {
                    ventana = candidata;
                    break;
                }
                candidata.Dispose();
            }
            if (ventana == null)
            {
                PGMessageBox.Avisar("La ficha de este elemento pertenece a un módulo que no forma parte de este programa.", "Abrir ficha");
                return;
            }
            try
            {
                ventana.Abrir(this, (PGEntidadBD)Activator.CreateInstance(claseEntidad), id);
            }
            catch (PGExcepcion_ElementoNoEncontrado)
            {
                ventana.Dispose();
                PGMessageBox.Avisar("El elemento ya no está en la base de datos. Es posible que haya sido eliminado.", "Abrir ficha");
            }
        }

        public int? BuscarElementoModal(PGConfigBuscador configuracion) => PGBuscador.BuscarElementoModal(configuracion);

        /// <summary>Icono del tamaño pedido con la imagen dada (las marcas de tipo de icono no tienen imagen propia).</summary>
        public Image CrearIconoCompuesto(Image imagen, PGTipoIcono tipo, Size tamaño)
        {
            Bitmap icono = new Bitmap(tamaño.Width, tamaño.Height);
            if (imagen != null)
                using (Graphics g = Graphics.FromImage(icono))
                    g.DrawImage(imagen, new Rectangle(Point.Empty, tamaño));
            return icono;
        }

        /// <summary>Icono de una clase de entidad: las entidades no tienen imagen propia.</summary>
        public Image CrearIconoCompuesto(Type claseEntidad, PGTipoIcono tipo, Size tamaño) => CrearIconoCompuesto((Image)null, tipo, tamaño);

        /// <summary>Entrega el evento al servidor de aplicaciones.</summary>
        public void EnviarEventoAlServidor(PGEvento evento) => Servidor.RecibirEvento(evento);
    }
}
