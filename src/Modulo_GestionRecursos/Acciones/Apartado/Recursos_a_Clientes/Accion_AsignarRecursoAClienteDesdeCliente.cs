/*
 * Assigns a resource from a client's record. It reuses the shared assign flow and supplies only
 * the record type and the resource search.
 */
using PGNucleo;
using BD;
using PAComun;
using PGNucleo.Clases.Areas.PGBuscador;
using PAComun.Clases.Recursos;

namespace Modulo_GestionRecursos
{
    public class Accion_AsignarRecursoAClienteDesdeCliente : Accion_AsignarRecursoDesdeFichaPersona
    {
        #region Propiedades

        public override int IDApartado
        {
            get { return (int)TiposApartado.CLI_TB_CLI_Cliente; }
        }

        #endregion

        #region Métodos

        public override int? DaIDRecurso()
        {
            // Only the second of the five flags is true. The worker, contact, vehicle and
            // contractor actions set the first, third, fourth and fifth instead.
            return base.ContenedorCliente.BuscarElementoModal(BuscadoresRecursos.DarBuscadorRecursosAsignables(false, true, false, false, false));
        }
        
        #endregion
    }
}
