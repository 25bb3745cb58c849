namespace Modulo_GestionRecursos
{
	partial class FBuscadorTarjetas
	{
		/// <summary>
		/// Contenedor de componentes del formulario
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Libera los recursos que se estén utilizando.
		/// </summary>
		/// <param name="disposing">true si se deben eliminar los recursos administrados</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Código generado por el Diseñador de Windows Forms

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FBuscadorTarjetas));
			this._HRecurso = new ComponentFactory.Krypton.Toolkit.KryptonHeader();
			this._DGVRecursos = new PGNucleo.Controles.PGDataGridEnPanel();
			this.Col_TipoRecurso = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.Col_NSerie = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.Col_Codigo = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.Col_Asignado = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this._BLeerTarjetaMiFare = new ComponentFactory.Krypton.Toolkit.KryptonButton();
			this._BLeerUhf = new ComponentFactory.Krypton.Toolkit.KryptonButton();
			this._BDemasiadosResultados = new System.Windows.Forms.Button();
			this._BLeerTarjeta = new ComponentFactory.Krypton.Toolkit.KryptonButton();
			this._ECodigo = new ComponentFactory.Krypton.Toolkit.KryptonTextBox();
			this._LCodigo = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
			((System.ComponentModel.ISupportInitialize)(this.PanelCategoria1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.PanelCategoria2)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.PanelCategoria3)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.PanelCategoria4)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.PanelCategoria5)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.PanelCategoria6)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.PanelCategoria7)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.PanelCategoria8)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.PanelCategoria9)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.PanelCategoria10)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.PanelCategoria11)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.PanelCategoria12)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.PanelCategoria13)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.PanelCategoria14)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.PanelCategoria15)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.PanelCategoria16)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.PanelCategoria17)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.PanelCategoria18)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.PanelCategoria19)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.PanelCategoria20)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._PanelFondo)).BeginInit();
			this._PanelFondo.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this._DGVRecursos)).BeginInit();
			this.SuspendLayout();
			// 
			// _PanelFondo
			// 
			this._PanelFondo.Controls.Add(this._BLeerTarjetaMiFare);
			this._PanelFondo.Controls.Add(this._BLeerUhf);
			this._PanelFondo.Controls.Add(this._BDemasiadosResultados);
			this._PanelFondo.Controls.Add(this._BLeerTarjeta);
			this._PanelFondo.Controls.Add(this._ECodigo);
			this._PanelFondo.Controls.Add(this._LCodigo);
			this._PanelFondo.Controls.Add(this._DGVRecursos);
			this._PanelFondo.Controls.Add(this._HRecurso);
			this._PanelFondo.Controls.SetChildIndex(this._HRecurso, 0);
			this._PanelFondo.Controls.SetChildIndex(this._DGVRecursos, 0);
			this._PanelFondo.Controls.SetChildIndex(this._LCodigo, 0);
			this._PanelFondo.Controls.SetChildIndex(this._ECodigo, 0);
			this._PanelFondo.Controls.SetChildIndex(this._BLeerTarjeta, 0);
			this._PanelFondo.Controls.SetChildIndex(this._BDemasiadosResultados, 0);
			this._PanelFondo.Controls.SetChildIndex(this._BLeerUhf, 0);
			this._PanelFondo.Controls.SetChildIndex(this._BLeerTarjetaMiFare, 0);
			// 
			// _HRecurso
			// 
			resources.ApplyResources(this._HRecurso, "_HRecurso");
			this._HRecurso.HeaderStyle = ComponentFactory.Krypton.Toolkit.HeaderStyle.Custom2;
			this._HRecurso.Name = "_HRecurso";
			this._HRecurso.Values.Description = resources.GetString("_HRecurso.Values.Description");
			this._HRecurso.Values.Heading = resources.GetString("_HRecurso.Values.Heading");
			this._HRecurso.Values.Image = ((System.Drawing.Image)(resources.GetObject("_HRecurso.Values.Image")));
			// 
			// _DGVRecursos
			// 
			this._DGVRecursos.AllowUserToAddRows = false;
			this._DGVRecursos.AllowUserToDeleteRows = false;
			this._DGVRecursos.AllowUserToResizeRows = false;
			resources.ApplyResources(this._DGVRecursos, "_DGVRecursos");
			this._DGVRecursos.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.AllCells;
			this._DGVRecursos.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Col_TipoRecurso,
            this.Col_NSerie,
            this.Col_Codigo,
            this.Col_Asignado});
			this._DGVRecursos.GridStyles.Style = ComponentFactory.Krypton.Toolkit.DataGridViewStyle.Custom1;
			this._DGVRecursos.GridStyles.StyleBackground = ComponentFactory.Krypton.Toolkit.PaletteBackStyle.GridBackgroundCustom1;
			this._DGVRecursos.GridStyles.StyleColumn = ComponentFactory.Krypton.Toolkit.GridStyle.Custom1;
			this._DGVRecursos.GridStyles.StyleDataCells = ComponentFactory.Krypton.Toolkit.GridStyle.Custom1;
			this._DGVRecursos.GridStyles.StyleRow = ComponentFactory.Krypton.Toolkit.GridStyle.Custom1;
			this._DGVRecursos.MultiSelect = false;
			this._DGVRecursos.Name = "_DGVRecursos";
			this._DGVRecursos.ReadOnly = true;
			this._DGVRecursos.RowHeadersVisible = false;
			this._DGVRecursos.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
			this._DGVRecursos.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
			this._DGVRecursos.SuspenderRepintado = false;
			this._DGVRecursos.CellMouseDoubleClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this._DGVRecursos_CellMouseDoubleClick);
			// 
			// Col_TipoRecurso
			// 
			resources.ApplyResources(this.Col_TipoRecurso, "Col_TipoRecurso");
			this.Col_TipoRecurso.Name = "Col_TipoRecurso";
			this.Col_TipoRecurso.ReadOnly = true;
			// 
			// Col_NSerie
			// 
			resources.ApplyResources(this.Col_NSerie, "Col_NSerie");
			this.Col_NSerie.Name = "Col_NSerie";
			this.Col_NSerie.ReadOnly = true;
			// 
			// Col_Codigo
			// 
			resources.ApplyResources(this.Col_Codigo, "Col_Codigo");
			this.Col_Codigo.Name = "Col_Codigo";
			this.Col_Codigo.ReadOnly = true;
			// 
			// Col_Asignado
			// 
			this.Col_Asignado.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
			resources.ApplyResources(this.Col_Asignado, "Col_Asignado");
			this.Col_Asignado.Name = "Col_Asignado";
			this.Col_Asignado.ReadOnly = true;
			// 
			// _BLeerTarjetaMiFare
			// 
			resources.ApplyResources(this._BLeerTarjetaMiFare, "_BLeerTarjetaMiFare");
			this._BLeerTarjetaMiFare.Name = "_BLeerTarjetaMiFare";
			this._BLeerTarjetaMiFare.Values.Text = resources.GetString("_BLeerTarjetaMiFare.Values.Text");
			this._BLeerTarjetaMiFare.Click += new System.EventHandler(this._BLeerTarjetaMiFare_Click);
			// 
			// _BLeerUhf
			// 
			resources.ApplyResources(this._BLeerUhf, "_BLeerUhf");
			this._BLeerUhf.Name = "_BLeerUhf";
			this._BLeerUhf.Values.Text = resources.GetString("_BLeerUhf.Values.Text");
			this._BLeerUhf.Click += new System.EventHandler(this._BLeerUhf_Click);
			// 
			// _BDemasiadosResultados
			// 
			this._BDemasiadosResultados.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(128)))), ((int)(((byte)(128)))));
			this._BDemasiadosResultados.FlatAppearance.BorderSize = 2;
			resources.ApplyResources(this._BDemasiadosResultados, "_BDemasiadosResultados");
			this._BDemasiadosResultados.ForeColor = System.Drawing.Color.Red;
			this._BDemasiadosResultados.Name = "_BDemasiadosResultados";
			this._BDemasiadosResultados.UseVisualStyleBackColor = true;
			// 
			// _BLeerTarjeta
			// 
			resources.ApplyResources(this._BLeerTarjeta, "_BLeerTarjeta");
			this._BLeerTarjeta.Name = "_BLeerTarjeta";
			this._BLeerTarjeta.Values.Text = resources.GetString("_BLeerTarjeta.Values.Text");
			this._BLeerTarjeta.Click += new System.EventHandler(this._BLeerTarjeta_Click);
			// 
			// _ECodigo
			// 
			resources.ApplyResources(this._ECodigo, "_ECodigo");
			this._ECodigo.Name = "_ECodigo";
			this._ECodigo.TextChanged += new System.EventHandler(this._ECodigo_TextChanged);
			// 
			// _LCodigo
			// 
			resources.ApplyResources(this._LCodigo, "_LCodigo");
			this._LCodigo.Name = "_LCodigo";
			this._LCodigo.Values.Text = resources.GetString("_LCodigo.Values.Text");
			// 
			// FBuscadorTarjetas
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.HabilitarCategorias = false;
			this.Name = "FBuscadorTarjetas";
			this.Load += new System.EventHandler(this.FBuscadorTarjetas_Load);
			((System.ComponentModel.ISupportInitialize)(this.PanelCategoria1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.PanelCategoria2)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.PanelCategoria3)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.PanelCategoria4)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.PanelCategoria5)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.PanelCategoria6)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.PanelCategoria7)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.PanelCategoria8)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.PanelCategoria9)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.PanelCategoria10)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.PanelCategoria11)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.PanelCategoria12)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.PanelCategoria13)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.PanelCategoria14)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.PanelCategoria15)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.PanelCategoria16)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.PanelCategoria17)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.PanelCategoria18)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.PanelCategoria19)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.PanelCategoria20)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._PanelFondo)).EndInit();
			this._PanelFondo.ResumeLayout(false);
			this._PanelFondo.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this._DGVRecursos)).EndInit();
			this.ResumeLayout(false);

		}

		#endregion

		private ComponentFactory.Krypton.Toolkit.KryptonHeader _HRecurso;
		private PGNucleo.Controles.PGDataGridEnPanel _DGVRecursos;
		private System.Windows.Forms.DataGridViewTextBoxColumn Col_TipoRecurso;
		private System.Windows.Forms.DataGridViewTextBoxColumn Col_NSerie;
		private System.Windows.Forms.DataGridViewTextBoxColumn Col_Codigo;
		private System.Windows.Forms.DataGridViewTextBoxColumn Col_Asignado;
		private ComponentFactory.Krypton.Toolkit.KryptonButton _BLeerTarjetaMiFare;
		private ComponentFactory.Krypton.Toolkit.KryptonButton _BLeerUhf;
		private System.Windows.Forms.Button _BDemasiadosResultados;
		private ComponentFactory.Krypton.Toolkit.KryptonButton _BLeerTarjeta;
		private ComponentFactory.Krypton.Toolkit.KryptonTextBox _ECodigo;
		private ComponentFactory.Krypton.Toolkit.KryptonLabel _LCodigo;
	}
}
