using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

namespace PGNucleo
{
    /// <summary>
    /// Ficha de una entidad (PGEntidadBD). La subclase implementa PGIFormularioEntidad. Botones: "_BotonNuevo",
    /// "_BotonGuardar", "_BotonEliminar", "_BotonActualizar". El cliente la abre con Abrir(contenedor, entidad, id).
    /// </summary>
    public class PGVentanaEntidad : PGVentanaCliente
    {
        private bool _SoloLectura, _Cargada, _Eliminada;

        public PGVentanaEntidad()
        {
            AñadirBoton("_BotonNuevo", "Nuevo", Nuevo);
            AñadirBoton("_BotonGuardar", "Guardar", () => Guardar());
            AñadirBoton("_BotonEliminar", "Eliminar", Eliminar);
            AñadirBoton("_BotonActualizar", "Actualizar", Actualizar);
        }

        /// <summary>Entidad que muestra la ventana.</summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public PGEntidadBD Entidad { get; private set; }

        private PGIFormularioEntidad Formulario =>
            this as PGIFormularioEntidad ?? throw new InvalidOperationException(GetType().Name + " no implementa PGIFormularioEntidad");

        private bool EsNuevo => Entidad.ID == null || Entidad.ID == 0;

        /// <summary>Sin edición ni guardado ni borrado.</summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool SoloLectura
        {
            get => _SoloLectura;
            set
            {
                _SoloLectura = value;
                AplicarSoloLectura(_PanelFondo, value);
                foreach (string boton in new[] { "_BotonNuevo", "_BotonGuardar", "_BotonEliminar" })
                    BarraHerramientas.Items[boton].Enabled = !value;
            }
        }

        /// <summary>
        /// Carga en la entidad el elemento id (null: uno nuevo), la muestra y enseña la ventana. Las excepciones de la
        /// carga (p.ej. PGExcepcion_ElementoNoEncontrado) llegan al que llama.
        /// </summary>
        public void Abrir(PGIContenedorCliente contenedorCliente, PGEntidadBD entidad, int? id)
        {
            ContenedorCliente = contenedorCliente;
            if (id == null)
                entidad.Nuevo();
            else
                entidad.Cargar(id);
            CambiarEntidad(entidad);
            if (!Visible)
                Show();
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            _Cargada = true;
            if (Entidad != null)
                MostrarEntidad();
        }

        private void CambiarEntidad(PGEntidadBD entidad)
        {
            if (Entidad != null && Entidad != entidad)
                Entidad.Dispose();
            Entidad = entidad;
            if (_Cargada)
                MostrarEntidad();
        }

        private void MostrarEntidad()
        {
            LimpiarErrores();
            Formulario.EscribirDatosEnControles();
            Text = Entidad.NombreTipo + " - " + (EsNuevo ? "(nuevo)" : Entidad.NombreElemento);
            foreach (GestorClase g in Gestores(this))
                g.MarcarSinModificar();
        }

        private static IEnumerable<GestorClase> Gestores(Control raiz) =>
            raiz.Controls.Cast<Control>().SelectMany(c => c is GestorClase g ? new[] { g } : Gestores(c));

        #region Guardar, eliminar, nuevo

        /// <summary>
        /// Valida los controles (ValidarControles), los lee (LeerDatosDeControles), valida la entidad (Validar; su
        /// excepción se muestra con PGMessageBox.Error), la guarda (GuardarBD) y llama a PostGuardar. false si algo lo
        /// impide. Los controles se validan antes de leerlos: las fichas leen sin comprobar lo que validan (p.ej. el tipo
        /// obligatorio de FEntidad_Recurso).
        /// </summary>
        public virtual bool Guardar()
        {
            if (Entidad == null || SoloLectura)
                return false;
            LimpiarErrores();
            try
            {
                if (!Formulario.ValidarControles())
                    return false;
                Formulario.LeerDatosDeControles();
                Entidad.Validar();
                Entidad.GuardarBD();
            }
            catch (Exception ex)
            {
                PGMessageBox.Error(ex.Message, Text);
                return false;
            }
            PostGuardar();
            MostrarEntidad();
            return true;
        }

        /// <summary>Tras guardar con éxito.</summary>
        public virtual void PostGuardar() { }

        /// <summary>Si hay cambios en los controles sin guardar.</summary>
        public virtual bool HayDatosModificados() => Entidad != null && Gestores(this).Any(g => g.DatosModificados);

        /// <summary>Pregunta si se borra el elemento; si la entidad lo elimina, PostEliminar y cierra la ventana.</summary>
        public void Eliminar()
        {
            if (Entidad == null || SoloLectura || EsNuevo)
                return;
            if (!PGMessageBox.Preguntar("¿Desea eliminar " + Entidad.NombreTipo + " «" + Entidad.NombreElemento + "»?", Text))
                return;
            try
            {
                if (!Entidad.Eliminar(Entidad.ID.Value))
                    return;
                Entidad.PostEliminar(ContenedorCliente);
            }
            catch (Exception ex)
            {
                PGMessageBox.Error(ex.Message, Text);
                return;
            }
            _Eliminada = true;
            Close();
        }

        /// <summary>Muestra un elemento nuevo (con una entidad nueva de la misma clase).</summary>
        public void Nuevo() => Recargar(null);

        /// <summary>Vuelve a cargar el elemento de la base de datos.</summary>
        public void Actualizar() => Recargar(EsNuevo ? null : Entidad.ID);

        private void Recargar(int? id)
        {
            if (Entidad == null || !ConfirmarCambios())
                return;
            var entidad = (PGEntidadBD)Activator.CreateInstance(Entidad.GetType());
            try
            {
                if (id == null)
                    entidad.Nuevo();
                else
                    entidad.Cargar(id);
            }
            catch (Exception ex)
            {
                entidad.Dispose();
                PGMessageBox.Error(ex.Message, Text);
                return;
            }
            CambiarEntidad(entidad);
        }

        /// <summary>Si hay cambios, pregunta si se guardan; false si se quiso guardar y no se pudo.</summary>
        private bool ConfirmarCambios() =>
            SoloLectura || !HayDatosModificados() || !PGMessageBox.Preguntar("Hay cambios sin guardar. ¿Desea guardarlos?", Text) || Guardar();

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            if (!_Eliminada && Entidad != null && e.CloseReason != CloseReason.ApplicationExitCall && !ConfirmarCambios())
                e.Cancel = true;
            base.OnFormClosing(e);
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            base.OnFormClosed(e);
            Entidad?.Dispose();
        }

        #endregion
    }
}
