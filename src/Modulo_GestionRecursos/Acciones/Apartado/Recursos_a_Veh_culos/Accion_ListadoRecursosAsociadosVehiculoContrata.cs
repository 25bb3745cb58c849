using PGNucleo;
using BD;
using PAComun;
using PAComun.Clases.Areas.PGAreaConsulta;
using PAComun.Areas.PGAreaConsulta;
using PGNucleo.Clases.AccreditedValueHolders;
using PAComun.Clases.Areas.PGEntidad;
using PAComun.Areas.PGEntidad;
using PGNucleo.Clases.Areas.PGBuscador;
using PGNucleo.Clases.Areas.PGConfigInforme;

namespace Modulo_GestionRecursos
{
    /// <summary>
    /// Acción para visualizar los recursos asociados a un vehículo, desde su ficha, en contrata
    /// </summary>
    public class Accion_ListadoRecursosAsociadosVehiculoContrata : Accion_ListadoRecursosAsociadosVehiculo
    {
        #region Propiedades

        public override int IDApartado
        {
            get { return (int)TiposApartado.Vehiculo_Contrata_Listado; }
        }

        #endregion
    }
}
