using PGNucleo;
using BD;
using PAComun;
using PGNucleo.Clases.Areas.PGBuscador;

namespace Modulo_GestionRecursos
{
    /// <summary>
    /// Acción para visualizar los históricos de asignaciones de un recurso, desde su ficha, en contrata
    /// </summary>
    public class Accion_HistoricoAsignacionesVehiculoContrata : Accion_HistoricoAsignacionesVehiculo
    {
        #region Propiedades

        /// <summary>
        /// Only the section differs: the inherited history action is offered in
        /// Vehiculo_Contrata_Listado.
        /// </summary>
        public override int IDApartado
        {
            get { return (int)TiposApartado.Vehiculo_Contrata_Listado; }
        }

        #endregion
    }
}
