/*
 * Builds input editors from a PGConfigBuscador's search fields, writes their values back into
 * those fields, runs the configuration's query and shows the returned DataTable in a grid.
 * CargarConfiguracion must run before Buscar: it rebuilds the editors and the _Aplicar actions
 * that Buscar runs first, and it empties the results. Selected rows are read back as integer ids
 * from an id column. Static helpers host the control in a modal KryptonForm to pick one or several
 * ids, and PGVisorInformes wraps it in a report window with a header. Image columns are drawn from
 * byte arrays through a cache that each search resets.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using ComponentFactory.Krypton.Toolkit;
using PGNucleo.Clases.Areas.PGBuscador;

namespace PGNucleo
{
    /// <summary>
    /// Buscador de un PGConfigBuscador: sus campos de búsqueda (panel "_PanelCampos", un editor por campo llamado como
    /// la columna, botón "_BotonBuscar") y la rejilla de resultados "_Resultados" con las columnas de CamposResultado.
    /// </summary>
    public class PGBuscador : UserControl
    {
        /// <summary>
        /// Holds one small panel per search field, followed by the search button.
        /// </summary>
        private readonly FlowLayoutPanel _Campos = new FlowLayoutPanel { Dock = DockStyle.Top, AutoSize = true, Name = "_PanelCampos" };
        private readonly Label _Total = new Label { Dock = DockStyle.Bottom, Height = 20, Name = "_Total" };
        private readonly ToolTip _Ayuda = new ToolTip();
        /// <summary>
        /// One action per editor that copies the editor's value into its PGCampoBusqueda. Buscar
        /// runs them all before querying.
        /// </summary>
        private readonly List<Action> _Aplicar = new List<Action>();
        private bool _MostrarBuscador = true;

        public PGBuscador()
        {
            // AutoGenerateColumns starts off so only the configured columns show; Buscar turns it
            // on when none of them match.
            Resultados = new DataGridView
            {
                Dock = DockStyle.Fill, Name = "_Resultados", ReadOnly = true, AllowUserToAddRows = false, AllowUserToDeleteRows = false,
                SelectionMode = DataGridViewSelectionMode.FullRowSelect, MultiSelect = false, AutoGenerateColumns = false,
                RowHeadersVisible = false, BackgroundColor = SystemColors.Window
            };
            // Handling DataError keeps the grid from showing its default error dialog, and
            // ThrowException false keeps it from rethrowing.
            Resultados.DataError += (s, e) => e.ThrowException = false;
            Resultados.CellFormatting += FormatearImagen;
            // A double click on the header row (index -1) is ignored.
            Resultados.CellDoubleClick += (s, e) => { if (e.RowIndex >= 0) ElementoElegido?.Invoke(this, EventArgs.Empty); };
            // The Fill grid is added first, so the bottom and top controls added after it are
            // docked first and the grid takes the space left.
            Controls.Add(Resultados);
            Controls.Add(_Total);
            Controls.Add(_Campos);
        }

        /// <summary>
        /// A shared blank placeholder. Buscar never disposes it.
        /// </summary>
        private static readonly Image SinImagen = new Bitmap(1, 1);
        /// <summary>
        /// Keyed by array reference, which is the default equality for arrays, so only the same
        /// byte[] instance reuses an image.
        /// </summary>
        private readonly Dictionary<byte[], Image> _Imagenes = new Dictionary<byte[], Image>();

        /// <summary>Las columnas de imagen guardan bytes (o nada): se muestran como imagen (Mono no convierte DBNull).</summary>
        private void FormatearImagen(object sender, DataGridViewCellFormattingEventArgs e)
        {
            if (e.ColumnIndex < 0 || !(Resultados.Columns[e.ColumnIndex] is DataGridViewImageColumn))
                return;
            if (e.Value is byte[] bytes && bytes.Length > 0)
            {
                if (!_Imagenes.TryGetValue(bytes, out Image imagen))
                {
                    // Bytes that are not an image get the placeholder. That result is cached too,
                    // so they are not decoded again.
                    try { imagen = Image.FromStream(new System.IO.MemoryStream(bytes)); }
                    catch (ArgumentException) { imagen = SinImagen; }
                    _Imagenes[bytes] = imagen;
                }
                e.Value = imagen;
            }
            else if (!(e.Value is Image))
                e.Value = SinImagen;
            // Tells the grid to use e.Value as it is.
            e.FormattingApplied = true;
        }

        /// <summary>Doble clic en una fila.</summary>
        public event EventHandler ElementoElegido;

        public PGConfigBuscador Configuracion { get; private set; }

        public DataGridView Resultados { get; }

        /// <summary>Muestra los campos de búsqueda (si la configuración los deja ver).</summary>
        public bool MostrarBuscador { get => _MostrarBuscador; set { _MostrarBuscador = value; ActualizarCampos(); } }

        public bool SeleccionMultiple { get => Resultados.MultiSelect; set => Resultados.MultiSelect = value; }

        private void ActualizarCampos()
        {
            // Visible only if both this control and the configuration allow it. With no
            // configuration loaded, the panel is visible and enabled.
            _Campos.Visible = _MostrarBuscador && (Configuracion?.BusquedaPorCamposVisible ?? true);
            _Campos.Enabled = Configuracion?.BusquedaPorCamposActiva ?? true;
        }

        /// <summary>Crea los editores de los campos de búsqueda; los resultados quedan vacíos hasta Buscar.</summary>
        public void CargarConfiguracion(PGConfigBuscador configuracion)
        {
            Configuracion = configuracion;
            // Old editors are disposed and their tooltips and write-back actions dropped, so no
            // action writes into the previous configuration's fields.
            foreach (Control control in _Campos.Controls.Cast<Control>().ToList())
                control.Dispose();
            _Campos.Controls.Clear();
            _Ayuda.RemoveAll();
            _Aplicar.Clear();
            // Null entries among the search fields are skipped.
            foreach (PGCampoBusqueda campo in configuracion.CamposBusqueda.Where(c => c != null))
                AñadirCampo(campo);
            var buscar = new Button { Name = "_BotonBuscar", Text = "Buscar", Margin = new Padding(8, 6, 3, 3) };
            buscar.Click += (s, e) => Buscar();
            _Campos.Controls.Add(buscar);
            // Taken from the configuration; the modal helpers set SeleccionMultiple again
            // afterwards.
            Resultados.MultiSelect = configuracion.PermitirSeleccionMultiple;
            // Results stay empty until Buscar runs.
            Resultados.DataSource = null;
            Resultados.Columns.Clear();
            _Total.Text = "";
            ActualizarCampos();
        }

        private class Opcion
        {
            public object Valor;
            public string Texto;
            public override string ToString() => Texto;
        }

        /// <summary>
        /// Each field gets a panel with its label and then its editor. The editor is the last
        /// control in the panel, which the naming and tooltip code below relies on.
        /// </summary>
        private void AñadirCampo(PGCampoBusqueda campo)
        {
            var panel = new FlowLayoutPanel { AutoSize = true, WrapContents = false, Margin = new Padding(3) };
            panel.Controls.Add(new Label { Text = campo.Etiqueta, AutoSize = true, Padding = new Padding(0, 6, 0, 0) });
            switch (campo)
            {
                case PGCampoBusqueda_Cadena cadena:
                    var texto = new TextBox { Width = 140, Text = cadena.Valor };
                    // Captures the text box and the field; it runs only when Buscar runs.
                    _Aplicar.Add(() => cadena.Valor = texto.Text);
                    panel.Controls.Add(texto);
                    break;
                case PGCampoBusqueda_SiNo siNo:
                    var sn = Combo(new[] { new Opcion { Texto = "(Todos)" }, new Opcion { Valor = true, Texto = "Sí" }, new Opcion { Valor = false, Texto = "No" } }, siNo.Valor);
                    _Aplicar.Add(() => siNo.Valor = (bool?)((Opcion)sn.SelectedItem).Valor);
                    panel.Controls.Add(sn);
                    break;
                case PGCampoBusqueda_ComboBox lista:
                    // Option pairs from LeerOpciones are used with Key as the value and Value as
                    // the text.
                    var opciones = new[] { new Opcion { Texto = "(Todos)" } }
                        .Concat(lista.LeerOpciones().Select(o => new Opcion { Valor = o.Key, Texto = o.Value })).ToArray();
                    var combo = Combo(opciones, lista.Valor);
                    _Aplicar.Add(() => lista.Valor = ((Opcion)combo.SelectedItem).Valor);
                    panel.Controls.Add(combo);
                    break;
                case PGCampoBusqueda_RangoFecha rango:
                    var desde = Fecha(rango.Desde);
                    var hasta = Fecha(rango.Hasta);
                    _Aplicar.Add(() =>
                    {
                        // An unchecked picker gives null; the dates keep only the day.
                        rango.Desde = desde.Checked ? desde.Value.Date : (DateTime?)null;
                        rango.Hasta = hasta.Checked ? hasta.Value.Date : (DateTime?)null;
                    });
                    desde.Name = campo.Campo + "_Desde";
                    hasta.Name = campo.Campo + "_Hasta";
                    panel.Controls.AddRange(new Control[] { desde, new Label { Text = "-", AutoSize = true, Padding = new Padding(0, 6, 0, 0) }, hasta });
                    break;
            }
            // For a date range the last control is the "Hasta" picker. Both pickers are named
            // above, and the tooltip goes on "Hasta".
            Control editor = panel.Controls[panel.Controls.Count - 1];
            if (!(campo is PGCampoBusqueda_RangoFecha))
                editor.Name = campo.Campo;
            _Ayuda.SetToolTip(editor, campo.Descripcion);
            _Campos.Controls.Add(panel);
        }

        private static ComboBox Combo(Opcion[] opciones, object valor)
        {
            var c = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 150 };
            c.Items.AddRange(opciones);
            c.SelectedIndex = Math.Max(0, Array.FindIndex(opciones, o => o.Valor != null && o.Valor.Equals(valor)));
            return c;
        }

        private static DateTimePicker Fecha(DateTime? valor) =>
            new DateTimePicker { Format = DateTimePickerFormat.Short, ShowCheckBox = true, Width = 120, Value = valor ?? DateTime.Today, Checked = valor != null };

        /// <summary>
        /// Pasa los valores de los editores a los campos de búsqueda, busca y muestra el resultado (con la fila que estaba
        /// elegida, si sigue en él).
        /// </summary>
        public void Buscar()
        {
            // Remembers the first selected id before the grid is rebuilt, so that row can be
            // selected again.
            int? elegido = IDsSeleccionados.Cast<int?>().FirstOrDefault();
            foreach (Action aplicar in _Aplicar)
                aplicar();
            DataTable tabla;
            try
            {
                Cursor = Cursors.WaitCursor;
                // If the query throws, the message is shown and the previous results stay. The
                // finally block restores the cursor in both cases.
                tabla = Configuracion.Buscar();
            }
            catch (Exception ex)
            {
                PGMessageBox.Error(ex.Message, Configuracion.Titulo);
                return;
            }
            finally
            {
                Cursor = Cursors.Default;
            }
            // The grid is unbound before its columns are removed and rebuilt.
            Resultados.DataSource = null;
            Resultados.Columns.Clear();
            // Cached images from the previous results are disposed, except the shared placeholder.
            foreach (Image imagen in _Imagenes.Values.Where(i => i != SinImagen))
                imagen.Dispose();
            _Imagenes.Clear();
            // Only result fields that exist in the returned table get a column. If none do, the
            // grid generates one column per table column.
            var campos = Configuracion.CamposResultado.Where(c => c != null && tabla.Columns.Contains(c.Campo)).ToList();
            Resultados.AutoGenerateColumns = campos.Count == 0;
            foreach (PGCampoResultado c in campos)
            {
                Type tipo = tabla.Columns[c.Campo].DataType;
                // A byte[] or Image column is shown as a zoomed image; any other column as text.
                DataGridViewColumn columna = tipo == typeof(byte[]) || typeof(Image).IsAssignableFrom(tipo)
                    ? new DataGridViewImageColumn { ImageLayout = DataGridViewImageCellLayout.Zoom }
                    : (DataGridViewColumn)new DataGridViewTextBoxColumn();
                columna.Name = c.Campo;
                columna.DataPropertyName = c.Campo;
                columna.HeaderText = c.Titulo;
                columna.Visible = c.Visible;
                Resultados.Columns.Add(columna);
            }
            Resultados.DataSource = tabla;
            Resultados.AutoResizeColumns(DataGridViewAutoSizeColumnsMode.AllCells);
            // Finds the row with the remembered id. CurrentCell must be a visible cell, so the
            // first visible column is used.
            DataGridViewRow fila = Resultados.Rows.Cast<DataGridViewRow>().FirstOrDefault(f => elegido != null && ID(f) == elegido);
            DataGridViewColumn visible = Resultados.Columns.Cast<DataGridViewColumn>().FirstOrDefault(c => c.Visible);
            if (fila != null && visible != null)
                Resultados.CurrentCell = fila.Cells[visible.Index];
            _Total.Text = tabla.Rows.Count + " elementos";
        }

        /// <summary>Identificadores (columna CampoID, o "ID") de las filas elegidas, en su orden.</summary>
        public List<int> IDsSeleccionados
        {
            get
            {
                // Selected rows in grid order; with none selected, the current row. Rows whose id
                // is null or DBNull are left out.
                IEnumerable<DataGridViewRow> filas = Resultados.SelectedRows.Count > 0
                    ? Resultados.SelectedRows.Cast<DataGridViewRow>().OrderBy(f => f.Index)
                    : new[] { Resultados.CurrentRow }.Where(f => f != null);
                return filas.Select(ID).Where(id => id != null).Select(id => id.Value).ToList();
            }
        }

        /// <summary>Identificador (columna CampoID, o "ID") de la fila.</summary>
        private int? ID(DataGridViewRow fila)
        {
            // An empty CampoID falls back to "ID". The column must exist in the result table.
            string campoID = string.IsNullOrEmpty(Configuracion?.CampoID) ? "ID" : Configuracion.CampoID;
            object valor = (fila.DataBoundItem as DataRowView)?.Row[campoID];
            return valor == null || valor is DBNull ? (int?)null : Convert.ToInt32(valor);
        }

        /// <summary>Buscador modal ("PGBuscador") para elegir un elemento: su id, o null si se cancela.</summary>
        public static int? BuscarElementoModal(PGConfigBuscador configuracion) =>
            Elegir(configuracion, false)?.Select(id => (int?)id).FirstOrDefault();

        /// <summary>Buscador modal ("PGBuscador") para elegir varios elementos: sus ids, o null si se cancela.</summary>
        public static List<int> BuscarElementosModal(PGConfigBuscador configuracion) => Elegir(configuracion, true);

        /// <summary>Formulario "PGBuscador" con el buscador "_Buscador" y los botones "_BotonAceptar" / "_BotonCancelar".</summary>
        private static List<int> Elegir(PGConfigBuscador configuracion, bool multiple)
        {
            using (var f = new KryptonForm
            {
                Name = "PGBuscador", Text = configuracion.Titulo, Size = new Size(820, 560), StartPosition = FormStartPosition.CenterScreen,
                ShowInTaskbar = false, MinimizeBox = false
            })
            {
                var cabecera = new KryptonHeader { Dock = DockStyle.Top, Height = 44 };
                cabecera.Values.Heading = configuracion.Titulo;
                cabecera.Values.Description = configuracion.Descripcion;
                var buscador = new PGBuscador { Dock = DockStyle.Fill, Name = "_Buscador" };
                buscador.CargarConfiguracion(configuracion);
                buscador.SeleccionMultiple = multiple;
                // With single selection, a double click accepts. With multiple selection, only
                // Aceptar does.
                if (!multiple)
                    buscador.ElementoElegido += (s, e) => f.DialogResult = DialogResult.OK;
                var botones = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 38, FlowDirection = FlowDirection.RightToLeft };
                var cancelar = new Button { Name = "_BotonCancelar", Text = "Cancelar", DialogResult = DialogResult.Cancel };
                // The flow runs right to left, so Cancelar, added first, ends up rightmost.
                botones.Controls.Add(cancelar);
                botones.Controls.Add(new Button { Name = "_BotonAceptar", Text = "Aceptar", DialogResult = DialogResult.OK });
                f.CancelButton = cancelar;
                f.Controls.Add(buscador);
                f.Controls.Add(botones);
                f.Controls.Add(cabecera);
                // The search runs on Load, once the form exists, and only when BuscarAlIniciar is
                // set.
                f.Load += (s, e) => { if (configuracion.BuscarAlIniciar) buscador.Buscar(); };
                // On OK the selected ids are returned, possibly none. An empty list makes
                // BuscarElementoModal return null, as a cancel does.
                return f.ShowDialog() == DialogResult.OK ? buscador.IDsSeleccionados : null;
            }
        }
    }

    /// <summary>
    /// Visor del informe de una configuración de búsqueda ("PGVisorInformes"): título y descripción, los campos de
    /// búsqueda y los resultados (Buscador), botón "_BotonCerrar".
    /// </summary>
    public class PGVisorInformes : KryptonForm
    {
        private readonly KryptonHeader _Cabecera = new KryptonHeader { Dock = DockStyle.Top, Height = 44, Name = "_Cabecera" };
        /// <summary>
        /// When true, Titulo is also copied to the window's text.
        /// </summary>
        private bool _TituloEnVentana;

        public PGVisorInformes()
        {
            Name = "PGVisorInformes";
            Text = "Informe";
            Size = new Size(900, 600);
            StartPosition = FormStartPosition.CenterScreen;
            ShowInTaskbar = false;
            Buscador = new PGBuscador { Dock = DockStyle.Fill, Name = "_Buscador" };
            var botones = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 38, FlowDirection = FlowDirection.RightToLeft };
            var cerrar = new Button { Name = "_BotonCerrar", Text = "Cerrar", DialogResult = DialogResult.Cancel };
            botones.Controls.Add(cerrar);
            CancelButton = cerrar;
            Controls.Add(Buscador);
            Controls.Add(botones);
            Controls.Add(_Cabecera);
        }

        public PGBuscador Buscador { get; }

        public string Titulo
        {
            get => _Cabecera.Values.Heading;
            // The header always gets the title; the window text gets it only while the flag is on.
            set
            {
                _Cabecera.Values.Heading = value;
                if (_TituloEnVentana)
                    Text = value;
            }
        }

        public string Descripcion { get => _Cabecera.Values.Description; set => _Cabecera.Values.Description = value; }

        /// <summary>El título del informe también en la barra de la ventana.</summary>
        public bool MostrarTituloInformeEnVentana
        {
            get => _TituloEnVentana;
            // Turning the flag on copies the current title at once; turning it off leaves the
            // window text as it is.
            set
            {
                _TituloEnVentana = value;
                if (value && !string.IsNullOrEmpty(Titulo))
                    Text = Titulo;
            }
        }

        public bool MostrarBuscador { get => Buscador.MostrarBuscador; set => Buscador.MostrarBuscador = value; }

        /// <summary>El visor muestra un único informe: no hay otros entre los que cambiar.</summary>
        public bool PermitirCambiarDeInforme { get; set; }

        /// <summary>Carga la configuración (el título y la descripción, si no se han dado). parametros no se usa.</summary>
        public void CargarInforme(PGConfigBuscador configuracion, object parametros = null)
        {
            // The configuration's title and description only fill empty ones, so values set before
            // loading are kept.
            Buscador.CargarConfiguracion(configuracion);
            if (string.IsNullOrEmpty(Titulo))
                Titulo = configuracion.Titulo;
            if (string.IsNullOrEmpty(Descripcion))
                Descripcion = configuracion.Descripcion;
        }

        /// <summary>
        /// Needs CargarInforme first, because Buscar runs the loaded configuration.
        /// </summary>
        public void EjecutarBusqueda() => Buscador.Buscar();
    }
}
