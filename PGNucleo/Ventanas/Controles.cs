/*
 * Three WinForms controls. A panel puts a toolbar of right-aligned management buttons above its
 * content; each button's enabled state combines the value last requested for it, kept in its Tag,
 * with a panel-wide read-only flag. A Krypton data grid holds a context menu whose items are
 * switched on or off by delegates, also kept in Tag, each time the menu opens. An image picker
 * loads a file chosen by the user, shrinks it to a maximum size, can re-encode it as JPEG, shows
 * it or a placeholder, and raises an event when the user changes it.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;
using ComponentFactory.Krypton.Toolkit;

namespace PGNucleo
{
    /// <summary>
    /// Panel con una barra de título (Titulo, Imagen) y botones de gestión ("_BotonNuevo", "_BotonEditar",
    /// "_BotonEliminar", "_BotonSubir", "_BotonBajar", "_BotonExtra1", "_BotonExtra2") sobre su contenido.
    /// </summary>
    public class PGControlPanelGestion : Panel
    {
        public delegate void Delegate_BotonPulsado(object sender);

        public event Delegate_BotonPulsado BotonEditarPulsado;
        public event Delegate_BotonPulsado BotonEliminarPulsado;
        public event Delegate_BotonPulsado BotonExtra1Pulsado;

        /// <summary>
        /// Docked to the top. OnControlAdded sends it to the back so docking lays it out first and
        /// takes the top edge before docked content fills the rest.
        /// </summary>
        private readonly ToolStrip _Barra = new ToolStrip { Name = "_Barra", GripStyle = ToolStripGripStyle.Hidden, Dock = DockStyle.Top };
        private readonly ToolStripLabel _Titulo = new ToolStripLabel { Font = new Font(SystemFonts.DefaultFont, FontStyle.Bold) };
        private readonly ToolStripButton _Nuevo, _Editar, _Eliminar, _Subir, _Bajar, _Extra1, _Extra2;
        private bool _SoloLectura;

        public PGControlPanelGestion()
        {
            // Added before the buttons and not right-aligned, so the title stays on the left of
            // the bar.
            _Barra.Items.Add(_Titulo);
            // alineados a la derecha: el primero queda el último por la derecha
            _Extra2 = Boton("_BotonExtra2", "", null);
            // The lambda reads the event when the click happens, so handlers subscribed after
            // construction are still raised.
            _Extra1 = Boton("_BotonExtra1", "", () => BotonExtra1Pulsado?.Invoke(this));
            // Only Extra1, Eliminar and Editar are wired to events; Extra2, Bajar, Subir and Nuevo
            // get no click action here.
            _Bajar = Boton("_BotonBajar", "Bajar", null);
            _Subir = Boton("_BotonSubir", "Subir", null);
            _Eliminar = Boton("_BotonEliminar", "Eliminar", () => BotonEliminarPulsado?.Invoke(this));
            _Editar = Boton("_BotonEditar", "Editar", () => BotonEditarPulsado?.Invoke(this));
            _Nuevo = Boton("_BotonNuevo", "Nuevo", null);
            Controls.Add(_Barra);
        }

        /// <summary>
        /// Adds the button to the bar in call order, right-aligned, and hooks Click only when an
        /// action is given.
        /// </summary>
        private ToolStripButton Boton(string nombre, string texto, Action accion)
        {
            var b = new ToolStripButton(texto) { Name = nombre, Alignment = ToolStripItemAlignment.Right };
            if (accion != null)
                b.Click += (s, e) => accion();
            _Barra.Items.Add(b);
            return b;
        }

        /// <summary>La barra se coloca la primera (arriba) y el contenido acoplado ocupa el resto.</summary>
        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);
            // Runs for every control added after the bar, so the bar stays last in the collection
            // whatever order the content arrives in.
            if (e.Control != _Barra)
                _Barra.SendToBack();
        }

        public string Titulo { get => _Titulo.Text; set => _Titulo.Text = value; }
        public Image Imagen { get => _Titulo.Image; set => _Titulo.Image = value; }

        /// <summary>Desactiva los botones de edición (no los extra).</summary>
        public bool SoloLectura
        {
            get => _SoloLectura;
            set
            {
                _SoloLectura = value;
                // Tag holds the value last passed to Habilitar, so a button disabled on purpose
                // stays disabled when SoloLectura goes back to false. For example,
                // BotonEditarEnabled = false, then SoloLectura true, then false leaves Editar
                // disabled. A button never passed to Habilitar has a null Tag and is re-enabled.
                // The extra buttons are not in this list.
                foreach (var b in new[] { _Nuevo, _Editar, _Eliminar, _Subir, _Bajar })
                    b.Enabled = !value && !(b.Tag is false);
            }
        }

        /// <summary>
        /// Records the requested value first, then enables only if it is true and read-only does
        /// not block it; the extra buttons ignore read-only.
        /// </summary>
        private void Habilitar(ToolStripButton b, bool valor) { b.Tag = valor; b.Enabled = valor && !(_SoloLectura && b != _Extra1 && b != _Extra2); }

        /// <summary>
        /// The Enabled getters return the button's actual state, so while SoloLectura is true
        /// BotonNuevoEnabled reads false even after true was requested.
        /// </summary>
        public bool BotonNuevoVisible { get => _Nuevo.Visible; set => _Nuevo.Visible = value; }
        public bool BotonNuevoEnabled { get => _Nuevo.Enabled; set => Habilitar(_Nuevo, value); }
        public bool BotonEditarVisible { get => _Editar.Visible; set => _Editar.Visible = value; }
        public bool BotonEditarEnabled { get => _Editar.Enabled; set => Habilitar(_Editar, value); }
        public bool BotonEliminarVisible { get => _Eliminar.Visible; set => _Eliminar.Visible = value; }
        public bool BotonEliminarEnabled { get => _Eliminar.Enabled; set => Habilitar(_Eliminar, value); }
        public bool BotonSubirVisible { get => _Subir.Visible; set => _Subir.Visible = value; }
        public bool BotonSubirEnabled { get => _Subir.Enabled; set => Habilitar(_Subir, value); }
        public bool BotonBajarVisible { get => _Bajar.Visible; set => _Bajar.Visible = value; }
        public bool BotonBajarEnabled { get => _Bajar.Enabled; set => Habilitar(_Bajar, value); }
        public bool BotonExtra1Visible { get => _Extra1.Visible; set => _Extra1.Visible = value; }
        public bool BotonExtra1Enabled { get => _Extra1.Enabled; set => Habilitar(_Extra1, value); }
        public Image BotonExtra1Imagen { get => _Extra1.Image; set => _Extra1.Image = value; }
        public bool BotonExtra2Visible { get => _Extra2.Visible; set => _Extra2.Visible = value; }
        public bool BotonExtra2Enabled { get => _Extra2.Enabled; set => Habilitar(_Extra2, value); }
        public Image BotonExtra2Imagen { get => _Extra2.Image; set => _Extra2.Image = value; }
    }
}

namespace PGNucleo.Controles
{
    /// <summary>Rejilla con menú contextual: cada elemento se activa según su delegado al abrir el menú.</summary>
    public class PGDataGridEnPanel : KryptonDataGridView
    {
        public delegate bool Delegate_ActivarMenuItem();

        private bool _SuspenderRepintado;

        public PGDataGridEnPanel()
        {
            ContextMenuStrip = new ContextMenuStrip { Name = "_Menu" };
            // Each delegate is evaluated every time the menu opens, so the enabled state follows
            // the current selection. Items whose Tag is not a delegate, such as headings or items
            // added with a null activar, keep whatever Enabled they already have.
            ContextMenuStrip.Opening += (s, e) =>
            {
                foreach (ToolStripItem item in ContextMenuStrip.Items)
                    if (item.Tag is Delegate_ActivarMenuItem activar)
                        item.Enabled = activar();
            };
        }

        /// <summary>Título de grupo en el menú contextual.</summary>
        public void InsertarItem(KryptonContextMenuHeading cabecera) =>
            ContextMenuStrip.Items.Add(new ToolStripLabel(cabecera.Text) { Font = new Font(SystemFonts.DefaultFont, FontStyle.Bold) });

        /// <summary>Elemento del menú contextual; activar (si no es null) decide si está activo al abrir el menú.</summary>
        public ToolStripMenuItem InsertarItem(string texto, string descripcion, Image imagen, object etiqueta, EventHandler click, Delegate_ActivarMenuItem activar)
        {
            // Storing activar in Tag is what makes the Opening handler find it.
            var item = new ToolStripMenuItem(texto, imagen, click) { ToolTipText = descripcion, Tag = activar };
            ContextMenuStrip.Items.Add(item);
            return item;
        }

        /// <summary>Con el botón derecho se elige la fila bajo el ratón antes de abrir el menú.</summary>
        protected override void OnCellMouseDown(DataGridViewCellMouseEventArgs e)
        {
            // Header clicks have a negative row or column index and are left alone. The current
            // cell moves before the base call, so the row under the mouse is selected when the
            // menu opens.
            if (e.Button == MouseButtons.Right && e.RowIndex >= 0 && e.ColumnIndex >= 0)
                CurrentCell = Rows[e.RowIndex].Cells[e.ColumnIndex];
            base.OnCellMouseDown(e);
        }

        public bool SuspenderRepintado
        {
            get => _SuspenderRepintado;
            set
            {
                _SuspenderRepintado = value;
                // Setting false resumes layout and invalidates, forcing one repaint after the
                // suspended changes.
                if (value)
                    SuspendLayout();
                else
                {
                    ResumeLayout();
                    Invalidate();
                }
            }
        }
    }

    /// <summary>
    /// Imagen con los botones "_BotonExaminar" (elegir un archivo de imagen) y "_BotonQuitar"; avisa con ImagenModificada.
    /// </summary>
    public class PGImportarImagen : UserControl
    {
        public delegate void Delegate_ImagenModificada(object sender);
        public event Delegate_ImagenModificada ImagenModificada;

        private readonly PictureBox _Imagen = new PictureBox { Dock = DockStyle.Fill, SizeMode = PictureBoxSizeMode.Zoom, BorderStyle = BorderStyle.FixedSingle, Name = "_Imagen" };
        private readonly Button _Examinar = new Button { Name = "_BotonExaminar", Text = "Examinar…", AutoSize = true };
        private readonly Button _Quitar = new Button { Name = "_BotonQuitar", Text = "Quitar", AutoSize = true };
        private Image _ImagenActual, _ImagenSinSeleccion;
        private bool _SoloLectura;

        public PGImportarImagen()
        {
            var botones = new FlowLayoutPanel { Dock = DockStyle.Bottom, AutoSize = true };
            botones.Controls.Add(_Examinar);
            botones.Controls.Add(_Quitar);
            // The button panel is added last, so it docks first at the bottom and the Fill picture
            // box takes the remaining space.
            Controls.Add(_Imagen);
            Controls.Add(botones);
            _Examinar.Click += (s, e) => Examinar();
            _Quitar.Click += (s, e) => CambiarImagen(null);
        }

        /// <summary>
        /// Setting Imagen from code refreshes the display but does not raise ImagenModificada; only
        /// CambiarImagen, reached from the two buttons, does.
        /// </summary>
        public Image Imagen { get => _ImagenActual; set { _ImagenActual = value; Mostrar(); } }
        /// <summary>Imagen que se ve mientras no hay ninguna.</summary>
        public Image ImagenSinSeleccion { get => _ImagenSinSeleccion; set { _ImagenSinSeleccion = value; Mostrar(); } }
        public bool ConvertirAJpeg { get; set; }
        /// <summary>Tamaño máximo: las imágenes mayores se reducen al importarlas.</summary>
        public Size? TamañoMax { get; set; }
        public bool SoloLectura { get => _SoloLectura; set { _SoloLectura = value; _Examinar.Enabled = _Quitar.Enabled = !value; } }

        /// <summary>
        /// Shows the placeholder whenever there is no current image, including after Quitar.
        /// </summary>
        private void Mostrar() => _Imagen.Image = _ImagenActual ?? _ImagenSinSeleccion;

        private void Examinar()
        {
            using (var dialogo = new OpenFileDialog { Filter = "Imágenes|*.png;*.jpg;*.jpeg;*.bmp;*.gif|Todos|*.*" })
                if (dialogo.ShowDialog(this) == DialogResult.OK)
                {
                    // If reading or converting fails, an error message is shown and the current
                    // image stays unchanged.
                    try { CambiarImagen(Importar(dialogo.FileName)); }
                    catch (Exception ex) { PGMessageBox.Error(ex.Message); }
                }
        }

        /// <summary>Lee el archivo, lo reduce a TamañoMax y, con ConvertirAJpeg, lo pasa a JPEG.</summary>
        private Image Importar(string archivo)
        {
            Image imagen;
            // Image.FromFile keeps the file locked while the image lives; copying into a new
            // Bitmap and disposing the original releases it.
            using (var original = Image.FromFile(archivo))
            {
                Size tam = original.Size;
                if (TamañoMax is Size max && (tam.Width > max.Width || tam.Height > max.Height))
                {
                    // Keeps the aspect ratio by using the smaller ratio. For example, 4000x3000
                    // with a maximum of 800x800 gives min(0.2, 0.267) = 0.2 and a result of
                    // 800x600. Math.Max keeps a very thin image from getting a zero dimension.
                    double escala = Math.Min((double)max.Width / tam.Width, (double)max.Height / tam.Height);
                    tam = new Size(Math.Max(1, (int)(tam.Width * escala)), Math.Max(1, (int)(tam.Height * escala)));
                }
                // With no maximum, or an image already within it, tam is still the original size,
                // so this is a plain copy.
                imagen = new Bitmap(original, tam);
            }
            if (!ConvertirAJpeg)
                return imagen;
            // The stream is not disposed because an image loaded with Image.FromStream needs its
            // stream kept open for as long as the image is used.
            var memoria = new MemoryStream();
            imagen.Save(memoria, ImageFormat.Jpeg);
            imagen.Dispose();
            return Image.FromStream(memoria);
        }

        private void CambiarImagen(Image imagen)
        {
            Imagen = imagen;
            ImagenModificada?.Invoke(this);
        }
    }
}
