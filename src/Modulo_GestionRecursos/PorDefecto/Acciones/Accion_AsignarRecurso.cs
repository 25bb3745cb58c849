/*
 * Assigns a resource, loaded by its id, to a worker, client, contact, contractor or vehicle that
 * the user picks in a modal search. The abstract base runs the shared flow in EjecutarAccion. It
 * checks Asignable, asks for confirmation when the resource already has a person or vehicle, gets
 * the target id from DaIDPersona, and rejects the current holder. It then looks the person up in
 * the resource's own data context and submits only when AsignacionRecurso.AsignarRecursoPersona
 * succeeds. Each subclass supplies the eligibility flag and the search to use. The vehicle
 * subclass replaces the whole flow with a vehicle search and AsignarRecursoVehiculo.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using BD;
using PAComun;
using PAComun.Clases.Recursos;
using PGNucleo;

namespace Modulo_GestionRecursos
{
    /// <summary>
    /// Template for the assignment actions: subclasses decide only whether the resource type
    /// accepts their kind of target and how the target id is picked, while EjecutarAccion below
    /// performs every check and the saving.
    /// </summary>
    public abstract class Accion_AsignarRecurso : PGAccionApartado
    {
        /// <summary>
        /// Reads the loaded resource and says whether its type accepts this kind of target; it is
        /// checked before any question or search, so an ineligible resource stops with a warning
        /// and nothing opens.
        /// </summary>
        public abstract bool Asignable(Entidad_Recurso er);

        /// <summary>
        /// Lets the user choose the target and returns its id in PAC_Personas, or null when nothing
        /// is chosen, in which case EjecutarAccion ends without changes.
        /// </summary>
        public abstract int? DaIDPersona();

        #region Valores por defecto

        /// <inheritdoc />
        public override int IDApartado => (int)TiposApartado.REC_Recurso_Listado;

        /// <inheritdoc />
        public override string Grupo => Modulo_GestionRecursos.Properties.Resources.ApartadoRecurso_AccionAsignarGrupo;

        /// <inheritdoc />
        public override bool RequiereIDEntidad => true;

        /// <inheritdoc />
        public override void EjecutarAccion(int? idEntidad, PGVentanaCliente ventana)
        {
            Entidad_Recurso er = new Entidad_Recurso();
            // idEntidad is cast straight to int; RequiereIDEntidad is true, so the action is
            // expected to be invoked with the id of the resource row.
            er.Cargar((int) idEntidad);
            if(!Asignable(er))
            {
                // The warning text and caption are shared by every subclass that uses this base
                // flow, whatever its target kind.
                PGMessageBox.Avisar(Properties.Resources.ApartadoRecurso_AccionAsignarNoATrabajadores, Modulo_GestionRecursos.Properties.Resources.ModuloRecursos_VistaAsignacionRecursos);
                return;
            }
            // A resource counts as already assigned when it is linked to either a person or a
            // vehicle; the user must confirm before it is reassigned, and answering no ends the
            // action untouched.
            if(er.RecursoActual.PAC_Persona != null || er.RecursoActual.VIS_Vehiculo != null)
            {
                if(!PGMessageBox.Preguntar(Properties.Resources.ApartadoRecurso_AccionAsignarRecursoYaAsignado, Modulo_GestionRecursos.Properties.Resources.ModuloRecursos_VistaAsignacionRecursos))
                    return;
            }
            // The search opens only after the confirmation, and a null result (search closed
            // without a choice) returns before anything is modified.
            int? id = DaIDPersona();
            if(id == null)
                return;
            // Choosing the person who already holds the resource only shows a notice; nothing is
            // written or submitted.
            if(er.RecursoActual.PAC_Persona != null && id == er.RecursoActual.IDPersona)
            {
                PGMessageBox.Informar(Properties.Resources.ApartadoRecurso_RecursoAsignadoMismaPersona,
                                      Modulo_GestionRecursos.Properties.Resources.ModuloRecursos_VistaAsignacionRecursos);
                return;
            }
            // The person is fetched through the resource's own context er.DC, so the link made
            // below is saved by the same SubmitChanges; an id with no matching row yields null and
            // an error message.
            var p = er.DC.PAC_Personas.FirstOrDefault(x => x.ID == id);
            if(p == null)
            {
                PGMessageBox.Error(Properties.Resources.ModuloRecurso_ErrorAsignacionPersonaDesconocida, Modulo_GestionRecursos.Properties.Resources.ModuloRecursos_VistaAsignacionRecursos);
                return;
            }
            // Changes are submitted and success reported only when AsignarRecursoPersona returns
            // true; on false the method ends without a message and without submitting.
            if(AsignacionRecurso.AsignarRecursoPersona(er.RecursoActual, p))
            {
                er.DC.SubmitChanges();
                PGMessageBox.Informar(Properties.Resources.ApartadoRecurso_RecursoAsignadoOK, Modulo_GestionRecursos.Properties.Resources.ModuloRecursos_VistaAsignacionRecursos);
                // The resource window is refreshed only when the action was started from an
                // FEntidad_Recurso; from any other caller the call is skipped.
                if(ventana != null && ventana is FEntidad_Recurso)
                    ((FEntidad_Recurso) ventana).ActualizarInfoRecurso(er);
            }
        }

        /// <inheritdoc />
        public override bool ModificaDatos => true;

        #endregion
    }


    /// <summary>
    /// Acción que asigna un recurso a un trabajador
    /// </summary>
    public class Accion_AsignarRecursoATrabajador : Accion_AsignarRecurso
    {
        #region Valores por defecto

        /// <inheritdoc />
        public override int Posicion => 1;

        /// <inheritdoc />
        public override string Nombre => Properties.Resources.ApartadoRecurso_AccionAsignarATrabajador;

        /// <inheritdoc />
        public override string Descripcion => Properties.Resources.ApartadoRecurso_AccionAsignarATrabajadorDescripcion;

        /// <inheritdoc />
        public override Image Imagen =>
            ContenedorCliente.CrearIconoCompuesto(ContenedorCliente.ClaseDeEntidad("Entidad_Trabajador"),
                                                  PGTipoIcono.Añadir, TamañoImagenPorDefecto);

        /// <inheritdoc />
        public override bool Asignable(Entidad_Recurso er)
        {
            // Eligibility comes from the worker flag on the resource's type, so it is decided per
            // type, not per resource.
            return er.RecursoActual.REC_TipoRecurso.AsignableATrabajador;
        }

        /// <inheritdoc />
        public override int? DaIDPersona()
        {
            // Opens the worker search modally; the id it returns, or null on cancel, feeds the
            // base flow.
            return ContenedorCliente.BuscarElementoModal(Buscadores.DeTrabajadores());
        }


        #endregion
    }


    /// <summary>
    /// Acción que asigna un recurso a un cliente
    /// </summary>
    public class Accion_AsignarRecursoACliente : Accion_AsignarRecurso
    {
        #region Valores por defecto

        /// <inheritdoc />
        public override int Posicion => 2;

        /// <inheritdoc />
        public override string Nombre => Properties.Resources.ApartadoRecurso_AccionAsignarACliente;

        /// <inheritdoc />
        public override string Descripcion => Properties.Resources.ApartadoRecurso_AccionAsignarAClienteDescripcion;

        /// <inheritdoc />
        public override Image Imagen =>
            ContenedorCliente.CrearIconoCompuesto(ContenedorCliente.ClaseDeEntidad("Entidad_Cliente"),
                                                  PGTipoIcono.Añadir, TamañoImagenPorDefecto);

        /// <inheritdoc />
        public override bool Asignable(Entidad_Recurso er)
        {
            // Eligibility comes from the client flag on the resource's type.
            return er.RecursoActual.REC_TipoRecurso.AsignableACliente;
        }

        /// <inheritdoc />
        public override int? DaIDPersona()
        {
            // Opens the client search modally; its id or null goes back to the base flow.
            return ContenedorCliente.BuscarElementoModal(Buscadores.DeClientes);
        }

        /// <inheritdoc />
        public override List<int> ModulosRequeridos => new List<int> { 3000 };

        #endregion
    }


    /// <summary>
    /// Acción que asigna un recurso a un contacto
    /// </summary>
    public class Accion_AsignarRecursoAContacto : Accion_AsignarRecurso
    {
        #region Valores por defecto

        /// <inheritdoc />
        public override int Posicion => 3;

        /// <inheritdoc />
        public override string Nombre => Properties.Resources.ApartadoRecurso_AccionAsignarAContacto;

        /// <inheritdoc />
        public override string Descripcion => Properties.Resources.ApartadoRecurso_AccionAsignarAContacto_Desc;

        /// <inheritdoc />
        public override Image Imagen =>
            ContenedorCliente.CrearIconoCompuesto(ContenedorCliente.ClaseDeEntidad("Entidad_Contacto"),
                                                  PGTipoIcono.Añadir, TamañoImagenPorDefecto);

        /// <inheritdoc />
        public override bool Asignable(Entidad_Recurso er)
        {
            // Eligibility comes from the contact flag on the resource's type.
            return er.RecursoActual.REC_TipoRecurso.AsignableAContacto;
        }

        /// <inheritdoc />
        public override int? DaIDPersona()
        {
            // Opens the contact search modally; its id or null goes back to the base flow.
            return ContenedorCliente.BuscarElementoModal(Buscadores.DeContactos);
        }

        /// <inheritdoc />
        public override List<int> ModulosRequeridos => new List<int> { 14000 };

        #endregion
    }


    /// <summary>
    /// Acción que asigna un recurso a un vehículo
    /// </summary>
    public class Accion_AsignarRecursoAVehiculo : Accion_AsignarRecurso
    {
        #region Valores por defecto

        /// <inheritdoc />
        public override int Posicion => 5;

        /// <inheritdoc />
        public override string Nombre => Properties.Resources.Acciones_Apartado_AsignarAVehiculo;

        /// <inheritdoc />
        public override string Descripcion => Properties.Resources.Acciones_Apartado_PermiteAsignarUnRecursoAUnVehiculo;

        /// <inheritdoc />
        public override Image Imagen =>
            ContenedorCliente.CrearIconoCompuesto(ContenedorCliente.ClaseDeEntidad("Entidad_Vehiculo"),
                                                  PGTipoIcono.Añadir, TamañoImagenPorDefecto);

        /// <inheritdoc />
        public override bool Asignable(Entidad_Recurso er)
        {
            // Eligibility comes from the vehicle flag on the resource's type.
            return er.RecursoActual.REC_TipoRecurso.AsignableAVehiculo;
        }

        // No se utiliza, pero obligatorio para la clase base
        /// <inheritdoc />
        public override int? DaIDPersona()
        {
            // Always null; this class overrides EjecutarAccion and its flow never calls
            // DaIDPersona.
            return null;
        }

        /// <inheritdoc />
        public override void EjecutarAccion(int? idEntidad, PGVentanaCliente ventana)
        {
            // Mirrors the base flow step by step but targets VIS_Vehiculos instead of persons,
            // with vehicle-specific warning, notice and error texts.
            Entidad_Recurso er = new Entidad_Recurso();
            er.Cargar((int) idEntidad);
            if(!Asignable(er))
            {
                PGMessageBox.Avisar(Properties.Resources.Acciones_Apartado_ElRecursoNoSePuedeAsignarAVehiculos, Modulo_GestionRecursos.Properties.Resources.ModuloRecursos_VistaAsignacionRecursos);
                return;
            }
            // The already-assigned test is the same as for persons: a person or a vehicle link
            // both trigger the confirmation.
            if(er.RecursoActual.PAC_Persona != null || er.RecursoActual.VIS_Vehiculo != null)
            {
                if(!PGMessageBox.Preguntar(Properties.Resources.ApartadoRecurso_AccionAsignarRecursoYaAsignado, Modulo_GestionRecursos.Properties.Resources.ModuloRecursos_VistaAsignacionRecursos))
                    return;
            }
            // The vehicle is picked in the vehicle search; null ends the action before anything
            // changes.
            int? id = ContenedorCliente.BuscarElementoModal(Buscadores.BuscadorVehiculos);
            if(id == null)
                return;
            // Compares against IDVehiculo; picking the vehicle that already holds the resource
            // only informs the user.
            if(er.RecursoActual.VIS_Vehiculo != null && id == er.RecursoActual.IDVehiculo)
            {
                PGMessageBox.Informar(Properties.Resources.Acciones_Apartado_ElRecursoYaEstabaAsignadoAEseVehiculo,
                                      Modulo_GestionRecursos.Properties.Resources.ModuloRecursos_VistaAsignacionRecursos);
                return;
            }
            // Looked up in er.DC for the same reason as the person lookup: the later SubmitChanges
            // must see the new link.
            var v = er.DC.VIS_Vehiculos.FirstOrDefault(x => x.ID == id);
            if(v == null)
            {
                PGMessageBox.Error(Properties.Resources.Acciones_Apartado_ElVehiculoAlQueSeDeseaAsignarElRecursoNoExiste_Etc, Modulo_GestionRecursos.Properties.Resources.ModuloRecursos_VistaAsignacionRecursos);
                return;
            }
            // Arguments go vehicle first, resource second, the reverse of AsignarRecursoPersona; a
            // false result returns without submitting or showing a message.
            if(!AsignacionRecurso.AsignarRecursoVehiculo(v, er.RecursoActual))
                return;
            er.DC.SubmitChanges();
            PGMessageBox.Informar(Properties.Resources.ApartadoRecurso_RecursoAsignadoOK, Modulo_GestionRecursos.Properties.Resources.ModuloRecursos_VistaAsignacionRecursos);
            if(ventana != null && ventana is FEntidad_Recurso)
                ((FEntidad_Recurso) ventana).ActualizarInfoRecurso(er);
        }

        /// <inheritdoc />
        public override List<int> ModulosRequeridos => new List<int> { 14000 };

        #endregion
    }


    /// <summary>
    /// Acción que asigna un recurso a un contrata
    /// </summary>
    public class Accion_AsignarRecursoAContrata : Accion_AsignarRecurso
    {
        #region Valores por defecto

        /// <inheritdoc />
        public override int Posicion => 4;

        /// <inheritdoc />
        public override string Nombre => Properties.Resources.ApartadoRecurso_AccionAsignarAContrata;

        /// <inheritdoc />
        public override string Descripcion => Properties.Resources.ApartadoRecurso_AccionAsignarAContrataDescripcion;

        /// <inheritdoc />
        public override Image Imagen =>
            ContenedorCliente.CrearIconoCompuesto(ContenedorCliente.ClaseDeEntidad("Entidad_Empleado"),
                                                  PGTipoIcono.Añadir, TamañoImagenPorDefecto);

        /// <inheritdoc />
        public override bool Asignable(Entidad_Recurso er)
        {
            return er.RecursoActual.REC_TipoRecurso.AsignableAContrata;
        }

        /// <inheritdoc />
        public override int? DaIDPersona()
        {
            // Opens the contractor employee search modally; its id or null goes back to the base
            // flow.
            return ContenedorCliente.BuscarElementoModal(Buscadores.DeEmpleadosContratas);
        }

        /// <inheritdoc />
        public override List<int> ModulosRequeridos => new List<int> { 19000 };

        #endregion
    }
}
