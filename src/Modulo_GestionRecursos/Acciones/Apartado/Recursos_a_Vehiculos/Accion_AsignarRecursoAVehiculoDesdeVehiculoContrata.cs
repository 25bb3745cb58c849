using PGNucleo;

namespace Modulo_GestionRecursos
{
    /// <summary>
    /// Acción para asignar recursos directamente a un vehículo, desde su ficha, en contrata
    /// </summary>
    public class Accion_AsignarRecursoAVehiculoDesdeVehiculoContrata : Accion_AsignarRecursoAVehiculoDesdeVehiculo
    {
        #region Propiedades

        /// <summary>
        /// Attaches the inherited vehicle assignment to the contract vehicle list. Everything else
        /// comes from Accion_AsignarRecursoAVehiculoDesdeVehiculo.
        /// </summary>
        public override int IDApartado
        {
            get { return (int)TiposApartado.Vehiculo_Contrata_Listado; }
        }

        #endregion

    }
}
