/*
 * Provides the window shell: a painted header, a left-hand list with one button per category, and
 * twenty fill-docked category panels of which at most one is visible. Adding a category to
 * Categorias places its button in the selector, and setting CategoriaSeleccionada highlights that
 * button, shows its Panel and repaints the header with its description. AplicarSoloLectura walks a
 * panel's control tree to toggle editing. PGVentanaCliente adds a toolbar, and when the form
 * implements PGIFormulario it fills the toolbar at load time with the standard buttons marked
 * active.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using ComponentFactory.Krypton.Toolkit;
using PGNucleo.Controles;

namespace PGNucleo
{
    /// <summary>
    /// Ventana del cliente: cabecera (imagen, título, descripción de la categoría y texto especial), lista de
    /// categorías a la izquierda y, en _PanelFondo, un panel por categoría (PanelCategoria1…20) del que se ve el elegido.
    /// </summary>
    public class PGVentana : KryptonForm
    {
        /// <summary>
        /// Los constructores de las ventanas solo crean sus controles si es true; el cliente lo pone a false mientras
        /// crea ventanas para consultar su clase (p.ej. ClaseEntidad).
        /// </summary>
        public static bool InicializarComponentes { get; set; } = true;

        /// <summary>
        /// Fill-docked host for the twenty category panels.
        /// </summary>
        protected KryptonPanel _PanelFondo = new KryptonPanel();
        /// <summary>
        /// Category panels are fields so that derived designer code can place controls on them. A
        /// category is linked to one of them through its Panel property.
        /// </summary>
        protected KryptonPanel PanelCategoria1 = new KryptonPanel(), PanelCategoria2 = new KryptonPanel(), PanelCategoria3 = new KryptonPanel(),
            PanelCategoria4 = new KryptonPanel(), PanelCategoria5 = new KryptonPanel(), PanelCategoria6 = new KryptonPanel(),
            PanelCategoria7 = new KryptonPanel(), PanelCategoria8 = new KryptonPanel(), PanelCategoria9 = new KryptonPanel(),
            PanelCategoria10 = new KryptonPanel(), PanelCategoria11 = new KryptonPanel(), PanelCategoria12 = new KryptonPanel(),
            PanelCategoria13 = new KryptonPanel(), PanelCategoria14 = new KryptonPanel(), PanelCategoria15 = new KryptonPanel(),
            PanelCategoria16 = new KryptonPanel(), PanelCategoria17 = new KryptonPanel(), PanelCategoria18 = new KryptonPanel(),
            PanelCategoria19 = new KryptonPanel(), PanelCategoria20 = new KryptonPanel();

        /// <summary>
        /// 56 pixels high, enough for the 48-pixel image drawn at y = 4 plus a margin.
        /// </summary>
        private readonly Panel _Cabecera = new Panel { Dock = DockStyle.Top, Height = 56, BackColor = Color.White, Name = "_Cabecera" };
        /// <summary>
        /// Holds the category buttons top to bottom in child-index order, with scrolling and no
        /// wrapping.
        /// </summary>
        private readonly FlowLayoutPanel _Selector = new FlowLayoutPanel
        {
            Dock = DockStyle.Left, Width = 172, FlowDirection = FlowDirection.TopDown, WrapContents = false, AutoScroll = true, Name = "_Selector"
        };
        private readonly ErrorProvider _Errores = new ErrorProvider { BlinkStyle = ErrorBlinkStyle.NeverBlink };
        private Image _Imagen;
        private string _TextoEspecial;
        private bool _HabilitarCategorias = true;
        private PGCategoriaVentana _Seleccionada;

        public PGVentana()
        {
            Categorias = new ListaCategorias(this);
            _PanelFondo.Dock = DockStyle.Fill;
            _PanelFondo.Name = "_PanelFondo";
            KryptonPanel[] paneles = Paneles;
            for (int i = 0; i < paneles.Length; i++)
            {
                paneles[i].Name = "PanelCategoria" + (i + 1);
                paneles[i].Dock = DockStyle.Fill;
                paneles[i].Visible = false;
                _PanelFondo.Controls.Add(paneles[i]);
            }
            _Cabecera.Paint += PintarCabecera;
            // Docking runs in reverse add order: the header takes the top first, the selector
            // takes the left below it, and _PanelFondo fills the rest.
            Controls.Add(_PanelFondo);
            Controls.Add(_Selector);
            Controls.Add(_Cabecera);
            ClientSize = new Size(800, 520);
            StartPosition = FormStartPosition.CenterScreen;
            // Runs after all controls are added, so _PanelFondo already has its docked size.
            AjustarPaneles();
        }

        /// <summary>
        /// Da a los paneles de categoría (ocultos, fuera del acoplamiento) el tamaño que tendrán al verse, para que los
        /// controles anclados que les añade el diseñador conserven sus márgenes.
        /// </summary>
        protected void AjustarPaneles()
        {
            // Forces docking now, so _PanelFondo.ClientSize reflects the header, the selector and
            // any toolbar.
            PerformLayout();
            foreach (KryptonPanel p in Paneles)
                p.Size = _PanelFondo.ClientSize;
        }

        /// <summary>
        /// Index i holds PanelCategoria(i + 1), matching the names given in the constructor. A new
        /// array is built on each access.
        /// </summary>
        private KryptonPanel[] Paneles => new[] { PanelCategoria1, PanelCategoria2, PanelCategoria3, PanelCategoria4, PanelCategoria5,
            PanelCategoria6, PanelCategoria7, PanelCategoria8, PanelCategoria9, PanelCategoria10, PanelCategoria11, PanelCategoria12,
            PanelCategoria13, PanelCategoria14, PanelCategoria15, PanelCategoria16, PanelCategoria17, PanelCategoria18, PanelCategoria19,
            PanelCategoria20 };

        #region Propiedades

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public ListaCategorias Categorias { get; }

        /// <summary>
        /// Refreshing the selection also hides every panel when categories are disabled.
        /// </summary>
        public bool HabilitarCategorias { get => _HabilitarCategorias; set { _HabilitarCategorias = value; ActualizarSelector(); } }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public PGCategoriaVentana CategoriaSeleccionada
        {
            get => _Seleccionada;
            set
            {
                _Seleccionada = value;
                // Only the selected category's button is drawn in highlight colours. A null value
                // leaves every button in the normal colours.
                foreach (PGCategoriaVentana c in Categorias)
                {
                    c.Pagina.BackColor = c == value ? SystemColors.Highlight : SystemColors.Control;
                    c.Pagina.ForeColor = c == value ? SystemColors.HighlightText : SystemColors.ControlText;
                }
                // Only one of the twenty panels can be visible. If the category's Panel is none of
                // them, or categories are disabled, all twenty stay hidden.
                foreach (KryptonPanel p in Paneles)
                    p.Visible = _HabilitarCategorias && value != null && p == value.Panel;
                _Cabecera.Invalidate();
            }
        }

        /// <summary>Imagen de la cabecera.</summary>
        public Image Imagen { get => _Imagen; set { _Imagen = value; _Cabecera.Invalidate(); } }

        /// <summary>Aviso en rojo en la cabecera (p.ej. "solo lectura").</summary>
        public string TextoEspecial { get => _TextoEspecial; set { _TextoEspecial = value; _Cabecera.Invalidate(); } }

        #endregion

        /// <summary>Marca el control con el error (icono y texto) y muestra su categoría.</summary>
        public void MostrarErrorEnControl(Control control, string error)
        {
            _Errores.SetError(control, error);
            // Contains is true for any descendant, so a control nested inside a GestorClase on a
            // panel still finds its category. The first matching category wins.
            PGCategoriaVentana categoria = Categorias.FirstOrDefault(c => c.Panel != null && c.Panel.Contains(control));
            if (categoria != null)
                CategoriaSeleccionada = categoria;
        }

        protected void LimpiarErrores() => _Errores.Clear();

        protected override void OnLoad(EventArgs e)
        {
            // Runs before base.OnLoad, so Load handlers already see the selector state and the
            // first category selected.
            ActualizarSelector();
            if (_Seleccionada == null && Categorias.Count > 0)
                CategoriaSeleccionada = Categorias[0];
            base.OnLoad(e);
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            _Cabecera.Invalidate();
        }

        /// <summary>La lista de categorías se ve si están habilitadas (y, ya cargada la ventana, si hay alguna).</summary>
        private void ActualizarSelector()
        {
            // Before the handle exists, the selector stays visible even with no categories, since
            // designer code may still add some. After that, an empty list hides it.
            _Selector.Visible = _HabilitarCategorias && (Categorias.Count > 0 || !IsHandleCreated);
            // Re-assigning the same value repaints the button colours and panel visibility for the
            // new state.
            CategoriaSeleccionada = _Seleccionada;
        }

        private void PintarCabecera(object sender, PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            int x = 8;
            if (_Imagen != null)
            {
                g.DrawImage(_Imagen, x, 4, 48, 48);
                x += 56;
            }
            using (var titulo = new Font(Font.FontFamily, 12, FontStyle.Bold))
                g.DrawString(Text, titulo, SystemBrushes.ControlText, x, 6);
            // For example, Titulo "Datos" with Descripcion "Generales" and
            // IncluirTituloEnDescripcion gives "Datos: Generales". With no selection the line is
            // empty.
            string descripcion = _Seleccionada == null ? "" : _Seleccionada.IncluirTituloEnDescripcion && !string.IsNullOrEmpty(_Seleccionada.Titulo)
                ? _Seleccionada.Titulo + ": " + _Seleccionada.Descripcion : _Seleccionada.Descripcion;
            g.DrawString(descripcion ?? "", Font, SystemBrushes.GrayText, x, 32);
            if (!string.IsNullOrEmpty(_TextoEspecial))
            {
                // The measured width right-aligns the warning 8 pixels from the header's right
                // edge.
                SizeF tam = g.MeasureString(_TextoEspecial, Font);
                g.DrawString(_TextoEspecial, Font, Brushes.Red, _Cabecera.Width - tam.Width - 8, 8);
            }
            g.DrawLine(SystemPens.ControlDark, 0, _Cabecera.Height - 1, _Cabecera.Width, _Cabecera.Height - 1);
        }

        /// <summary>Pone o quita la solo lectura en los controles de edición dentro de raiz.</summary>
        internal static void AplicarSoloLectura(Control raiz, bool soloLectura)
        {
            // Only direct children are switched on here. Recursion happens only through the
            // default case.
            foreach (Control c in raiz.Controls)
                switch (c)
                {
                    // GestorClase, PGImportarImagen and PGControlPanelGestion get their own
                    // SoloLectura and are not descended into.
                    case GestorClase g: g.SoloLectura = soloLectura; break;
                    case PGImportarImagen i: i.SoloLectura = soloLectura; break;
                    case PGControlPanelGestion p: p.SoloLectura = soloLectura; break;
                    // Text boxes stay enabled but read-only, so their text can still be selected
                    // and copied.
                    case TextBoxBase t: t.ReadOnly = soloLectura; break;
                    // Grids are left as they are, and their children are not visited.
                    case DataGridView _: break;
                    // Buttons (including check boxes and radio buttons), list and combo boxes, and
                    // date pickers are disabled instead.
                    case ButtonBase _: case ListControl _: case DateTimePicker _: c.Enabled = !soloLectura; break;
                    default: AplicarSoloLectura(c, soloLectura); break;
                }
        }

        /// <summary>Categoría de la ventana: su botón en la lista de la izquierda (Pagina) y su panel.</summary>
        public class PGCategoriaVentana
        {
            private string _Titulo, _Descripcion;
            private bool _SoloLectura;
            /// <summary>
            /// Set by ListaCategorias when the category is added. Until then, clicking its button
            /// does nothing and changes to the title cause no header repaint.
            /// </summary>
            internal PGVentana Ventana;

            public PGCategoriaVentana()
            {
                Pagina = new Button
                {
                    Size = new Size(164, 40), TextAlign = ContentAlignment.MiddleLeft, ImageAlign = ContentAlignment.MiddleLeft,
                    TextImageRelation = TextImageRelation.ImageBeforeText, FlatStyle = FlatStyle.Flat
                };
                Pagina.Click += (s, e) => { if (Ventana != null) Ventana.CategoriaSeleccionada = this; };
            }

            /// <summary>
            /// The title is also the button text and part of the header description, so the header
            /// is repainted.
            /// </summary>
            public string Titulo { get => _Titulo; set { _Titulo = value; Pagina.Text = value; Ventana?._Cabecera.Invalidate(); } }
            public string Descripcion { get => _Descripcion; set { _Descripcion = value; Ventana?._Cabecera.Invalidate(); } }
            public Image Imagen { get => ((Button)Pagina).Image; set => ((Button)Pagina).Image = value; }
            public bool IncluirTituloEnDescripcion { get; set; }
            public int NumPanel { get; set; }
            public KryptonPanel Panel { get; set; }
            /// <summary>Botón de la categoría en la lista (Visible = false la oculta).</summary>
            [Browsable(false)]
            public Control Pagina { get; }

            public bool SoloLectura
            {
                get => _SoloLectura;
                set
                {
                    _SoloLectura = value;
                    // A value set before Panel is assigned is stored but not applied to any
                    // control.
                    if (Panel != null)
                        AplicarSoloLectura(Panel, value);
                }
            }
        }

        public class ListaCategorias : Collection<PGCategoriaVentana>
        {
            private readonly PGVentana _Ventana;
            internal ListaCategorias(PGVentana ventana) { _Ventana = ventana; }

            protected override void InsertItem(int index, PGCategoriaVentana item)
            {
                base.InsertItem(index, item);
                item.Ventana = _Ventana;
                // The name uses the count after insertion, so the first category added gets
                // "_Categoria1".
                item.Pagina.Name = "_Categoria" + Count;
                _Ventana._Selector.Controls.Add(item.Pagina);
                // The button is moved to the same position as the category in the list, since the
                // flow panel orders its buttons by child index.
                _Ventana._Selector.Controls.SetChildIndex(item.Pagina, index);
                _Ventana.ActualizarSelector();
            }
        }
    }

    /// <summary>
    /// Ventana abierta en el cliente (ContenedorCliente). Si implementa PGIFormulario, su barra de herramientas muestra
    /// los botones que declara activos ("_BotonNuevo", "_BotonBuscar", "_BotonGuardar", "_BotonEliminar",
    /// "_BotonActualizar", "_BotonImprimir", "_BotonDeshacer") y cada uno llama a su OnBoton….
    /// </summary>
    public class PGVentanaCliente : PGVentana
    {
        public PGVentanaCliente()
        {
            // The ToolStrip docks at the top by default. It stays hidden until AñadirBoton adds
            // its first button.
            BarraHerramientas.Visible = false;
            Controls.Add(BarraHerramientas);
        }

        public PGIContenedorCliente ContenedorCliente { get; set; }

        /// <summary>Barra de herramientas de la ventana (el cliente puede añadir sus propios botones).</summary>
        public ToolStrip BarraHerramientas { get; } = new ToolStrip { Name = "_BarraHerramientas", GripStyle = ToolStripGripStyle.Hidden };

        protected ToolStripButton AñadirBoton(string nombre, string texto, Action accion)
        {
            var boton = new ToolStripButton(texto) { Name = nombre };
            boton.Click += (s, e) => accion();
            BarraHerramientas.Items.Add(boton);
            // The first button shows the bar, which takes height from _PanelFondo, so the category
            // panels are resized to match.
            if (!BarraHerramientas.Visible)
            {
                BarraHerramientas.Visible = true;
                AjustarPaneles();
            }
            return boton;
        }

        protected override void OnLoad(EventArgs e)
        {
            // If "_BotonNuevo" already exists, as with PGVentanaEntidad's constructor, none of the
            // standard buttons are added here. The Activo flags are read only once, at load time.
            if (this is PGIFormulario f && !BarraHerramientas.Items.ContainsKey("_BotonNuevo"))
            {
                var botones = new (bool Activo, string Nombre, string Texto, Action Accion)[]
                {
                    (f.BotonNuevoActivo, "_BotonNuevo", "Nuevo", f.OnBotonNuevo),
                    (f.BotonBuscarActivo, "_BotonBuscar", "Buscar", f.OnBotonBuscar),
                    (f.BotonGuardarActivo, "_BotonGuardar", "Guardar", f.OnBotonGuardar),
                    (f.BotonEliminarActivo, "_BotonEliminar", "Eliminar", f.OnBotonEliminar),
                    (f.BotonActualizarActivo, "_BotonActualizar", "Actualizar", f.OnBotonActualizar),
                    (f.BotonImprimirActivo, "_BotonImprimir", "Imprimir", f.OnBotonImprimir),
                    (f.BotonDeshacerActivo, "_BotonDeshacer", "Deshacer", f.OnBotonDeshacer),
                };
                // Buttons are added in the fixed order of the array, skipping the inactive ones,
                // and each one calls its OnBoton… method.
                foreach (var b in botones.Where(x => x.Activo))
                    AñadirBoton(b.Nombre, b.Texto, b.Accion);
            }
            // The buttons exist before PGVentana.OnLoad runs and before the Load event is raised.
            base.OnLoad(e);
        }
    }
}
