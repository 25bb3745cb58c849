/*
 * Shows the state history of a resource in a read-only grid and lets the user edit or delete
 * single entries. Load adds one row per REC_HistoricoEstadoRecurso of EntidadRecurso.RecursoActual
 * and stores each entity in the row's Tag, which the edit and delete handlers read back. Editing
 * hands off to the entity's GestionarEstadoRecurso with the neighbouring rows' dates as bounds.
 * Deleting marks the entry for removal through the entity's DC without submitting it.
 * EntidadRecurso has to be set before the form loads for any rows to appear.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using BD;
using System.Linq;
using PGNucleo;

namespace Modulo_GestionRecursos
{
    //********************************************************************************
    /// <summary>
    /// Ventana en la que se gestiona el histórico de estados
    /// </summary>
    public class FGestionarHistoricoEstado : ComponentFactory.Krypton.Toolkit.KryptonForm
    {
        /// <summary>
        /// Resource whose history is shown; the caller sets it before showing, and null leaves the
        /// grid empty.
        /// </summary>
        private Entidad_Recurso _EntidadRecurso;

        private System.ComponentModel.IContainer components;
        private ComponentFactory.Krypton.Toolkit.KryptonPanel kryptonPanel1;
        private PGNucleo.Controles.PGDataGridEnPanel _DGVHistorico;
        private PGNucleo.PGControlPanelGestion _Header;
        private ComponentFactory.Krypton.Toolkit.KryptonDataGridViewTextBoxColumn Fecha;
        private ComponentFactory.Krypton.Toolkit.KryptonDataGridViewTextBoxColumn Estado;
        private ComponentFactory.Krypton.Toolkit.KryptonDataGridViewTextBoxColumn Observaciones;


        /// <summary>
        /// Entidad del recurso seleccionado
        /// </summary>
        public Entidad_Recurso EntidadRecurso
        {
            get { return _EntidadRecurso; }
            set { _EntidadRecurso = value; }
        }

        //********************************************************************************
        /// <summary>
        /// Constructor
        /// </summary>
        public FGestionarHistoricoEstado()
        {
            InitializeComponent();
        }

        //********************************************************************************
        /// <summary>
        /// Carga una fila del histórico de estados
        /// </summary>
        /// <param name="her">Histórico de estado</param>
        /// <param name="fila">Fila</param>
        private void CargarFilaHistoricoEstado(REC_HistoricoEstadoRecurso her, int fila)
        {
            // Writes the three visible cells of row fila and keeps the entity in Tag, which the
            // delete check and the neighbour-date lookup rely on. The method also refreshes a row
            // after an edit. Fecha is shown with the current culture's ToString format.
            _DGVHistorico.Rows[fila].Cells["Fecha"].Value = her.Fecha.ToString();
            _DGVHistorico.Rows[fila].Cells["Estado"].Value = her.REC_TipoEstadoRecurso.Nombre;
            _DGVHistorico.Rows[fila].Cells["Observaciones"].Value = her.Observaciones;
            _DGVHistorico.Rows[fila].Tag = her;
        }

        //********************************************************************************
        /// <summary>
        /// Evento que salta al cargarse la ventana
        /// </summary>
        private void FGestionarHistoricoEstado_Load(object sender, EventArgs e)
        {
            _Header.Titulo = "";

            // Configuramos la tabla
            _DGVHistorico.Columns[Fecha.Name].HeaderText = Properties.Resources.ApartadoRecurso_Fecha;
            _DGVHistorico.Columns[Estado.Name].HeaderText = Properties.Resources.ApartadoRecurso_Estado;
            _DGVHistorico.Columns[Observaciones.Name].HeaderText = Properties.Resources.ApartadoRecurso_Observaciones;
            // Las filas vecinas dan las fechas límite al editar: la tabla no se reordena
            foreach (DataGridViewColumn columna in _DGVHistorico.Columns)
                columna.SortMode = DataGridViewColumnSortMode.NotSortable;

            // Cargamos el histórico
            if (_EntidadRecurso != null)
            {
                // Rows.Add(1) returns the index of the appended row, so rows keep the collection's
                // order, which EditarHistoricoEstado reads as the order of dates.
                foreach (REC_HistoricoEstadoRecurso her in _EntidadRecurso.RecursoActual.REC_HistoricoEstadoRecursos)
                {
                    CargarFilaHistoricoEstado(her, _DGVHistorico.Rows.Add(1));
                }
            }
        }

        private void _Header_BotonEliminarPulsado(object sender)
        {
            // Does nothing when no row is selected.
            if (_DGVHistorico.CurrentRow == null)
                return;

            if (PGMessageBox.Preguntar(Properties.Resources.FGestionarHistoricoEstado_DeseaContinuarYEliminarLaEntradaDelHistoricoSeleccionada, Properties.Resources.ApartadoRecurso_AccionGestionHistoricoEstado))
            {
                // No se permite eliminar la primera entrada guardada del histórico
                if (EntidadRecurso.RecursoActual.REC_HistoricoEstadoRecursos.Where(x => x.ID != 0).OrderBy(x => x.ID).FirstOrDefault() == (_DGVHistorico.CurrentRow.Tag as REC_HistoricoEstadoRecurso))
                {
                    PGMessageBox.Avisar(Properties.Resources.ApartadorRecurso_AccionGestionarEstadoEliminarPrimeraEntrada, Properties.Resources.ApartadoRecurso_AccionGestionHistoricoEstado);
                    return;
                }
                
                (_DGVHistorico.CurrentRow.Tag as REC_HistoricoEstadoRecurso).EliminarDeBD(_EntidadRecurso.DC);
                _DGVHistorico.Rows.RemoveAt(_DGVHistorico.CurrentRow.Index);
            }
        }

        private void _Header_BotonEditarPulsado(object sender)
        {
            if (_DGVHistorico.CurrentRow == null)
                return;

            EditarHistoricoEstado();
        }

        //********************************************************************************
        /// <summary>
        /// Edita el estado de la fila seleccionada en la tabla del histórico de estados
        /// </summary>
        private void EditarHistoricoEstado()
        {
            DateTime? fpre = null;
            DateTime? fpos = null;

            // fpre and fpos are the dates of the rows just above and below; the first row has no
            // lower bound and the last has no upper bound. For example, editing row 2 of 5 passes
            // the dates of rows 1 and 3.
            if (_DGVHistorico.CurrentRow.Index != 0)
                fpre = (_DGVHistorico.Rows[_DGVHistorico.CurrentRow.Index - 1].Tag as REC_HistoricoEstadoRecurso).Fecha;

            if (_DGVHistorico.CurrentRow.Index != _DGVHistorico.Rows.Count - 1)
                fpos = (_DGVHistorico.Rows[_DGVHistorico.CurrentRow.Index + 1].Tag as REC_HistoricoEstadoRecurso).Fecha;

            // The row is redrawn from its Tag only when GestionarEstadoRecurso returns true;
            // otherwise the cells keep their previous values.
            if (_EntidadRecurso.GestionarEstadoRecurso(_DGVHistorico.CurrentRow.Tag as REC_HistoricoEstadoRecurso, fpre, fpos, _EntidadRecurso.ListaEstados, false))
                CargarFilaHistoricoEstado(_DGVHistorico.CurrentRow.Tag as REC_HistoricoEstadoRecurso, _DGVHistorico.CurrentRow.Index);
        }
        #region CÓDIGO_AUTOGENERADO
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Designer components are released only on an explicit Dispose, not from the finalizer
            // path.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FGestionarHistoricoEstado));
            this.kryptonPanel1 = new ComponentFactory.Krypton.Toolkit.KryptonPanel();
            this._Header = new PGNucleo.PGControlPanelGestion();
            this._DGVHistorico = new PGNucleo.Controles.PGDataGridEnPanel();
            this.Fecha = new ComponentFactory.Krypton.Toolkit.KryptonDataGridViewTextBoxColumn();
            this.Estado = new ComponentFactory.Krypton.Toolkit.KryptonDataGridViewTextBoxColumn();
            this.Observaciones = new ComponentFactory.Krypton.Toolkit.KryptonDataGridViewTextBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(this.kryptonPanel1)).BeginInit();
            this.kryptonPanel1.SuspendLayout();
            this._Header.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._DGVHistorico)).BeginInit();
            this.SuspendLayout();
            // 
            // kryptonPanel1
            // 
            this.kryptonPanel1.Controls.Add(this._Header);
            resources.ApplyResources(this.kryptonPanel1, "kryptonPanel1");
            this.kryptonPanel1.Name = "kryptonPanel1";
            this.kryptonPanel1.StateCommon.Color1 = System.Drawing.Color.White;
            // 
            // _Header
            // 
            this._Header.BackColor = System.Drawing.Color.Transparent;
            this._Header.BotonBajarEnabled = true;
            resources.ApplyResources(this._Header, "_Header");
            this._Header.BotonBajarVisible = false;
            this._Header.BotonEditarEnabled = true;
            this._Header.BotonEditarVisible = true;
            this._Header.BotonEliminarEnabled = true;
            this._Header.BotonEliminarVisible = true;
            this._Header.BotonExtra1Enabled = true;
            this._Header.BotonExtra1Imagen = ((System.Drawing.Image)(resources.GetObject("_Header.BotonExtra1Imagen")));
            this._Header.BotonExtra1Visible = false;
            this._Header.BotonExtra2Enabled = true;
            this._Header.BotonExtra2Imagen = ((System.Drawing.Image)(resources.GetObject("_Header.BotonExtra2Imagen")));
            this._Header.BotonExtra2Visible = false;
            this._Header.BotonNuevoEnabled = true;
            this._Header.BotonNuevoVisible = false;
            this._Header.BotonSubirEnabled = true;
            this._Header.BotonSubirVisible = false;
            this._Header.Controls.Add(this._DGVHistorico);
            this._Header.Imagen = null;
            this._Header.Name = "_Header";
            this._Header.SoloLectura = false;
            this._Header.BotonEliminarPulsado += new PGNucleo.PGControlPanelGestion.Delegate_BotonPulsado(this._Header_BotonEliminarPulsado);
            this._Header.BotonEditarPulsado += new PGNucleo.PGControlPanelGestion.Delegate_BotonPulsado(this._Header_BotonEditarPulsado);
            // 
            // _DGVHistorico
            // 
            this._DGVHistorico.AllowUserToAddRows = false;
            this._DGVHistorico.AllowUserToDeleteRows = false;
            this._DGVHistorico.AllowUserToOrderColumns = true;
            this._DGVHistorico.AllowUserToResizeRows = false;
            this._DGVHistorico.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.AllCells;
            this._DGVHistorico.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Fecha,
            this.Estado,
            this.Observaciones});
            resources.ApplyResources(this._DGVHistorico, "_DGVHistorico");
            this._DGVHistorico.GridStyles.Style = ComponentFactory.Krypton.Toolkit.DataGridViewStyle.Mixed;
            this._DGVHistorico.GridStyles.StyleBackground = ComponentFactory.Krypton.Toolkit.PaletteBackStyle.GridBackgroundList;
            this._DGVHistorico.GridStyles.StyleColumn = ComponentFactory.Krypton.Toolkit.GridStyle.Mixed;
            this._DGVHistorico.GridStyles.StyleDataCells = ComponentFactory.Krypton.Toolkit.GridStyle.Mixed;
            this._DGVHistorico.GridStyles.StyleRow = ComponentFactory.Krypton.Toolkit.GridStyle.Mixed;
            this._DGVHistorico.MultiSelect = false;
            this._DGVHistorico.Name = "_DGVHistorico";
            this._DGVHistorico.ReadOnly = true;
            this._DGVHistorico.RowHeadersVisible = false;
            this._DGVHistorico.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this._DGVHistorico.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            // 
            // Fecha
            // 
            resources.ApplyResources(this.Fecha, "Fecha");
            this.Fecha.Name = "Fecha";
            this.Fecha.ReadOnly = true;
            // 
            // Estado
            // 
            resources.ApplyResources(this.Estado, "Estado");
            this.Estado.Name = "Estado";
            this.Estado.ReadOnly = true;
            // 
            // Observaciones
            // 
            this.Observaciones.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            resources.ApplyResources(this.Observaciones, "Observaciones");
            this.Observaciones.Name = "Observaciones";
            this.Observaciones.ReadOnly = true;
            // 
            // FGestionarHistoricoEstado
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.kryptonPanel1);
            this.Name = "FGestionarHistoricoEstado";
            this.Load += new System.EventHandler(this.FGestionarHistoricoEstado_Load);
            ((System.ComponentModel.ISupportInitialize)(this.kryptonPanel1)).EndInit();
            this.kryptonPanel1.ResumeLayout(false);
            this._Header.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._DGVHistorico)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

    }

}
