using System;
using System.Drawing;
using System.Windows.Forms;
using ComponentFactory.Krypton.Toolkit;

namespace PAComun
{
    /// <summary>
    /// Ventana de lectura de un código con un lector que emula un teclado: el lector escribe el código en el campo y
    /// pulsa Intro, que cierra la ventana con DialogResult.OK y el código en <see cref="Codigo"/>.
    /// </summary>
    public abstract class FLeerCodigo : KryptonForm
    {
        private readonly KryptonTextBox _ECodigo;

        protected FLeerCodigo(string titulo, string instrucciones)
        {
            Text = titulo;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            ClientSize = new Size(380, 130);

            KryptonLabel etiqueta = new KryptonLabel { Text = instrucciones, Location = new Point(12, 12), Size = new Size(356, 36) };
            _ECodigo = new KryptonTextBox { Name = "_ECodigo", Location = new Point(12, 52), Size = new Size(356, 23) };
            KryptonButton aceptar = new KryptonButton { Name = "_BAceptar", Text = "Aceptar", Location = new Point(188, 90), Size = new Size(85, 28) };
            KryptonButton cancelar = new KryptonButton { Name = "_BCancelar", Text = "Cancelar", Location = new Point(283, 90), Size = new Size(85, 28), DialogResult = DialogResult.Cancel };
            aceptar.Click += (s, e) => Aceptar();
            Controls.AddRange(new Control[] { etiqueta, _ECodigo, aceptar, cancelar });
            AcceptButton = aceptar;
            CancelButton = cancelar;
            ActiveControl = _ECodigo;
        }

        /// <summary>
        /// Código leído
        /// </summary>
        public string Codigo => _ECodigo.Text;

        private void Aceptar()
        {
            if (Codigo.Trim().Length == 0)
            {
                _ECodigo.Focus();
                return;
            }
            DialogResult = DialogResult.OK;
        }
    }

    /// <summary>Lectura del código de una tarjeta RFID</summary>
    public class FLeerTarjeta : FLeerCodigo
    {
        public FLeerTarjeta() : base("Leer tarjeta RFID", "Pase la tarjeta por el lector RFID o escriba su código y pulse Intro.")
        {
        }
    }

    /// <summary>Lectura del código de una tarjeta MiFare</summary>
    public class FLeerMiFare : FLeerCodigo
    {
        public FLeerMiFare() : base("Leer tarjeta MiFare", "Acerque la tarjeta MiFare al lector o escriba su código y pulse Intro.")
        {
        }
    }

    /// <summary>Lectura del código de un tag UHF</summary>
    public class FLeerUHF : FLeerCodigo
    {
        public FLeerUHF() : base("Leer tag UHF", "Acerque el tag UHF al lector o escriba su código y pulse Intro.")
        {
        }
    }
}
