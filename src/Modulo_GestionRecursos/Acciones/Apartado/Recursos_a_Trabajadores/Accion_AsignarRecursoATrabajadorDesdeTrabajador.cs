/*
 * Assigns a resource from a worker's record. It reuses the shared assign flow and supplies only
 * the record type and the resource search.
 */
using PGNucleo;
using BD;
using PAComun;
using PGNucleo.Clases.Areas.PGBuscador;
using PAComun.Clases.Recursos;

namespace Modulo_GestionRecursos
{
    public class Accion_AsignarRecursoATrabajadorDesdeTrabajador : Accion_AsignarRecursoDesdeFichaPersona
    {
        #region Propiedades

        public override int IDApartado
        {
            get { return (int)TiposApartado.TRA_TB_TRA_Trabajador_Listado; }
        }

        #endregion

        #region Métodos

        public override int? DaIDRecurso()
        {
            // Only the first of the five flags is true. The client, contact, vehicle and
            // contractor actions set the second to fifth.
            return base.ContenedorCliente.BuscarElementoModal(BuscadoresRecursos.DarBuscadorRecursosAsignables(true, false, false, false, false));
        }

        #endregion
    }
}
