// Sustituto del Krypton Toolkit (ComponentFactory.Krypton.Toolkit), biblioteca de controles de terceros que
// ningún registro sirve aquí: subclases finas de los controles estándar de Windows Forms con los miembros que usa
// el código; muestran lo que se les asigna (textos, cabeceras, imágenes, datos) con el aspecto estándar.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ComponentFactory.Krypton.Toolkit
{
    public enum DataGridViewStyle { List, Sheet, Custom1, Mixed }
    public enum GridStyle { List, Sheet, Custom1, Mixed }
    public enum PaletteBackStyle { PanelClient, GridBackgroundList, GridBackgroundCustom1 }
    public enum PaletteBorderStyle { HeaderPrimary, ButtonLowProfile }
    public enum HeaderStyle { Primary, Secondary, Custom1, Custom2 }
    public enum LabelStyle { NormalControl, TitleControl }

    /// <summary>Textos e imagen de un control; los cambios se reflejan en el control que los muestra.</summary>
    public class ValoresContenido
    {
        private readonly Control _Control;
        private string _Heading, _Description;
        private Image _Image;
        internal ValoresContenido(Control control) { _Control = control; }
        public string Text { get => _Control.Text; set => _Control.Text = value; }
        public string Heading { get => _Heading; set { _Heading = value; _Control.Invalidate(); } }
        public string Description { get => _Description; set { _Description = value; _Control.Invalidate(); } }
        public Image Image { get => _Image; set { _Image = value; _Control.Invalidate(); } }

        /// <summary>Dibuja imagen, título (en negrita) y descripción en el rectángulo dado.</summary>
        internal void Dibujar(Graphics g, Rectangle r, Font fuente)
        {
            g.FillRectangle(SystemBrushes.ControlLight, r);
            int x = r.X + 4;
            if (_Image != null)
            {
                int lado = Math.Min(r.Height - 4, 32);
                g.DrawImage(_Image, x, r.Y + (r.Height - lado) / 2, lado, lado);
                x += lado + 4;
            }
            using (Font negrita = new Font(fuente, FontStyle.Bold))
            {
                string titulo = _Heading ?? "";
                g.DrawString(titulo, negrita, SystemBrushes.ControlText, x, r.Y + 3);
                if (!string.IsNullOrEmpty(_Description))
                    g.DrawString(_Description, fuente, SystemBrushes.ControlText,
                        x + g.MeasureString(titulo, negrita).Width + 8, r.Y + 3);
            }
        }
    }

    public class PaletteBack
    {
        private readonly Control _Control;
        internal PaletteBack(Control control) { _Control = control; }
        public Color Color1 { get => _Control.BackColor; set => _Control.BackColor = value; }
    }

    public class KryptonForm : Form { }

    public class KryptonPanel : Panel, ISupportInitialize
    {
        public KryptonPanel() { StateCommon = new PaletteBack(this); }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public PaletteBack StateCommon { get; }
        public void BeginInit() { }
        public void EndInit() { }
    }

    public class KryptonLabel : Label
    {
        public KryptonLabel() { AutoSize = true; Values = new ValoresContenido(this); }
        public ValoresContenido Values { get; }
        /// <summary>
        /// LabelStyle is only stored here and never changes how the label looks, unlike Krypton,
        /// where it selects the palette style used for the text.
        /// </summary>
        public LabelStyle LabelStyle { get; set; }
    }

    public class KryptonButton : Button
    {
        public KryptonButton() { Values = new ValoresContenido(this); }
        public ValoresContenido Values { get; }
    }

    public class KryptonCheckBox : CheckBox
    {
        public KryptonCheckBox() { Values = new ValoresContenido(this); }
        public ValoresContenido Values { get; }
        public LabelStyle LabelStyle { get; set; }
    }

    public class KryptonTextBox : TextBox { }

    public class KryptonComboBox : ComboBox, ISupportInitialize
    {
        public void BeginInit() { }
        public void EndInit() { }
    }

    /// <summary>Cabecera: imagen, título y descripción.</summary>
    public class KryptonHeader : Control
    {
        public KryptonHeader()
        {
            Values = new ValoresContenido(this);
            SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint, true);
            Size = new Size(200, 30);
        }
        public ValoresContenido Values { get; }
        /// <summary>
        /// HeaderStyle is only stored, and the header is always painted in ControlLight with system
        /// text, while in Krypton this value selects the header's palette style.
        /// </summary>
        public HeaderStyle HeaderStyle { get; set; }
        protected override void OnPaint(PaintEventArgs e) => Values.Dibujar(e.Graphics, ClientRectangle, Font);
    }

    public class ButtonSpecHeaderGroup : Component
    {
        public string UniqueName { get; set; }
    }

    public class ButtonSpecHeaderGroupCollection : List<ButtonSpecHeaderGroup> { }

    /// <summary>Grupo con cabecera (título e imagen) y un panel interior donde van los controles.</summary>
    public class KryptonHeaderGroup : Control, ISupportInitialize
    {
        private readonly KryptonHeader _Cabecera = new KryptonHeader { Height = 26 };

        public KryptonHeaderGroup()
        {
            Panel = new KryptonPanel { BorderStyle = BorderStyle.FixedSingle };
            Controls.Add(Panel);
            Controls.Add(_Cabecera);
        }
        public KryptonPanel Panel { get; }
        public ValoresContenido ValuesPrimary => _Cabecera.Values;
        /// <summary>
        /// Button specs are kept in a plain list and no buttons are drawn in this stub, unlike
        /// Krypton, which shows each spec as a button in the group's header.
        /// </summary>
        public ButtonSpecHeaderGroupCollection ButtonSpecs { get; } = new ButtonSpecHeaderGroupCollection();
        public PaletteBorderStyle GroupBorderStyle { get; set; }
        public HeaderStyle HeaderStylePrimary { get; set; }
        public bool HeaderVisibleSecondary { get; set; }
        public AutoSizeMode AutoSizeMode { get; set; }
        public void BeginInit() { }
        public void EndInit() { }

        /// <summary>
        /// Cabecera y panel siguen al tamaño en el acto (también con la colocación suspendida), para que los controles
        /// anclados que el diseñador añade al panel guarden sus márgenes.
        /// </summary>
        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            _Cabecera.SetBounds(0, 0, Width, _Cabecera.Height);
            Panel.SetBounds(0, _Cabecera.Height, Width, Math.Max(0, Height - _Cabecera.Height));
        }
    }

    public class KryptonDataGridView : DataGridView
    {
        public KryptonDataGridView() { BackgroundColor = SystemColors.Window; }
        /// <summary>
        /// These grid styles are only stored, and the grid keeps the standard DataGridView look,
        /// while Krypton applies them to the grid's palette.
        /// </summary>
        public EstilosRejilla GridStyles { get; } = new EstilosRejilla();
    }

    public class EstilosRejilla
    {
        public DataGridViewStyle Style { get; set; }
        public PaletteBackStyle StyleBackground { get; set; }
        public GridStyle StyleColumn { get; set; }
        public GridStyle StyleDataCells { get; set; }
        public GridStyle StyleRow { get; set; }
    }

    public class KryptonDataGridViewTextBoxColumn : DataGridViewTextBoxColumn { }

    /// <summary>Título de un grupo de elementos de un menú contextual.</summary>
    public class KryptonContextMenuHeading : Component
    {
        public KryptonContextMenuHeading() { }
        public KryptonContextMenuHeading(string text) { Text = text; }
        public string Text { get; set; }
    }
}
