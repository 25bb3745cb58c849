/*
 * Assigns a resource from a contractor's record. It reuses the shared assign flow and supplies
 * only the record type and the resource search.
 */
using PGNucleo.Clases.Areas.PGBuscador;
using PGNucleo;
using PAComun.Clases.Recursos;

namespace Modulo_GestionRecursos
{
    public class Accion_AsignarRecursoAContrataDesdeContrata : Accion_AsignarRecursoDesdeFichaPersona
    {
        #region Propiedades

        public override int IDApartado
        {
            get { return (int)TiposApartado.CONTRATA_Contrata; }
        }

        #endregion

        #region Métodos

        public override int? DaIDRecurso()
        {
            // Only the fifth of the five flags is true. Each other assign action sets a different
            // single flag.
            return base.ContenedorCliente.BuscarElementoModal(BuscadoresRecursos.DarBuscadorRecursosAsignables(false, false, false, false, true));
        }

        #endregion
    }
}
