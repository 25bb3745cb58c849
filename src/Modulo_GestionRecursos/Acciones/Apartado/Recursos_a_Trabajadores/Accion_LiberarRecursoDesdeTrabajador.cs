using BD;
using PGNucleo;
using PAComun;
using PAComun.Clases.Recursos;
using PGNucleo.Clases.Areas.PGBuscador;

namespace Modulo_GestionRecursos
{
    /// <summary>
    /// Acción para liberar un recurso de un trabajador, desde su ficha
    /// </summary>
    public class Accion_LiberarRecursoDesdeTrabajador : Accion_LiberarRecursoDesdeFichaPersona
    {
        #region Propiedades

        /// <summary>
        /// Attaches the inherited release action to the worker screen. Nothing else changes.
        /// </summary>
        public override int IDApartado
        {
            get { return (int)TiposApartado.TRA_TB_TRA_Trabajador_Listado; }
        }

        #endregion
    }
}
