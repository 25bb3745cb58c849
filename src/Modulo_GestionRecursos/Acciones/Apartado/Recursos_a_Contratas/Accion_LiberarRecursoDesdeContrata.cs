using BD;
using PGNucleo;
using PAComun;
using PAComun.Clases.Recursos;
using PGNucleo.Clases.Areas.PGBuscador;

namespace Modulo_GestionRecursos
{
    /// <summary>
    /// Acción para liberar un recurso de una contrata, desde su ficha
    /// </summary>
    public class Accion_LiberarRecursoDesdeContrata : Accion_LiberarRecursoDesdeFichaPersona
    {
        #region Propiedades

        /// <summary>
        /// Attaches the inherited release action to the contrata screen. Nothing else changes.
        /// </summary>
        public override int IDApartado
        {
            get { return (int)TiposApartado.CONTRATA_Contrata; }
        }

        #endregion
    }
}
