/*
 * Shows, read-only, the history of resource assignments for the person whose record is open. The
 * person is looked up by the entity ID, and a warning ends the action if it is missing. Otherwise
 * a search of that person's assignments is built and opened in a report viewer. The viewer takes
 * its title and description from that search configuration and does not allow switching to another
 * report. The search runs before the dialog opens, so results are already there when it appears.
 */
using System.Linq;
using PGNucleo;
using BD;
using PAComun;
using PAComun.Clases.Recursos;
using PGNucleo.Clases.Areas.PGBuscador;

namespace Modulo_GestionRecursos
{
    public abstract class Accion_HistoricoAsignacionesDesdeFichaPersona : PGAccionApartado
    {
        #region Propiedades

        /// <summary>
        /// Ordering value for this action inside its group.
        /// </summary>
        public override int Posicion
        {
            get { return 4; }
        }

        public override string Grupo
        {
            get { return Properties.Resources.ApartadoRecurso_Titulo; }
        }

        public override string Nombre
        {
            get { return Properties.Resources.ModuloRecursos_HistoricoAsignaciones; }
        }

        public override string Descripcion
        {
            get { return Properties.Resources.ApartadoRecurso_AccionHistoricoAsignacionesDescripcion; }
        }

        public override System.Drawing.Image Imagen
        {
            get { return base.ContenedorCliente.CrearIconoCompuesto(PGNucleo.Properties.Resources.Historico, PGTipoIcono.Reportes, TamañoImagenPorDefecto); }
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
                PAC_Persona persona = dc.PAC_Personas.FirstOrDefault(x => x.ID == (int)idEntidad);
                if (persona == null)
                {
                    PGMessageBox.Avisar(Properties.Resources.Acciones_Apartado_NoSeHaPodidoEncontrarElElementoSeleccionado, Properties.Resources.Acciones_Apartado_BusquedaEnBaseDeDatos);
                    return;
                }

                // The first argument is passed as null. The person's ID and full name are what
                // scope the search.
                PGConfigBuscador cfgBusq = BuscadoresRecursos.DarBuscadorAsignacionesPersona(null, persona.ID, persona.NombreCompleto);

                PGVisorInformes v = new PGVisorInformes()
                {
                    MostrarTituloInformeEnVentana = true,
                    MostrarBuscador = true,
                    PermitirCambiarDeInforme = false
                };
                v.Titulo = cfgBusq.Titulo;
                v.Descripcion = cfgBusq.Descripcion;

                // The viewer is disposed once ShowDialog returns, while the data context is still
                // open around it.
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
