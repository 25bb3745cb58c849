/*
 * Assigns a resource to the person whose record is open. A subclass supplies the resource ID
 * through DaIDRecurso, and the resource is loaded into an Entidad_Recurso. The person ID is
 * derived from the entity ID, and after checks and confirmations the assignment is made and saved
 * through the resource's own data context. The action stops silently when no resource is picked.
 * It stops with a message when the resource already belongs to the same person, when the user
 * declines reassignment or when the person is not found.
 */
using System.Linq;
using PGNucleo;
using PAComun;
using PAComun.Clases.Recursos;
using BD;

namespace Modulo_GestionRecursos
{
    /// <summary>
    /// Acción para asignar recursos a trabajadores, directamente desde su ficha
    /// </summary>
    public abstract class Accion_AsignarRecursoDesdeFichaPersona : PGAccionApartado
    {
        #region Métodos

        /// <summary>
        /// Supplies the resource to assign. Returning null cancels the action before anything is
        /// loaded. Each subclass shown opens a modal assignable-resource search with its own flag
        /// set.
        /// </summary>
        public abstract int? DaIDRecurso();

        #endregion

        #region Propiedades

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
            int? idRecurso = DaIDRecurso();
            if (!idRecurso.HasValue)
                return;

            using (Entidad_Recurso edc = new Entidad_Recurso())
            {
                edc.Cargar(idRecurso);

                int? idPersona = GetIdPersonaPorIdEntidad(idEntidad);

                // An existing holder leads to a warning or a question. For example, a resource
                // held by person 12, opened from record 12, warns and stops. The same resource
                // held by person 15 asks whether to reassign it. An unassigned resource goes
                // straight to assignment.
                if (edc.RecursoActual.IDPersona.HasValue)
                {
                    if (edc.RecursoActual.IDPersona.Value == idPersona.Value)
                    {
                        PGMessageBox.Avisar(Properties.Resources.ApartadoRecurso_RecursoAsignadoMismaPersona, Properties.Resources.ModuloRecursos_VistaAsignacionRecursos);
                        return;
                    }
                    else if (!PGMessageBox.Preguntar(Properties.Resources.ApartadoRecurso_AccionAsignarRecursoYaAsignado, Properties.Resources.ModuloRecursos_VistaAsignacionRecursos))
                    {
                        return;
                    }
                }

                // The person is read through edc.DC, the context that also holds the loaded
                // resource, so the single SubmitChanges below persists what AsignarRecursoPersona
                // changes.
                PAC_Persona persona = edc.DC.PAC_Personas.FirstOrDefault(x => x.ID == (int)idPersona);
                if (persona == null)
                {
                    PGMessageBox.Error(Properties.Resources.ModuloRecurso_ErrorAsignacionPersonaDesconocida, Properties.Resources.ModuloRecursos_VistaAsignacionRecursos);
                    return;
                }

                AsignacionRecurso.AsignarRecursoPersona(edc.RecursoActual, persona, false);

                edc.DC.SubmitChanges();

                PGMessageBox.Informar(Properties.Resources.ApartadoRecurso_RecursoAsignadoOK, Properties.Resources.ModuloRecursos_VistaAsignacionRecursos);
            }
        }

        public override bool ModificaDatos
        {
            get { return true; }
        }

        /// <summary>
        /// Maps the record's entity ID to a person ID. By default they are the same number. The
        /// method is virtual so a subclass can map them differently.
        /// </summary>
        protected virtual int? GetIdPersonaPorIdEntidad(int? idEntidad)
        {
            return idEntidad;
        }

        #endregion
    }
}
