/*
 * Finishes incidents of the resource whose record is open. The resource is loaded into an
 * Entidad_Recurso, and an incident search scoped to it is built with a title made from its type
 * name and serial number. The finish-date and person-name columns are dropped from the results,
 * and the user may pick several incidents in a modal search. After confirmation, each picked
 * incident that belongs to the resource gets the current time as its finish date and the worker
 * linked to the session user. The changes are saved through the entity's data context.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Drawing;
using BD;
using PGNucleo;
using PAComun;
using PGNucleo.Clases.Areas.PGBuscador;

namespace Modulo_GestionRecursos
{
    public class Accion_GestionIncidencias : PGAccionApartado
    {
        #region Propiedades

        public override int IDApartado
        {
            get { return (int)TiposApartado.REC_Apartado_Listado_Incidencias; }
        }

        public override int Posicion
        {
            get { return 1; }
        }

        public override string Grupo
        {
            get { return Properties.Resources.ApartadoRecurso_AccionGrupoIncidencias; }
        }

        public override string Nombre
        {
            get { return Properties.Resources.ApartadoRecurso_AccionFinalizarIncidencias; }
        }

        public override string Descripcion
        {
            get { return Properties.Resources.ApartadoRecurso_AccionFinalizarIncidencias_Desc; }
        }

        public override System.Drawing.Image Imagen
        {
            get { return base.ContenedorCliente.CrearIconoCompuesto(PAComun.Properties.Resources.Apartado_IncidenciasSistema, PGTipoIcono.Finalizacion, TamañoImagenPorDefecto); }
        }

        public override bool RequiereIDEntidad
        {
            get { return true; }
        }

        #endregion

        #region Métodos

        public override void EjecutarAccion(int? idEntidad, PGVentanaCliente ventana)
        {
            using (Entidad_Recurso e = new Entidad_Recurso())
            {
                // idEntidad.Value throws if no ID was passed. RequiereIDEntidad returns true here.
                e.Cargar(idEntidad.Value);

                PGConfigBuscador cfg = BuscadoresRecursos.DarBuscadorIncidencias(
                    string.Format(Properties.Resources.ApartadoRecurso_BuscadorIncidenciasCursoRecurso, e.RecursoActual.REC_TipoRecurso.Nombre, e.RecursoActual.NSerie), Properties.Resources.ApartadoRecurso_BuscadorIncidenciasCursoRecurso_Desc,
                    true,
                    e.RecursoActual);

                // These columns are removed from the result columns shown to the user.
                cfg.CamposResultado.RemoveAll(x => x.Campo == "FechaFinalizacion");
                cfg.CamposResultado.RemoveAll(x => x.Campo == "NombreCompleto");

                List<int> incidencias = PGBuscador.BuscarElementosModal(cfg);

                // A null or empty selection ends the action with nothing saved.
                if (incidencias != null && incidencias.Count > 0)
                {
                    if (PGMessageBox.Preguntar(Properties.Resources.ApartadoRecurso_PreguntaFinalizarIncidencias, Properties.Resources.ApartadoRecurso_AccionFinalizarIncidencias))
                    {
                        foreach (int id in incidencias)
                        {
                            // The lookup searches only the resource's own incidents, so picked IDs
                            // not among them are skipped.
                            REC_Incidencia inc = e.RecursoActual.REC_Incidencias.FirstOrDefault(x => x.ID == id);
                            if (inc != null)
                            {
                                inc.FechaFinalizacion = DateTime.Now;
                                // The worker whose IDUsuario matches the session user, or null
                                // when none matches.
                                inc.TRA_Trabajador = e.DC.TRA_Trabajadors.FirstOrDefault(x => x.IDUsuario == ContenedorCliente.Sesion.IDUsuario);
                            }
                        }
                    }

                    // Also runs when the user declines the question. In that case no incident was
                    // changed before it.
                    e.DC.SubmitChanges();
                }
            }
        }

        public override bool ModificaDatos
        {
            get { return true; }
        }

        #endregion

    }
}
