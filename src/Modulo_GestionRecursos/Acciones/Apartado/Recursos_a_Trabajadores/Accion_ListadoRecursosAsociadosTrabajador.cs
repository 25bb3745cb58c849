/*
 * Lists the resources assigned to a worker and is bound to the worker list record type. Its
 * property overrides repeat the shared listing action's values. Its EjecutarAccion repeats the
 * base flow: find the person, build the assigned-resources search and show it in a report viewer.
 * Because these members are overridden here, edits to the shared listing action do not reach
 * workers.
 */
using System.Linq;
using PGNucleo;
using BD;
using PAComun;
using PAComun.Clases.Recursos;
using PGNucleo.Clases.Areas.PGBuscador;

namespace Modulo_GestionRecursos
{
    public class Accion_ListadoRecursosAsociadosTrabajador : Accion_ListadoRecursosAsociadosDesdeFichaPersona
    {
        #region Propiedades

        public override int IDApartado
        {
            get { return (int)TiposApartado.TRA_TB_TRA_Trabajador_Listado; }
        }

        /// <summary>
        /// Same group as the shared listing action. The value is repeated here, so it must be kept
        /// in step by hand.
        /// </summary>
        public override string Grupo
        {
            get { return Properties.Resources.ApartadoRecurso_Titulo; }
        }

        public override string Nombre
        {
            get { return Properties.Resources.ApartadoRecurso_RecursosAsociados; }
        }

        public override string Descripcion
        {
            get { return Properties.Resources.ApartadoRecurso_RecursosAsociadosDescripcion; }
        }

        public override System.Drawing.Image Imagen
        {
            // The image is built from the resource entity's icon with the reports overlay, as in
            // the base listing action.
            get { return base.ContenedorCliente.CrearIconoCompuesto(base.ContenedorCliente.ClaseDeEntidad("Entidad_Recurso"), PGTipoIcono.Reportes, TamañoImagenPorDefecto); }
        }

        public override bool RequiereIDEntidad
        {
            get { return true; }
        }

        #endregion

        #region Métodos

        /// <summary>
        /// This is the same sequence as the base EjecutarAccion. A missing person shows a warning
        /// and stops before any viewer is created.
        /// </summary>
        public override void EjecutarAccion(int? idEntidad, PGVentanaCliente ventana)
        {
            using (BDDataContext dc = new BDDataContext())
            {
                // The cast throws if idEntidad is null. RequiereIDEntidad returns true here.
                PAC_Persona persona = dc.PAC_Personas.FirstOrDefault(x => x.ID == (int)idEntidad);
                if (persona == null)
                {
                    PGMessageBox.Avisar(Properties.Resources.Acciones_Apartado_NoSeHaPodidoEncontrarElElementoSeleccionado, Properties.Resources.Acciones_Apartado_BusquedaEnBaseDeDatos);
                    return;
                }

                PGConfigBuscador cfgBusq = BuscadoresRecursos.DarBuscadorRecursosAsignadosAPersonas((int)idEntidad, persona.NombreCompleto);

                PGVisorInformes v = new PGVisorInformes()
                {
                    MostrarTituloInformeEnVentana = true,
                    MostrarBuscador = true,
                    PermitirCambiarDeInforme = false
                };
                // The title and description come from resources rather than from cfgBusq, so they
                // match Nombre and Descripcion.
                v.Titulo = Properties.Resources.ApartadoRecurso_RecursosAsociados;
                v.Descripcion = Properties.Resources.ApartadoRecurso_RecursosAsociadosDescripcion;

                // The viewer is disposed after the dialog closes, inside the open data context.
                using (v)
                {
                    v.CargarInforme(cfgBusq, null);
                    v.EjecutarBusqueda();
                    v.ShowDialog();
                }
            }
        }

        /// <summary>
        /// The action only reads data, so it reports that it does not modify anything.
        /// </summary>
        public override bool ModificaDatos
        {
            get { return false; }
        }

        #endregion
    }
}
