/*
 * Edits one resource record in a window with three categories: general data and assignment
 * summaries, a configuration group built from the resource type, and a grid of connected
 * resources. Load sets the labels and combo sources and then clears _CargandoVentana, so type
 * changes rebuild the configuration only from that point on. EscribirDatosEnControles fills the
 * groups from Recurso.RecursoActual. LeerDatosDeControles writes the edits back, including the
 * anti-passback zone rows, and ValidarControles checks them. PostGuardar reports the save to the
 * server. The HayCambios, HayCambiosEnConfiguracion and EsNuevo flags carry state from the read
 * and write calls into PostGuardar.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using BD;
using PGNucleo;
using PGNucleo.Controles;
using static PGNucleo.GestorClase;
using PAComun;
using System.Linq;
using PAComun.ConfiguracionRecursosXML;
using Modulo_GestionRecursos.Properties;
using PAComun.Clases;

namespace Modulo_GestionRecursos
{
	public partial class FEntidad_Recurso : PGVentanaEntidad, PGIFormularioEntidad
	{
		#region Propiedades
		/// <summary>
		/// Typed view of the base entity: the "as" cast yields null when Entidad is null or of
		/// another type. Most members below dereference it without a check, so they need a loaded
		/// Entidad_Recurso.
		/// </summary>
		private Entidad_Recurso Recurso
		{
			get
			{
				if (Entidad == null) return null;

				return Entidad as Entidad_Recurso;
			}
		}

        /// <summary>
        /// Set by LeerDatosDeControles when either editable group reports modified data. Cleared by
        /// EscribirDatosEnControles and PostGuardar. It decides whether PostGuardar sends an event.
        /// </summary>
        public bool HayCambios { get; set; }
        /// <summary>
        /// True when the last read found configuration edits. EscribirDatosEnControles checks it
        /// first and rebuilds the configuration group from the record before it is cleared.
        /// </summary>
        public bool HayCambiosEnConfiguracion { get; set; }
        /// <summary>
        /// Fixed when data is written into the controls: true while RecursoActual.ID is 0.
        /// PostGuardar uses it to choose between insert and modify.
        /// </summary>
        public bool EsNuevo { get; set; }
        #endregion

        #region PGIFormularioEntidad

        /// <summary>
        /// Sends a modification event only if something changed and the window was not opened from
        /// the zone tree. Insert or modify follows EsNuevo as it stood when the data was loaded,
        /// not the ID after saving.
        /// </summary>
        public override void PostGuardar()
        {
            if (HayCambios && !Recurso.AbiertoDesdeArbolDeZonas)
            {
                PAEvento_RecursoModificado evento = new PAEvento_RecursoModificado();
                if (EsNuevo)
                {
                    evento.AccionRealizada = PAEvento_RecursoModificado.TipoAccion.Insertar;
                }
                else evento.AccionRealizada = PAEvento_RecursoModificado.TipoAccion.Modificar;

                // Tells the server whether the type-specific configuration was part of the change,
                // separately from the general data.
                evento.ConfiguracionModificada = HayCambiosEnConfiguracion;

                evento.IDRecurso = Recurso.RecursoActual.ID;
                evento.IDRecursoPadre = Recurso.RecursoActual.IDRecursoPadre;
                // Converts the stored integer type ID to the system-type enum without a range
                // check. An ID with no enum member still passes through as a number.
                evento.IDTipoRecurso = (BD.REC_TipoRecurso.EnumTipoSistema)Recurso.RecursoActual.IDTipoRecurso;
               
                ContenedorCliente.EnviarEventoAlServidor(evento);
            }

            // Reset unconditionally, so a later save without edits sends nothing and is not
            // reported as an insert again.
            EsNuevo = false;
            HayCambios = false;
            HayCambiosEnConfiguracion = false;
        }

        public Type ClaseEntidad
        {
            get
            {
                return typeof(Entidad_Recurso);
            }
        }

        /// <summary>
        /// Loads the current record into every group and adjusts the layout to the resource type.
        /// Call order matters: the info group is filled first, then ActualizarInfoRecurso overrides
        /// the state combo, and HayCambiosEnConfiguracion is read before PostGuardar has a chance
        /// to clear it.
        /// </summary>
        public void EscribirDatosEnControles()
        {
            // A new data origin wrapping the current REC_Recurso is bound on every call, so a
            // reload after saving shows the same object instance.
            _GCInfoRecurso.OrigenDatos = new OrigenDatos_Objeto(typeof(REC_Recurso), Recurso.RecursoActual);

            // A saved record (ID not 0) keeps its type and state fixed. A new record (ID 0) lets
            // the user choose both and is flagged as new.
            if (Recurso.RecursoActual.ID != 0)
            {
                _GCInfoRecurso["IDTipoEstadoRecurso"].SoloLectura = true;
                _GCInfoRecurso["IDTipoRecurso"].SoloLectura = true;
                EsNuevo = false;
            }
            else
            {
                _GCInfoRecurso["IDTipoEstadoRecurso"].SoloLectura = false;
                _GCInfoRecurso["IDTipoRecurso"].SoloLectura = false;
                EsNuevo = true;
            }

            _GCInfoRecurso.EscribirDatosEnControles();

            ActualizarInfoRecurso(Recurso);

            CargarListaRecursosConectados();

            // Loading fills the controls, so any change seen until the next read is the user's
            // own.
            HayCambios = false;

            if (HayCambiosEnConfiguracion)
            {
                // Casting the combo value to int requires a selected type. Because the
                // configuration was edited and saved, it is rebuilt from the record's stored
                // configuration.
                ActualizarConfiguracionRecurso((int)_GCInfoRecurso["IDTipoRecurso"].Valor);
            }

            // Only terminals show the last-download group. The date is null when the terminal has
            // no download row.
            if (Recurso.RecursoActual.REC_TipoRecurso != null &&
                Recurso.RecursoActual.REC_TipoRecurso.ID == (int)REC_TipoRecurso.EnumTipoSistema.Terminal)
            {
                if (Recurso.RecursoActual.SAT_TerminalUltimaDescarga != null)
                {
                    _GCUltimaDescarga["FechaUltimaDescarga"].Valor = Recurso.RecursoActual.SAT_TerminalUltimaDescarga.FechaUltimaDescarga;
                }
                else
                {
                    _GCUltimaDescarga["FechaUltimaDescarga"].Valor = null;
                }

                // The Y coordinate marks which layout is active, so repeated calls do not shift
                // the group twice. Example: at Y=20 with height H, a terminal moves it to Y=98
                // with height H-78, and a later non-terminal brings it back to Y=20 with height H.
                // The bottom edge stays where it was.
                if (_GCConfiguracion.Location.Y != 98)
                {
                    _GCUltimaDescarga.Visible = true;
                    _GCConfiguracion.Location = new Point(20, 98);
                    _GCConfiguracion.Size = new Size(_GCConfiguracion.Size.Width, _GCConfiguracion.Size.Height - 78);
                }
            }
            else
            {
                if (_GCConfiguracion.Location.Y != 20)
                {
                    _GCUltimaDescarga.Visible = false;

                    _GCConfiguracion.Location = new Point(20, 20);
                    _GCConfiguracion.Size = new Size(_GCConfiguracion.Size.Width, _GCConfiguracion.Size.Height + 78);
                }
            }
            PGLog.LogInfoDebug("Inicio de carga de datos de la configuración ");            

                _GCConfiguracion.EscribirDatosEnControles();
                PGLog.LogInfoDebug("Fin de carga de datos de la configuración ");

            // A new record always opens on the first category, the general information page.
            if (Recurso.RecursoActual.ID == 0)
            {
                this.CategoriaSeleccionada = Categorias[0];
            }
            PGLog.LogInfoDebug("Fin de la escritura de la ventana");            
        }

        /// <summary>
        /// Copies both groups back into their bound objects and then onto the record. Change flags
        /// are taken from the groups' DatosModificados right after they read.
        /// </summary>
        public void LeerDatosDeControles()
        {
            _GCInfoRecurso.LeerDatosDeControles();
            _GCConfiguracion.LeerDatosDeControles();

            HayCambios = _GCInfoRecurso.DatosModificados || _GCConfiguracion.DatosModificados;
            HayCambiosEnConfiguracion = _GCConfiguracion.DatosModificados;

            // Looks up the full type object for the selected ID. First throws if no type in
            // ListaTipoRecurso matches, and the cast throws if nothing is selected.
            Recurso.RecursoActual.REC_TipoRecurso = Recurso.ListaTipoRecurso.First(x => x.ID == (int)_GCInfoRecurso["IDTipoRecurso"].Valor);

            // The configuration object in _ObjetoConfig is serialized back into the record only
            // when that group reports edits.
            if (_GCConfiguracion.DatosModificados)
            {
                Recurso.RecursoActual.EscribirConfiguracion(_ObjetoConfig.Objeto as ConfiguracionRecursoXML);
            }

            // Any exception thrown in this block is discarded, so reading finishes and the zone
            // rows stay as far as the block got.
            try
            {
                PLA_Zona zonaOrigen = null;
                PLA_Zona zonaDestino = null;
                if (_GCConfiguracion["ZonaOrigen"].Valor != null)
                {
                    zonaOrigen = Recurso.DC.PLA_Zonas.FirstOrDefault(x => x.ID == (int)_GCConfiguracion["ZonaOrigen"].Valor);
                }
                if (_GCConfiguracion["ZonaDestino"].Valor != null)
                {
                    zonaDestino = Recurso.DC.PLA_Zonas.FirstOrDefault(x => x.ID == (int)_GCConfiguracion["ZonaDestino"].Valor);
                }
                // With no origin zone, every zone-access row is removed. Clearing item.REC_Recurso
                // takes the row out of the collection, which is what lets the Count loop end.
                // DeleteOnSubmit queues its deletion for the next submit.
                if (zonaOrigen == null)
                {
                    while (Recurso.RecursoActual.ACC_Lector_ZonasAccesos.Count > 0)
                    {
                        ACC_Lector_ZonasAcceso item = Recurso.RecursoActual.ACC_Lector_ZonasAccesos.First();
                        item.REC_Recurso = null;
                        Recurso.DC.ACC_Lector_ZonasAccesos.DeleteOnSubmit(item);
                    }
                }
                else
                {
                    // With an origin zone, a single row is kept: the first existing row is reused
                    // or a new one is created. Its origin and destination are overwritten, and the
                    // destination may be null.
                    ACC_Lector_ZonasAcceso zonaAcceso = Recurso.RecursoActual.ACC_Lector_ZonasAccesos.FirstOrDefault();
                    if (zonaAcceso == null)
                    {
                        zonaAcceso = new ACC_Lector_ZonasAcceso();
                        Recurso.RecursoActual.ACC_Lector_ZonasAccesos.Add(zonaAcceso);
                    }

                    zonaAcceso.PLA_Zona = zonaOrigen;
                    zonaAcceso.IDZonaDestinoPLA_Zona = zonaDestino;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Zone rules: both empty is valid; a destination without an origin flags the origin field;
        /// an origin without a destination flags the destination field; identical zones flag the
        /// origin. Any exception while reading the zone fields counts as valid zones.
        /// </summary>
        public bool ValidarControles()
        {
            bool zonasValidas = true;
            try
            {
                if (_GCConfiguracion["ZonaOrigen"].Valor == null)
                {
                    if (_GCConfiguracion["ZonaDestino"].Valor == null)
                    {
                        zonasValidas = true;
                    }
                    else
                    {
                        _GCConfiguracion["ZonaOrigen"].Error = Properties.Resources.FEntidad_Recurso_SiSeleccionaUnaZonaDeDestinoEsNecesarioSelecci_Etc;
                        zonasValidas = false;
                    }
                }
                else if (_GCConfiguracion["ZonaDestino"].Valor != null)
                {
                    if (object.Equals(_GCConfiguracion["ZonaOrigen"].Valor, _GCConfiguracion["ZonaDestino"].Valor))
                    {
                        _GCConfiguracion["ZonaOrigen"].Error = Properties.Resources.FEntidad_Recurso_LaZonaDeOrigenNoPuedeSerLaMismaQueLaZonaDeDest_Etc;
                        zonasValidas = false;
                    }
                    else
                    {
                        zonasValidas = true;
                    }
                }
                else
                {
                    _GCConfiguracion["ZonaDestino"].Error = Properties.Resources.FEntidad_Recurso_SiSeleccionaUnaZonaDeOrigenEsNecesarioSeleccio_Etc;
                    zonasValidas = false;
                }
            }
            catch (Exception)
            {
                zonasValidas = true;
            }

            // The && operator short-circuits, so when the zones are invalid the field validations
            // of both groups do not run on this call.
            return zonasValidas && _GCConfiguracion.ValidarCampos() && _GCInfoRecurso.ValidarCampos();
        }
        #endregion


        /// <summary>
        /// The wrapper bound to _GCConfiguracion. LeerDatosDeControles takes the edited
        /// configuration object from here.
        /// </summary>
        private OrigenDatos_Objeto _ObjetoConfig;

        /// <summary>
        /// True until Load finishes, so _GCInfoRecurso_ValorCambiado ignores the values set while
        /// the form is being prepared.
        /// </summary>
        private bool _CargandoVentana = true;

        /// <summary>
        /// When PGVentana.InicializarComponentes is false, InitializeComponent is skipped and every
        /// designer field stays null.
        /// </summary>
        public FEntidad_Recurso()
        {
            if (!PGVentana.InicializarComponentes)
                return;
            
            InitializeComponent();
        }

		/// <summary>
		/// Fills the three read-only summaries and may override the state combo. The assignment
		/// text checks a person first, then a vehicle, then whether the type allows assignment at
		/// all.
		/// </summary>
		public void ActualizarInfoRecurso(Entidad_Recurso er)
		{
            PAC_Persona persona = er.RecursoActual.PAC_Persona;
            string asignadoA;
            if (persona != null)
            {
                // A person who is a worker is labelled as a worker even if also a client. Contact
                // is the fallback label, followed by the full name.
                if (persona.TRA_Trabajador != null)
                {
                    asignadoA = Resources.ApartadoRecurso_Trabajador;
                }
                else if (persona.CLI_Cliente != null)
                {
                    asignadoA = Resources.ApartadoRecurso_Cliente;
                }
                else
                {
                    asignadoA = Resources.ApartadoRecurso_Contacto;
                }
                asignadoA = asignadoA + " " + persona.DarNombreCompleto();
            }
            else
            {
                VIS_Vehiculo vehiculo = er.RecursoActual.VIS_Vehiculo;
                if (vehiculo != null)
                {
                    asignadoA = Resources.FEntidad_Recurso_VehiculoConMatricula + " " + vehiculo.Matricula;
                }
                else if (er.RecursoActual.REC_TipoRecurso == null)
                {
                    asignadoA = Resources.ApartadoRecurso_RecursoNoAsignado;
                }
                else if (!er.RecursoActual.REC_TipoRecurso.AsignableACliente && !er.RecursoActual.REC_TipoRecurso.AsignableATrabajador && !er.RecursoActual.REC_TipoRecurso.AsignableAVehiculo)
                {
                    asignadoA = Resources.ApartadoRecurso_RecursoNoAsignableAPersonas;
                }
                else
                {
                    asignadoA = Resources.ApartadoRecurso_RecursoNoAsignado;
                }
            }
            _GCAsignacion["Asignado"].Valor = asignadoA;

            // A zone gives the installation place. Without one, the type's Instalable flag decides
            // between "not installed" and "not installable", and a missing type counts as not
            // installable.
            PLA_Zona zona = er.RecursoActual.PLA_Zona;
            if (zona != null)
            {
                _GCInstalado["Instalado"].Valor = zona.Nombre;
            }
            else if (er.RecursoActual.REC_TipoRecurso == null)
            {
                _GCInstalado["Instalado"].Valor = Resources.ApartadoRecurso_RecursoNoInstalable;
            }
            else if (er.RecursoActual.REC_TipoRecurso.Instalable)
            {
                _GCInstalado["Instalado"].Valor = Resources.ApartadoRecurso_RecursoNoInstalado;
            }
            else
            {
                _GCInstalado["Instalado"].Valor = Resources.ApartadoRecurso_RecursoNoInstalable;
            }

            REC_Recurso recursoPadre = er.RecursoActual.IDRecursoPadreREC_Recurso;
            if (recursoPadre != null)
            {
                // The text is description, period and two spaces, the serial label, a space, then
                // the serial. Example: a parent described "Panel A" with serial "123" shows "Panel
                // A.  " + label + " 123".
                _GCAsociacion["Asociado"].Valor = string.Concat(recursoPadre.Descripcion, ".  ", Resources.ApartadoRecurso_BuscadorCampoNSerie, " ", recursoPadre.NSerie);
            }
            else if (er.RecursoActual.REC_TipoRecurso == null)
            {
                _GCAsociacion["Asociado"].Valor = Resources.FEntidad_Recurso_ElRecursoNoEstaAsociadoANingunRecurso;
            }
            else if (!er.RecursoActual.REC_TipoRecurso.AsignableARecurso)
            {
                _GCAsociacion["Asociado"].Valor = Resources.FEntidad_Recurso_ElRecursoNoSePuedeAsociarAOtrosRecursos;
            }
            else
            {
                _GCAsociacion["Asociado"].Valor = Resources.FEntidad_Recurso_ElRecursoNoEstaAsociadoANingunRecurso;
            }

            // When Entidad_Recurso supplies a state from the last modification, it replaces the
            // state just loaded from the record.
            REC_TipoEstadoRecurso estadoUltimaModificacion = er.EstadoUltimaModificacion;
            if (estadoUltimaModificacion != null)
            {
                _GCInfoRecurso["IDTipoEstadoRecurso"].Valor = estadoUltimaModificacion.ID;
            }
		}
        /// <summary>
        /// Puts a scanned code into the configuration only when the selected type is an RFID card.
        /// Without a selected type nothing happens.
        /// </summary>
        public void ActualizarCodigoRFID(string codigo)
        {
            if (_GCInfoRecurso["IDTipoRecurso"].Valor != null)
            {
                if((int)_GCInfoRecurso["IDTipoRecurso"].Valor == (int)BD.REC_TipoRecurso.EnumTipoSistema.TarjetaRFID)
                {
                    _GCConfiguracion["CodigoRFID"].Valor = codigo;
                }
            }
        }

        /// <summary>
        /// Sets the texts and combo sources once the form exists, then opens the way for
        /// type-change handling. Only the first two categories get a title and description here.
        /// </summary>
        private void FEntidad_Recurso_Load(object sender, EventArgs e)
        {
            if (Recurso.RecursoActual.REC_TipoRecurso != null &&
               Recurso.RecursoActual.REC_TipoRecurso.PAC_Imagen != null)
            {
                this.Imagen = Recurso.RecursoActual.REC_TipoRecurso.PAC_Imagen.LeerImagen();
            }
            Categorias[0].Titulo = Properties.Resources.ApartadoTipoRecurso_CategoriaInformacion;
            Categorias[0].Descripcion = Properties.Resources.ApartadoRecurso_Informacion_Desc;
            Categorias[1].Titulo = Properties.Resources.ApartadoRecurso_Configuracion;
            Categorias[1].Descripcion = Properties.Resources.ApartadoRecurso_Configuracion_Desc;

            // Repainting is held off while several labels and help texts change, then turned back
            // on.
            _GCInfoRecurso.SuspenderRepintado = true;
            _GCInfoRecurso.TextoCabecera = Properties.Resources.ApartadoRecurso_informacionRecurso;
            _GCInfoRecurso["NSerie"].Etiqueta = Properties.Resources.ApartadoRecurso_BuscadorCampoNSerie;
            _GCInfoRecurso["NSerie"].TextoAyuda = Properties.Resources.ApartadoRecurso_NSerie_Desc;
            _GCInfoRecurso["Descripcion"].Etiqueta = Properties.Resources.ApartadoTipoRecurso_BuscadorCampoDescripcion;
            _GCInfoRecurso["Descripcion"].TextoAyuda = Properties.Resources.ApartadoRecurso_Descripcion_Desc;
            _GCInfoRecurso["Observaciones"].Etiqueta = Properties.Resources.ApartadoRecurso_Observaciones;
            _GCInfoRecurso["Observaciones"].TextoAyuda = Properties.Resources.ApartadoRecurso_ObservacionesCambioEstado_Desc;
            _GCInfoRecurso["IDTipoRecurso"].Etiqueta = Properties.Resources.ModuloRecursos_BuscadorCampoTipoRecurso;
            _GCInfoRecurso["IDTipoRecurso"].TextoAyuda = Properties.Resources.ModuloRecursos_TipoRecurso_Desc;
            _GCInfoRecurso["IDTipoEstadoRecurso"].Etiqueta = Properties.Resources.ApartadoRecurso_Estado;
            _GCInfoRecurso["IDTipoEstadoRecurso"].TextoAyuda = Properties.Resources.ApartadoRecurso_EstadoRecurso_Desc;
            _GCInfoRecurso.SuspenderRepintado = false;

            _GCAsignacion.TextoCabecera = Properties.Resources.ApartadoRecurso_RecursoAsignadoA;
            _GCInstalado.TextoCabecera = Properties.Resources.ApartadoRecurso_RecursoInstaladoEn;


            _GCUltimaDescarga.SuspenderRepintado = true;
            _GCUltimaDescarga.TextoCabecera = Properties.Resources.ApartadoRecurso_FechaUltimaDescarga;
            _GCUltimaDescarga["FechaUltimaDescarga"].Etiqueta = Properties.Resources.ApartadoRecurso_FechaUltimaDescarga;
            _GCUltimaDescarga["FechaUltimaDescarga"].TextoAyuda = Properties.Resources.ApartadoRecurso_FechaUltimaDescarga_Desc;



            _GCConfiguracion.TextoCabecera = Properties.Resources.ApartadoRecurso_ConfiguracionRecurso;
            _GCUltimaDescarga.SuspenderRepintado = false;

            (_GCInfoRecurso["IDTipoEstadoRecurso"] as CampoCombo).SetDataSource(Recurso.ListaEstados, "Nombre", "ID");
            (_GCInfoRecurso["IDTipoRecurso"] as CampoCombo).SetDataSource(Recurso.ListaTipoRecurso, "Referencia", "ID");
			_PanelRecursosConectados.BotonExtra1Imagen =PGNucleo.Properties.Resources.Abrir;

            _DGVRecursosConectados.Rows.Clear();
            _CargandoVentana = false;
        }

        /// <summary>
        /// Reacts only to the type field after loading. Clearing the type empties the configuration
        /// fields; choosing one rebuilds them.
        /// </summary>
        private void _GCInfoRecurso_ValorCambiado(object sender, Campo campo, EventArgs e)
        {
            if (_CargandoVentana)
                return;
            
            if (campo.Nombre == "IDTipoRecurso")
            {
                if (campo.Valor == null)
                {
                    _GCConfiguracion.Configuracion.Clear();
                    return;
                }

                ActualizarConfiguracionRecurso((int)campo.Valor);
            }
        }

        /// <summary>
        /// Opens the card reader modally. Only on OK is the trimmed code written to CodigoRFID, and
        /// the dialog is disposed in both cases.
        /// </summary>
        private void Boton_Click(object sender, CampoBoton campo, EventArgs e)
        {
            FLeerTarjeta f = new FLeerTarjeta();
            if(f.ShowDialog() == DialogResult.OK)
            {
                _GCConfiguracion["CodigoRFID"].Valor = f.Codigo.Trim();
            }
            f.Dispose();
        }
        /// <summary>
        /// Same flow using the UHF reader, wired for TAG_Vehiculos configurations.
        /// </summary>
        private void Boton_ClickUhf(object sender, CampoBoton campo, EventArgs e)
        {
            FLeerUHF f = new FLeerUHF();
            if (f.ShowDialog() == DialogResult.OK)
            {
                _GCConfiguracion["CodigoRFID"].Valor = f.Codigo.Trim();
            }
            f.Dispose();
        }
        /// <summary>
        /// Same flow using the MiFare reader, still writing into the CodigoRFID field.
        /// </summary>
        private void Boton_ClickMiFare(object sender, CampoBoton campo, EventArgs e)
        {
            FLeerMiFare f = new FLeerMiFare();
            if (f.ShowDialog() == DialogResult.OK)
            {
                _GCConfiguracion["CodigoRFID"].Valor = f.Codigo.Trim();
            }
            f.Dispose();
        }

        /// <summary>
        /// Muestra la configuración del tipo elegido: la del recurso si es de ese tipo, si no una nueva de la clase que nombra el tipo
        /// </summary>
        private void ActualizarConfiguracionRecurso(int idTipoRecurso)
        {
            // First throws when the ID is not in ListaTipoRecurso. Switching back to the record's
            // own type restores its stored configuration, not a fresh one.
            REC_TipoRecurso tipo = Recurso.ListaTipoRecurso.First(x => x.ID == idTipoRecurso);
            MostrarConfiguracionRecurso(Recurso.RecursoActual.IDTipoRecurso == idTipoRecurso ? Recurso.RecursoActual.LeerConfiguracion() : tipo.NuevaConfiguracion(), idTipoRecurso);
        }

        /// <summary>
        /// Binds a configuration object to the configuration group and adds extra fields by kind: a
        /// reader button for RFID or MiFare devices, or zone combos for types registered as
        /// readers.
        /// </summary>
        private void MostrarConfiguracionRecurso(ConfiguracionRecursoXML objeto, int IDTipoRecurso)
        {
            PGLog.LogInfoDebug("iniciando creación de configuración");
            // With no configuration object for the type, the group is emptied and its fields
            // repositioned, and _ObjetoConfig keeps its previous value.
            if (objeto == null)
            {
                _GCConfiguracion.Configuracion.Clear();

                _GCConfiguracion.ActualizarPosicionCampos();

                return;
            }

            
            // If an object was already bound, the group control is disposed and a new one takes
            // its place. It gets the old size and location and the designer's property values, and
            // is added to PanelCategoria2. The field now points to the new control.
            if (_GCConfiguracion.Objeto != null)
            {
                PGLog.LogInfoDebug("Borrando objeto de configuracion anterior");
                Size sizeconfiguracion = _GCConfiguracion.Size;
                Point posicionconf = _GCConfiguracion.Location;
                _GCConfiguracion.Dispose();
                _GCConfiguracion = new GestorClase();
                this._GCConfiguracion.AutoValidate = System.Windows.Forms.AutoValidate.Disable;
                this._GCConfiguracion.BackColor = System.Drawing.Color.Transparent;
                this._GCConfiguracion.ImagenCabecera = null;
                this._GCConfiguracion.MostrarCabecera = true;
            
                this._GCConfiguracion.MostrarColumnaChecks = false;
                this._GCConfiguracion.Name = "_GCConfiguracion";
                this._GCConfiguracion.OrigenDatos = null;
                this._GCConfiguracion.SeparacionCabecera = 13;
                this._GCConfiguracion.SeparacionVertical = 3;
                this._GCConfiguracion.SoloLectura = false;
                this._GCConfiguracion.Size = sizeconfiguracion;
                this._GCConfiguracion.Location = posicionconf;
                this._GCConfiguracion.TextoCabecera = Properties.Resources.ApartadoRecurso_ConfiguracionRecurso;
                this.PanelCategoria2.Controls.Add(this._GCConfiguracion);
                PGLog.LogInfoDebug("Objeto anterior de configuracion borrado");
            }
            PGLog.LogInfoDebug("Suspender repintado = true");
            _GCConfiguracion.SuspenderRepintado = true;
            PGLog.LogInfoDebug("Fin de Suspender repintado = true");
            // Kept in _ObjetoConfig so LeerDatosDeControles can serialize the same edited
            // instance.
            _ObjetoConfig = new OrigenDatos_Objeto(objeto.GetType(), objeto);
            _GCConfiguracion.OrigenDatos = _ObjetoConfig;
            PGLog.LogInfoDebug("Objeto cargado");            

                // Fields for the bound object are generated here, before the button or zone fields
                // below are inserted or appended.
                _GCConfiguracion.RegenerarConfiguracionDefectoFast();
                PGLog.LogInfoDebug("Configuracion por defecto regenerada");

            

            if (objeto is Dispositivo_RFID || objeto.GetType().IsSubclassOf(typeof(Dispositivo_RFID)))
            {
                CampoBoton btn = new CampoBoton();
                btn.Nombre = "LeerCodigo";
                btn.Etiqueta = Properties.Resources.FEntidad_Recurso_LeerCodigoRFIDUtilizandoUnLector;
                btn.Visible = true;
                btn.EnOrigenDatos = false;
                btn.TextoAyuda = Properties.Resources.FEntidad_Recurso_PulseElBotonParaAbrirUnaVentanaQueLePermitiraLeerElCodigoRFIDDeUnaTarjeta;
                btn.TextoBoton = Properties.Resources.FEntidad_Recurso_PulseAquiParaLeerElCodigoRFIDDeUnaTarjeta;
                // Vehicle tags are read with the UHF dialog; other RFID devices use the card
                // dialog. The button goes to index 2 in the field list.
                if(objeto is TAG_Vehiculos)
                {
                    btn.Click += Boton_ClickUhf;
                }
                else
                {
                    btn.Click += Boton_Click;
                }
                
                _GCConfiguracion.Configuracion.Insert(2, btn);
            }
            else if (objeto is Dispositivo_MiFare || objeto.GetType().IsSubclassOf(typeof(Dispositivo_MiFare)))
            {
                CampoBoton btn = new CampoBoton();
                btn.Nombre = "LeerCodigoMiFare";
                btn.Etiqueta = Properties.Resources.FEntidad_Recurso_LeerCodigoMiFareUtilizandoUnLector;
                btn.Visible = true;
                btn.EnOrigenDatos = false;
                btn.TextoAyuda = Properties.Resources.FEntidad_Recurso_PulseElBotonParaAbrirUnaVentanaQueLePermitiraLeerElCodigoMiFareDeUnaTarjeta;
                btn.TextoBoton = Properties.Resources.FEntidad_Recurso_PulseAquiParaLeerElCodigoMiFareDeUnaTarjeta;
                btn.Click += Boton_ClickMiFare;

                _GCConfiguracion.Configuracion.Insert(2, btn);
            }
            else
            {
                // Reader types get anti-passback combos. They are marked EnOrigenDatos false, so
                // their values are not in the configuration object and LeerDatosDeControles
                // handles them separately.
                if (Recurso.DC.ACC_TipoRecursoLectors.Select(x => x.IDTipoRecurso).Contains(IDTipoRecurso))
                {
                    _GCConfiguracion.Configuracion.Add(new CampoRotulo(Properties.Resources.FEntidad_Recurso_ConfiguracionDeAccesosAntiPassback));

                    CampoCombo lookup = new CampoCombo();
                    lookup.Nombre = "ZonaOrigen";
                    lookup.Etiqueta = Properties.Resources.FEntidad_Recurso_ZonaDeOrigen;
                    lookup.TextoAyuda = Properties.Resources.FEntidad_Recurso_ZonaEnLaQueSeEncuentraElUsuarioAntesDePasarPor_Etc;
                    lookup.Visible = true;
                    lookup.EnOrigenDatos = false;

                    _GCConfiguracion.Configuracion.Add(lookup);
                    // The choices are zones of the door type, fetched and listed by name. Each
                    // choice shows the zone name and stores its ID.
                    lookup.SetDataSource(Recurso.DC.PLA_Zonas.Where(x=>x.IDTipoZona == (int)BD.PLA_TipoZona.EnumTipoSistema.Puerta).
                        ToList().Select(x => { return new ParCombo(x.Nombre, x.ID); }).OrderBy(x=>x.Texto).ToList(), "Texto", "Valor");

                    lookup = new CampoCombo();
                    lookup.Nombre = "ZonaDestino";
                    lookup.Etiqueta = Properties.Resources.FEntidad_Recurso_ZonaDeDestino;
                    lookup.TextoAyuda = Properties.Resources.FEntidad_Recurso_ZonaALaQueSeLlegaTrasPasarPorElLectorSiSeRelle_Etc;
                    lookup.Visible = true;
                    lookup.EnOrigenDatos = false;

                    _GCConfiguracion.Configuracion.Add(lookup);
                    lookup.SetDataSource(Recurso.DC.PLA_Zonas.Where(x => x.IDTipoZona == (int)BD.PLA_TipoZona.EnumTipoSistema.Puerta).
                        ToList().Select(x => { return new ParCombo(x.Nombre, x.ID); }).OrderBy(x => x.Texto).ToList(), "Texto", "Valor");

                    // Preselects both combos from the first zone-access row, matching the single
                    // row that LeerDatosDeControles maintains.
                    if (Recurso.RecursoActual.ACC_Lector_ZonasAccesos.Count > 0)
                    {
                        _GCConfiguracion["ZonaOrigen"].Valor = Recurso.RecursoActual.ACC_Lector_ZonasAccesos.First().PLA_Zona.ID;
                        _GCConfiguracion["ZonaDestino"].Valor = Recurso.RecursoActual.ACC_Lector_ZonasAccesos.First().IDZonaDestinoPLA_Zona.ID;
                    }
                }

            }

            PGLog.LogInfoDebug("Suspender repintado = false");
            _GCConfiguracion.SuspenderRepintado = false;
            PGLog.LogInfoDebug("Fin de Suspender repintado = false");

        }


        /// <summary>
        /// Rebuilds the grid from scratch out of the record's REC_Recurso_REC_Recursos collection,
        /// one row per entry.
        /// </summary>
        private void CargarListaRecursosConectados()
        {
            _DGVRecursosConectados.Rows.Clear();
            
            foreach (REC_Recurso recurso in Recurso.RecursoActual.REC_Recurso_REC_Recursos)
            {
                InsertarEntradaRecursoConectado(recurso);
            }
		}

        private void InsertarEntradaRecursoConectado(REC_Recurso recurso)
        {
            // Rows.Add(1) returns the new row's index. The REC_Recurso is stored in Tag so the
            // open button can find it later.
            DataGridViewRow dgvRow = _DGVRecursosConectados.Rows[_DGVRecursosConectados.Rows.Add(1)]; ;
            dgvRow.Tag = recurso;
                       

            dgvRow.Cells["Col_Tipo"].Value = recurso.REC_TipoRecurso.Referencia;
            dgvRow.Cells["Col_Nombre"].Value = recurso.Nombre;
            dgvRow.Cells["Col_Descripcion"].Value = recurso.Descripcion;
            // The type image is scaled to a 30 by 30 bitmap. The type and its image must exist,
            // because both are dereferenced here.
            dgvRow.Cells["Col_Imagen"].Value = PGUtilidades.GenerarBitmapDeImagen(recurso.REC_TipoRecurso.PAC_Imagen.LeerImagen(), new Size(30, 30));
        }

        /// <summary>
        /// Opens the selected connected resource in its own entity window by ID, and does nothing
        /// without a current row.
        /// </summary>
        private void PanelRecursosConectados_BotonExtra1Pulsado(object sender)
        {
            if (_DGVRecursosConectados.CurrentRow == null)
                return;
            if (_DGVRecursosConectados.CurrentRow.Index<0)
                return;

            ContenedorCliente.AbrirVentanaEntidad (ContenedorCliente.ClaseDeEntidad ("Entidad_Recurso") , (_DGVRecursosConectados.CurrentRow.Tag as REC_Recurso).ID);
        }

	}
}
