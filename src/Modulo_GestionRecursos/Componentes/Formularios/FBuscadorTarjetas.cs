/*
 * Loads resource codes into memory once when the form opens, keeping only MiFare and RFID card
 * codes whose resource type can be assigned to some kind of person, then filters that list as the
 * user types or reads a card. Load must create the data context and build the list before any
 * search runs. Each change to the code box clears the grid and refills it with codes that start
 * with the typed text, ignoring case. Each row keeps its RecursoCodigo in Tag, which the grid's
 * context-menu items and their enabling checks read to open the resource or its person. The three
 * reader buttons and a double-click on a row write a code into the box, which triggers the same
 * search.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using BD;
using ComponentFactory.Krypton.Toolkit;
using PGNucleo;
using PGNucleo.Controles;
using PAComun;

namespace Modulo_GestionRecursos
{
	public  partial class FBuscadorTarjetas : PGVentanaCliente, PGIFormulario
    {
		/// <summary>
		/// Created in Load and kept for the form's lifetime; the resources and persons held in
		/// _ListaRecursoCodigo were loaded through it.
		/// </summary>
		BD.BDDataContext _DC;
		/// <summary>
		/// Built once in Load; every search filters this list instead of querying the database, so
		/// codes added after the form opens are not found until it is reopened.
		/// </summary>
		private List<RecursoCodigo> _ListaRecursoCodigo;

		/// <summary>
		/// Pairs an upper-cased code with the resource it belongs to and the person that resource
		/// is assigned to, which is null when unassigned.
		/// </summary>
		class RecursoCodigo
		{
			public BD.REC_Recurso Recurso
			{
				get;
				set;
			}

			public string Codigo
			{
				get;
				set;
			}

			public BD.PAC_Persona Persona
			{
				get;
				set;
			}
		}
        public FBuscadorTarjetas()
        {
            InitializeComponent();                       
        }

		private void FBuscadorTarjetas_Load(object sender, EventArgs e)
		{
			// Must come before CargarListaRecursoCodigo, which reads both tables through this
			// context.
			_DC = new BDDataContext();
			CargarListaRecursoCodigo();

			#region Propiedades del DataGrid
			
            using (KryptonContextMenuHeading cabecera = new KryptonContextMenuHeading(Properties.Resources.FBuscarRecursoPorCodigo_Elementos))
            {
                _DGVRecursos.InsertarItem(cabecera);
            }
			
            // The grid enables this item only while ActivarBotonRecurso returns true, that is,
            // while a row is current.
            _DGVRecursos.InsertarItem(Properties.Resources.FBuscarRecursoPorCodigo_AbrirFichaDelRecurso,Properties.Resources.FBuscarRecursoPorCodigo_AbreLaFichaDelRecursoSeleccionado, this.ContenedorCliente.CrearIconoCompuesto(
                this.ContenedorCliente.ClaseDeEntidad("Entidad_Recurso"), PGTipoIcono.NuevoYModificar, new System.Drawing.Size(24, 24)), null, new EventHandler(this.itemAbrirRecurso_Click), new PGDataGridEnPanel.Delegate_ActivarMenuItem(this.ActivarBotonRecurso));

            // Enabled only while ActivarBotonPersona finds a person on the current row's resource.
            _DGVRecursos.InsertarItem(Properties.Resources.FBuscarRecursoPorCodigo_AbrirFichaDeLaPersona,Properties.Resources.FBuscarRecursoPorCodigo_AbreLaFichaDeLaPersonaALaQueEstaAsignadoElRecu_Etc, this.ContenedorCliente.CrearIconoCompuesto(
                this.ContenedorCliente.ClaseDeEntidad("Entidad_Contacto"), PGTipoIcono.NuevoYModificar, new System.Drawing.Size(24, 24)), null, new EventHandler(this.itemAbrirPersona_Click), new PGDataGridEnPanel.Delegate_ActivarMenuItem(this.ActivarBotonPersona));
			#endregion


			PGLog.LogInfo("Cargando ParCombo");
			
			List<ParCombo> tiposRecurso= new List<ParCombo>();
			BD.REC_TipoRecurso tipo;

				
				tipo = _DC.REC_TipoRecursos.FirstOrDefault(x => x.ID == (int)BD.REC_TipoRecurso.EnumTipoSistema.UCR);
				tiposRecurso.Add(new ParCombo(tipo.Nombre,  tipo));
			
				tipo = _DC.REC_TipoRecursos.FirstOrDefault(x => x.ID == (int)BD.REC_TipoRecurso.EnumTipoSistema.TelefonoDECT);
				tiposRecurso.Add(new ParCombo(tipo.Nombre,  tipo));
												
				tipo = _DC.REC_TipoRecursos.FirstOrDefault(x => x.ID == (int)BD.REC_TipoRecurso.EnumTipoSistema.TarjetaRFID);
				tiposRecurso.Add(new ParCombo(tipo.Nombre,  tipo));
			
				tipo = _DC.REC_TipoRecursos.FirstOrDefault(x => x.ID == (int)BD.REC_TipoRecurso.EnumTipoSistema.TarjetaMiFare);
				tiposRecurso.Add(new ParCombo(tipo.Nombre,  tipo));
			
				tipo = _DC.REC_TipoRecursos.FirstOrDefault(x => x.ID == (int)BD.REC_TipoRecurso.EnumTipoSistema.TagVehiculo);
				tiposRecurso.Add(new ParCombo(tipo.Nombre,  tipo));
				
				tipo = _DC.REC_TipoRecursos.FirstOrDefault(x => x.ID == (int)BD.REC_TipoRecurso.EnumTipoSistema.TagLocalizacion);
				tiposRecurso.Add(new ParCombo(tipo.Nombre,  tipo));
			
				tipo = _DC.REC_TipoRecursos.FirstOrDefault(x => x.ID == (int)BD.REC_TipoRecurso.EnumTipoSistema.PulseraLocalizacion);
				tiposRecurso.Add(new ParCombo(tipo.Nombre,  tipo));
			
				tipo = _DC.REC_TipoRecursos.FirstOrDefault(x => x.ID == (int)BD.REC_TipoRecurso.EnumTipoSistema.TagLocalizacionPulsador);
				tiposRecurso.Add(new ParCombo(tipo.Nombre,  tipo));
			

			PGLog.LogInfo("Fin");
		}

		/// <summary>
		/// Carga en memoria todos los recursos con su código
		/// </summary>
		private void CargarListaRecursoCodigo()
		{
			// Both tables are read fully into memory, and the loop below matches each code to its
			// resource by ID with an in-memory scan.
			List<VREC_CodigoRecurso> listaCodigos = _DC.VREC_CodigoRecursos.ToList();
			List<REC_Recurso> listaRecursos = _DC.REC_Recursos.ToList();

			_ListaRecursoCodigo = new List<RecursoCodigo>();

			foreach (VREC_CodigoRecurso vrec in listaCodigos)
			{
				RecursoCodigo rc = new RecursoCodigo();
				// Stored upper-cased so that searches ignore case; for example, "a1b2" is stored
				// as "A1B2" and is found by typing "a1".
				rc.Codigo = vrec.Codigo.ToUpper();

				// Encuentro el recurso maestro por su id
				rc.Recurso = listaRecursos.FirstOrDefault(x => x.ID == vrec.IDRecurso);

				// Si el recurso no puede ser asignado a ningún tipo de persona continuamos con el siguiente VREC_CodigoRecurso
				if (!(rc.Recurso.REC_TipoRecurso.AsignableACliente || rc.Recurso.REC_TipoRecurso.AsignableAContacto || 
					 rc.Recurso.REC_TipoRecurso.AsignableATrabajador || rc.Recurso.REC_TipoRecurso.AsignableAContrata)) continue;

				// Solo se admiten los códigos de las tarjetas MiFare y RFID
				if (!((vrec.IDTipoRecurso == (int)BD.REC_TipoRecurso.EnumTipoSistema.TarjetaMiFare) || (vrec.IDTipoRecurso == (int)BD.REC_TipoRecurso.EnumTipoSistema.TarjetaRFID))) continue;

				// Null when the resource has no person; the Asignado cell then shows an empty
				// string and the person menu item stays disabled.
				rc.Persona = rc.Recurso.PAC_Persona;
				_ListaRecursoCodigo.Add(rc);
			}
		}

		private void _ECodigo_TextChanged(object sender, EventArgs e)
		{
			// Also runs when a reader button or a double-click sets the text, since those paths
			// assign _ECodigo.Text.
			BuscarRecursoPorCodigo();
		}

		/// <summary>
		/// Busca todos los recursos cuyo código empieza por lo escrito en _ECodigo. Carga la información en el _DGVRecursos 
		/// </summary>
		private void BuscarRecursoPorCodigo()
		{
			// Vaciamos el _DGVRecursos
			_DGVRecursos.Rows.Clear();

			// Recuperamos el código escrito
			String cod = _ECodigo.Text;

			// Si no hay código devolvemos sin más
			if (String.IsNullOrEmpty(cod))
			{
				// The grid was already cleared above, so an empty box leaves an empty grid and no
				// warning.
				_BDemasiadosResultados.Visible = false;
				return;
			}

			// Buscamos cuales de los códigos en memoria empiezan por lo insertado en cod
			List<RecursoCodigo> l = _ListaRecursoCodigo.Where(x => x.Codigo.ToUpper().StartsWith(cod.ToUpper())).ToList();

			// Creamos una segunda lista con aquellos códigos que sean identicos a cod
			List<RecursoCodigo> lExacto = _ListaRecursoCodigo.Where(x => x.Codigo.ToUpper() == cod.ToUpper()).ToList();
						
			// En l tendremos el el conjunto de los reacursos resultado de la busqueda.
			RellenarListaRecursos(l, lExacto);
		}

		/// <summary>
		/// Above 100 prefix matches, only exact matches are listed and the warning button is shown;
		/// for example, typing "1" when 250 codes start with it lists only codes equal to "1", if
		/// any, until more characters bring the count to 100 or fewer.
		/// </summary>
		private void RellenarListaRecursos(List<RecursoCodigo> l, List<RecursoCodigo> lExacto)
		{
			if (l.Count>100)
			{
				_BDemasiadosResultados.Visible = true;

				// Se añaden solo lExacto
				if (lExacto.Count > 0)
				{
					foreach (RecursoCodigo rc in lExacto)
					{
						// Rows.Add(1) returns the index of the new row, which is used to fetch it
						// for filling.
						DataGridViewRow row = _DGVRecursos.Rows[_DGVRecursos.Rows.Add(1)];
						RellenarFila(row, rc);
					}
				}

				return;
			}

			// Se añaden todos de l
			_BDemasiadosResultados.Visible = false;

			this.SuspendLayout();
			foreach (RecursoCodigo rc in l)
			{
				DataGridViewRow row = _DGVRecursos.Rows[_DGVRecursos.Rows.Add(1)];
				RellenarFila(row, rc);
			}
			this.ResumeLayout();
		}

		private void RellenarFila(DataGridViewRow row,RecursoCodigo recurso)
		{
			// The whole RecursoCodigo is kept so the menu handlers can reach both the resource and
			// the person from CurrentRow.
			row.Tag =  recurso;
			row.Cells["Col_TipoRecurso"].Value = recurso.Recurso.REC_TipoRecurso.Nombre;
			row.Cells["Col_NSerie"].Value = recurso.Recurso.NSerie;
			row.Cells["Col_Codigo"].Value = recurso.Codigo;
			
			row.Cells["Col_Asignado"].Value = DaNombreCompuesto(recurso.Persona);
		}
		
		private void itemAbrirPersona_Click(object sender, EventArgs e)
		{
			// The grid enables this item only when ActivarBotonPersona passes, so a current row
			// with a person is expected here.
			BD.PAC_Persona p = (_DGVRecursos.CurrentRow.Tag as RecursoCodigo).Persona;

			#region Busco la clase de entidad correspondiente
			// The checks are independent, not else-if, so a person with several roles opens one
			// window per role; the employee window is opened with CTT_Empleado.IDPersona instead
			// of p.ID.
			if (p.TRA_Trabajador != null)		this.ContenedorCliente.AbrirVentanaEntidad(this.ContenedorCliente.ClaseDeEntidad("Entidad_Trabajador"),p.ID);

			if (p.CLI_Cliente != null)			this.ContenedorCliente.AbrirVentanaEntidad(this.ContenedorCliente.ClaseDeEntidad("Entidad_Cliente"),p.ID);

			if (p.CLI_Contacto != null)			this.ContenedorCliente.AbrirVentanaEntidad(this.ContenedorCliente.ClaseDeEntidad("Entidad_Contacto"),p.ID);

			if (p.CTT_Empleado != null)			this.ContenedorCliente.AbrirVentanaEntidad(this.ContenedorCliente.ClaseDeEntidad("Entidad_Empleado"), p.CTT_Empleado.IDPersona);
			#endregion
		}

		private bool ActivarBotonPersona()
		{
			// Called by the grid to decide whether the person item is enabled.
			if (_DGVRecursos.CurrentRow == null)		return false;

			// Comprobamos que el recurso tenga persona asignada
			if ((_DGVRecursos.CurrentRow.Tag as RecursoCodigo).Persona == null)				return false;

			return true;
		}
		private void itemAbrirRecurso_Click(object sender, EventArgs e)
		{
			
			// Enabled only while a row is current, per ActivarBotonRecurso.
			this.ContenedorCliente.AbrirVentanaEntidad(this.ContenedorCliente.ClaseDeEntidad("Entidad_Recurso"),  (_DGVRecursos.CurrentRow.Tag as RecursoCodigo).Recurso.ID);
		}

		private bool ActivarBotonRecurso()
		{
			return (_DGVRecursos.CurrentRow != null);
		}

		private void _DGVRecursos_CellMouseDoubleClick(object sender, DataGridViewCellMouseEventArgs e)
		{
			// Control de rango
			if (e.RowIndex == -1) return;
			// A row index of -1 means the header was double-clicked.
			if (e.RowIndex >= _DGVRecursos.Rows.Count) return;

			// El código del recurso seleccionado pasa al código introducido
			_ECodigo.Text = _DGVRecursos.Rows[e.RowIndex].Cells["Col_Codigo"].Value.ToString();
		}

		private void _BLeerTarjetaMiFare_Click(object sender, EventArgs e)
		{
			FLeerMiFare f = new FLeerMiFare();
			// Only an OK result copies the read code, trimmed; cancelling leaves the box as it
			// was. A form shown with ShowDialog is not disposed on close, hence the explicit
			// Dispose.
			if (f.ShowDialog() == DialogResult.OK)
			{
				_ECodigo.Text = f.Codigo.Trim();
			}
			f.Dispose();
		}

		private void _BLeerTarjeta_Click(object sender, EventArgs e)
		{
			FLeerTarjeta f = new FLeerTarjeta();
			// Same flow as the MiFare button, with FLeerTarjeta as the reader dialog.
			if (f.ShowDialog() == DialogResult.OK)
			{
				_ECodigo.Text = f.Codigo.Trim();
			}
			f.Dispose();
		}

		private void _BLeerUhf_Click(object sender, EventArgs e)
		{
			FLeerUHF f = new FLeerUHF();
			// Same flow as the MiFare button, with FLeerUHF as the reader dialog.
			if (f.ShowDialog() == DialogResult.OK)
			{
				_ECodigo.Text = f.Codigo.Trim();
			}
			f.Dispose();
		}
		/// <summary>
		/// Devuelve una cadena en función del tipo de persona que se le pase. Si es null, devolverá una cadena vacia.
		/// </summary>
		private string DaNombreCompuesto(BD.PAC_Persona p)
		{
			// The first matching role sets the label, in the order worker, client, external
			// employee, and otherwise contact, so a person who is both worker and client is shown
			// as a worker.
			if (p == null) return "";
			if (p.TRA_Trabajador != null)  return Properties.Resources.ApartadoRecurso_Trabajador +  " " + p.NombreCompleto;
			if (p.CLI_Cliente != null)  return Properties.Resources.ApartadoRecurso_Cliente +  " " + p.NombreCompleto;
			if (p.CTT_Empleado != null)  return Properties.Resources.EmpleadoExterno +  " " + p.NombreCompleto;
			return Properties.Resources.ApartadoRecurso_Contacto +  " " + p.NombreCompleto;
		}


		#region INTERFAZ PGIFORMULARIO
		/// <summary>
		/// Only one instance of this form may be open, and every toolbar button reports itself as
		/// inactive.
		/// </summary>
		public bool PermitirMultiplesInstancias
        {
            get { return false; }
        }

        public bool BotonNuevoActivo
        {
            get { return false; }
        }

        public bool BotonBuscarActivo
        {
            get { return false; }
        }

        public bool BotonGuardarActivo
        {
            get { return false; }
        }

        public bool BotonEliminarActivo
        {
            get { return false; }
        }

        public bool BotonActualizarActivo
        {
            get { return false; }
        }

        public bool BotonImprimirActivo
        {
            get { return false; }
        }

        public bool BotonDeshacerActivo
        {
            get { return false; }
        }

        /// <summary>
        /// The toolbar handlers do nothing, since all the buttons are reported as inactive.
        /// </summary>
        public void OnBotonNuevo() { }
        public void OnBotonBuscar() { }
        public void OnBotonGuardar() { }
        public void OnBotonEliminar() { }
        public void OnBotonActualizar() { }
        public void OnBotonImprimir() { }
        public void OnBotonDeshacer() { }
        #endregion
    }
}
