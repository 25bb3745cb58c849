/*
 * Shows a contractor's resource assignment history through the shared history action, bound to the
 * contractor record type.
 */
using PGNucleo;
using BD;
using PAComun;
using PAComun.Clases.Recursos;
using PGNucleo.Clases.Areas.PGBuscador;

namespace Modulo_GestionRecursos
{
    public class Accion_HistoricoAsignacionesContrata : Accion_HistoricoAsignacionesDesdeFichaPersona
    {
        #region Propiedades

        public override int IDApartado
        {
            get { return (int)TiposApartado.CONTRATA_Contrata; }
        }

        #endregion
    }
}
