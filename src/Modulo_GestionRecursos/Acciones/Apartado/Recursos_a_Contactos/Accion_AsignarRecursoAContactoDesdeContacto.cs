/*
 * Assigns a resource from a contact's record. It reuses the shared assign flow and supplies only
 * the record type and the resource search.
 */
using PGNucleo;
using BD;
using PAComun;
using PGNucleo.Clases.Areas.PGBuscador;
using PAComun.Clases.Recursos;

namespace Modulo_GestionRecursos
{
    public class Accion_AsignarRecursoAContactoDesdeContacto : Accion_AsignarRecursoDesdeFichaPersona
    {
        #region Propiedades

        public override int IDApartado
        {
            get { return (int)TiposApartado.NOM_TB_NOM_Contacto; }
        }

        #endregion

        #region Métodos

        public override int? DaIDRecurso()
        {
            // Only the third of the five flags is true. The client action sets the second flag and
            // the worker action sets the first.
            return base.ContenedorCliente.BuscarElementoModal(BuscadoresRecursos.DarBuscadorRecursosAsignables(false, false, true, false, false));
        }

        #endregion
    }
}
