/*
 * Frees a resource from the person whose record is open. The person is checked in a short-lived
 * data context that is closed before the user picks, in a modal search, one of that person's
 * assigned resources. The chosen resource is loaded into an Entidad_Recurso, its assignment is
 * cleared by passing null as the person, and the change is saved. Name, description and image are
 * taken from a plain Accion_LiberarRecurso instance.
 */
using System.Linq;
using BD;
using PGNucleo;
using PAComun;
using PAComun.Clases.Recursos;
using PGNucleo.Clases.Areas.PGBuscador;

namespace Modulo_GestionRecursos
{
    public abstract class Accion_LiberarRecursoDesdeFichaPersona : PGAccionApartado
    {
        #region Variables

        /// <summary>
        /// Used only to borrow the labels and image of the general release action.
        /// </summary>
        Accion_LiberarRecurso lr = new Accion_LiberarRecurso();

        #endregion

        #region Propiedades

        public override string Grupo
        {
            get { return Properties.Resources.ApartadoRecurso_Titulo; }
        }

        public override string Nombre
        {
            get { return lr.Nombre; }
        }

        public override string Descripcion
        {
            get { return lr.Descripcion; }
        }

        public override System.Drawing.Image Imagen
        {
            get { return lr.Imagen; }
        }

        public override bool RequiereIDEntidad
        {
            get { return true; }
        }

        #endregion

        #region Métodos

        public override void EjecutarAccion(int? idEntidad, PGVentanaCliente ventana)
        {
            // Declared outside the using block so the person's full name is still available for
            // the search after the context is disposed.
            PAC_Persona persona;
            using (BDDataContext dc = new BDDataContext())
            {
                persona = dc.PAC_Personas.FirstOrDefault(x => x.ID == (int)idEntidad);
                if (persona == null)
                {
                    PGMessageBox.Avisar(Properties.Resources.Acciones_Apartado_NoSeHaPodidoEncontrarElElementoSeleccionado, Properties.Resources.ApartadoRecurso_AccionLiberarRecurso);
                    return;
                }
            }

            int? idRecurso = base.ContenedorCliente.BuscarElementoModal(BuscadoresRecursos.DarBuscadorRecursosAsignadosAPersonas((int)idEntidad, persona.NombreCompleto));
            if (!idRecurso.HasValue)
                return;

            using (Entidad_Recurso edc = new Entidad_Recurso())
            {
                edc.Cargar(idRecurso);

                // Passing null as the person clears the assignment the resource holds.
                AsignacionRecurso.AsignarRecursoPersona(edc.RecursoActual, null, false);
                edc.DC.SubmitChanges();

                PGMessageBox.Informar(Properties.Resources.ApartadoRecurso_RecursoLiberadoOK, Properties.Resources.ApartadoRecurso_AccionLiberarRecurso);
            }
        }

        public override bool ModificaDatos
        {
            get { return true; }
        }

        #endregion
    }
}
