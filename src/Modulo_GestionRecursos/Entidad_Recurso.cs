/*
 * Loads, creates, validates and deletes a single resource row through the LINQ to SQL data
 * context. The loaded or new resource is kept in one field that almost every member reads, so
 * CargarBD or NuevoBD must run before the rest. Validation checks licence limits, serial-number
 * uniqueness and the zone configuration. Deletion first asks the user about the zone, the assigned
 * person and connected child resources. After a saved resource is deleted, PostEliminar sends an
 * event through the client container. A modal dialog lets the user add or edit state-history
 * entries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PGNucleo;
using PGNucleo.Clases;
using PGNucleo.Clases.Areas;
using BD;
using System.Windows.Forms;
using System.Data.Linq;
using PAComun;
using PAComun.ConfiguracionRecursosXML;
using PAComun.Clases.Recursos;
using PAComun.Clases;

namespace Modulo_GestionRecursos
{
    public class Entidad_Recurso : PGEntidadBD
    {
        /// <summary>
        /// Holds the resource every member works on. It stays null until CargarBD or NuevoBD
        /// assigns it.
        /// </summary>
        private REC_Recurso _RecursoActual = null;
        public REC_Recurso RecursoActual
        {
            get
            {
                return _RecursoActual;
            }
            set
            {
                _RecursoActual = value;
            }
        }

        /// <summary>
        /// Indica que el recurso se edita desde el árbol de zonas, que valida la configuración con sus propios recursos
        /// </summary>
        public bool AbiertoDesdeArbolDeZonas { get; set; }

        /// <summary>
        /// Recursos configurados en el árbol de zonas desde el que se abre el recurso
        /// </summary>
        public List<ValidacionRecurso.RecursoConfiguracion> ListaConfiguracionRecursos { get; set; }

        // Listas

        public List<REC_TipoRecurso> ListaTipoRecurso
        {
            get
            {
                // Runs a fresh query and builds a new list sorted by Referencia on every read.
                return Buscadores.GetListaTiposRecurso(DC).OrderBy(x => x.Referencia).ToList();
            }
        }
       
        public List<REC_TipoEstadoRecurso> ListaEstados
        {
            get
            {
                return DC.REC_TipoEstadoRecursos.OrderBy(x => x.Nombre).ToList();
            }
        }

        public DateTime FechaUltimaModificacion
        {
            get
            {
                // Queries the stored history table, so entries added in this context but not yet
                // submitted are not seen. The newest Fecha for the current resource wins.
                return DC.REC_HistoricoEstadoRecursos
                    .OrderByDescending(x => x.Fecha)
                    .Where(x => x.IDRecurso == this.RecursoActual.ID).FirstOrDefault().Fecha;
            }
        }

        public REC_TipoEstadoRecurso EstadoUltimaModificacion
        {
            get
            {
                // Uses the entity's own association instead, so it also sees unsubmitted entries
                // such as the one NuevoBD adds. It returns null when there are none.
                if (this.RecursoActual.REC_HistoricoEstadoRecursos.Count == 0)
                {
                    return null;
                }
                else
                {
                    return this.RecursoActual.REC_HistoricoEstadoRecursos.OrderByDescending(x => x.Fecha).First().REC_TipoEstadoRecurso;
                }

            }
        }

        // Funciones sobreescritas PGEntidadBD

        public override void PostEliminar(PGIContenedorCliente contenedorCliente)
        {
            // An ID of 0 means the resource was never submitted, so there is nothing for other
            // clients to hear about.
            if (this.RecursoActual.ID != 0)
            {
                PAEvento_RecursoModificado evento = new PAEvento_RecursoModificado();
                evento.AccionRealizada = PAEvento_RecursoModificado.TipoAccion.Eliminado;
                evento.ConfiguracionModificada = false;
                evento.IDRecurso = this.RecursoActual.ID;
                evento.IDRecursoPadre = this.RecursoActual.IDRecursoPadre;
                // The stored integer type id is cast straight to the system enum.
                evento.IDTipoRecurso = (REC_TipoRecurso.EnumTipoSistema)this.RecursoActual.IDTipoRecurso;

                // Enviar evento de recurso modificado a todos los clientes
                contenedorCliente.EnviarEventoAlServidor(evento);
            }
        }

        //ABM

        public override void CargarBD(int id)
        {
            // The stored rows are searched first.
            this._RecursoActual = this.DC.REC_Recursos.Where(x => x.ID == id).FirstOrDefault();

            if (_RecursoActual == null)
            {
                // es posible que aun no exista el recurso en BD, intentamos buscarlo en los insert del contexto
                // esto es muy ineficiente pero es la única forma de asegurar que no creamos un recurso duplicado
                _RecursoActual = (REC_Recurso)this.DC.GetChangeSet().Inserts.FirstOrDefault(x => x.GetType() == typeof(REC_Recurso) && ((REC_Recurso)x).ID == id);
            }

            // Throws when neither the database nor the pending inserts hold the id.
            if (_RecursoActual == null || _RecursoActual.ID != id)
            {
                throw new PGExcepcion_ElementoNoEncontrado();
            }
        }
        public override int? ID
        {
            // Requires CargarBD or NuevoBD to have run first. It reads 0 for a resource that has
            // not been submitted yet.
            get { return _RecursoActual.ID; }
        }

        public override PGNucleo.Clases.Areas.PGBuscador.PGConfigBuscador ConfiguracionBuscador
        {
            get { return Buscadores.DeRecursos(); }
        }
        public override void NuevoBD()
        {
            this._RecursoActual = new REC_Recurso();
            // Only queued for insert; nothing is written until SubmitChanges.
            this.DC.REC_Recursos.InsertOnSubmit(RecursoActual);

            // asignar estado inicial
            REC_TipoEstadoRecurso estado = DC.REC_TipoEstadoRecursos.FirstOrDefault(x => x.ID == -1);
            if (estado == null)
            {
                // por algún error no existía, recuperamos uno existente para no dar error
                estado = this.DC.REC_TipoEstadoRecursos.First();
            }

            // Adds a history entry dated now, with the creation remark from the resource strings,
            // so the new resource starts with a current state.
            RecursoActual.NuevoEstadoRecurso(estado,
                                             DateTime.Now,
                                             Modulo_GestionRecursos.Properties.Resources.ApartadoRecurso_ObservacionesCreacionRecurso);
        }

        public override bool Eliminar(int id)
        {
            // An unsaved resource returns false without touching the database or asking anything.
            if (_RecursoActual.ID != 0)
            {
                // eliminar si no se usa
                try
                {
                    // Use elsewhere blocks deletion outright, before any question is asked.
                    if (_RecursoActual.EstaEnUso(DC))
                    {
                        PGMessageBox.Avisar("El recurso está siendo utilizado y no se puede eliminar del sistema");
                        return false;
                    }

                    // The questions come in order: zone, then person, then children. Answering no
                    // to any of them cancels the whole deletion with false.
                    if (this.RecursoActual.PLA_Zona != null)
                    {
                        if (PGMessageBox.Preguntar(Modulo_GestionRecursos.Properties.Resources.ApartadoRecurso_PreguntarEliminarRecursoInstalado,
                                                Modulo_GestionRecursos.Properties.Resources.ModuloRecursos_Titulo) == false)
                            return false;
                    }
                    if (this.RecursoActual.PAC_Persona != null)
                    {
                        if (PGMessageBox.Preguntar(Modulo_GestionRecursos.Properties.Resources.ApartadoRecurso_PreguntarEliminarRecursoAsignado,
                                                Modulo_GestionRecursos.Properties.Resources.ModuloRecursos_Titulo) == false)
                            return false;
                    }

                    if (_RecursoActual.REC_Recurso_REC_Recursos.Count > 0)
                    {
                        if(PGMessageBox.Preguntar(Modulo_GestionRecursos.Properties.Resources.Entidad_Recurso_ElRecursoActualTieneVariosRecursosConectadosAE_Etc,
                            Modulo_GestionRecursos.Properties.Resources.ModuloRecursos_Titulo))
                        {
                            // Detaches each child from its zone and its parent. The loop ends only
                            // because clearing the parent reference drops the child from this
                            // collection.
                            while (_RecursoActual.REC_Recurso_REC_Recursos.Count > 0)
                            {
                                _RecursoActual.REC_Recurso_REC_Recursos.First().PLA_Zona = null;
                                _RecursoActual.REC_Recurso_REC_Recursos.First().IDRecursoPadreREC_Recurso = null;
                            }
                                
                        }
                        else
                            return false;
                    }
                    // The detached children and the deletion go to the database in a single
                    // SubmitChanges.
                    _RecursoActual.EliminarDeBD(DC);
                    this.DC.SubmitChanges();
                    return true;
                }
                catch (Exception ex)
                {
                    // Any failure in the block, including one raised during the dialogs, is
                    // rethrown as PGExcepcion_EliminarElemento carrying only the message.
                    throw new PGExcepcion_EliminarElemento(ex.Message);
                }
            }
            else
            {
                return false;
            }

        }
        public override void Validar()
        {
            // Si estás añadiendo un nuevo recurso comprueba que la aplicación no esté en modo de desarrollo
            if (RecursoActual.ID == 0 && !ValidacionRecurso.ValidarTotalRecursosInstalados(this.DC))
            {
                // This check applies only to a new resource (ID 0). Edits to existing ones skip
                // it.
                throw new Exception(PAComun.Properties.Resources.Recursos_LaAplicacionEstaEnModoDeDesarrolloPorLoTantoSe_Etc);
            }

            // Comprueba que se puede instalar el recurso por la licencia
            int idTipoRecurso = this.RecursoActual.IDTipoRecurso;

            // Si estamos añadiendo un lector ZKTeco que trabaja en modo presencia añadimos a las comprobaciónes el id del ZKTeco presencia
            if(idTipoRecurso == (int)REC_TipoRecurso.EnumTipoSistema.LectorZKTeco)
            {
                // LeerConfiguracion's result is cast to the reader configuration, which assumes
                // the type id matched the ZKTeco reader.
                LectorZKTeco configLector = (LectorZKTeco)this.RecursoActual.LeerConfiguracion();
                if(configLector.TipoLector == LectorZKTeco.TipoLectorZKTeco.Presencia)
                {
                    // A reader in presence mode is counted against
                    // PGLicencia.IDLectorZKTeco_Presencia instead of its own type id, so the two
                    // modes draw on separate licence counts.
                    idTipoRecurso = PGLicencia.IDLectorZKTeco_Presencia;
                }
            }

            // The last argument says whether the resource is installed in a zone (IDZona set).
            if (!ValidacionRecurso.ValidarNumRecursosTipoExcedido(this.DC, idTipoRecurso, this.RecursoActual.IDZona != null))
            {
                throw new Exception(PAComun.Properties.Resources.LicenciaExcedidaTipoRecurso);
            }

            // No puede existir dos recursos del mismo tipo y número de serie
            if(DC.REC_Recursos.FirstOrDefault(x => x != this.RecursoActual && x.NSerie == this.RecursoActual.NSerie && x.IDTipoRecurso == this.RecursoActual.IDTipoRecurso) != null)
            {
                // A clash means another resource has the same type and the same NSerie. The serial
                // is appended to the message after ": ".
                throw new Exception(Modulo_GestionRecursos.Properties.Resources.Entidad_Recurso_YaExisteUnRecursoDeEseTipoConElMismoNumeroDeSerie + ": " + this.RecursoActual.NSerie);
            }

            // Opened from the zone tree, the check uses the tree's ListaConfiguracionRecursos and
            // wraps this resource in a RecursoConfiguracion. Otherwise the entity itself is
            // checked.
            if (this.AbiertoDesdeArbolDeZonas)
            {
                ValidacionRecurso.ValidarConfiguracion(this.DC, new ValidacionRecurso.RecursoConfiguracion(this.RecursoActual), this.RecursoActual.PLA_Zona, this.RecursoActual.PLA_Zona != null, this.RecursoActual.IDRecursoPadreREC_Recurso, this.ListaConfiguracionRecursos);
            }
            else
            {
                ValidacionRecurso.ValidarConfiguracion(this.DC, this.RecursoActual, this.RecursoActual.PLA_Zona, this.RecursoActual.PLA_Zona != null, this.RecursoActual.IDRecursoPadreREC_Recurso);
            }
        }
        public override string NombreTipo
        {
            get { return Modulo_GestionRecursos.Properties.Resources.ApartadoRecurso_Recurso; }
        }
        public override string NombreElemento
        {
            // For example, type name "A" and serial "7" give "A 7".
            get { return String.Format("{0} {1}", this._RecursoActual.REC_TipoRecurso.Nombre, this._RecursoActual.NSerie); }
        }

        // Peticiones de usuario
        public bool GestionarEstadoRecurso(REC_HistoricoEstadoRecurso her, DateTime? fechaMin, DateTime? fechaMax, 
                                          List<REC_TipoEstadoRecurso> listaEstados, bool nuevo)
        {
            // The form receives the allowed states, the date bounds and the history entry it
            // edits.
            FCambioEstadoRecurso control = new FCambioEstadoRecurso();
            control.ListaEstados = listaEstados;
            control.FechaMinima = fechaMin;
            control.FechaMaxima = fechaMax;
            control.OrigenDatos = her;

            PGDialogoModal dlg = new PGDialogoModal();
            // The accept handler decides whether pressing accept closes the dialog.
            dlg.OnAceptar += new PGDialogoModal.Delegate_General(CambioEstado_OnAceptar);
            string titulo = "";
            if (nuevo)
            {
                titulo = Modulo_GestionRecursos.Properties.Resources.ApartadoRecurso_NuevoCambioEstado;
            }
            else
            {
                titulo = Modulo_GestionRecursos.Properties.Resources.ApartadoRecurso_EditandoCambioEstado;
            }
            // The result of Mostrar is returned as is, and the dialog is disposed before
            // returning.
            bool resultado = dlg.Mostrar(titulo, "", control);
            dlg.Dispose();
            return resultado;
        }

        private bool CambioEstado_OnAceptar(object sender)
        {
            PGDialogoModal modal = sender as PGDialogoModal;
            // Returning false keeps the dialog open. The form's controls are read into the entry
            // only after its own validation passes.
            if ((modal.Control as FCambioEstadoRecurso).Validar())
            {
                (modal.Control as FCambioEstadoRecurso).LeerDatosDeControles();
                return true;
            }
            else
            {
                return false;
            }
        }
    }
}
