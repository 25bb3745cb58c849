using System.Windows.Forms;
using System.Drawing;
using PGNucleo;
using PGNucleo.Clases.Areas.PGBuscador;
using BD;
using System.Linq;
using PAComun.Clases.Recursos;
using Modulo_GestionRecursos.Properties;

namespace Modulo_GestionRecursos
{
    /// <summary>
    /// Clase de acción "Liberar recurso" desde un vehículo.
    /// </summary>
    public class Accion_LiberarRecursoDesdeVehiculo : PGAccionApartado
    {
        #region Propiedades
        /// <summary>Identificador numérico propio de la acción en base de datos local. Debe ser único para cada acción y quedar entre los rangos establecidos según IDModulo.</summary>
        public override int IDApartado
        {
            get
            {
                return (int)TiposApartado.VEHICULO_Vehiculo_Listado;
            }
        }

        /// <summary>Un valor entero que indica el orden de esta acción cuando aparezca en el despliegue en formato menú. 
        /// El 1 indica que está en primer lugar, y así sucesivamente.</summary>
        public override int Posicion
        {
            // Position 4 within the ApartadoRecurso_AccionAsignarGrupo group.
            get { return 4; }
        }

        /// <summary>Texto que indica el grupo al que pertenece la acción. Si está vacío saldrá directamente del menú. Si no está vacío se creará un TabItem con el nombre del grupo, que contendrá a todas las acciones de su mismo grupo.</summary>
        public override string Grupo
        {
            get { return Properties.Resources.ApartadoRecurso_AccionAsignarGrupo; }
        }

        /// <summary>Nombre de la acción. Aparece en el menú de acciones y (obligatoriamente) en las pestañas de acceso rápido.</summary>
        public override string Nombre
        {
            get { return Properties.Resources.ApartadoRecurso_AccionLiberarRecurso; }
        }

        /// <summary>Texto que muestra la descripción de la acción en un globo de ayuda.</summary>
        public override string Descripcion
        {
            get { return Properties.Resources.ApartadoRecurso_AccionLiberarRecursoDescripcion; }
        }

        /// <summary>Devuelve el icono de la acción. Se interpretará como una imagen que mide 32x32 píxeles. Hay una propiedad del módulo llamada TamañoImagenPorDefecto que indica las medidas en las que se querrá obtener la imagen de la acción.</summary>
        public override Image Imagen
        {
            get { return ContenedorCliente.CrearIconoCompuesto(ContenedorCliente.ClaseDeEntidad("Entidad_Recurso"), PGTipoIcono.LiberarRecursoVehiculo, TamañoImagenPorDefecto); }
        }

        /// <summary>Determina si habrá que pasar el identificador de la entidad seleccionada para poder realizar la acción (en el método EjecutarAccion). Si no devuelve True, el identificador siempre será null.</summary>
        public override bool RequiereIDEntidad
        {
            // Must stay true: idEntidad.Value is read below to build the search.
            get { return true; }
        }
        #endregion

        #region Métodos
        /// <summary>
        /// Realiza la acción seleccionada por el usuario en el explorador maestro-detalle de apartado. Para más información sobre qué tiene que hacer este método consultar la clase PGAccionApartado.
        /// </summary>
        /// <param name="idEntidad">Identificador de la entidad seleccionada en el DataGridView del explorador. Este identificador corresponde a la primary key en la base de datos de la entidad original.
        /// <b>Si RequiereIDEntidad es False este parámetro siempre será null, si no se pasará el ID</b></param>
        /// <param name="ventana">Ventana elemento de donde se hace la llamada.</param>
        public override void EjecutarAccion(int? idEntidad, PGVentanaCliente ventana)
        {
            // One data context covers the vehicle check, the resource lookup and SubmitChanges.
            // Because the resource entity is loaded through this context, the change made by
            // AsignarRecursoPersona is tracked and saved here.
            using (BDDataContext bd = new BDDataContext())
            {
                // The vehicle is re-read because the row selected in the grid may have been
                // deleted since the list was loaded. In that case the user is warned and nothing
                // changes.
                var v = bd.VIS_Vehiculos.FirstOrDefault(i => i.ID == idEntidad);
                if (v == null)
                {
                    PGMessageBox.Avisar(Resources.Acciones_Apartado_ElElementoSeleccionadoYaNoEstaEnLaBaseDeDatosE_Etc);
                    return;
                }

                // The search lists only resources assigned to this vehicle, filtered by its ID and
                // plate. A null result ends the action with no change and no message.
                int? idRecurso = ContenedorCliente.BuscarElementoModal(BuscadoresRecursos.DarBuscadorRecursosAsignadosAVehiculo(idEntidad.Value, v.Matricula));
                if (idRecurso == null)
                    return;

                // Loaded through bd, not taken from the search, so the unassignment below is saved
                // by this context. Passing null as the person removes the assignment.
                REC_Recurso recurso = bd.REC_Recursos.FirstOrDefault(i => i.ID == idRecurso);
                // Desasignamos
                AsignacionRecurso.AsignarRecursoPersona(recurso, null, false);

                // Without this call the unassignment stays in memory and is lost when bd is
                // disposed.
                bd.SubmitChanges();
                // Shown only after SubmitChanges returns without throwing.
                PGMessageBox.Informar(Resources.ApartadoRecurso_RecursoLiberadoOK, Resources.ApartadoRecurso_AccionLiberarRecurso);
            }
        }

        /// <summary>
        /// Indica si esta acción modifica datos.
        /// </summary>
        public override bool ModificaDatos
        {
            get { return true; }
        }
        #endregion
    }

    /// <summary>
    /// Clase de acción "Listado recursos asociados" desde un vehículo.
    /// </summary>
    public class Accion_ListadoRecursosAsociadosVehiculo : Accion_ListadoRecursosAsociadosDesdeFichaPersona
    {
        #region Propiedades
        /// <summary>Identificador numérico propio de la acción en base de datos local. Debe ser único para cada acción y quedar entre los rangos establecidos según IDModulo.</summary>
        public override int IDApartado
        {
            get
            {
                // Posicion is not overridden here, so the value from
                // Accion_ListadoRecursosAsociadosDesdeFichaPersona applies.
                return (int)TiposApartado.VEHICULO_Vehiculo_Listado;
            }
        }

        /// <summary>Texto que indica el grupo al que pertenece la acción. Si está vacío saldrá directamente del menú. Si no está vacío se creará un TabItem con el nombre del grupo, que contendrá a todas las acciones de su mismo grupo.</summary>
        public override string Grupo
        {
            get { return Properties.Resources.ApartadoRecurso_Titulo; }
        }

        /// <summary>Nombre de la acción. Aparece en el menú de acciones y (obligatoriamente) en las pestañas de acceso rápido.</summary>
        public override string Nombre
        {
            get { return Properties.Resources.ApartadoRecurso_RecursosAsociados; }
        }

        /// <summary>Texto que muestra la descripción de la acción en un globo de ayuda.</summary>
        public override string Descripcion
        {
            get { return Properties.Resources.ApartadoRecurso_RecursosAsociadosDescripcion; }
        }

        /// <summary>Devuelve el icono de la acción. Se interpretará como una imagen que mide 32x32 píxeles. Hay una propiedad del módulo llamada TamañoImagenPorDefecto que indica las medidas en las que se querrá obtener la imagen de la acción.</summary>
        public override Image Imagen
        {
            get { return ContenedorCliente.CrearIconoCompuesto(ContenedorCliente.ClaseDeEntidad("Entidad_Recurso"), PGTipoIcono.RecursosAsociadosDesdeFicha, TamañoImagenPorDefecto); }
        }

        /// <summary>Determina si habrá que pasar el identificador de la entidad seleccionada para poder realizar la acción (en el método EjecutarAccion). Si no devuelve True, el identificador siempre será null.</summary>
        public override bool RequiereIDEntidad
        {
            get { return true; }
        }
        #endregion

        #region Métodos
        /// <summary>
        /// Realiza la acción seleccionada por el usuario en el explorador maestro-detalle de apartado. Para más información sobre qué tiene que hacer este método consultar la clase PGAccionApartado.
        /// </summary>
        /// <param name="idEntidad">Identificador de la entidad seleccionada en el DataGridView del explorador. Este identificador corresponde a la primary key en la base de datos de la entidad original.
        /// <b>Si RequiereIDEntidad es False este parámetro siempre será null, si no se pasará el ID</b></param>
        /// <param name="ventana">Ventana elemento de donde se hace la llamada.</param>
        public override void EjecutarAccion(int? idEntidad, PGVentanaCliente ventana)
        {
            using (BDDataContext bd = new BDDataContext())
            {
                // Guards against a vehicle deleted after the list was loaded, before
                // idEntidad.Value is used below.
                var v = bd.VIS_Vehiculos.FirstOrDefault(i => i.ID == idEntidad);
                if (v == null)
                {
                    PGMessageBox.Avisar(Resources.Acciones_Apartado_ElElementoSeleccionadoYaNoEstaEnLaBaseDeDatosE_Etc);
                    return;
                }

                // This is the same search as the release action, shown here read-only. That is why
                // ModificaDatos is false.
                PGConfigBuscador configBuscadorRecursos = BuscadoresRecursos.DarBuscadorRecursosAsignadosAVehiculo(idEntidad.Value, v.Matricula);
                // The viewer is limited to this one report, with its own title shown in the
                // window.
                using (PGVisorInformes informe = new PGVisorInformes() { MostrarTituloInformeEnVentana = true, MostrarBuscador = true, PermitirCambiarDeInforme = false, Titulo = Resources.ApartadoRecurso_RecursosAsociados, Descripcion = Resources.ApartadoRecurso_RecursosAsociadosDescripcion })
                {
                    // Order matters: the configuration is loaded, the search is run, and only then
                    // is the dialog shown, so the list is already filled when it opens.
                    informe.CargarInforme(configBuscadorRecursos);
                    informe.EjecutarBusqueda();
                    informe.ShowDialog();
                }
            }
        }

        /// <summary>
        /// Indica si esta acción modifica datos.
        /// </summary>
        public override bool ModificaDatos
        {
            get { return false; }
        }
        #endregion
    }

    /// <summary>
    /// Clase de acción "Histórico de asignaciones" desde un vehículo.
    /// </summary>
    public class Accion_HistoricoAsignacionesVehiculo : Accion_HistoricoAsignacionesDesdeFichaPersona
    {
        #region Propiedades
        /// <summary>Identificador numérico propio de la acción en base de datos local. Debe ser único para cada acción y quedar entre los rangos establecidos según IDModulo.</summary>
        public override int IDApartado
        {
            get
            {
                // Shares the vehicle section with the release and associated-list actions. Each is
                // told apart by its own class, group and name.
                return (int)TiposApartado.VEHICULO_Vehiculo_Listado;
            }
        }

        /// <summary>Un valor entero que indica el orden de esta acción cuando aparezca en el despliegue en formato menú. 
        /// El 1 indica que está en primer lugar, y así sucesivamente.</summary>
        public override int Posicion
        {
            // Position 4, but in the ApartadoRecurso_Titulo group, not the release action's group.
            get { return 4; }
        }

        /// <summary>Texto que indica el grupo al que pertenece la acción. Si está vacío saldrá directamente del menú. Si no está vacío se creará un TabItem con el nombre del grupo, que contendrá a todas las acciones de su mismo grupo.</summary>
        public override string Grupo
        {
            get { return Properties.Resources.ApartadoRecurso_Titulo; }
        }

        /// <summary>Nombre de la acción. Aparece en el menú de acciones y (obligatoriamente) en las pestañas de acceso rápido.</summary>
        public override string Nombre
        {
            get { return Properties.Resources.ModuloRecursos_HistoricoAsignaciones; }
        }

        /// <summary>Texto que muestra la descripción de la acción en un globo de ayuda.</summary>
        public override string Descripcion
        {
            get { return Properties.Resources.ApartadoRecurso_AccionHistoricoAsignacionesDescripcion; }
        }

        /// <summary>Devuelve el icono de la acción. Se interpretará como una imagen que mide 32x32 píxeles. Hay una propiedad del módulo llamada TamañoImagenPorDefecto que indica las medidas en las que se querrá obtener la imagen de la acción.</summary>
        public override Image Imagen
        {
            get { return ContenedorCliente.CrearIconoCompuesto(PGNucleo.Properties.Resources.Historico, PGTipoIcono.RecursosAsociadosDesdeFicha, TamañoImagenPorDefecto); }
        }

        /// <summary>Determina si habrá que pasar el identificador de la entidad seleccionada para poder realizar la acción (en el método EjecutarAccion). Si no devuelve True, el identificador siempre será null.</summary>
        public override bool RequiereIDEntidad
        {
            get { return true; }
        }
        #endregion

        #region Métodos
        /// <summary>
        /// Realiza la acción seleccionada por el usuario en el explorador maestro-detalle de apartado. Para más información sobre qué tiene que hacer este método consultar la clase PGAccionApartado.
        /// </summary>
        /// <param name="idEntidad">Identificador de la entidad seleccionada en el DataGridView del explorador. Este identificador corresponde a la primary key en la base de datos de la entidad original.
        /// <b>Si RequiereIDEntidad es False este parámetro siempre será null, si no se pasará el ID</b></param>
        /// <param name="ventana">Ventana elemento de donde se hace la llamada.</param>
        public override void EjecutarAccion(int? idEntidad, PGVentanaCliente ventana)
        {
            using (BDDataContext bd = new BDDataContext())
            {
                // Same check for a deleted vehicle before its ID and plate are used.
                var v = bd.VIS_Vehiculos.FirstOrDefault(i => i.ID == idEntidad);
                if (v == null)
                {
                    PGMessageBox.Avisar(Resources.Acciones_Apartado_ElElementoSeleccionadoYaNoEstaEnLaBaseDeDatosE_Etc);
                    return;
                }
                // Named arguments pass only the vehicle ID and plate. Every other optional
                // parameter of DarBuscadorAsignacionesPersona keeps its default, so the history is
                // filtered by vehicle rather than by person.
                PGConfigBuscador buscar = BuscadoresRecursos.DarBuscadorAsignacionesPersona(idVehiculo: v.ID, matriculaVehiculo: v.Matricula);
                // Title and description come from the search configuration rather than from
                // resources, so they match whatever DarBuscadorAsignacionesPersona builds for a
                // vehicle.
                using (PGVisorInformes informe = new PGVisorInformes() { MostrarBuscador = true, PermitirCambiarDeInforme = false, Titulo = buscar.Titulo, Descripcion = buscar.Descripcion })
                {
                    // Search runs before ShowDialog so the history is populated on open.
                    informe.CargarInforme(buscar);
                    informe.EjecutarBusqueda();
                    informe.ShowDialog();
                }
            }
        }

        /// <summary>
        /// Indica si esta acción modifica datos.
        /// </summary>
        public override bool ModificaDatos
        {
            // Read-only: this action only displays past assignments.
            get { return false; }
        }
        #endregion
    }

}
