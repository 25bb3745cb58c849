/*
 * Builds a form of fields over one object's properties. Configuracion holds the Campo entries, and
 * every change to it, to the control's size or to its load state ends in ActualizarPosicionCampos,
 * which creates or removes each field's label and editor and then lays them out in columns.
 * EscribirDatosEnControles copies the property values into the fields by reflection and keeps a
 * snapshot of them. DatosModificados compares the current values with that snapshot, and
 * LeerDatosDeControles converts and writes back only the values that differ. BeginInit/EndInit and
 * SuspenderRepintado hold back layout until a batch of changes ends.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;

namespace PGNucleo
{
    /// <summary>
    /// Formulario de campos (Configuracion) enlazado a las propiedades de un objeto (OrigenDatos): una etiqueta y un
    /// control de edición por campo, en columnas separadas por CampoSaltoColumna.
    /// </summary>
    public partial class GestorClase : UserControl, ISupportInitialize
    {
        public delegate void Delegate_ValorCambiado(object sender, Campo campo, EventArgs e);
        public delegate void Delegate_ValidarCampo(object sender, Campo campo, CancelEventArgs e);

        /// <summary>Cambio del valor de un campo (por el usuario o por código).</summary>
        public event Delegate_ValorCambiado ValorCambiado;
        /// <summary>Validación propia de un campo: poner campo.Error y e.Cancel para rechazarlo.</summary>
        public event Delegate_ValidarCampo ValidarCampo;

        /// <summary>
        /// Height in pixels of the header band drawn by OnPaint. Colocar starts the fields below it
        /// plus SeparacionCabecera, for example 22 + 13 = 35 with the defaults.
        /// </summary>
        private const int AltoCabecera = 22;
        /// <summary>
        /// Shows each field's Error next to its editor. NeverBlink keeps the icon steady while the
        /// error is set.
        /// </summary>
        private readonly ErrorProvider _Errores = new ErrorProvider { BlinkStyle = ErrorBlinkStyle.NeverBlink };
        private readonly ToolTip _Ayuda = new ToolTip();
        /// <summary>
        /// Fields whose controls already exist on this control. ActualizarPosicionCampos compares
        /// this set with Configuracion to find which fields to create and which to remove.
        /// </summary>
        private readonly HashSet<Campo> _Generados = new HashSet<Campo>();
        /// <summary>
        /// Snapshot of the values taken by MarcarSinModificar. It is the baseline for
        /// DatosModificados, and a field missing from it is compared against null.
        /// </summary>
        private Dictionary<Campo, object> _ValoresEscritos = new Dictionary<Campo, object>();
        /// <summary>
        /// _Iniciando is true between BeginInit and EndInit. _Suspendido mirrors
        /// SuspenderRepintado. While either is true, ActualizarPosicionCampos returns at once.
        /// </summary>
        private bool _Iniciando, _Suspendido;
        private string _TextoCabecera;
        private Image _ImagenCabecera;
        private bool _MostrarCabecera = true, _SoloLectura;

        public GestorClase()
        {
            Configuracion = new ListaCampos(this);
            AutoScroll = true;
            SetStyle(ControlStyles.ResizeRedraw, true);
        }

        #region Propiedades

        /// <summary>Campos del formulario, en orden.</summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public ListaCampos Configuracion { get; }

        /// <summary>Objeto cuyas propiedades se muestran y editan.</summary>
        public OrigenDatos_Objeto OrigenDatos { get; set; }

        public object Objeto => OrigenDatos?.Objeto;

        public string TextoCabecera { get => _TextoCabecera; set { _TextoCabecera = value; Invalidate(); } }
        public Image ImagenCabecera { get => _ImagenCabecera; set { _ImagenCabecera = value; Invalidate(); } }
        /// <summary>
        /// Turning the header on or off changes where the first field starts, so the fields are
        /// laid out again and not just repainted.
        /// </summary>
        public bool MostrarCabecera { get => _MostrarCabecera; set { _MostrarCabecera = value; ActualizarPosicionCampos(); } }
        public bool MostrarColumnaChecks { get; set; }
        public int SeparacionCabecera { get; set; } = 13;
        public int SeparacionVertical { get; set; } = 3;

        public bool SoloLectura
        {
            get => _SoloLectura;
            // The flag is stored before the loop runs, so each field sees the new value when it
            // re-applies its state.
            set { _SoloLectura = value; foreach (Campo c in Configuracion) c.AplicarEstado(); }
        }

        /// <summary>Mientras es true los cambios de campos no recolocan los controles.</summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool SuspenderRepintado
        {
            get => _Suspendido;
            set
            {
                // Setting true only stores the flag. Setting false runs the deferred layout once,
                // which covers every change made in the meantime.
                _Suspendido = value;
                if (!value)
                    ActualizarPosicionCampos();
            }
        }

        /// <summary>Si algún valor difiere del que se escribió en los controles la última vez.</summary>
        [Browsable(false)]
        public bool DatosModificados =>
            Configuracion.Any(c => c.TieneValor && !Iguales(c.Valor, _ValoresEscritos.TryGetValue(c, out object v) ? v : null));

        /// <summary>
        /// The first field with that name is returned. A name that matches no field throws
        /// ArgumentException instead of returning null.
        /// </summary>
        public Campo this[string nombre] =>
            Configuracion.FirstOrDefault(c => c.Nombre == nombre) ?? throw new ArgumentException("No existe el campo " + nombre, nameof(nombre));

        #endregion

        #region Datos

        /// <summary>Pasa a los campos EnOrigenDatos los valores de las propiedades del objeto.</summary>
        public void EscribirDatosEnControles()
        {
            object objeto = Objeto;
            if (objeto != null)
                foreach (Campo c in Configuracion.ToList())
                {
                    // The field name is looked up as a public property of the runtime type. A null
                    // name becomes "", which finds no property, so that field keeps its value.
                    var p = c.EnOrigenDatos ? objeto.GetType().GetProperty(c.Nombre ?? "") : null;
                    if (p != null && p.CanRead)
                        c.Valor = p.GetValue(objeto);
                }
            // Read values become the new baseline, so DatosModificados is false right after
            // loading.
            MarcarSinModificar();
            ActualizarPosicionCampos();
        }

        /// <summary>Pasa a las propiedades del objeto los valores de los campos EnOrigenDatos que han cambiado.</summary>
        public void LeerDatosDeControles()
        {
            object objeto = Objeto;
            if (objeto == null)
                return;
            foreach (Campo c in Configuracion)
            {
                // Only fields bound to the source and holding a value are written back. Fields
                // with no matching property or no setter are skipped.
                var p = c.EnOrigenDatos && c.TieneValor ? objeto.GetType().GetProperty(c.Nombre ?? "") : null;
                if (p == null || !p.CanWrite)
                    continue;
                object actual = p.GetValue(objeto);
                // Conversion errors, such as text that does not parse as a number, are not caught
                // here and leave the method partway, with earlier properties already set.
                object nuevo = Convertir(c.Valor, p.PropertyType);
                // An empty value for a non-nullable value-type property is skipped. For example,
                // "" for an int converts to null and the property keeps its current value.
                if (nuevo == null && p.PropertyType.IsValueType && Nullable.GetUnderlyingType(p.PropertyType) == null)
                    continue;
                // Unchanged values are not assigned, so the setter is not called. For example, a
                // stored null and an empty text box count as equal.
                if (Iguales(actual, nuevo))
                    continue;
                try { p.SetValue(objeto, nuevo); }
                // Clave ajena cuya relación ya está cargada: no cambia así, el formulario asigna la relación
                catch (System.Reflection.TargetInvocationException e) when (e.InnerException is System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException) { }
            }
        }

        /// <summary>Comprueba los campos visibles (obligatorios, números, evento ValidarCampo) y muestra los errores.</summary>
        public bool ValidarCampos()
        {
            bool correcto = true;
            // Only visible fields that hold a value are checked. The loop does not stop at the
            // first error, so every failing field gets marked.
            foreach (Campo c in Configuracion.Where(x => x.TieneValor && x.Visible))
            {
                // Old errors are cleared first, so a field that now passes loses its mark.
                c.Error = null;
                string error = c.Comprobar();
                // The ValidarCampo event is raised only after the field's own check has passed, so
                // a handler never sees a field that already failed.
                if (error == null && ValidarCampo != null)
                {
                    var e = new CancelEventArgs();
                    ValidarCampo(this, c, e);
                    if (e.Cancel)
                        error = c.Error ?? "Valor no válido";
                }
                if (error != null)
                {
                    c.Error = error;
                    correcto = false;
                }
            }
            return correcto;
        }

        /// <summary>Toma los valores actuales como los escritos (DatosModificados pasa a false).</summary>
        internal void MarcarSinModificar() => _ValoresEscritos = Configuracion.ToDictionary(c => c, c => Copia(c.Valor));

        /// <summary>Crea un campo por cada propiedad pública del objeto (texto, número, sí/no, fecha, enumeración).</summary>
        public void RegenerarConfiguracionDefectoFast()
        {
            // The declared class wins over the object's runtime type, so fields can be generated
            // before any object is assigned.
            Type tipo = OrigenDatos?.ClaseOrigen ?? Objeto?.GetType();
            // The previous suspension state is kept, so an outer SuspenderRepintado stays in force
            // after this method finishes. Layout then runs once at the end instead of once per
            // Add.
            bool suspendido = _Suspendido;
            _Suspendido = true;
            Configuracion.Clear();
            if (tipo != null)
                foreach (PropertyDescriptor p in TypeDescriptor.GetProperties(tipo))
                {
                    if (!p.IsBrowsable)
                        continue;
                    // Properties whose type has no matching field kind, such as Guid or a class,
                    // get no field.
                    Campo c = CampoPorTipo(p.PropertyType);
                    if (c == null)
                        continue;
                    c.Nombre = p.Name;
                    c.Etiqueta = p.DisplayName;
                    c.TextoAyuda = p.Description;
                    c.EnOrigenDatos = true;
                    c.SoloLectura = p.IsReadOnly;
                    // Values come from the PropertyDescriptor here, not from reflection as in
                    // EscribirDatosEnControles.
                    if (Objeto != null)
                        c.Valor = p.GetValue(Objeto);
                    Configuracion.Add(c);
                }
            _Suspendido = suspendido;
            ActualizarPosicionCampos();
        }

        private static Campo CampoPorTipo(Type tipo)
        {
            // A nullable type maps to the same field kind as its underlying type.
            Type t = Nullable.GetUnderlyingType(tipo) ?? tipo;
            if (t == typeof(string))
                return new CampoTexto();
            if (t == typeof(bool))
                return new CampoCheck();
            // For DateTime? the field shows a check box, since t differs from tipo only for the
            // nullable form.
            if (t == typeof(DateTime))
                return new CampoFecha { MostrarCheck = t != tipo };
            if (t.IsEnum)
            {
                var combo = new CampoCombo();
                // Each enum value is listed as its name with the value itself as the item value.
                // The combo therefore returns the enum value, which Convertir passes through
                // unchanged.
                combo.SetDataSource(Enum.GetValues(t).Cast<object>().Select(v => new { Texto = v.ToString(), Valor = v }).ToList(), "Texto", "Valor");
                return combo;
            }
            // The && binds tighter than ||: every primitive except char, plus decimal. Bool is
            // also primitive but has already returned a CampoCheck above.
            if (t.IsPrimitive && t != typeof(char) || t == typeof(decimal))
                return new CampoNumero();
            return null;
        }

        /// <summary>Valor convertido al tipo de la propiedad (números, enumeraciones, anulables).</summary>
        internal static object Convertir(object valor, Type tipo)
        {
            // Null and values already of the target type pass through. For a nullable target,
            // IsInstanceOfType accepts the boxed underlying value.
            if (valor == null || tipo.IsInstanceOfType(valor))
                return valor;
            Type t = Nullable.GetUnderlyingType(tipo) ?? tipo;
            // Empty text means "no value" for every type except string. For example, "" for int?
            // gives null.
            if (valor is string s && s.Length == 0 && t != typeof(string))
                return null;
            // Text is parsed as an enum name, while other values such as an int are turned into
            // the enum member with that number.
            if (t.IsEnum)
                return valor is string texto ? Enum.Parse(t, texto) : Enum.ToObject(t, valor);
            // Uses the current culture, so "1,5" parses as 1.5 where the comma is the decimal
            // separator.
            return Convert.ChangeType(valor, t, CultureInfo.CurrentCulture);
        }

        /// <summary>Igualdad de valores de campo: nulo y texto vacío son iguales; las listas se comparan elemento a elemento.</summary>
        internal static bool Iguales(object a, object b)
        {
            // For example, Iguales(null, "") is true and Iguales("", 0) is false, because only one
            // side is empty.
            bool vacioA = a == null || a as string == "", vacioB = b == null || b as string == "";
            if (vacioA || vacioB)
                return vacioA && vacioB;
            // Two lists are equal when they have the same elements in the same order, whatever
            // their concrete types.
            if (a is IList la && b is IList lb)
                return la.Cast<object>().SequenceEqual(lb.Cast<object>());
            return a.Equals(b);
        }

        /// <summary>
        /// Lists are copied into a new List, so later changes to the field's own list still show up
        /// as modified. Other values are kept as they are.
        /// </summary>
        private static object Copia(object valor) => valor is IList l ? l.Cast<object>().ToList() : valor;

        #endregion

        #region Controles

        /// <summary>
        /// Designer code calls this before setting properties. Field additions made until EndInit
        /// do not trigger layout.
        /// </summary>
        public void BeginInit() => _Iniciando = true;

        public void EndInit()
        {
            _Iniciando = false;
            ActualizarPosicionCampos();
        }

        protected override void OnLoad(EventArgs e)
        {
            ActualizarPosicionCampos();
            base.OnLoad(e);
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            ActualizarPosicionCampos();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (!MostrarCabecera)
                return;
            // The text starts after the 18-pixel image plus a 4-pixel gap, when an image is set.
            int x = 2;
            if (ImagenCabecera != null)
            {
                e.Graphics.DrawImage(ImagenCabecera, x, 2, 18, 18);
                x += 22;
            }
            using (var negrita = new Font(Font, FontStyle.Bold))
                e.Graphics.DrawString(TextoCabecera ?? "", negrita, SystemBrushes.ControlText, x, 3);
            // The separator line sits on the last pixel row of the header band.
            e.Graphics.DrawLine(SystemPens.ControlDark, 0, AltoCabecera - 1, Width, AltoCabecera - 1);
        }

        internal void NotificarCambio(Campo campo) => ValorCambiado?.Invoke(this, campo, EventArgs.Empty);

        internal void MostrarError(Campo campo)
        {
            // The error icon goes on the editor, or on the label for fields that have no editor.
            // An empty string removes the icon.
            Control control = campo.Editor ?? campo.EtiquetaControl;
            if (control != null)
                _Errores.SetError(control, campo.Error ?? "");
            if (campo.EtiquetaControl != null)
                campo.EtiquetaControl.ForeColor = campo.Error == null ? SystemColors.ControlText : Color.Red;
        }

        /// <summary>Crea los controles de los campos nuevos, quita los de los campos que ya no están y los coloca.</summary>
        public void ActualizarPosicionCampos()
        {
            // Nothing is created or moved during initialisation or suspension. EndInit, resuming,
            // OnLoad and OnResize call this again later.
            if (_Iniciando || _Suspendido)
                return;
            SuspendLayout();
            // The removal list is copied with ToList because _Generados changes inside the loop.
            foreach (Campo c in _Generados.Where(c => !Configuracion.Contains(c)).ToList())
            {
                c.QuitarControles();
                _Generados.Remove(c);
            }
            // Each new field creates its controls once. Its label and editor are added to this
            // control with the field's help text as the tooltip.
            foreach (Campo c in Configuracion.Where(c => !_Generados.Contains(c)))
            {
                c.CrearControles(this);
                foreach (Control control in new Control[] { c.EtiquetaControl, c.Editor }.Where(x => x != null))
                {
                    Controls.Add(control);
                    _Ayuda.SetToolTip(control, c.TextoAyuda);
                }
                _Generados.Add(c);
                // State is applied after the controls exist, so it can reach them.
                c.AplicarEstado();
            }
            Colocar();
            ResumeLayout();
            Invalidate();
        }

        /// <summary>Coloca etiquetas y editores por columnas: etiquetas a la izquierda y editores al ancho restante.</summary>
        private void Colocar()
        {
            // Width leaves a 2-pixel margin on each side. Fields start below the header, or 2
            // pixels from the top when the header is hidden.
            int ancho = ClientSize.Width - 4, yInicio = MostrarCabecera ? AltoCabecera + SeparacionCabecera : 2;
            var columnas = new List<(List<Campo> Campos, float? Porcentaje)>();
            var actual = new List<Campo>();
            // Each CampoSaltoColumna ends the current column, and its PorcentajeAncho sets the
            // width of the column it ends. It takes no space itself.
            foreach (Campo c in Configuracion)
                if (c is CampoSaltoColumna salto)
                {
                    columnas.Add((actual, salto.PorcentajeAncho));
                    actual = new List<Campo>();
                }
                else
                    actual.Add(c);
            // The last column always has no percentage, so sinPorcentaje is at least 1 and the
            // division below is safe.
            columnas.Add((actual, null));
            float fijo = columnas.Sum(c => c.Porcentaje ?? 0);
            int sinPorcentaje = columnas.Count(c => c.Porcentaje == null), x = 2;
            foreach (var columna in columnas)
            {
                // Columns without a percentage share what is left of 100% equally. For example,
                // with fields A, break(30), B, C and a width of 404: the first column gets
                // 404*30/100 = 121 and the second gets 404*70/100, which is 282.
                int anchoColumna = (int)(ancho * (columna.Porcentaje ?? Math.Max(0, 100 - fijo) / sinPorcentaje) / 100);
                // The label width is the widest visible label plus 6 pixels, or 0 when there is
                // none. Rotulo fields do not count toward it.
                int anchoEtiqueta = columna.Campos.Where(c => c.Visible && !(c is CampoRotulo) && c.EtiquetaControl != null)
                    .Select(c => c.EtiquetaControl.PreferredSize.Width + 6).DefaultIfEmpty(0).Max();
                // Labels are capped at 45% of the column, so in a 282-pixel column they get at
                // most 126 pixels.
                anchoEtiqueta = Math.Min(anchoEtiqueta, anchoColumna * 45 / 100);
                // AutoScrollPosition.Y is zero or negative, so controls are placed relative to the
                // scrolled origin.
                int y = yInicio + AutoScrollPosition.Y;
                foreach (Campo c in columna.Campos)
                {
                    bool visible = c.Visible;
                    if (c.EtiquetaControl != null)
                        c.EtiquetaControl.Visible = visible;
                    if (c.Editor != null)
                        c.Editor.Visible = visible;
                    if (!visible)
                        continue;
                    int alto = c.AltoEditor;
                    // A Rotulo spans the whole column minus 8 pixels, sits 4 pixels lower, and
                    // adds those 4 pixels to the spacing.
                    if (c is CampoRotulo)
                    {
                        c.EtiquetaControl.SetBounds(x, y + 4, anchoColumna - 8, alto);
                        y += alto + 4 + SeparacionVertical + c.SeparacionVertical;
                        continue;
                    }
                    int xEditor = x + anchoEtiqueta;
                    c.EtiquetaControl?.SetBounds(x, y + 3, Math.Max(0, anchoEtiqueta - 4), 18);
                    // The editor fills the column after the label, leaves 22 pixels at the right,
                    // and is never narrower than 20 pixels.
                    c.Editor?.SetBounds(xEditor, y, Math.Max(20, x + anchoColumna - xEditor - 22), alto);
                    y += alto + SeparacionVertical + c.SeparacionVertical;
                }
                x += anchoColumna;
            }
        }

        #endregion

        /// <summary>Lista de campos que avisa al gestor de los cambios para recolocar los controles.</summary>
        public class ListaCampos : Collection<Campo>
        {
            private readonly GestorClase _Gestor;
            internal ListaCampos(GestorClase gestor) { _Gestor = gestor; }

            protected override void InsertItem(int index, Campo item)
            {
                base.InsertItem(index, item);
                // Every field added or replaced is linked to this form before layout runs, so the
                // field can reach its GestorClase.
                item.Gestor = _Gestor;
                _Gestor.ActualizarPosicionCampos();
            }

            protected override void RemoveItem(int index)
            {
                base.RemoveItem(index);
                _Gestor.ActualizarPosicionCampos();
            }

            /// <summary>
            /// Clearing the list lets the next layout remove the controls of every generated field.
            /// </summary>
            protected override void ClearItems()
            {
                base.ClearItems();
                _Gestor.ActualizarPosicionCampos();
            }

            protected override void SetItem(int index, Campo item)
            {
                base.SetItem(index, item);
                item.Gestor = _Gestor;
                _Gestor.ActualizarPosicionCampos();
            }
        }

        /// <summary>Origen de datos: un objeto (y su clase, también como "Tipo,Ensamblado").</summary>
        public class OrigenDatos_Objeto
        {
            private Type _Clase;
            public OrigenDatos_Objeto() { }
            public OrigenDatos_Objeto(Type clase, object objeto) { _Clase = clase; Objeto = objeto; }

            public object Objeto { get; set; }
            /// <summary>
            /// An explicit Type wins. Otherwise the "Tipo,Ensamblado" text is resolved with
            /// Type.GetType, which gives null when the type cannot be found.
            /// </summary>
            public Type ClaseOrigen { get => _Clase ?? (ClaseOrigenString == null ? null : Type.GetType(ClaseOrigenString)); set => _Clase = value; }
            public string ClaseOrigenString { get; set; }
        }
    }
}
