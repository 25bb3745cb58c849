using PGNucleo;
using BD;
using PAComun;
using PAComun.Solicitudes;
using PAComun.Clases.Recursos;
using PAComun.Clases.Areas.PGEntidad;
using PAComun.Areas.PGEntidad;
using PGNucleo.Clases.Areas.PGBuscador;
using PGNucleo.Clases.Areas.PGConfigInforme;
using PGNucleo.Clases.AccreditedValueHolders;
using PAComun.Clases.Areas.PGArbolTareas;
using PAComun.Areas.PGArbolTareas;
using PAComun.Areas.PGSolicitud;
using PGNucleo.Clases.Areas.PGListadoDocGenericos;

namespace Modulo_GestionRecursos
{
    public class Accion_HistoricoAsignacionesContacto : Accion_HistoricoAsignacionesDesdeFichaPersona
    {
        #region Propiedades

        public override int IDApartado
        {
            get { return (int)TiposApartado.NOM_TB_NOM_Contacto; }
        }

        #endregion
    }
}
