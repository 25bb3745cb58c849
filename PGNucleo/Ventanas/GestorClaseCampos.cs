/*
 * Defines the field model of GestorClase's form. Each Campo keeps its own value, initial value,
 * error and state whether or not it has controls, and each subclass supplies its editor control
 * and how the value is shown in it. CrearControles attaches a field to a gestor and builds its
 * label and editor. After that, code changes flow through Valor (normalized, compared, shown, then
 * notified), while edits made in the control come back through ValorDesdeEditor. The _Mostrando
 * flag stops editor events raised while the value is being shown from coming back as edits.
 * Setters call back into the gestor to reposition fields, show errors or refresh tooltips, and the
 * non-data kinds (text labels, headings, buttons, column breaks) report TieneValor as false.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;

namespace PGNucleo
{
    public partial class GestorClase
    {
        /// <summary>
        /// The help text goes on both the label and the editor. Either may be null (a heading has
        /// no editor, a check may have no label, a column break has neither), so nulls are skipped.
        /// </summary>
        internal void PonerAyuda(Campo campo)
        {
            foreach (Control control in new Control[] { campo.EtiquetaControl, campo.Editor }.Where(x => x != null))
                _Ayuda.SetToolTip(control, campo.TextoAyuda);
        }

        /// <summary>
        /// Campo del formulario. El valor vive en el campo (también sin controles); el editor lo muestra y lo cambia.
        /// Los controles se llaman como el campo (editor: Nombre; etiqueta: "_Etiqueta" + Nombre).
        /// </summary>
        public abstract class Campo
        {
            /// <summary>
            /// _ValorInicial only seeds _Valor while _Valor is null; after that the two are
            /// independent.
            /// </summary>
            private object _Valor, _ValorInicial;
            private string _Etiqueta, _Error, _TextoAyuda;
            /// <summary>
            /// _Mostrando is true only while MostrarValorEnEditor runs, so ValorDesdeEditor ignores
            /// change events the editor raises during that time.
            /// </summary>
            private bool _Visible = true, _SoloLectura, _Mostrando;
            /// <summary>
            /// Gestor, EtiquetaControl and Editor are null until CrearControles. That is why the
            /// setters use null checks: a field can be configured before it has controls.
            /// </summary>
            internal GestorClase Gestor;
            internal Label EtiquetaControl;
            internal Control Editor;

            public string Nombre { get; set; }
            public object Tag { get; set; }
            public bool EnOrigenDatos { get; set; }
            public bool Obligatorio { get; set; }
            public int SeparacionVertical { get; set; }
            /// <summary>Alto del editor (0: el de su tipo).</summary>
            public int Altura { get; set; }

            public string Etiqueta
            {
                get => _Etiqueta;
                // Updates the label text if the label exists, then asks the gestor to reposition
                // the fields, since the label's text may change the layout.
                set
                {
                    _Etiqueta = value;
                    if (EtiquetaControl != null)
                        EtiquetaControl.Text = value;
                    Gestor?.ActualizarPosicionCampos();
                }
            }

            public string TextoAyuda { get => _TextoAyuda; set { _TextoAyuda = value; Gestor?.PonerAyuda(this); } }

            /// <summary>
            /// Only triggers a new layout through the gestor; no control's Visible is set here.
            /// </summary>
            public bool Visible { get => _Visible; set { _Visible = value; Gestor?.ActualizarPosicionCampos(); } }

            /// <summary>
            /// Applied at once through AplicarEstado, which combines this flag with the gestor's
            /// own read-only flag.
            /// </summary>
            public bool SoloLectura { get => _SoloLectura; set { _SoloLectura = value; AplicarEstado(); } }

            /// <summary>Error mostrado junto al campo (null: sin error).</summary>
            public string Error
            {
                get => _Error;
                // Empty text is stored as null, so "no error" has one form. The gestor is then
                // asked to show or clear it.
                set { _Error = string.IsNullOrEmpty(value) ? null : value; Gestor?.MostrarError(this); }
            }

            /// <summary>Valor que toma el campo mientras no se le dé otro.</summary>
            public object ValorInicial
            {
                get => _ValorInicial;
                // Replaces the value only while it is null, without Normalizar or change
                // notification. Example: with Valor 5, setting ValorInicial to 0 leaves 5; with
                // Valor null it becomes 0 and is shown without NotificarCambio.
                set
                {
                    _ValorInicial = value;
                    if (_Valor == null)
                        _Valor = value;
                    MostrarValor();
                }
            }

            public virtual object Valor
            {
                get => _Valor;
                // Normalizes first; CampoCombo maps the value to an option's own value or to null.
                // If Iguales finds the result equal to the current value, the setter returns, so
                // there is no refresh and no notification. Otherwise it stores, shows, then
                // notifies, so the gestor sees the editor already updated.
                set
                {
                    value = Normalizar(value);
                    if (Iguales(_Valor, value))
                        return;
                    _Valor = value;
                    MostrarValor();
                    Gestor?.NotificarCambio(this);
                }
            }

            /// <summary>
            /// Read-only if either the field or its gestor is; without a gestor only the field's
            /// own flag counts.
            /// </summary>
            internal bool SoloLecturaEfectivo => _SoloLectura || (Gestor?.SoloLectura ?? false);
            /// <summary>Si el campo edita un dato (no rótulos, botones ni saltos).</summary>
            internal virtual bool TieneValor => true;
            /// <summary>
            /// Any Altura of 0 or less falls back to 22.
            /// </summary>
            internal virtual int AltoEditor => Altura > 0 ? Altura : 22;

            protected virtual object Normalizar(object valor) => valor;
            protected abstract Control CrearEditor();
            protected virtual void MostrarValorEnEditor() { }

            protected virtual Label CrearEtiqueta() => new Label { Text = Etiqueta, AutoEllipsis = true };

            /// <summary>
            /// Sets the gestor first so later callbacks reach it. Controls are named from Nombre; a
            /// null Nombre gives "_Etiqueta" and "". The value is shown only once the editor
            /// exists, and an error set earlier is shown now that there are controls.
            /// </summary>
            internal void CrearControles(GestorClase gestor)
            {
                Gestor = gestor;
                EtiquetaControl = CrearEtiqueta();
                if (EtiquetaControl != null)
                    EtiquetaControl.Name = "_Etiqueta" + Nombre;
                Editor = CrearEditor();
                if (Editor != null)
                    Editor.Name = Nombre ?? "";
                MostrarValor();
                if (_Error != null)
                    gestor.MostrarError(this);
            }

            /// <summary>
            /// The controls are disposed and set to null, but the value, error and settings stay in
            /// the field. Later setters just store them again.
            /// </summary>
            internal void QuitarControles()
            {
                EtiquetaControl?.Dispose();
                Editor?.Dispose();
                EtiquetaControl = null;
                Editor = null;
            }

            /// <summary>
            /// Does nothing without an editor. The finally block resets _Mostrando even if a
            /// subclass throws, so later user edits are not ignored.
            /// </summary>
            internal void MostrarValor()
            {
                if (Editor == null)
                    return;
                _Mostrando = true;
                try { MostrarValorEnEditor(); }
                finally { _Mostrando = false; }
            }

            /// <summary>El usuario ha cambiado el valor en el editor.</summary>
            protected void ValorDesdeEditor(object valor)
            {
                // Skips Normalizar and MostrarValor: the editor already shows this value, and it
                // comes from the editor's own items.
                if (_Mostrando || Iguales(_Valor, valor))
                    return;
                _Valor = valor;
                Gestor?.NotificarCambio(this);
            }

            internal virtual void AplicarEstado()
            {
                // Text boxes become ReadOnly; other editors are disabled; label editors are left
                // as they are.
                if (Editor is TextBoxBase texto)
                    texto.ReadOnly = SoloLecturaEfectivo;
                else if (Editor != null && !(Editor is Label))
                    Editor.Enabled = !SoloLecturaEfectivo;
            }

            /// <summary>Error del valor actual (null si es correcto).</summary>
            internal virtual string Comprobar() => Obligatorio && Iguales(Valor, null) ? "Este campo es obligatorio" : null;

            /// <summary>
            /// Uses reflection to read a public property, or else a public field, with that name. A
            /// null object or an empty name returns the object itself, so a list of plain values
            /// works with empty members. An unknown name gives null.
            /// </summary>
            internal static object Miembro(object objeto, string miembro)
            {
                if (objeto == null || string.IsNullOrEmpty(miembro))
                    return objeto;
                Type t = objeto.GetType();
                var p = t.GetProperty(miembro);
                return p != null ? p.GetValue(objeto) : t.GetField(miembro)?.GetValue(objeto);
            }
        }

        public class CampoTexto : Campo
        {
            public int Tamano { get; set; }
            public bool MultiLinea { get; set; }
            public char SeparadorMAC { get; set; } = ':';
            /// <summary>
            /// A multiline box defaults to 60 high, a single line to 22.
            /// </summary>
            internal override int AltoEditor => Altura > 0 ? Altura : MultiLinea ? 60 : 22;

            protected override Control CrearEditor()
            {
                // A Tamano of 0 or less gives a limit of 32767.
                var t = new TextBox { Multiline = MultiLinea, MaxLength = Tamano > 0 ? Tamano : 32767 };
                if (MultiLinea)
                    t.ScrollBars = ScrollBars.Vertical;
                // Each text change is pushed as the value; empty text is stored as "" rather than
                // null.
                t.TextChanged += (s, e) => ValorDesdeEditor(t.Text);
                return t;
            }

            /// <summary>
            /// A null value shows as empty text, because Convert.ToString of null gives "".
            /// </summary>
            protected override void MostrarValorEnEditor() => Editor.Text = Convert.ToString(Valor);
        }

        public class CampoNumero : Campo
        {
            /// <summary>
            /// True while the editor's text cannot become a value. Comprobar reports it, and
            /// showing a value clears it.
            /// </summary>
            private bool _TextoNoValido;
            public decimal? Maximo { get; set; }
            public decimal? Minimo { get; set; }
            public char SeparadorMAC { get; set; } = ':';

            protected override Control CrearEditor()
            {
                var t = new TextBox { TextAlign = HorizontalAlignment.Right };
                t.TextChanged += (s, e) =>
                {
                    // Text that does not parse in the current culture leaves Valor as it was and
                    // only sets the flag. Empty text sets the value to null.
                    string texto = t.Text.Trim();
                    _TextoNoValido = texto.Length > 0 && !decimal.TryParse(texto, NumberStyles.Number, CultureInfo.CurrentCulture, out _);
                    if (_TextoNoValido)
                        return;
                    if (texto.Length == 0)
                    {
                        ValorDesdeEditor(null);
                        return;
                    }
                    decimal d = decimal.Parse(texto, NumberStyles.Number, CultureInfo.CurrentCulture);
                    // Keeps the type of the current value. With no value, a whole number within
                    // int range becomes int and anything else decimal. Example: "12" gives int 12;
                    // -2147483648 has an absolute value above int.MaxValue, so it stays decimal.
                    Type tipo = Valor?.GetType() ?? (d == decimal.Truncate(d) && Math.Abs(d) <= int.MaxValue ? typeof(int) : typeof(decimal));
                    try
                    {
                        // Un número con decimales no cabe en un campo entero: no se redondea
                        object valor = Convert.ChangeType(d, tipo);
                        // Round-trip check: 12.7 typed into an int field converts to 13, which
                        // differs from 12.7, so the text is marked invalid and Valor is unchanged.
                        _TextoNoValido = Convert.ToDecimal(valor) != d;
                        if (!_TextoNoValido)
                            ValorDesdeEditor(valor);
                    }
                    catch (OverflowException) { _TextoNoValido = true; }
                };
                return t;
            }

            protected override void MostrarValorEnEditor()
            {
                // Formatted in the same culture used to parse the text.
                Editor.Text = Convert.ToString(Valor, CultureInfo.CurrentCulture);
                _TextoNoValido = false;
            }

            /// <summary>
            /// Unparsable text is checked first, then the required rule, then the range.
            /// </summary>
            internal override string Comprobar()
            {
                if (_TextoNoValido)
                    return "El valor no es un número válido";
                string error = base.Comprobar();
                if (error != null || Valor == null)
                    return error;
                decimal d = Convert.ToDecimal(Valor);
                // Comparing against a null Minimo or Maximo is false, so an unset bound does not
                // restrict; the message prints it as empty.
                return d < Minimo || d > Maximo ? $"El valor debe estar entre {Minimo} y {Maximo}" : null;
            }
        }

        public class CampoFecha : Campo
        {
            public PGFormatoFecha FormatoDateTime { get; set; }
            /// <summary>Muestra una casilla para dejar la fecha sin valor.</summary>
            public bool MostrarCheck { get; set; }

            protected override Control CrearEditor()
            {
                var d = new DateTimePicker
                {
                    Format = DateTimePickerFormat.Custom,
                    CustomFormat = FormatoDateTime == PGFormatoFecha.FechaHora ? "dd/MM/yyyy HH:mm" : "dd/MM/yyyy",
                    ShowCheckBox = MostrarCheck
                };
                // If MostrarCheck is on and the box is unchecked, the value is null. The Fecha
                // format drops the time part.
                d.ValueChanged += (s, e) =>
                    ValorDesdeEditor(MostrarCheck && !d.Checked ? null : (object)(FormatoDateTime == PGFormatoFecha.Fecha ? d.Value.Date : d.Value));
                return d;
            }

            protected override void MostrarValorEnEditor()
            {
                var d = (DateTimePicker)Editor;
                // The value is clamped to the picker's MinDate and MaxDate, because DateTimePicker
                // rejects values outside them. A non-DateTime value leaves the picker unchanged.
                if (Valor is DateTime fecha)
                    d.Value = fecha < d.MinDate ? d.MinDate : fecha > d.MaxDate ? d.MaxDate : fecha;
                if (MostrarCheck)
                    d.Checked = Valor != null;
            }
        }

        public class CampoCheck : Campo
        {
            private string _TextoCheck;
            public bool MostrarEtiqueta { get; set; } = true;
            public string TextoCheck { get => _TextoCheck; set { _TextoCheck = value; if (Editor != null) Editor.Text = value; } }

            /// <summary>
            /// With MostrarEtiqueta off there is no label control at all; only the check's own text
            /// shows.
            /// </summary>
            protected override Label CrearEtiqueta() => MostrarEtiqueta ? base.CrearEtiqueta() : null;

            protected override Control CrearEditor()
            {
                var c = new CheckBox { Text = TextoCheck };
                c.CheckedChanged += (s, e) => ValorDesdeEditor(c.Checked);
                return c;
            }

            /// <summary>
            /// Anything other than a bool true, including null, shows unchecked.
            /// </summary>
            protected override void MostrarValorEnEditor() => ((CheckBox)Editor).Checked = Valor is bool b && b;
        }

        /// <summary>Lista desplegable; su valor es el ValueMember del elemento elegido (null: ninguno).</summary>
        public class CampoCombo : Campo
        {
            /// <summary>
            /// Display text and value pairs in list order. Index i matches the combo's item i,
            /// which SelectedIndexChanged and MostrarValorEnEditor rely on.
            /// </summary>
            private List<KeyValuePair<string, object>> _Opciones;
            public CampoCombo() { EnOrigenDatos = true; }
            public string DisplayMember { get; set; }
            public string ValueMember { get; set; }

            /// <summary>
            /// Keeps the current value and assigns it again after rebuilding, so it is renormalized
            /// against the new options: kept if still present, otherwise set to null with a change
            /// notification. MostrarValor is called explicitly because the setter returns early
            /// when nothing changed.
            /// </summary>
            public void SetDataSource(IEnumerable lista, string displayMember, string valueMember)
            {
                DisplayMember = displayMember;
                ValueMember = valueMember;
                object valor = Valor;
                // A null list gives no options.
                _Opciones = (lista ?? new object[0]).Cast<object>()
                    .Select(o => new KeyValuePair<string, object>(Convert.ToString(Miembro(o, displayMember)), Miembro(o, valueMember))).ToList();
                if (Editor is ComboBox combo)
                {
                    combo.Items.Clear();
                    combo.Items.AddRange(_Opciones.Select(o => (object)o.Key).ToArray());
                }
                Valor = valor;
                MostrarValor();
            }

            protected override object Normalizar(object valor)
            {
                // Before any data source, values pass through unchanged, so a value set early is
                // kept until options arrive.
                if (_Opciones == null || valor == null)
                    return valor;
                // Matches by Equals or by string form, so 5 and "5" both pick an option whose
                // value is 5. The option's own value is returned, which fixes the stored type.
                var opcion = _Opciones.FirstOrDefault(o => Equals(o.Value, valor) || Convert.ToString(o.Value) == Convert.ToString(valor));
                // No match yields the default pair, whose Key is null. Real options never have a
                // null Key, because Convert.ToString gives "" for null.
                return opcion.Key == null ? null : opcion.Value;
            }

            protected override Control CrearEditor()
            {
                var c = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
                if (_Opciones != null)
                    c.Items.AddRange(_Opciones.Select(o => (object)o.Key).ToArray());
                // Maps the selected index back to the value at the same position in _Opciones.
                c.SelectedIndexChanged += (s, e) => ValorDesdeEditor(c.SelectedIndex >= 0 && _Opciones != null ? _Opciones[c.SelectedIndex].Value : null);
                return c;
            }

            protected override void MostrarValorEnEditor() =>
                ((ComboBox)Editor).SelectedIndex = _Opciones == null || Valor == null ? -1 : _Opciones.FindIndex(o => Equals(o.Value, Valor));
        }

        /// <summary>Lista de casillas; su valor (Valores) son los ValueMember de los elementos marcados.</summary>
        public class CampoComboCheck : Campo
        {
            /// <summary>
            /// Starts empty, so an editor built before SetDataSource simply has no items.
            /// </summary>
            private List<KeyValuePair<string, object>> _Opciones = new List<KeyValuePair<string, object>>();
            public string DisplayMember { get; set; }
            public string ValueMember { get; set; }
            internal override int AltoEditor => Altura > 0 ? Altura : 80;

            /// <summary>
            /// A null or non-list Valor reads as an empty list. The setter stores a copy of the
            /// given list.
            /// </summary>
            public List<object> Valores { get => (Valor as List<object>) ?? new List<object>(); set => Valor = value?.ToList(); }

            public List<object> ValoresTexto
            {
                // Translates between display texts and values. The setter is ignored when it gets
                // null or when no options are loaded.
                get => _Opciones.Where(o => Valores.Contains(o.Value)).Select(o => (object)o.Key).ToList();
                set
                {
                    if (value != null && _Opciones.Count > 0)
                        Valores = _Opciones.Where(o => value.Contains(o.Key)).Select(o => o.Value).ToList();
                }
            }

            /// <summary>
            /// Unlike CampoCombo, the value is not renormalized: checked values missing from the
            /// new options stay in Valor but are not shown.
            /// </summary>
            public void SetDataSource(IEnumerable lista, string displayMember, string valueMember)
            {
                DisplayMember = displayMember;
                ValueMember = valueMember;
                _Opciones = (lista ?? new object[0]).Cast<object>()
                    .Select(o => new KeyValuePair<string, object>(Convert.ToString(Miembro(o, displayMember)), Miembro(o, valueMember))).ToList();
                if (Editor is CheckedListBox l)
                {
                    l.Items.Clear();
                    l.Items.AddRange(_Opciones.Select(o => (object)o.Key).ToArray());
                }
                MostrarValor();
            }

            protected override Control CrearEditor()
            {
                var l = new CheckedListBox { CheckOnClick = true, IntegralHeight = false };
                l.Items.AddRange(_Opciones.Select(o => (object)o.Key).ToArray());
                // ItemCheck fires before the item's state changes, so the changing item uses
                // e.NewValue and the others GetItemChecked. Example: with A checked and the user
                // checking B, the value becomes [A, B].
                l.ItemCheck += (s, e) =>
                {
                    var marcados = Enumerable.Range(0, l.Items.Count)
                        .Where(i => i == e.Index ? e.NewValue == CheckState.Checked : l.GetItemChecked(i));
                    ValorDesdeEditor(marcados.Select(i => _Opciones[i].Value).ToList());
                };
                return l;
            }

            protected override void MostrarValorEnEditor()
            {
                var l = (CheckedListBox)Editor;
                // SetItemChecked raises ItemCheck, which ValorDesdeEditor ignores while _Mostrando
                // is set.
                for (int i = 0; i < l.Items.Count; i++)
                    l.SetItemChecked(i, Valores.Contains(_Opciones[i].Value));
            }

            /// <summary>
            /// An empty list is not null, so "required" here means at least one item checked.
            /// </summary>
            internal override string Comprobar() => Obligatorio && Valores.Count == 0 ? "Este campo es obligatorio" : null;
        }

        /// <summary>Texto fijo: la etiqueta y, con MostrarCampoValor, el valor como texto.</summary>
        public class CampoEtiqueta : Campo
        {
            public bool MostrarCampoValor { get; set; } = true;
            internal override bool TieneValor => false;
            internal override int AltoEditor => Altura > 0 ? Altura : 20;
            /// <summary>
            /// Shows the value as text. Because TieneValor is false, it is not treated as edited
            /// data.
            /// </summary>
            protected override Control CrearEditor() => new Label { AutoEllipsis = true, Padding = new Padding(0, 3, 0, 0) };
            protected override void MostrarValorEnEditor() => Editor.Text = MostrarCampoValor ? Convert.ToString(Valor) : "";
        }

        /// <summary>Título de un grupo de campos, a todo el ancho de la columna.</summary>
        public class CampoRotulo : Campo
        {
            public CampoRotulo() { }
            public CampoRotulo(string etiqueta) { Etiqueta = etiqueta; }
            internal override bool TieneValor => false;
            internal override int AltoEditor => 20;
            /// <summary>
            /// No editor: a heading is only its bold label.
            /// </summary>
            protected override Control CrearEditor() => null;

            protected override Label CrearEtiqueta()
            {
                Label l = base.CrearEtiqueta();
                l.Font = new Font(SystemFonts.DefaultFont, FontStyle.Bold);
                l.BorderStyle = BorderStyle.None;
                return l;
            }
        }

        public class CampoBoton : Campo
        {
            public delegate void Delegate_Click(object sender, CampoBoton campo, EventArgs e);
            public event Delegate_Click Click;
            private string _TextoBoton;
            public string TextoBoton { get => _TextoBoton; set { _TextoBoton = value; if (Editor != null) Editor.Text = value; } }
            internal override bool TieneValor => false;
            internal override int AltoEditor => Altura > 0 ? Altura : 26;

            protected override Control CrearEditor()
            {
                var b = new Button { Text = TextoBoton };
                // The click handler receives the gestor as sender, along with this field.
                b.Click += (s, e) => Click?.Invoke(Gestor, this, e);
                return b;
            }
        }

        /// <summary>Empieza una columna nueva; PorcentajeAncho es el ancho de la columna que termina.</summary>
        public class CampoSaltoColumna : Campo
        {
            /// <summary>
            /// Neither a label nor an editor is created; the field only carries this width for the
            /// column that ends here.
            /// </summary>
            public float PorcentajeAncho { get; set; }
            internal override bool TieneValor => false;
            protected override Control CrearEditor() => null;
            protected override Label CrearEtiqueta() => null;
        }
    }
}
