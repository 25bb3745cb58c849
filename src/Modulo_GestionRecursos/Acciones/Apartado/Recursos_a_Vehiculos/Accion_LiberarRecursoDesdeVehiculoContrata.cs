using PGNucleo;

namespace Modulo_GestionRecursos
{
    /// <summary>
    /// Acción para liberar un recurso de un vehículo, desde su ficha, en contrata
    /// </summary>
    public class Accion_LiberarRecursoDesdeVehiculoContrata : Accion_LiberarRecursoDesdeVehiculo
    {
        #region Propiedades

        /// <summary>
        /// Attaches the inherited vehicle release to the contract vehicle list. Everything else
        /// comes from Accion_LiberarRecursoDesdeVehiculo.
        /// </summary>
        public override int IDApartado
        {
            get { return (int)TiposApartado.Vehiculo_Contrata_Listado; }
        }

        #endregion
    }
}
