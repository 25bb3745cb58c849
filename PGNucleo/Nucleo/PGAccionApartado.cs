using System.Collections.Generic;
using System.Drawing;

namespace PGNucleo
{
    /// <summary>
    /// Acción que el cliente muestra en un apartado (IDApartado). El contenedor asigna ContenedorCliente antes de usarla.
    /// </summary>
    public abstract class PGAccionApartado
    {
        /// <summary>Apartado en que aparece la acción (ver TiposApartado).</summary>
        public abstract int IDApartado { get; }

        /// <summary>Orden de la acción dentro de su grupo (1 = primera).</summary>
        public virtual int Posicion => 0;

        /// <summary>Grupo de la acción; vacío: directamente en el menú.</summary>
        public virtual string Grupo => "";

        public abstract string Nombre { get; }

        public virtual string Descripcion => "";

        public virtual Image Imagen => null;

        /// <summary>Si es true se pasa a EjecutarAccion el id del elemento seleccionado; si no, null.</summary>
        public virtual bool RequiereIDEntidad => false;

        /// <summary>Si es true el apartado refresca su lista tras ejecutar la acción.</summary>
        public virtual bool ModificaDatos => false;

        /// <summary>Módulos (IDModulo) que deben estar presentes para ofrecer la acción.</summary>
        public virtual List<int> ModulosRequeridos => new List<int>();

        private static PGIContenedorCliente _ContenedorPrograma;
        private PGIContenedorCliente _ContenedorCliente;

        /// <summary>Contenedor del cliente que aloja la acción; el del programa si no se le ha dado (una acción creada por otra).</summary>
        public PGIContenedorCliente ContenedorCliente
        {
            get => _ContenedorCliente ?? _ContenedorPrograma;
            set => _ContenedorCliente = _ContenedorPrograma = value;
        }

        /// <summary>Tamaño en que se pide el icono de la acción.</summary>
        public Size TamañoImagenPorDefecto { get; set; } = new Size(32, 32);

        public abstract void EjecutarAccion(int? idEntidad, PGVentanaCliente ventana);
    }
}
