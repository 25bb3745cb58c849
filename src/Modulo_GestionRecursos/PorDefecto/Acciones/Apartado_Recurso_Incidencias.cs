/*
 * Opens a read-only report of the incidents recorded for one resource, reusing the shared incident
 * search with a title built from the resource type's name and the serial number. The resource is
 * loaded by id and disposed once the report window closes.
 */
using System.Drawing;
using BD;
using PAComun;
using PGNucleo;
using PGNucleo.Clases.Areas.PGBuscador;
using Modulo_GestionRecursos.Properties;

namespace Modulo_GestionRecursos
{
    /// <summary>
    /// Acción que lista las incidencias del recurso
    /// </summary>
    public class Accion_ListadoIncidencias : PGAccionApartado
    {
        #region Valores por defecto

        /// <inheritdoc />
        public override int IDApartado => (int)TiposApartado.REC_Recurso_Listado;

        /// <inheritdoc />
        public override int Posicion => 2;

        /// <inheritdoc />
        public override string Grupo => Resources.ApartadoRecurso_AccionGrupoIncidencias;

        /// <inheritdoc />
        public override string Nombre => Resources.ApartadoRecurso_AccionListadoIncidencias;

        /// <inheritdoc />
        public override string Descripcion => Resources.ApartadoRecurso_AccionListadoIncidencias_Desc;

        /// <inheritdoc />
        public override Image Imagen =>
            ContenedorCliente.CrearIconoCompuesto(PAComun.Properties.Resources.Apartado_IncidenciasSistema, PGTipoIcono.Ver, TamañoImagenPorDefecto);

        /// <inheritdoc />
        public override bool RequiereIDEntidad => true;

        /// <inheritdoc />
        public override void EjecutarAccion(int? idEntidad, PGVentanaCliente ventana)
        {
            using (Entidad_Recurso er = new Entidad_Recurso())
            {
                // idEntidad is cast straight to int; RequiereIDEntidad is true, so the action
                // expects the resource id.
                er.Cargar((int) idEntidad);
                // The title places the type name and then NSerie into the format resource, so a
                // serial such as A1 on a type named Laptop both appear in it; the resource itself
                // is passed in as well.
                var configBuscador = BuscadoresRecursos.DarBuscadorIncidencias(string.Format(Resources.ApartadoRecurso_BuscadorIncidenciasRecurso,
                                                                                             er.RecursoActual.REC_TipoRecurso.Nombre,
                                                                                             er.RecursoActual.NSerie),
                                                                               Resources.ApartadoRecurso_BuscadorIncidenciasRecurso_Desc,
                                                                               false, er.RecursoActual);
                // The viewer shows its search panel but is locked to this report, and takes its
                // title and description from the configuration.
                using (PGVisorInformes visor = new PGVisorInformes
                {
                    MostrarBuscador = true, PermitirCambiarDeInforme = false, Titulo = configBuscador.Titulo,
                    Descripcion     = configBuscador.Descripcion
                })
                {
                    // Loading, then searching, then ShowDialog opens the window already filled;
                    // ShowDialog blocks until the user closes it.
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
