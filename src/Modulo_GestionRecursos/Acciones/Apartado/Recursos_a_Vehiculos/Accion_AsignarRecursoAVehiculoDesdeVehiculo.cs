/*
 * Assigns a resource to the vehicle whose record is open and does all its work in one data
 * context. It checks that the vehicle still exists, then lets the user pick a resource from the
 * vehicle variant of the assignable-resource search. It asks for confirmation when the resource is
 * held by a person or by another vehicle, and it warns and stops if the resource is already on
 * this vehicle. AsignacionRecurso.AsignarRecursoVehiculo makes the change, and SubmitChanges on
 * the same context saves it.
 */
using System.Linq;
using PGNucleo;
using BD;
using PAComun;
using PAComun.Clases.Recursos;
using PGNucleo.Clases.Areas.PGBuscador;

namespace Modulo_GestionRecursos
{
    /// <summary>
    /// Acción para asignar recursos directamente a un vehículo, desde su ficha
    /// </summary>
    public class Accion_AsignarRecursoAVehiculoDesdeVehiculo : PGAccionApartado
    {
        #region Propiedades

        public override int IDApartado
        {
            get { return (int)TiposApartado.VEHICULO_Vehiculo_Listado; }
        }

        public override string Grupo
        {
            get { return Properties.Resources.ApartadoRecurso_Titulo; }
        }

        public override string Nombre
        {
            get { return Properties.Resources.ApartadoRecurso_AccionPersonaRecursosAsignacion; }
        }

        public override string Descripcion
        {
            get { return Properties.Resources.ApartadoRecurso_AccionPersonaRecursosAsignacionDescripcion; }
        }

        public override System.Drawing.Image Imagen
        {
            get { return base.ContenedorCliente.CrearIconoCompuesto(base.ContenedorCliente.ClaseDeEntidad("Entidad_Recurso"), PGTipoIcono.Asociado, TamañoImagenPorDefecto); }
        }

        public override bool RequiereIDEntidad
        {
            get { return true; }
        }

        #endregion

        #region Métodos

        public override void EjecutarAccion(int? idEntidad, PGVentanaCliente ventana)
        {
            using (BDDataContext dc = new BDDataContext())
            {
                VIS_Vehiculo vehiculo = dc.VIS_Vehiculos.FirstOrDefault(v => v.ID == idEntidad);

                if (vehiculo == null)
                {
                    PGMessageBox.Avisar("El elemento seleccionado ya no está en la base de datos. Es posible que haya sido eliminado.");
                    return;
                }

                // Only the fourth of the five flags is true. The person-based assign actions each
                // set a different flag.
                int? idRecurso = base.ContenedorCliente.BuscarElementoModal(BuscadoresRecursos.DarBuscadorRecursosAsignables(false, false, false, true, false));
                if (!idRecurso.HasValue)
                    return;

                // The resource is loaded in the same context as the vehicle, so one SubmitChanges
                // persists whatever AsignarRecursoVehiculo changes on either.
                REC_Recurso recurso = dc.REC_Recursos.FirstOrDefault(r => r.ID == idRecurso);

                // The person holder and the vehicle holder are checked separately. If both are
                // set, both questions are asked, and declining either one stops the action.
                if (recurso.IDPersona.HasValue)
                {
                    if (!PGMessageBox.Preguntar(Properties.Resources.ApartadoRecurso_AccionAsignarRecursoYaAsignado, Properties.Resources.ModuloRecursos_VistaAsignacionRecursos))
                        return;
                }

                if (recurso.IDVehiculo.HasValue)
                {
                    // For example, a resource on vehicle 7 opened from vehicle 7 warns and stops.
                    // The same resource opened from vehicle 9 asks whether to move it.
                    if (recurso.IDVehiculo.Value == idEntidad.Value)
                    {
                        PGMessageBox.Avisar("El recurso seleccionado ya está asignado al vehículo seleccionado");
                        return;
                    }
                    else if (!PGMessageBox.Preguntar("El recurso seleccionado está ya asignado a otro vehículo. \n¿Desea cambiar la asignación al vehículo seleccionado?"))
                    {
                        return;
                    }
                }

                AsignacionRecurso.AsignarRecursoVehiculo(vehiculo, recurso, false);
                
                dc.SubmitChanges();

                PGMessageBox.Informar(Properties.Resources.ApartadoRecurso_RecursoAsignadoOK, Properties.Resources.ModuloRecursos_VistaAsignacionRecursos);
            }
        }
        
        /// <summary>
        /// The action changes assignments, so it reports that it modifies data.
        /// </summary>
        public override bool ModificaDatos
        {
            get { return true; }
        }
        #endregion
    }
}
