/*
 * Lets the user find a resource by typing or reading its code, and optionally create a new
 * resource of a chosen type and assign it, or an existing one, to a person. Load opens a data
 * context, caches every resource code in memory, fixes the person when IDPersona was preset, and
 * fills the grid's context menu and the type combo. Each change to the code box filters the cached
 * list into the grid, and the reader buttons and grid double-click work by setting that box. The
 * host calls Validar and then RealizarAcciones, which creates and/or assigns using the shared
 * context, submits once and reports the result.
 */
#pragma warning disable 1591

namespace Modulo_GestionRecursos
{
	using System;
	using System.Collections.Generic;
	using System.Drawing;
	using System.Windows.Forms;
	using PGNucleo;
	using ComponentFactory.Krypton.Toolkit;
    using PGNucleo.Controles;
    using BD;
    using System.Linq;
    using PAComun;
    using PAComun.ConfiguracionRecursosXML.UCR;
    using PAComun.Clases.Recursos;


    /// <summary>
    /// Clase FBuscarRecursoPorCodigo.
    /// </summary>
    public partial class FBuscarRecursoPorCodigo : KryptonForm
	{
		#region Propiedades

		/// <summary>
		/// Must be set before the form loads: Load uses it to build the menu icons, and the menu,
		/// person and record actions use it to open windows and searches.
		/// </summary>
		public PGIContenedorCliente ContenedorCliente { get; set; }

		#endregion

		#region Variables

		/// <summary>
		/// Created in Load and disposed in Dispose; every lookup and the final SubmitChanges go
		/// through this one context, so entities fetched here are tracked for submission.
		/// </summary>
		private BDDataContext _DC;

        /// <summary>
        /// Filled once in Load and read by the search and by the duplicate-code check, so typing
        /// never queries the database.
        /// </summary>
        private List<RecursoCodigo> _ListaRecursoCodigo;

        /// <summary>
        /// Target person for assignment, taken either from IDPersona at load or from the person
        /// search; null means none has been chosen.
        /// </summary>
        private PAC_Persona _Persona;

        /// <summary>
        /// Resource acted on by RealizarAcciones: either the newly created one or the one in the
        /// selected grid row.
        /// </summary>
        private REC_Recurso _Recurso;

        // Tengo que almacenar esta informacion en una clase diferente porque si no me tira el LINQ al hacer filtros
        private class RecursoCodigo
        {
            /// <summary>
            /// Resource that owns the code; also stored in each grid row's Tag, where the
            /// context-menu actions and RealizarAcciones read it.
            /// </summary>
            public REC_Recurso Recurso { get; set; }
            /// <summary>
            /// Held in upper case, so searches and the duplicate check compare against an
            /// upper-cased input.
            /// </summary>
            public string Codigo { get; set; }
            /// <summary>
            /// Person the resource is assigned to; null when unassigned, which the grid shows as an
            /// empty cell.
            /// </summary>
            public PAC_Persona Persona { get; set; }
        }

        #endregion

        #region Constructores

        public FBuscarRecursoPorCodigo()
		{
			InitializeComponent();
		}

		#endregion

		#region Eventos

		private void FBuscarRecursoPorCodigo_Load(object sender, EventArgs e)
		{
			_DC = new BDDataContext();

            // The cache has to exist before anything can set the code box, because each change to
            // that box searches the cache.
            CargarListaRecursoCodigo();

            ActualizarNombrePersonaBoton();

            // -1 is the default meaning no preset person; IDPersona therefore has to be set before
            // the form loads. When set, the person is locked by disabling the picker and
            // assignment is pre-checked.
            if (_IDPersona != -1)
            {
                _Persona = _DC.PAC_Personas.FirstOrDefault(x => x.ID == _IDPersona);
                _BPersona.Enabled = false;
                _CH_AsignarRecurso.Checked = true;
                ActualizarNombrePersonaBoton();
            }

            using (KryptonContextMenuHeading cabecera = new KryptonContextMenuHeading(Properties.Resources.FBuscarRecursoPorCodigo_Elementos))
            {
                _DGVRecursos.InsertarItem(cabecera);
            }
            // Each menu item gets a click handler and a predicate; the predicates return false
            // when no row is current, and for the person item also when the row has no person.
            _DGVRecursos.InsertarItem(Properties.Resources.FBuscarRecursoPorCodigo_AbrirFichaDelRecurso,
                                      Properties.Resources.FBuscarRecursoPorCodigo_AbreLaFichaDelRecursoSeleccionado,
                                      ContenedorCliente.CrearIconoCompuesto(ContenedorCliente.ClaseDeEntidad("Entidad_Recurso"), PGTipoIcono.Mostrar, new Size(24, 24)),
                                      null,
                                      itemAbrirRecurso_Click,
                                      ActivarBotonRecurso);
            _DGVRecursos.InsertarItem(Properties.Resources.FBuscarRecursoPorCodigo_AbrirFichaDeLaPersona,
                                      Properties.Resources.FBuscarRecursoPorCodigo_AbreLaFichaDeLaPersonaALaQueEstaAsignadoElRecu_Etc,
                                      ContenedorCliente.CrearIconoCompuesto(ContenedorCliente.ClaseDeEntidad("Entidad_Contacto"), PGTipoIcono.Mostrar, new Size(24, 24)),
                                      null,
                                      itemAbrirPersona_Click,
                                      ActivarBotonPersona);

            PGLog.LogInfo("Cargando ParCombo");
            // Only these ten resource types can be created here; each is looked up by its fixed
            // ID, and its Referencia becomes the visible text while the type entity itself is the
            // value.
            List<ParCombo> tiposRecurso = new List<ParCombo>();
            REC_TipoRecurso tipo;
            tipo = _DC.REC_TipoRecursos.FirstOrDefault(x => x.ID == (int)REC_TipoRecurso.EnumTipoSistema.UCR);
            tiposRecurso.Add(new ParCombo(tipo.Referencia, tipo));
            tipo = _DC.REC_TipoRecursos.FirstOrDefault(x => x.ID == (int)REC_TipoRecurso.EnumTipoSistema.TelefonoDECT);
            tiposRecurso.Add(new ParCombo(tipo.Referencia, tipo));
            tipo = _DC.REC_TipoRecursos.FirstOrDefault(x => x.ID == (int)REC_TipoRecurso.EnumTipoSistema.TarjetaRFID);
            tiposRecurso.Add(new ParCombo(tipo.Referencia, tipo));
            tipo = _DC.REC_TipoRecursos.FirstOrDefault(x => x.ID == (int)REC_TipoRecurso.EnumTipoSistema.TarjetaMiFare);
            tiposRecurso.Add(new ParCombo(tipo.Referencia, tipo));
            tipo = _DC.REC_TipoRecursos.FirstOrDefault(x => x.ID == (int)REC_TipoRecurso.EnumTipoSistema.TagVehiculo);
            tiposRecurso.Add(new ParCombo(tipo.Referencia, tipo));
            tipo = _DC.REC_TipoRecursos.FirstOrDefault(x => x.ID == (int)REC_TipoRecurso.EnumTipoSistema.TagLocalizacion);
            tiposRecurso.Add(new ParCombo(tipo.Referencia, tipo));
            tipo = _DC.REC_TipoRecursos.FirstOrDefault(x => x.ID == (int)REC_TipoRecurso.EnumTipoSistema.PulseraLocalizacion);
            tiposRecurso.Add(new ParCombo(tipo.Referencia, tipo));
            tipo = _DC.REC_TipoRecursos.FirstOrDefault(x => x.ID == (int)REC_TipoRecurso.EnumTipoSistema.TagLocalizacionPulsador);
            tiposRecurso.Add(new ParCombo(tipo.Referencia, tipo));
            tipo = _DC.REC_TipoRecursos.FirstOrDefault(x => x.ID == (int)REC_TipoRecurso.EnumTipoSistema.TagLocalizacionWifi);
            tiposRecurso.Add(new ParCombo(tipo.Referencia, tipo));
            tipo = _DC.REC_TipoRecursos.FirstOrDefault(x => x.ID == (int)REC_TipoRecurso.EnumTipoSistema.TagLocalizacionBLE);
            tiposRecurso.Add(new ParCombo(tipo.Referencia, tipo));

            // Sorted by display text; clearing the selection afterwards forces the user to pick a
            // type, which Validar checks when creation is requested.
            _CBNuevoRecurso.DataSource = tiposRecurso.OrderBy(x => x.Texto).ToList();
            _CBNuevoRecurso.DisplayMember = "Texto";
            _CBNuevoRecurso.ValueMember = "Valor";
            _CBNuevoRecurso.SelectedItem = null;
            PGLog.LogInfo("Fin");
        }


        /// <summary>
        /// Checks the checkbox combination before RealizarAcciones runs, warning and returning
        /// false at the first rule broken: creation needs a type and a non-empty code, assignment
        /// of an existing resource needs a selected row, and any assignment needs a person.
        /// </summary>
        public bool Validar()
        {
            if (_CH_CrearRecurso.Checked)
            {
                if (_CBNuevoRecurso.SelectedItem == null)
                {
                    PGMessageBox.Avisar(Properties.Resources.FBuscarRecursoPorCodigo_ParaCrearUnNuevoRecursoDebeSeleccionarUnTipoDe_Etc);
                    return false;
                }
                if (_CH_CrearRecurso.Checked)
                {
                    if (string.IsNullOrEmpty(_ECodigo.Text))
                    {
                        PGMessageBox.Avisar(Properties.Resources.FBuscarRecursoPorCodigo_ParaCrearUnNuevoRecursoDebeIntroducirElCodigoQ_Etc);
                        return false;
                    }
                }
            }
            // When creating, no row is needed because the new resource is the one assigned.
            if (!_CH_CrearRecurso.Checked && _CH_AsignarRecurso.Checked)
            {
                if (_DGVRecursos.CurrentRow == null || _DGVRecursos.CurrentRow.Index < 0)
                {
                    PGMessageBox.Avisar(Properties.Resources.FBuscarRecursoPorCodigo_ParaAsignarUnRecursoAUnaPersonaDebeSeleccionar_Etc);
                    return false;
                }
            }
            if (_CH_AsignarRecurso.Checked)
            {
                if (_Persona == null)
                {
                    PGMessageBox.Avisar(Properties.Resources.FBuscarRecursoPorCodigo_ParaAsignarElRecursoAUnaPersonaDebeSeleccionar_Etc);
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Expects Validar to have returned true. Picks the resource (new or from the selected row)
        /// together with its code and current holder for the messages, optionally assigns it after
        /// checking the person's kind and asking for confirmation, submits the context and shows a
        /// summary. Failures and cancellations surface as exceptions for the caller to display.
        /// </summary>
        public void RealizarAcciones()
        {
            string codigo;
            string nombre;
            if (_CH_CrearRecurso.Checked)
            {
                // SelectedValue is the REC_TipoRecurso stored as the combo value in Load; its ID
                // chooses the factory, and all five location-tag kinds share one factory that also
                // receives the type.
                switch ((_CBNuevoRecurso.SelectedValue as REC_TipoRecurso).ID)
                {
                    case (int)REC_TipoRecurso.EnumTipoSistema.TagLocalizacionBLE:
                    case (int)REC_TipoRecurso.EnumTipoSistema.TagLocalizacionWifi:
                    case (int)REC_TipoRecurso.EnumTipoSistema.PulseraLocalizacion:
                    case (int)REC_TipoRecurso.EnumTipoSistema.TagLocalizacionPulsador:
                    case (int)REC_TipoRecurso.EnumTipoSistema.TagLocalizacion:
                        _Recurso = CreacionRecursos.CrearTagLocalizacion(_ECodigo.Text, _CBNuevoRecurso.SelectedValue as REC_TipoRecurso);
                        break;
                    case (int)REC_TipoRecurso.EnumTipoSistema.TagVehiculo:
                        _Recurso = CreacionRecursos.CrearTagVehiculo(_ECodigo.Text);
                        break;
                    case (int)REC_TipoRecurso.EnumTipoSistema.UCR:
                        _Recurso = CreacionRecursos.CrearRecursoUCR(_ECodigo.Text, TipoModeloUCR.UCR2003);
                        break;
                    case (int)REC_TipoRecurso.EnumTipoSistema.TelefonoDECT:
                        _Recurso = CreacionRecursos.CrearRecursoDECT(_ECodigo.Text);
                        break;
                    case (int)REC_TipoRecurso.EnumTipoSistema.TarjetaRFID:
                        _Recurso = CreacionRecursos.CrearRecursoTarjeta(_ECodigo.Text);
                        break;
                    case (int)REC_TipoRecurso.EnumTipoSistema.TarjetaMiFare:
                        _Recurso = CreacionRecursos.CrearRecursoTarjetaMiFare(_ECodigo.Text);
                        break;
                    default:
                        break;
                }
                try
                {
                    Cursor.Current = Cursors.WaitCursor;
                    _Recurso.REC_TipoRecurso = _CBNuevoRecurso.SelectedValue as REC_TipoRecurso;
                    // Any exception from reading or validating the configuration, or from the
                    // duplicate check, goes to the catch below, which rethrows after resetting the
                    // cursor.
                    _Recurso.LeerConfiguracion().ValidarConfiguracion();

                    // A code counts as taken only for the same type. Example: if "A1" exists as an
                    // RFID card, typing "a1" for an RFID card throws, while "a1" as a MiFare card
                    // passes.
                    if(_ListaRecursoCodigo.Any(x=>x.Codigo==_ECodigo.Text.ToUpper() && x.Recurso.IDTipoRecurso == _Recurso.REC_TipoRecurso.ID))
                    {
                        throw new Exception(Properties.Resources.FBuscarRecursoPorCodigo_CodigoExiste);
                    }
                    codigo = _ECodigo.Text;
                    // A newly created resource has no holder yet, so the confirmation shows it as
                    // unassigned.
                    nombre = "(" + Properties.Resources.FBuscarRecursoPorCodigo_NoAsignado + ")";
                    Cursor.Current = Cursors.Default;
                }
                catch (Exception ex)
                {
                    _DC.REC_Recursos.InsertOnSubmit(_Recurso);
                    _Recurso.EliminarDeBD(_DC);
                    Cursor.Current = Cursors.Default;
                    throw ex; //Para que lo capture la ventana y mueste el error
                }
            }
            else
            {
                if (_DGVRecursos.CurrentRow == null)
                {
                    throw new Exception(Properties.Resources.ErrorNoHayFilasSeleccionadas);
                }
                // Code and current holder come from the row's Tag, so the confirmation dialog can
                // show who holds the resource before it is reassigned.
                _Recurso = (_DGVRecursos.CurrentRow.Tag as RecursoCodigo).Recurso;
                codigo = (_DGVRecursos.CurrentRow.Tag as RecursoCodigo).Codigo;
                if ((_DGVRecursos.CurrentRow.Tag as RecursoCodigo).Persona == null)
                {
                    nombre = "(" + Properties.Resources.FBuscarRecursoPorCodigo_NoAsignado + ")";
                }
                else
                {
                    nombre = (_DGVRecursos.CurrentRow.Tag as RecursoCodigo).Persona.NombreCompleto;
                }
            }

            if (_CH_AsignarRecurso.Checked)
            {          
                
                // A person with neither a worker nor a client record counts as a contact. A person
                // who is both worker and client must pass both checks, so the type has to be
                // assignable to each.
                bool trabajador = _Persona.TRA_Trabajador != null;
                bool cliente = _Persona.CLI_Cliente != null;
                bool contacto = !trabajador && !cliente;
                if (trabajador && !_Recurso.REC_TipoRecurso.AsignableATrabajador)
                {
                    throw new Exception(Properties.Resources.FBuscarRecursoPorCodigo_LosRecursosDeEsteTipoSoloPuedenAsignarseATraba_Etc);
                }
                if (cliente && !_Recurso.REC_TipoRecurso.AsignableACliente)
                {
                    throw new Exception(Properties.Resources.FBuscarRecursoPorCodigo_LosRecursosDeEsteTipoSoloPuedenAsignarseAClien_Etc);
                }
                if (contacto && !_Recurso.REC_TipoRecurso.AsignableAContacto)
                {
                    throw new Exception(Properties.Resources.FBuscarRecursoPorCodigo_LosRecursosDeEsteTipoSoloPuedenAsignarseAConta_Etc);
                }
                // Answering no throws the cancellation message, so SubmitChanges below is never
                // reached and nothing is saved.
                if (!PGMessageBox.Preguntar(Properties.Resources.FBuscarRecursoPorCodigo_ElSiguienteRecursoSeVaAAsignarA + " " + _Persona.NombreCompleto + " :\n"
                     + "\n"
                     + "       -" + Properties.Resources.ModuloRecursos_BuscadorCampoTipoRecurso + " : " + _Recurso.REC_TipoRecurso.Nombre + "\n"
                     + "       -" + Properties.Resources.FBuscarRecursoPorCodigo_Codigo + " : " + codigo + "\n"
                     + "       -" + Properties.Resources.FBuscarRecursoPorCodigo_AsignadoActualmenteA + " : " + nombre + "\n"
                     + "\n"
                     + Properties.Resources.FBuscarRecursoPorCodigo_DeseaContinuar + "\n"))
                {
                    throw new Exception(Properties.Resources.FBuscarRecursoPorCodigo_AccionCanceladaPorElUsuario);
                }

                AsignacionRecurso.AsignarRecursoPersona(_Recurso, _Persona, false);
            }
            // Reached on every path that does not throw, persisting whatever the creation and
            // assignment left pending in the context in a single submit.
            _DC.SubmitChanges();

            // The summary says the resource was assigned only when assignment was requested; in
            // the else branch below, that is always the case, because this block runs only when at
            // least one box is checked.
            if (_CH_AsignarRecurso.Checked || _CH_CrearRecurso.Checked)
            {
                string informacion = Properties.Resources.FBuscarRecursoPorCodigo_LasAccionesSolicitadasSeHanRealizadoCorrectame_Etc + ": \n\n";
                if (_CH_CrearRecurso.Checked)
                {
                    informacion += Properties.Resources.FBuscarRecursoPorCodigo_SeHaCreadoUnRecursoConLaSiguienteConfiguracion
                         + " :\n\n"
                         + "       -" + Properties.Resources.ModuloRecursos_BuscadorCampoTipoRecurso + " : " + _Recurso.REC_TipoRecurso.Nombre + "\n"
                         + "       -" + Properties.Resources.FBuscarRecursoPorCodigo_Codigo + " : " + codigo;
                    if (_CH_AsignarRecurso.Checked)
                    {
                        informacion += "\n\n" + Properties.Resources.FBuscarRecursoPorCodigo_Y + " " + Properties.Resources.FBuscarRecursoPorCodigo_HaSidoAsignadoA + " " + _Persona.NombreCompleto;
                    }
                }
                else
                {
                    informacion += Properties.Resources.FBuscarRecursoPorCodigo_ElRecursoSeleccionado + " :\n\n"
                     + "       -" + Properties.Resources.ModuloRecursos_BuscadorCampoTipoRecurso + " : " + _Recurso.REC_TipoRecurso.Nombre + "\n"
                     + "       -" + Properties.Resources.FBuscarRecursoPorCodigo_Codigo + " : " + codigo
                      + "\n\n " + Properties.Resources.FBuscarRecursoPorCodigo_HaSidoAsignadoA + " " + _Persona.NombreCompleto;
                }
                PGMessageBox.Informar(informacion);
            }
                      
        }

        #endregion

        #region Metodos

        /// <summary>
        /// Loads the code view and all resources into memory and joins them by IDRecurso. A
        /// resource with several codes yields one entry per code, and resources whose type cannot
        /// be assigned to a client, contact, worker or contractor are left out.
        /// </summary>
        private void CargarListaRecursoCodigo()
        {
            List<VREC_CodigoRecurso> lcr = _DC.VREC_CodigoRecursos.ToList();
            List<REC_Recurso> lr = _DC.REC_Recursos.ToList();

            _ListaRecursoCodigo = new List<RecursoCodigo>();
            foreach (VREC_CodigoRecurso cr in lcr)
            {
                RecursoCodigo rc = new RecursoCodigo();
                rc.Codigo = cr.Codigo.ToUpper();
                rc.Recurso = lr.FirstOrDefault(x => x.ID == cr.IDRecurso);

                if (rc.Recurso.REC_TipoRecurso.AsignableACliente || rc.Recurso.REC_TipoRecurso.AsignableAContacto
                     || rc.Recurso.REC_TipoRecurso.AsignableATrabajador || rc.Recurso.REC_TipoRecurso.AsignableAContrata)
                {
                    // Taken from the resource's own link, so an unassigned resource gets a null
                    // person.
                    rc.Persona = rc.Recurso.PAC_Persona;
                    _ListaRecursoCodigo.Add(rc);
                }
            }
        }

        private void _ECodigo_TextChanged(object sender, EventArgs e)
        {
            BuscarRecursoPorCodigo();
        }

        /// <summary>
        /// Rebuilds the grid on every keystroke. An empty box just clears it and hides the too-many
        /// warning; otherwise it collects prefix and exact matches, ignoring case.
        /// </summary>
        private void BuscarRecursoPorCodigo()
        {
            _DGVRecursos.Rows.Clear();
            string cod = _ECodigo.Text;
            if (string.IsNullOrEmpty(cod))
            {
                _BDemasiadosResultados.Visible = false;
                return;
            }
            // Example: typing "ab" matches cached codes "AB12" and "ABC", while lExacto holds only
            // a code equal to "AB".
            List<RecursoCodigo> l = _ListaRecursoCodigo.Where(x => x.Codigo.ToUpper().StartsWith(cod.ToUpper())).ToList();
            List<RecursoCodigo> lExacto = _ListaRecursoCodigo.Where(x => x.Codigo.ToUpper() == cod.ToUpper()).ToList();
            RellenarListaRecursos(l, lExacto);
        }

        /// <summary>
        /// With more than 100 prefix matches, the warning button appears and only exact matches are
        /// listed. Example: 150 codes begin with "1", so only a code exactly "1", if any, is shown.
        /// Otherwise all prefix matches are listed.
        /// </summary>
        private void RellenarListaRecursos(List<RecursoCodigo> l, List<RecursoCodigo> lExacto)
        {
            if (l.Count > 100)
            {
                _BDemasiadosResultados.Visible = true;
                if (lExacto.Count > 0)
                {
                    foreach (RecursoCodigo item in lExacto)
                    {
                        DataGridViewRow row = _DGVRecursos.Rows[_DGVRecursos.Rows.Add(1)];
                        RellenarFila(row, item);
                    }
                }
                return;
            }
            _BDemasiadosResultados.Visible = false;
            // Suspends the form's layout, not the grid's, while rows are added one by one.
            SuspendLayout();
            foreach (RecursoCodigo item in l)
            {
                DataGridViewRow row = _DGVRecursos.Rows[_DGVRecursos.Rows.Add(1)];
                RellenarFila(row, item);
            }
            ResumeLayout();
        }

        /// <summary>
        /// The Tag holds the whole entry, so later actions use the resource and person directly
        /// instead of parsing cell text.
        /// </summary>
        private void RellenarFila(DataGridViewRow row, RecursoCodigo recurso)
        {
            row.Tag = recurso;
            row.Cells[Col_TipoRecurso.Name].Value = recurso.Recurso.REC_TipoRecurso.Nombre;
            row.Cells[Col_NSerie.Name].Value = recurso.Recurso.NSerie;
            row.Cells[Col_Codigo.Name].Value = recurso.Codigo;
            row.Cells[Col_Asignado.Name].Value = DaNombreCompuesto(recurso.Persona);
        }

        #endregion

        #region Opciones_Contextuales

        /// <summary>
        /// Opens one window for each role the person holds, so someone who is both a worker and a
        /// client gets two windows. An external employee is opened by the employee record's
        /// IDPersona.
        /// </summary>
        private void itemAbrirPersona_Click(object sender, EventArgs e)
        {
            PAC_Persona p = (_DGVRecursos.CurrentRow.Tag as RecursoCodigo).Persona;
            if (p.TRA_Trabajador != null)
                ContenedorCliente.AbrirVentanaEntidad(ContenedorCliente.ClaseDeEntidad("Entidad_Trabajador"), p.ID);
            if (p.CLI_Cliente != null)
                ContenedorCliente.AbrirVentanaEntidad(ContenedorCliente.ClaseDeEntidad("Entidad_Cliente"), p.ID);
            if (p.CLI_Contacto != null)
                ContenedorCliente.AbrirVentanaEntidad(ContenedorCliente.ClaseDeEntidad("Entidad_Contacto"), p.ID);
            if (p.CTT_Empleado != null)
                ContenedorCliente.AbrirVentanaEntidad(ContenedorCliente.ClaseDeEntidad("Entidad_Empleado"), p.CTT_Empleado.IDPersona);
        }

        private bool ActivarBotonPersona()
        {
            if (_DGVRecursos.CurrentRow == null)
            {
                return false;
            }
            if ((_DGVRecursos.CurrentRow.Tag as RecursoCodigo).Persona == null)
            {
                return false;
            }
            return true;
        }

        private void itemAbrirRecurso_Click(object sender, EventArgs e)
        {
            ContenedorCliente.AbrirVentanaEntidad(ContenedorCliente.ClaseDeEntidad("Entidad_Recurso"), (_DGVRecursos.CurrentRow.Tag as RecursoCodigo).Recurso.ID);
        }

        private bool ActivarBotonRecurso()
        {
            if (_DGVRecursos.CurrentRow == null)
            {
                return false;
            }
            return true;
        }

        #endregion

        /// <summary>
        /// Index -1 is the column header. Copying the code into the box triggers TextChanged, which
        /// searches again and narrows the grid to that code's prefix matches.
        /// </summary>
        private void _DGVRecursos_CellMouseDoubleClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (e.RowIndex == -1)
                return;
            if (e.RowIndex >= _DGVRecursos.Rows.Count)
                return;
            _ECodigo.Text = _DGVRecursos.Rows[e.RowIndex].Cells[Col_Codigo.Name].Value.ToString();
        }

        /// <summary>
        /// Each reader button opens its modal dialog and, on OK only, puts the trimmed code into
        /// the box, which starts a search like typing would.
        /// </summary>
        private void _BLeerTarjetaMiFare_Click(object sender, EventArgs e)
        {
            using (FLeerMiFare f = new FLeerMiFare())
                if (f.ShowDialog() == DialogResult.OK)
                {
                    _ECodigo.Text = f.Codigo.Trim();
                }
        }

        private void _BLeerTarjeta_Click(object sender, EventArgs e)
        {
            using (FLeerTarjeta f = new FLeerTarjeta())
                if (f.ShowDialog() == DialogResult.OK)
                {
                    _ECodigo.Text = f.Codigo.Trim();
                }
        }

        private void _BLeerUhf_Click(object sender, EventArgs e)
        {
            using (FLeerUHF f = new FLeerUHF())
                if (f.ShowDialog() == DialogResult.OK)
                {
                    _ECodigo.Text = f.Codigo.Trim();
                }
        }

        #region IDPersona
        /// <summary>
        /// Read only in Load, so changing it after the form has loaded has no effect.
        /// </summary>
        private int _IDPersona = -1;

        public int IDPersona
        {
            get
            {
                return _IDPersona;
            }
            set
            {
                _IDPersona = value;
            }
        }

        #endregion

        /// <summary>
        /// Shows the chosen person with a role prefix, or a "select person" prompt when none is
        /// chosen.
        /// </summary>
        private void ActualizarNombrePersonaBoton()
        {
            if (_Persona == null)
            {
                _BPersona.Text = "(" + Properties.Resources.FBuscarRecursoPorCodigo_SeleccionarPersona + ")";
            }
            else
            {
                _BPersona.Text = DaNombreCompuesto(_Persona);
            }
        }

        private void _BPersona_Click(object sender, EventArgs e)
        {
            // A cancelled search returns null and clears any earlier choice, so Validar will then
            // refuse assignment.
            int? idPersona = ContenedorCliente.BuscarElementoModal(PAComun.Buscadores.DePersonas(true, true, true, true));
            if (idPersona == null)
            {
                _Persona = null;
            }
            else
            {
                _Persona = _DC.PAC_Personas.FirstOrDefault(x => x.ID == idPersona.Value);
            }
            ActualizarNombrePersonaBoton();
        }

        /// <summary>
        /// The first matching role wins: worker, then client, then external employee, otherwise
        /// contact. Example: a person who is both client and external employee is labelled as
        /// client. A null person gives an empty string, which leaves the grid cell blank.
        /// </summary>
        private string DaNombreCompuesto(PAC_Persona p)
        {
            if (p == null)
            {
                return "";
            }
            else
            {
                if (p.TRA_Trabajador != null)
                {
                    return Properties.Resources.ApartadoRecurso_Trabajador + " " + p.NombreCompleto;
                }
                if (p.CLI_Cliente != null)
                {
                    return Properties.Resources.ApartadoRecurso_Cliente + " " + p.NombreCompleto;
                }
                if (p.CTT_Empleado != null)
                {
                    return Properties.Resources.EmpleadoExterno + " " + p.NombreCompleto;
                }
                return Properties.Resources.ApartadoRecurso_Contacto + " " + p.NombreCompleto;
            }
        }


        #region Dispose

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            if (disposing)
            {
                // The null-conditional handles a form disposed before Load ever created the
                // context.
                _DC?.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion
    }
}
#pragma warning restore 1591
