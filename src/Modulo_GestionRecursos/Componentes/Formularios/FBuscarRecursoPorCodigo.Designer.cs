#pragma warning disable 1591

namespace Modulo_GestionRecursos
{
    using System.Drawing;
    using System.Windows.Forms;
    using ComponentFactory.Krypton.Toolkit;
    using PGNucleo.Controles;

    partial class FBuscarRecursoPorCodigo
    {
        private System.ComponentModel.IContainer components;
        private KryptonLabel _LCodigo;
        private KryptonTextBox _ECodigo;
        private PGDataGridEnPanel _DGVRecursos;
        private KryptonCheckBox _CH_CrearRecurso;
        private KryptonCheckBox _CH_AsignarRecurso;
        private KryptonButton _BPersona;
        private KryptonHeader _HAcciones;
        private KryptonHeader _HRecurso;
        private KryptonButton _BLeerTarjeta;
        private KryptonComboBox _CBNuevoRecurso;
        private DataGridViewTextBoxColumn Col_TipoRecurso;
        private DataGridViewTextBoxColumn Col_NSerie;
        private DataGridViewTextBoxColumn Col_Codigo;
        private DataGridViewTextBoxColumn Col_Asignado;
        private Button _BDemasiadosResultados;
        private KryptonButton _BLeerUhf;
        private KryptonButton _BLeerTarjetaMiFare;

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FBuscarRecursoPorCodigo));
            this._LCodigo = new KryptonLabel();
            this._ECodigo = new KryptonTextBox();
            this._DGVRecursos = new PGDataGridEnPanel();
            this.Col_TipoRecurso = new DataGridViewTextBoxColumn();
            this.Col_NSerie = new DataGridViewTextBoxColumn();
            this.Col_Codigo = new DataGridViewTextBoxColumn();
            this.Col_Asignado = new DataGridViewTextBoxColumn();
            this._CH_CrearRecurso = new KryptonCheckBox();
            this._CH_AsignarRecurso = new KryptonCheckBox();
            this._BPersona = new KryptonButton();
            this._HAcciones = new KryptonHeader();
            this._HRecurso = new KryptonHeader();
            this._BLeerTarjeta = new KryptonButton();
            this._CBNuevoRecurso = new KryptonComboBox();
            this._BDemasiadosResultados = new Button();
            this._BLeerUhf = new KryptonButton();
            this._BLeerTarjetaMiFare = new KryptonButton();
            ((System.ComponentModel.ISupportInitialize)(this._DGVRecursos)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._CBNuevoRecurso)).BeginInit();
            this.SuspendLayout();
            // 
            // _LCodigo
            // 
            resources.ApplyResources(this._LCodigo, "_LCodigo");
            this._LCodigo.Name = "_LCodigo";
            this._LCodigo.Values.Text = resources.GetString("_LCodigo.Values.Text");
            // 
            // _ECodigo
            // 
            resources.ApplyResources(this._ECodigo, "_ECodigo");
            this._ECodigo.Name = "_ECodigo";
            this._ECodigo.TextChanged += new System.EventHandler(this._ECodigo_TextChanged);
            // 
            // _DGVRecursos
            // 
            this._DGVRecursos.AllowUserToAddRows = false;
            this._DGVRecursos.AllowUserToDeleteRows = false;
            this._DGVRecursos.AllowUserToResizeRows = false;
            this._DGVRecursos.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.AllCells;
            this._DGVRecursos.Columns.AddRange(new DataGridViewColumn[] {
            this.Col_TipoRecurso,
            this.Col_NSerie,
            this.Col_Codigo,
            this.Col_Asignado});
            this._DGVRecursos.GridStyles.Style = DataGridViewStyle.Custom1;
            this._DGVRecursos.GridStyles.StyleBackground = PaletteBackStyle.GridBackgroundCustom1;
            this._DGVRecursos.GridStyles.StyleColumn = GridStyle.Custom1;
            this._DGVRecursos.GridStyles.StyleDataCells = GridStyle.Custom1;
            this._DGVRecursos.GridStyles.StyleRow = GridStyle.Custom1;
            resources.ApplyResources(this._DGVRecursos, "_DGVRecursos");
            this._DGVRecursos.MultiSelect = false;
            this._DGVRecursos.Name = "_DGVRecursos";
            this._DGVRecursos.ReadOnly = true;
            this._DGVRecursos.RowHeadersVisible = false;
            this._DGVRecursos.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this._DGVRecursos.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this._DGVRecursos.SuspenderRepintado = false;
            this._DGVRecursos.CellMouseDoubleClick += new DataGridViewCellMouseEventHandler(this._DGVRecursos_CellMouseDoubleClick);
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
            this.Col_Asignado.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            resources.ApplyResources(this.Col_Asignado, "Col_Asignado");
            this.Col_Asignado.Name = "Col_Asignado";
            this.Col_Asignado.ReadOnly = true;
            // 
            // _CH_CrearRecurso
            // 
            resources.ApplyResources(this._CH_CrearRecurso, "_CH_CrearRecurso");
            this._CH_CrearRecurso.LabelStyle = LabelStyle.NormalControl;
            this._CH_CrearRecurso.Name = "_CH_CrearRecurso";
            this._CH_CrearRecurso.Values.Text = resources.GetString("_CH_CrearRecurso.Values.Text");
            // 
            // _CH_AsignarRecurso
            // 
            resources.ApplyResources(this._CH_AsignarRecurso, "_CH_AsignarRecurso");
            this._CH_AsignarRecurso.LabelStyle = LabelStyle.NormalControl;
            this._CH_AsignarRecurso.Name = "_CH_AsignarRecurso";
            this._CH_AsignarRecurso.Values.Text = resources.GetString("_CH_AsignarRecurso.Values.Text");
            // 
            // _BPersona
            // 
            resources.ApplyResources(this._BPersona, "_BPersona");
            this._BPersona.Name = "_BPersona";
            this._BPersona.Values.Text = resources.GetString("_BPersona.Values.Text");
            this._BPersona.Click += new System.EventHandler(this._BPersona_Click);
            // 
            // _HAcciones
            // 
            resources.ApplyResources(this._HAcciones, "_HAcciones");
            this._HAcciones.HeaderStyle = HeaderStyle.Custom2;
            this._HAcciones.Name = "_HAcciones";
            this._HAcciones.Values.Description = resources.GetString("_HAcciones.Values.Description");
            this._HAcciones.Values.Heading = resources.GetString("_HAcciones.Values.Heading");
            this._HAcciones.Values.Image = ((Image)(resources.GetObject("_HAcciones.Values.Image")));
            // 
            // _HRecurso
            // 
            resources.ApplyResources(this._HRecurso, "_HRecurso");
            this._HRecurso.HeaderStyle = HeaderStyle.Custom2;
            this._HRecurso.Name = "_HRecurso";
            this._HRecurso.Values.Description = resources.GetString("_HRecurso.Values.Description");
            this._HRecurso.Values.Heading = resources.GetString("_HRecurso.Values.Heading");
            this._HRecurso.Values.Image = ((Image)(resources.GetObject("_HRecurso.Values.Image")));
            // 
            // _BLeerTarjeta
            // 
            resources.ApplyResources(this._BLeerTarjeta, "_BLeerTarjeta");
            this._BLeerTarjeta.Name = "_BLeerTarjeta";
            this._BLeerTarjeta.Values.Text = resources.GetString("_BLeerTarjeta.Values.Text");
            this._BLeerTarjeta.Click += new System.EventHandler(this._BLeerTarjeta_Click);
            // 
            // _CBNuevoRecurso
            // 
            this._CBNuevoRecurso.DropDownWidth = 286;
            resources.ApplyResources(this._CBNuevoRecurso, "_CBNuevoRecurso");
            this._CBNuevoRecurso.Name = "_CBNuevoRecurso";
            // 
            // _BDemasiadosResultados
            // 
            this._BDemasiadosResultados.FlatAppearance.BorderColor = Color.FromArgb(255, 128, 128);
            this._BDemasiadosResultados.FlatAppearance.BorderSize = 2;
            resources.ApplyResources(this._BDemasiadosResultados, "_BDemasiadosResultados");
            this._BDemasiadosResultados.ForeColor = Color.Red;
            this._BDemasiadosResultados.Name = "_BDemasiadosResultados";
            this._BDemasiadosResultados.UseVisualStyleBackColor = true;
            // 
            // _BLeerUhf
            // 
            resources.ApplyResources(this._BLeerUhf, "_BLeerUhf");
            this._BLeerUhf.Name = "_BLeerUhf";
            this._BLeerUhf.Values.Text = resources.GetString("_BLeerUhf.Values.Text");
            this._BLeerUhf.Click += new System.EventHandler(this._BLeerUhf_Click);
            // 
            // _BLeerTarjetaMiFare
            // 
            resources.ApplyResources(this._BLeerTarjetaMiFare, "_BLeerTarjetaMiFare");
            this._BLeerTarjetaMiFare.Name = "_BLeerTarjetaMiFare";
            this._BLeerTarjetaMiFare.Values.Text = resources.GetString("_BLeerTarjetaMiFare.Values.Text");
            this._BLeerTarjetaMiFare.Click += new System.EventHandler(this._BLeerTarjetaMiFare_Click);
            // 
            // FBuscarRecursoPorCodigo
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.White;
            this.Controls.Add(this._BLeerTarjetaMiFare);
            this.Controls.Add(this._BLeerUhf);
            this.Controls.Add(this._BDemasiadosResultados);
            this.Controls.Add(this._CBNuevoRecurso);
            this.Controls.Add(this._BLeerTarjeta);
            this.Controls.Add(this._HRecurso);
            this.Controls.Add(this._HAcciones);
            this.Controls.Add(this._BPersona);
            this.Controls.Add(this._CH_AsignarRecurso);
            this.Controls.Add(this._CH_CrearRecurso);
            this.Controls.Add(this._DGVRecursos);
            this.Controls.Add(this._ECodigo);
            this.Controls.Add(this._LCodigo);
            this.Name = "FBuscarRecursoPorCodigo";
            this.Load += new System.EventHandler(this.FBuscarRecursoPorCodigo_Load);
            ((System.ComponentModel.ISupportInitialize)(this._DGVRecursos)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._CBNuevoRecurso)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
#pragma warning restore 1591
