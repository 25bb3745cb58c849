using System;
using System.Linq;
using PGNucleo.Clases.Areas.PGBuscador;

namespace PGNucleo
{
    /// <summary>
    /// Entidad del cliente guardada en base de datos a través de su propio contexto (DC).
    /// La ventana de ficha (PGVentanaEntidad) la carga, crea, valida, guarda y elimina.
    /// </summary>
    public abstract class PGEntidadBD : IDisposable
    {
        private BD.BDDataContext _DC;

        /// <summary>Contexto de datos de la entidad (se crea al pedirlo por primera vez).</summary>
        public BD.BDDataContext DC => _DC ?? (_DC = new BD.BDDataContext());

        /// <summary>Identificador del elemento actual (0 si aún no está guardado).</summary>
        public abstract int? ID { get; }

        /// <summary>Buscador del apartado de esta entidad.</summary>
        public abstract PGConfigBuscador ConfiguracionBuscador { get; }

        /// <summary>Nombre del tipo de entidad (p.ej. "Recurso").</summary>
        public abstract string NombreTipo { get; }

        /// <summary>Nombre del elemento actual para títulos y mensajes.</summary>
        public abstract string NombreElemento { get; }

        /// <summary>Carga el elemento id; lanza PGExcepcion_ElementoNoEncontrado si no existe.</summary>
        public void Cargar(int? id)
        {
            if (id == null)
                throw new PGExcepcion_ElementoNoEncontrado();
            CargarBD(id.Value);
        }

        /// <summary>Crea un elemento nuevo (pendiente de guardar en DC).</summary>
        public void Nuevo() => NuevoBD();

        public abstract void CargarBD(int id);

        public abstract void NuevoBD();

        /// <summary>Comprueba el elemento antes de guardar; lanza una excepción con el motivo si no es válido.</summary>
        public virtual void Validar() { }

        public virtual void GuardarBD() => DC.SubmitChanges();

        /// <summary>Si hay cambios pendientes de guardar en el contexto.</summary>
        public virtual bool HayDatosModificadosBD()
        {
            var cambios = DC.GetChangeSet();
            return cambios.Inserts.Any() || cambios.Updates.Any() || cambios.Deletes.Any();
        }

        /// <summary>Elimina el elemento id de la base de datos; false si no se elimina.</summary>
        public virtual bool Eliminar(int id) => false;

        /// <summary>Tras eliminar (p.ej. avisar al servidor).</summary>
        public virtual void PostEliminar(PGIContenedorCliente contenedorCliente) { }

        public void Dispose()
        {
            _DC?.Dispose();
            _DC = null;
        }
    }

    /// <summary>El elemento pedido no existe en base de datos.</summary>
    public class PGExcepcion_ElementoNoEncontrado : Exception
    {
        public PGExcepcion_ElementoNoEncontrado() : base("El elemento no se encuentra en la base de datos.") { }
    }

    /// <summary>No se pudo eliminar el elemento.</summary>
    public class PGExcepcion_EliminarElemento : Exception
    {
        public PGExcepcion_EliminarElemento(string mensaje) : base(mensaje) { }
    }
}
