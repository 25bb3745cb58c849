/*
 * Shows a client's resource assignment history through the shared history action, bound to the
 * client record type.
 */
using PGNucleo;
using BD;
using PAComun;
using PAComun.Clases.Recursos;
using PGNucleo.Clases.Areas.PGBuscador;

namespace Modulo_GestionRecursos
{
    public class Accion_HistoricoAsignacionesCliente : Accion_HistoricoAsignacionesDesdeFichaPersona
    {
        #region Propiedades

        public override int IDApartado
        {
            get { return (int)TiposApartado.CLI_TB_CLI_Cliente; }
        }

        #endregion
    }
}
