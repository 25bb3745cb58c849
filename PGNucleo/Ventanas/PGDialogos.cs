/*
 * Builds the application's modal dialogs in code. PGMessageBox sends all four of its public
 * methods through one private Mostrar, which assembles a fixed-border form with an icon, a text
 * label and either a single Aceptar button or Sí/No buttons, then reports whether Yes was chosen.
 * PGDialogoModal hosts a caller-supplied control or embedded form between a Krypton header and a
 * footer with Aceptar/Cancelar. Its Mostrar must receive the content before it is shown, and
 * Aceptar closes with OK only after every OnAceptar handler agrees. The Name values such as
 * "_BotonSi" are what test code uses to find and press the buttons.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ComponentFactory.Krypton.Toolkit;

namespace PGNucleo
{
    /// <summary>
    /// Mensajes modales. Cada uno es un formulario "PGMessageBox" con el texto en la etiqueta "_Texto" y los botones
    /// "_BotonAceptar" (Avisar, Informar, Error) o "_BotonSi" / "_BotonNo" (Preguntar).
    /// </summary>
    public static class PGMessageBox
    {
        /// <summary>
        /// Avisar, Informar and Error differ only in the default title and the icon. With pregunta
        /// false the dialog can never end with Yes, so the bool from Mostrar would always be false
        /// and is discarded.
        /// </summary>
        public static void Avisar(string texto, string titulo = null) => Mostrar(texto, titulo ?? "Aviso", SystemIcons.Warning, false);

        public static void Informar(string texto, string titulo = null) => Mostrar(texto, titulo ?? "Información", SystemIcons.Information, false);

        public static void Error(string texto, string titulo = null) => Mostrar(texto, titulo ?? "Error", SystemIcons.Error, false);

        /// <summary>true si se contesta Sí.</summary>
        public static bool Preguntar(string texto, string titulo = null) => Mostrar(texto, titulo ?? "Pregunta", SystemIcons.Question, true);

        /// <summary>
        /// Returns true only when the dialog ends with DialogResult.Yes, and only the Sí button
        /// sets that. Escape, the title bar close box and every non-question dialog yield false.
        /// </summary>
        private static bool Mostrar(string texto, string titulo, Icon icono, bool pregunta)
        {
            // The using is needed because a form shown with ShowDialog is not disposed when it
            // closes.
            using (var f = new Form
            {
                Name = "PGMessageBox", Text = titulo, FormBorderStyle = FormBorderStyle.FixedDialog, MaximizeBox = false, MinimizeBox = false,
                ShowInTaskbar = false, StartPosition = FormStartPosition.CenterScreen, AutoSize = true,
                AutoSizeMode = AutoSizeMode.GrowAndShrink, Padding = new Padding(12)
            })
            using (Bitmap imagen = icono.ToBitmap())
            {
                // There are two columns: the icon goes in cell (0,0), the text in (1,0) and the
                // buttons in (1,1), so the buttons line up under the text rather than under the
                // icon.
                var tabla = new TableLayoutPanel { AutoSize = true, ColumnCount = 2, Dock = DockStyle.Fill };
                tabla.Controls.Add(new PictureBox { Image = imagen, Size = new Size(36, 36) }, 0, 0);
                // A maximum height of 0 leaves the height unbounded, so long text wraps at 480
                // pixels and the label grows downward.
                tabla.Controls.Add(new Label { Name = "_Texto", Text = texto, AutoSize = true, MaximumSize = new Size(480, 0), Padding = new Padding(4, 8, 4, 8) }, 1, 0);
                // With RightToLeft, the first control added sits at the right edge. In questions
                // "No" is therefore rightmost, with "Sí" to its left.
                var botones = new FlowLayoutPanel { AutoSize = true, FlowDirection = FlowDirection.RightToLeft, Anchor = AnchorStyles.Right };
                if (pregunta)
                {
                    botones.Controls.Add(new Button { Name = "_BotonNo", Text = "No", DialogResult = DialogResult.No });
                    botones.Controls.Add(new Button { Name = "_BotonSi", Text = "Sí", DialogResult = DialogResult.Yes });
                    // Controls[0] is the No button, so Escape answers No. No AcceptButton is set
                    // for questions.
                    f.CancelButton = (Button)botones.Controls[0];
                }
                else
                {
                    botones.Controls.Add(new Button { Name = "_BotonAceptar", Text = "Aceptar", DialogResult = DialogResult.OK });
                    // The single OK button serves as both the Enter and the Escape button, so
                    // either key closes the dialog with OK.
                    f.AcceptButton = f.CancelButton = (Button)botones.Controls[0];
                }
                tabla.Controls.Add(botones, 1, 1);
                f.Controls.Add(tabla);
                return f.ShowDialog() == DialogResult.Yes;
            }
        }
    }

    /// <summary>
    /// Diálogo modal ("PGDialogoModal") con título y descripción arriba, un contenido (control o formulario) y los
    /// botones "_BotonAceptar" y "_BotonCancelar". Aceptar pregunta a OnAceptar y sigue abierto si alguno devuelve false.
    /// </summary>
    public class PGDialogoModal : KryptonForm
    {
        /// <summary>
        /// Handlers receive the dialog itself as sender, and returning false vetoes the close.
        /// </summary>
        public delegate bool Delegate_General(object sender);

        /// <summary>Al pulsar Aceptar: false deja el diálogo abierto.</summary>
        public event Delegate_General OnAceptar;

        /// <summary>
        /// The header's height of 44 is also added to the client height that Mostrar computes.
        /// </summary>
        private readonly KryptonHeader _Cabecera = new KryptonHeader { Dock = DockStyle.Top, Height = 44, Name = "_Cabecera" };
        private readonly Panel _Contenido = new Panel { Dock = DockStyle.Fill, Name = "_Contenido" };

        public PGDialogoModal()
        {
            Name = "PGDialogoModal";
            StartPosition = FormStartPosition.CenterScreen;
            ShowInTaskbar = false;
            MinimizeBox = false;
            // Aceptar has no DialogResult of its own. Only Aceptar_Click closes the dialog, and
            // only after the handlers have been consulted.
            var aceptar = new Button { Name = "_BotonAceptar", Text = "Aceptar", Anchor = AnchorStyles.Right | AnchorStyles.Top };
            var cancelar = new Button { Name = "_BotonCancelar", Text = "Cancelar", DialogResult = DialogResult.Cancel, Anchor = AnchorStyles.Right | AnchorStyles.Top };
            var pie = new Panel { Dock = DockStyle.Bottom, Height = 40, Name = "_Pie" };
            pie.Controls.Add(aceptar);
            pie.Controls.Add(cancelar);
            // The footer has no layout panel, so the buttons are repositioned on every resize. For
            // example, with a footer 400 wide and buttons 75 wide, Cancelar goes to x=315 and
            // Aceptar to 315-75-8=232.
            pie.Resize += (s, e) =>
            {
                cancelar.Location = new Point(pie.Width - cancelar.Width - 10, 8);
                aceptar.Location = new Point(cancelar.Left - aceptar.Width - 8, 8);
            };
            aceptar.Click += Aceptar_Click;
            // Escape or Cancelar ends the dialog with Cancel, which makes Mostrar return false.
            CancelButton = cancelar;
            // Mono desactiva al abrir el diálogo modal todos los demás formularios, también el contenido si es uno
            Shown += (s, e) =>
            {
                // Only embedded forms get the off/on toggle, which leaves the hosted form enabled.
                // Plain controls are left untouched.
                if (Control is Form)
                {
                    Control.Enabled = false;
                    Control.Enabled = true;
                }
            };
            // Docking is laid out from the last-added control first: _Cabecera takes the top
            // strip, the footer the bottom, and _Contenido fills what remains. Changing this order
            // would let the content cover the header or the footer.
            Controls.Add(_Contenido);
            Controls.Add(pie);
            Controls.Add(_Cabecera);
        }

        /// <summary>Contenido mostrado.</summary>
        public Control Control { get; private set; }

        /// <summary>Muestra el contenido de forma modal; true si se acepta.</summary>
        public bool Mostrar(string titulo, string descripcion, Control contenido)
        {
            Control = contenido;
            Text = titulo;
            _Cabecera.Values.Heading = titulo;
            _Cabecera.Values.Description = descripcion;
            if (contenido is Form formulario)
            {
                // A form must stop being top-level before it can be added as a child control;
                // otherwise Controls.Add throws.
                formulario.TopLevel = false;
                formulario.FormBorderStyle = FormBorderStyle.None;
            }
            // The size is read before Dock = Fill, because docking resizes the content to the
            // panel and would lose its designed size.
            Size tamaño = contenido.Size;
            contenido.Dock = DockStyle.Fill;
            _Contenido.Controls.Add(contenido);
            contenido.Visible = true;
            // Width is at least 360, and height adds the header (44) and the footer (40). For
            // example, content of 300x200 gives a client size of 360x284.
            ClientSize = new Size(Math.Max(tamaño.Width, 360), tamaño.Height + _Cabecera.Height + 40);
            return ShowDialog() == DialogResult.OK;
        }

        private void Aceptar_Click(object sender, EventArgs e)
        {
            // GetInvocationList calls each handler separately so that any one of them can veto.
            // Invoking the multicast delegate directly would return only the last handler's
            // result. The first false stops the loop and leaves the dialog open; with no handlers,
            // Aceptar closes immediately.
            if (OnAceptar != null)
                foreach (Delegate_General d in OnAceptar.GetInvocationList())
                    if (!d(this))
                        return;
            // Setting DialogResult on a modal form closes it, so ShowDialog in Mostrar returns OK.
            DialogResult = DialogResult.OK;
        }
    }
}
