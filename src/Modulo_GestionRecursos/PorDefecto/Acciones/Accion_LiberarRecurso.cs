/*
 * Contains two actions on the resource list. The first releases a resource from its current
 * holder, trying the person link first and then the vehicle link, and saves the change. The second
 * opens a read-only report of the resource's assignment history. Both load the resource by id into
 * an Entidad_Recurso that is disposed when the action ends.
 */
using System.Drawing;
using BD;
using PAComun;
using PAComun.Clases.Recursos;
using PGNucleo;
using PGNucleo.Clases.Areas.PGBuscador;

namespace Modulo_GestionRecursos
{
    /// <summary>
    /// Acción que libera un recurso de una persona
    /// </summary>
    public class Accion_LiberarRecurso : PGAccionApartado
    {
        #region Valores por defecto

        /// <inheritdoc />
        public override int IDApartado => (int)TiposApartado.REC_Recurso_Listado;

        /// <inheritdoc />
        public override int Posicion => 5;

        /// <inheritdoc />
        public override string Grupo => Modulo_GestionRecursos.Properties.Resources.ApartadoRecurso_AccionAsignarGrupo;

        /// <inheritdoc />
        public override string Nombre => Properties.Resources.ApartadoRecurso_AccionLiberarRecurso;

        /// <inheritdoc />
        public override string Descripcion => Properties.Resources.ApartadoRecurso_AccionLiberarRecursoDescripcion;

        /// <inheritdoc />
        public override Image Imagen =>
            ContenedorCliente.CrearIconoCompuesto(ContenedorCliente.ClaseDeEntidad("Entidad_Recurso"),
                                                  PGTipoIcono.Eliminar, TamañoImagenPorDefecto);

        /// <inheritdoc />
        public override bool RequiereIDEntidad => true;

        /// <inheritdoc />
        public override void EjecutarAccion(int? idEntidad, PGVentanaCliente ventana)
        {
            using Entidad_Recurso er = new Entidad_Recurso();
            // idEntidad is cast straight to int; RequiereIDEntidad is true, so the action expects
            // the resource id.
            er.Cargar((int) idEntidad);
            // The person link is checked first; because of the else-if, a resource with both
            // IDPersona and IDVehiculo set has only its person released by one run.
            if(er.RecursoActual.IDPersona != null)
            {
                // Passing null as the person clears the assignment; the returned bool is not
                // checked, so the submit and the success message follow in every case.
                AsignacionRecurso.AsignarRecursoPersona(er.RecursoActual, null);
                er.DC.SubmitChanges();
                PGMessageBox.Informar(Properties.Resources.ApartadoRecurso_RecursoLiberadoOK, Modulo_GestionRecursos.Properties.Resources.ModuloRecursos_VistaAsignacionRecursos);
            }
            else if(er.RecursoActual.IDVehiculo != null)
            {
                // Passing null as the vehicle clears the vehicle link, with the same unconditional
                // submit and message as the person branch.
                AsignacionRecurso.AsignarRecursoVehiculo(null, er.RecursoActual);
                er.DC.SubmitChanges();
                PGMessageBox.Informar(Properties.Resources.ApartadoRecurso_RecursoLiberadoOK, Modulo_GestionRecursos.Properties.Resources.ModuloRecursos_VistaAsignacionRecursos);
            }
            else
            {
                // The resource has neither holder: only a notice is shown and nothing is
                // submitted.
                PGMessageBox.Informar(Properties.Resources.ModuloRecursos_RecursoNoAsignado, Modulo_GestionRecursos.Properties.Resources.ModuloRecursos_VistaAsignacionRecursos);
            }
            // The refresh runs after every branch, including the one where nothing was assigned,
            // whenever the caller is an FEntidad_Recurso.
            if(ventana != null && ventana is FEntidad_Recurso)
                ((FEntidad_Recurso) ventana).ActualizarInfoRecurso(er);
        }

        /// <inheritdoc />
        public override bool ModificaDatos => true;

        #endregion
    }

    /// <summary>
    /// Acción que muestra el histórico de asignaciones
    /// </summary>
    public class Accion_HistoricoAsignaciones : PGAccionApartado
    {
        #region Valores por defecto

        /// <inheritdoc />
        public override int IDApartado => (int)TiposApartado.REC_Recurso_Listado;

        /// <inheritdoc />
        public override int Posicion => 6;

        /// <inheritdoc />
        public override string Grupo => Modulo_GestionRecursos.Properties.Resources.ApartadoRecurso_AccionAsignarGrupo;

        /// <inheritdoc />
        public override string Nombre => Properties.Resources.ModuloRecursos_HistoricoAsignaciones;

        /// <inheritdoc />
        public override string Descripcion => Properties.Resources.ApartadoRecurso_AccionHistoricoAsignacionesDescripcion;

        /// <inheritdoc />
        public override Image Imagen =>
            ContenedorCliente.CrearIconoCompuesto(PGNucleo.Properties.Resources.Historico, PGTipoIcono.Ver, TamañoImagenPorDefecto);

        /// <inheritdoc />
        public override bool RequiereIDEntidad => true;

        /// <inheritdoc />
        public override void EjecutarAccion(int? idEntidad, PGVentanaCliente ventana)
        {
            // The resource stays loaded until the report window closes, and is then disposed.
            using (Entidad_Recurso er = new Entidad_Recurso())
            {
                er.Cargar((int) idEntidad);
                // The search configuration is built from the loaded resource and also supplies the
                // viewer's title and description.
                var configBuscador = BuscadoresRecursos.DarBuscadorAsignacionesPersona(er.RecursoActual);
                // The viewer shows its search panel but is locked to this single report.
                using (PGVisorInformes visor = new PGVisorInformes
                {
                    MostrarBuscador = true, PermitirCambiarDeInforme = false, Titulo = configBuscador.Titulo,
                    Descripcion     = configBuscador.Descripcion
                })
                {
                    // Loading, then running the search, then ShowDialog makes the window open
                    // already filled; ShowDialog blocks until the user closes it.
                    visor.CargarInforme(configBuscador);
                    visor.EjecutarBusqueda();
                    visor.ShowDialog();
                }
            }
        }

        /// <inheritdoc />
        public override bool ModificaDatos => false;

        #endregion
    }
}
