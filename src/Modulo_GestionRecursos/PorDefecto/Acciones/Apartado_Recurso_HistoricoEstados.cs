/*
 * Provides three actions on a resource's status history. The first changes the status by creating
 * a new history entry, the second edits existing entries in a modal dialog and derives the current
 * status from them, and the third shows the history as a read-only report. The two editing actions
 * work on a loaded Entidad_Recurso, write through its context er.DC, and submit only when their
 * dialog or check succeeds. After saving, they refresh the resource window if that is the caller.
 */
using System;
using System.Drawing;
using BD;
using PAComun;
using PGNucleo;
using PGNucleo.Clases.Areas.PGBuscador;

namespace Modulo_GestionRecursos
{
    /// <summary>
    /// Acción que cambia el estado de un recurso
    /// </summary>
    public class Accion_CambioEstado : PGAccionApartado
    {
        #region Valores por defecto

        /// <inheritdoc />
        public override int IDApartado => (int)TiposApartado.REC_Recurso_Listado;

        /// <inheritdoc />
        public override int Posicion => 1;

        /// <inheritdoc />
        public override string Grupo => Modulo_GestionRecursos.Properties.Resources.ApartadoRecurso_AccionEstadoGrupo;

        /// <inheritdoc />
        public override string Nombre => Properties.Resources.ApartadoRecurso_AccionCambioEstado;

        /// <inheritdoc />
        public override string Descripcion => Properties.Resources.ApartadoRecurso_AccionCambioEstadoDescripcion;

        /// <inheritdoc />
        public override Image Imagen =>
            ContenedorCliente.CrearIconoCompuesto(ContenedorCliente.ClaseDeEntidad("Entidad_Recurso"), PGTipoIcono.Editar,
                                                  TamañoImagenPorDefecto);

        /// <inheritdoc />
        public override bool RequiereIDEntidad => true;

        /// <inheritdoc />
        public override void EjecutarAccion(int? idEntidad, PGVentanaCliente ventana)
        {
            using Entidad_Recurso er = new Entidad_Recurso();
            // idEntidad is cast straight to int; RequiereIDEntidad is true, so the action expects
            // the resource id.
            er.Cargar((int) idEntidad);
            // The resource's current status is removed from the list handed to the dialog, so the
            // user can only move to a different status.
            var estados = er.ListaEstados;
            estados.Remove(er.RecursoActual.REC_TipoEstadoRecurso);
            // The new entry starts with the resource id and the current date and time; its status
            // is read back after GestionarEstadoRecurso succeeds.
            REC_HistoricoEstadoRecurso nuevoHistorico = new REC_HistoricoEstadoRecurso
                                                    {IDRecurso = er.ID.Value, Fecha = DateTime.Now};
            // Si las modificaciones son correctas, se actualiza la modificación en la Base de Datos, y en el propio dossier actual que dispone el recurso
            if(er.GestionarEstadoRecurso(nuevoHistorico, er.FechaUltimaModificacion, null, estados, true))
            {
                // The new entry's status becomes the resource's current status, and the entry
                // joins its history, so both are written by one SubmitChanges; when
                // GestionarEstadoRecurso returns false neither happens.
                er.RecursoActual.REC_TipoEstadoRecurso = nuevoHistorico.REC_TipoEstadoRecurso;
                er.RecursoActual.REC_HistoricoEstadoRecursos.Add(nuevoHistorico);
                er.DC.SubmitChanges();
                // Actualiza la ventana si es posible
                if(ventana is FEntidad_Recurso)
                    ((FEntidad_Recurso) ventana).ActualizarInfoRecurso(er);
            }
        }

        /// <inheritdoc />
        public override bool ModificaDatos => true;

        #endregion
    }

    /// <summary>
    /// Acción que edita (modifica o elimina) parte del histórico de estados del recurso
    /// </summary>
    public class Accion_GestionarHistoricoEstado : PGAccionApartado
    {
        #region Valores por defecto

        /// <inheritdoc />
        public override int IDApartado => (int)TiposApartado.REC_Recurso_Listado;

        /// <inheritdoc />
        public override int Posicion => 2;

        /// <inheritdoc />
        public override string Grupo => Modulo_GestionRecursos.Properties.Resources.ApartadoRecurso_AccionEstadoGrupo;

        /// <inheritdoc />
        public override string Nombre => Properties.Resources.ApartadoRecurso_AccionGestionHistoricoEstado;

        /// <inheritdoc />
        public override string Descripcion => Properties.Resources.ApartadoRecurso_AccionGestionHistoricoEstadoDescripcion;

        /// <inheritdoc />
        public override Image Imagen =>
            ContenedorCliente.CrearIconoCompuesto(PGNucleo.Properties.Resources.Historico, PGTipoIcono.Editar, TamañoImagenPorDefecto);

        /// <inheritdoc />
        public override bool RequiereIDEntidad => true;

        /// <inheritdoc />
        public override void EjecutarAccion(int? idEntidad, PGVentanaCliente ventana)
        {
            using Entidad_Recurso er = new Entidad_Recurso();
            // idEntidad is cast straight to int; RequiereIDEntidad is true, so the action expects
            // the resource id.
            er.Cargar((int) idEntidad);
            // The editing control receives this same Entidad_Recurso, and the save below goes
            // through that entity's er.DC.
            FGestionarHistoricoEstado control = new FGestionarHistoricoEstado();
            control.EntidadRecurso = er;
            using PGDialogoModal dialogo = new PGDialogoModal();
            // The title is filled with the resource's serial number; only an accepted dialog
            // (true) leads to saving, and cancelling submits nothing.
            if(dialogo.Mostrar(string.Format(Properties.Resources.ApartadoRecurso_BuscadorHistoricoEstadoTitulo,er.RecursoActual.NSerie), "", control))
            {
                // Actualiza el estado actual del recurso de ser necesario (siempre que haya algo en el histórico)
                if(er.RecursoActual.REC_HistoricoEstadoRecursos.Count>0)
                    er.RecursoActual.REC_TipoEstadoRecurso = er.EstadoUltimaModificacion;
                // Submitted even when the history is now empty; in that case the current status is
                // left as it was, not cleared.
                er.DC.SubmitChanges();
                // Actualiza la ventana si es posible
                if(ventana is FEntidad_Recurso)
                    ((FEntidad_Recurso) ventana).ActualizarInfoRecurso(er);
            }
        }

        /// <inheritdoc />
        public override bool ModificaDatos => true;

        #endregion
    }


    /// <summary>
    /// Acción que muestra el histórico de estados
    /// </summary>
    public class Accion_HistoricoEstado : PGAccionApartado
    {
        #region Valores por defecto

        /// <inheritdoc />
        public override int IDApartado => (int)TiposApartado.REC_Recurso_Listado;

        /// <inheritdoc />
        public override int Posicion => 3;

        /// <inheritdoc />
        public override string Grupo => Modulo_GestionRecursos.Properties.Resources.ApartadoRecurso_AccionEstadoGrupo;

        /// <inheritdoc />
        public override string Nombre => Properties.Resources.ApartadoRecurso_AccionMostrarHistoricoEstado;

        /// <inheritdoc />
        public override string Descripcion => Properties.Resources.ApartadoRecurso_AccionHistoricoEstadoDescripcion;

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
                using (PGVisorInformes visor = new PGVisorInformes())
                {
                    // The configuration is built from the loaded resource and provides the title
                    // and description set on the viewer just below.
                    PGConfigBuscador config = BuscadoresRecursos.DarBuscadorHistoricoEstado(er.RecursoActual);
                    visor.CargarInforme(config);
                    visor.MostrarBuscador = true;
                    visor.PermitirCambiarDeInforme = false;
                    visor.Titulo = config.Titulo;
                    visor.Descripcion = config.Descripcion;
                    // The search runs before ShowDialog so the window opens with the history
                    // already listed; ShowDialog blocks until it is closed.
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
