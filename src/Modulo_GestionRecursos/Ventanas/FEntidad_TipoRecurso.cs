/*
 * Edits one resource type in a window with two categories: general data with an image, and a
 * type-management panel. EscribirDatosEnControles binds the current REC_TipoRecurso to the field
 * manager, the parent-type combo, the image picker and the type control. LeerDatosDeControles
 * copies the edits back into the same object, and ValidarControles requires valid fields and an
 * image. Guardar saves the type control before the base entity save. The _ImagenModificada flag
 * links the picker's event to the read step: writing the controls clears it, and reading them acts
 * on it.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using BD;
using PAComun;
using PGNucleo;
using System.Data.Linq;

namespace Modulo_GestionRecursos
{
    public class FEntidad_TipoRecurso : PGNucleo.PGVentanaEntidad, PGNucleo.PGIFormularioEntidad
    {
        /// <summary>
        /// Set only by the picker's ImagenModificada handler and cleared at the end of each write
        /// to the controls, so LeerDatosDeControles replaces the stored image only when the user
        /// changed it after loading.
        /// </summary>
        private bool _ImagenModificada = false;
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Field manager whose fields are looked up by their Nombre strings ("Nombre",
        /// "RecursosPadre" and so on), so those strings must match the names set in
        /// InitializeComponent.
        /// </summary>
        private PGNucleo.GestorClase _GCInfoTipoRecurso;
        private ComponentFactory.Krypton.Toolkit.KryptonHeaderGroup _HGInfoTipoRecurso;
        private ComponentFactory.Krypton.Toolkit.ButtonSpecHeaderGroup buttonSpecHeaderGroup1;
        private PGNucleo.Controles.PGImportarImagen _ImagenTipo;
        private ControlTipos _ControlTipos;

        public FEntidad_TipoRecurso()
        {
            // When the shared flag is false the controls are never built and every control field
            // stays null.
            if (!PGNucleo.PGVentana.InicializarComponentes)
                return;

            InitializeComponent();
        }

        /// <summary>
        /// Gives null when there is no entity or when the entity is not an Entidad_TipoRecurso. The
        /// methods below dereference it without a check, so they need such an entity to be loaded.
        /// </summary>
        Entidad_TipoRecurso TipoRecurso
        {
            get
            {
                if (base.Entidad == null)
                    return null;

                return base.Entidad as Entidad_TipoRecurso;
            }
        }

        #region IPGFormularioEntidad Members

        public Type ClaseEntidad
        {
            get { return typeof(Entidad_TipoRecurso); }
        }

        /// <summary>
        /// A read-only type locks the whole window. Otherwise a system type (TipoSistema has a
        /// value) locks only the first category and leaves base.SoloLectura as it was. Any other
        /// type unlocks both.
        /// </summary>
        public void EscribirDatosEnControles()
        {
            //Comprobamos que no sea de solo lectura
            if (TipoRecurso.TipoActual.SoloLectura)
            {
                base.TextoEspecial = Properties.Resources.ApartadoTipoRecurso_TipoSoloLectura;
                base.SoloLectura = true;
            }
            else
            {
                if (TipoRecurso.TipoActual.TipoSistema.HasValue)
                {
                    base.TextoEspecial = Properties.Resources.ApartadoTipoRecurso_TipoSistemaReadOnly;
                    Categorias[0].SoloLectura = true;
                }
                else
                {
                    base.TextoEspecial = "";
                    base.SoloLectura = false;
                    Categorias[0].SoloLectura = false;
                }
            }

            // Rebinds the manager to the currently loaded object before writing, so the fields
            // show this entity and not the one bound at design time.
            _GCInfoTipoRecurso.OrigenDatos = new GestorClase.OrigenDatos_Objeto(typeof(REC_TipoRecurso), TipoRecurso.TipoActual);
            _GCInfoTipoRecurso.EscribirDatosEnControles();

            ((GestorClase.CampoCheck)_GCInfoTipoRecurso["PermiteRecursosHijos"]).Valor = TipoRecurso.TipoActual.PermiteRecursosHijos;

            // The combo's source and its checked values come from the same list, so every listed
            // parent appears checked. For example, parents with IDs 3 and 7 give listaID {3, 7},
            // and both are ticked.
            List<REC_TipoRecurso> ListaTipos = TipoRecurso.TipoActual.ListaTiposRecursoPadre;

            //Escribimos los valores para los tipos
            ((GestorClase.CampoComboCheck)_GCInfoTipoRecurso["RecursosPadre"]).SetDataSource(ListaTipos, "Nombre", "ID");

            //Vemos cuales están seleccionados
            List<object> listaID = new List<object>();

            foreach (REC_TipoRecurso tr in ListaTipos)
                listaID.Add(tr.ID);

            ((GestorClase.CampoComboCheck)_GCInfoTipoRecurso["RecursosPadre"]).Valores = listaID;

            //Imagen
            if (TipoRecurso.TipoActual.PAC_Imagen != null)
                _ImagenTipo.Imagen = PAComun.ExtensionBD.LeerImagen(TipoRecurso.TipoActual.PAC_Imagen);
            else
                _ImagenTipo.Imagen = null;

            // Cleared after the stored image is put into the picker, so only changes made after
            // loading count as user edits.
            _ImagenModificada = false;

            //Escribimos en los tipos
            _ControlTipos.IDModulo = 5000;
            // Loads the type data for the module ID set just above; this must happen before the
            // control can write its values.
            _ControlTipos.LeerDatosDeBD();
            _ControlTipos.EscribirDatosEnControles();

            //Si es nuevo directamente mostramos la primera categoría
            if (TipoRecurso.TipoActual.ID == 0)
                this.CategoriaSeleccionada = Categorias[0];
        }
        
        /// <summary>
        /// Fields go back into TipoActual first, then the image, then the type control's own data.
        /// </summary>
        public void LeerDatosDeControles()
        {
            _GCInfoTipoRecurso.LeerDatosDeControles();

            //Si hay una nueva imagen tendremos que eliminar la antigua
            if (_ImagenModificada)
            {
                //Antes de nada eliminamos la antigua si la tiene
                if (TipoRecurso.TipoActual.PAC_Imagen != null)
                    TipoRecurso.TipoActual.PAC_Imagen.EliminarDeBD(TipoRecurso.DC);

                // The old image row is deleted through TipoRecurso.DC before a fresh PAC_Imagen is
                // filled from the picker, labelled with the type's name. When the flag is false
                // the existing image is left untouched.
                TipoRecurso.TipoActual.PAC_Imagen = new PAC_Imagen();
                PAComun.ExtensionBD.EscribirImagen(TipoRecurso.TipoActual.PAC_Imagen, _ImagenTipo.Imagen, TipoRecurso.TipoActual.Nombre);
            }

            //En los tipos
            _ControlTipos.LeerDatosDeControles();
        }


        /// <summary>
        /// Stops at the first failure: the manager's field checks (for example the required Nombre)
        /// come before the image check, so a type with no image never passes.
        /// </summary>
        public bool ValidarControles()
        {
            //Validamos los campos propios del gestor
            if (!_GCInfoTipoRecurso.ValidarCampos())
                return false;

            //Vemos si ha elegido una imagen
            if (_ImagenTipo.Imagen == null)
            {
                // Marks the picker itself with the error message so the user sees where the
                // missing value is.
                MostrarErrorEnControl(_ImagenTipo, Properties.Resources.ApartadoTipoRecurso_ErrorNoImagen);
                return false;
            }

            return true;
        }

        /// <summary>
        /// If saving the types returns false, the base save is never attempted, so the entity is
        /// not stored after a failed type save.
        /// </summary>
        public override bool Guardar()
        {
            //Primero los tipos
            if (_ControlTipos.GuardarDatosEnBD() == false)
                return false;

            return base.Guardar();
        }

        /// <summary>
        /// Devolverá true si hay datos en los controles que se puedan guardar
        /// </summary>
        public override bool HayDatosModificados()
        {
            // Counts as modified if either the base window or the type control reports changes, so
            // edits made only to types still prompt a save.
            return base.HayDatosModificados() || _ControlTipos.HayDatosModificados();
        }
        #endregion

        /// <summary>
        /// Labels are set at load time from resources. The second category's page is hidden here,
        /// so users see only the first page at first.
        /// </summary>
        private void FEntidad_TipoRecurso_Load(object sender, EventArgs e)
        {
            Categorias[0].Titulo = Properties.Resources.ApartadoTipoRecurso_CategoriaInformacion;
            Categorias[0].Descripcion = Properties.Resources.ApartadoTipoRecurso_CategoriaInformacion_Desc;

            Categorias[1].Titulo = Properties.Resources.ApartadoTipoRecurso_GestionTipos;
            Categorias[1].Descripcion = Properties.Resources.ApartadoTipoRecurso_GestionTipos_Desc;
            Categorias[1].Pagina.Visible = false;

            _HGInfoTipoRecurso.ValuesPrimary.Heading = Properties.Resources.ApartadotipoRecurso_InformacionTipoRecurso;

            // Repainting is suspended while every label and help text changes, and resumed at the
            // end of the method.
            _GCInfoTipoRecurso.SuspenderRepintado = true;

            _GCInfoTipoRecurso["InformacionBasica"].Etiqueta = Properties.Resources.ApartadoTipoRecurso_InformacionBasica;
            _GCInfoTipoRecurso["Nombre"].Etiqueta = Properties.Resources.ApartadoTipoRecurso_BuscadorCampoNombre;
            _GCInfoTipoRecurso["Nombre"].TextoAyuda = Properties.Resources.ApartadoTipoRecurso_Nombre_Desc;
            _GCInfoTipoRecurso["Descripcion"].Etiqueta = Properties.Resources.ApartadoTipoRecurso_BuscadorCampoDescripcion;
            _GCInfoTipoRecurso["Descripcion"].TextoAyuda = Properties.Resources.ApartadoRecurso_Descripcion_Desc;

            _GCInfoTipoRecurso["InformacionAsignacion"].Etiqueta = Properties.Resources.ApartadoTipoRecurso_InformacionAsignacion;
            (_GCInfoTipoRecurso["AsignableACliente"] as GestorClase.CampoCheck).TextoCheck = Properties.Resources.ApartadoTipoRecurso_BuscadorCampoAsignableACliente;
            _GCInfoTipoRecurso["AsignableACliente"].TextoAyuda = Properties.Resources.ApartadoTipoRecurso_AsignableACliente_Desc;
            (_GCInfoTipoRecurso["AsignableATrabajador"] as GestorClase.CampoCheck).TextoCheck = Properties.Resources.ApartadoTipoRecurso_BuscadorCampoAsignablaATrabajador;
            _GCInfoTipoRecurso["AsignableATrabajador"].TextoAyuda = Properties.Resources.ApartadoTipoRecurso_AsignablaATrabajador_Desc;
            (_GCInfoTipoRecurso["AsignableAContacto"] as GestorClase.CampoCheck).TextoCheck = Properties.Resources.ApartadoTipoRecurso_BuscadorCampoAsignableAContacto;
            _GCInfoTipoRecurso["AsignableAContacto"].TextoAyuda = Properties.Resources.ApartadoTipoRecurso_AsignableAContacto_Desc;
            (_GCInfoTipoRecurso["Gestionable"] as GestorClase.CampoCheck).TextoCheck = Properties.Resources.ApartadoTipoRecurso_BuscadorCampoGestionable;
            _GCInfoTipoRecurso["Gestionable"].TextoAyuda = Properties.Resources.ApartadoTipoRecurso_Gestionable_Desc;
            (_GCInfoTipoRecurso["SoloLectura"] as GestorClase.CampoCheck).TextoCheck = Properties.Resources.ApartadoTipoRecurso_BuscadorCampoSoloLectura;
            _GCInfoTipoRecurso["SoloLectura"].TextoAyuda = Properties.Resources.ApartadoTipoRecurso_SoloLectura_Desc;
            (_GCInfoTipoRecurso["Instalable"] as GestorClase.CampoCheck).TextoCheck = Properties.Resources.ApartadoTipoRecurso_Instalable;
            _GCInfoTipoRecurso["Instalable"].TextoAyuda = Properties.Resources.ApartadoTipoRecurso_Instalable_Desc;

            //Dependencias entre recursos
            _GCInfoTipoRecurso["AsignacionRecursos"].Etiqueta = Properties.Resources.ApartadoTipoRecurso_DependenciaRecursos;
            (_GCInfoTipoRecurso["PermiteRecursosHijos"] as GestorClase.CampoCheck).TextoCheck = Properties.Resources.ApartadoTipoRecurso_PermiteRecursosHijos;
            _GCInfoTipoRecurso["PermiteRecursosHijos"].TextoAyuda = Properties.Resources.ApartadoTipoRecurso_PermiteRecursosHijos_Desc;

            (_GCInfoTipoRecurso["RecursosPadre"] as GestorClase.CampoComboCheck).Etiqueta = Properties.Resources.ApartadoTipoRecurso_AsignableARecursos;
            _GCInfoTipoRecurso["RecursosPadre"].TextoAyuda = Properties.Resources.ApartadoTipoRecurso_AsignableARecursos_Desc;

            // Referencia stays configured in the manager but is hidden from the user.
            _GCInfoTipoRecurso["Referencia"].Visible = false;

            _GCInfoTipoRecurso.SuspenderRepintado = false;
        }

        /// <summary>
        /// Handler for the picker's ImagenModificada event, wired up in InitializeComponent.
        /// </summary>
        private void _Imagen_ImagenModificada(object sender)
        {
            _ImagenModificada = true;
        }

        /// <summary>
        /// Disposes the designer container along with the base window resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        // NOTE: The following procedure is required by the Windows Form Designer
        // It can be modified using the Windows Form Designer.  
        // Do not modify it using the code editor.
        [System.Diagnostics.DebuggerStepThrough()]
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            PGNucleo.GestorClase.CampoRotulo campoRotulo1 = new PGNucleo.GestorClase.CampoRotulo();
            PGNucleo.GestorClase.CampoNumero campoNumero1 = new PGNucleo.GestorClase.CampoNumero();
            PGNucleo.GestorClase.CampoTexto campoTexto1 = new PGNucleo.GestorClase.CampoTexto();
            PGNucleo.GestorClase.CampoTexto campoTexto2 = new PGNucleo.GestorClase.CampoTexto();
            PGNucleo.GestorClase.CampoTexto campoTexto3 = new PGNucleo.GestorClase.CampoTexto();
            PGNucleo.GestorClase.CampoRotulo campoRotulo2 = new PGNucleo.GestorClase.CampoRotulo();
            PGNucleo.GestorClase.CampoCheck campoCheck1 = new PGNucleo.GestorClase.CampoCheck();
            PGNucleo.GestorClase.CampoCheck campoCheck2 = new PGNucleo.GestorClase.CampoCheck();
            PGNucleo.GestorClase.CampoCheck campoCheck3 = new PGNucleo.GestorClase.CampoCheck();
            PGNucleo.GestorClase.CampoCheck campoCheck4 = new PGNucleo.GestorClase.CampoCheck();
            PGNucleo.GestorClase.CampoCheck campoCheck5 = new PGNucleo.GestorClase.CampoCheck();
            PGNucleo.GestorClase.CampoCheck campoCheck6 = new PGNucleo.GestorClase.CampoCheck();
            PGNucleo.GestorClase.CampoTexto campoTexto4 = new PGNucleo.GestorClase.CampoTexto();
            PGNucleo.GestorClase.CampoNumero campoNumero2 = new PGNucleo.GestorClase.CampoNumero();
            PGNucleo.GestorClase.CampoCheck campoCheck7 = new PGNucleo.GestorClase.CampoCheck();
            PGNucleo.GestorClase.CampoRotulo campoRotulo3 = new PGNucleo.GestorClase.CampoRotulo();
            PGNucleo.GestorClase.CampoCheck campoCheck8 = new PGNucleo.GestorClase.CampoCheck();
            PGNucleo.GestorClase.CampoComboCheck campoComboCheck1 = new PGNucleo.GestorClase.CampoComboCheck();
            PGNucleo.GestorClase.OrigenDatos_Objeto origenDatos_Objeto1 = new PGNucleo.GestorClase.OrigenDatos_Objeto();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FEntidad_TipoRecurso));
            PGNucleo.PGVentana.PGCategoriaVentana pgCategoriaVentana1 = new PGNucleo.PGVentana.PGCategoriaVentana();
            PGNucleo.PGVentana.PGCategoriaVentana pgCategoriaVentana2 = new PGNucleo.PGVentana.PGCategoriaVentana();
            this._GCInfoTipoRecurso = new PGNucleo.GestorClase();
            this._HGInfoTipoRecurso = new ComponentFactory.Krypton.Toolkit.KryptonHeaderGroup();
            this.buttonSpecHeaderGroup1 = new ComponentFactory.Krypton.Toolkit.ButtonSpecHeaderGroup();
            this._ImagenTipo = new PGNucleo.Controles.PGImportarImagen();
            this._ControlTipos = new PAComun.ControlTipos();
            ((System.ComponentModel.ISupportInitialize)(this.PanelCategoria1)).BeginInit();
            this.PanelCategoria1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.PanelCategoria2)).BeginInit();
            this.PanelCategoria2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.PanelCategoria3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.PanelCategoria4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.PanelCategoria5)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.PanelCategoria6)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.PanelCategoria7)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.PanelCategoria8)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.PanelCategoria9)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.PanelCategoria10)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.PanelCategoria11)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.PanelCategoria12)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.PanelCategoria13)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.PanelCategoria14)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.PanelCategoria15)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.PanelCategoria16)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.PanelCategoria17)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.PanelCategoria18)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.PanelCategoria19)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.PanelCategoria20)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._PanelFondo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._GCInfoTipoRecurso)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._HGInfoTipoRecurso)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._HGInfoTipoRecurso.Panel)).BeginInit();
            this._HGInfoTipoRecurso.Panel.SuspendLayout();
            this._HGInfoTipoRecurso.SuspendLayout();
            this.SuspendLayout();
            // 
            // PanelCategoria1
            // 
            this.PanelCategoria1.Controls.Add(this._HGInfoTipoRecurso);
            // 
            // PanelCategoria2
            // 
            this.PanelCategoria2.Controls.Add(this._ControlTipos);
            // 
            // _GCInfoTipoRecurso
            // 
            this._GCInfoTipoRecurso.AutoValidate = System.Windows.Forms.AutoValidate.Disable;
            this._GCInfoTipoRecurso.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(campoRotulo1, "campoRotulo1");
            campoRotulo1.Nombre = "InformacionBasica";
            campoRotulo1.SeparacionVertical = 3;
            campoRotulo1.Tag = null;
            campoNumero1.EnOrigenDatos = true;
            resources.ApplyResources(campoNumero1, "campoNumero1");
            campoNumero1.Nombre = "ID";
            campoNumero1.SeparacionVertical = 3;
            campoNumero1.Tag = null;
            campoNumero1.ValorInicial = null;
            campoNumero1.Visible = false;
            campoTexto1.EnOrigenDatos = true;
            resources.ApplyResources(campoTexto1, "campoTexto1");
            campoTexto1.Nombre = "Nombre";
            campoTexto1.Obligatorio = true;
            campoTexto1.SeparacionVertical = 3;
            campoTexto1.Tag = null;
            campoTexto1.Tamano = 100;
            campoTexto1.ValorInicial = null;
            campoTexto2.EnOrigenDatos = true;
            resources.ApplyResources(campoTexto2, "campoTexto2");
            campoTexto2.Nombre = "Referencia";
            campoTexto2.Obligatorio = true;
            campoTexto2.SeparacionVertical = 3;
            campoTexto2.Tag = null;
            campoTexto2.Tamano = 100;
            campoTexto2.ValorInicial = null;
            campoTexto3.Altura = 80;
            campoTexto3.EnOrigenDatos = true;
            resources.ApplyResources(campoTexto3, "campoTexto3");
            campoTexto3.MultiLinea = true;
            campoTexto3.Nombre = "Descripcion";
            campoTexto3.SeparacionVertical = 3;
            campoTexto3.Tag = null;
            campoTexto3.ValorInicial = null;
            resources.ApplyResources(campoRotulo2, "campoRotulo2");
            campoRotulo2.Nombre = "InformacionAsignacion";
            campoRotulo2.SeparacionVertical = 3;
            campoRotulo2.Tag = null;
            campoCheck1.EnOrigenDatos = true;
            resources.ApplyResources(campoCheck1, "campoCheck1");
            campoCheck1.MostrarEtiqueta = false;
            campoCheck1.Nombre = "AsignableATrabajador";
            campoCheck1.SeparacionVertical = 3;
            campoCheck1.Tag = null;
            campoCheck1.ValorInicial = false;
            campoCheck2.EnOrigenDatos = true;
            resources.ApplyResources(campoCheck2, "campoCheck2");
            campoCheck2.MostrarEtiqueta = false;
            campoCheck2.Nombre = "AsignableACliente";
            campoCheck2.SeparacionVertical = 3;
            campoCheck2.Tag = null;
            campoCheck2.ValorInicial = false;
            campoCheck3.EnOrigenDatos = true;
            resources.ApplyResources(campoCheck3, "campoCheck3");
            campoCheck3.MostrarEtiqueta = false;
            campoCheck3.Nombre = "AsignableAContacto";
            campoCheck3.SeparacionVertical = 3;
            campoCheck3.Tag = null;
            campoCheck3.ValorInicial = false;
            campoCheck4.EnOrigenDatos = true;
            resources.ApplyResources(campoCheck4, "campoCheck4");
            campoCheck4.MostrarEtiqueta = false;
            campoCheck4.Nombre = "AsignableAVehiculo";
            campoCheck4.SeparacionVertical = 3;
            campoCheck4.Tag = null;
            campoCheck4.ValorInicial = false;
            campoCheck5.EnOrigenDatos = true;
            resources.ApplyResources(campoCheck5, "campoCheck5");
            campoCheck5.Nombre = "Gestionable";
            campoCheck5.SeparacionVertical = 3;
            campoCheck5.Tag = null;
            campoCheck5.ValorInicial = false;
            campoCheck5.Visible = false;
            campoCheck6.EnOrigenDatos = true;
            resources.ApplyResources(campoCheck6, "campoCheck6");
            campoCheck6.MostrarEtiqueta = false;
            campoCheck6.Nombre = "SoloLectura";
            campoCheck6.SeparacionVertical = 3;
            campoCheck6.Tag = null;
            campoCheck6.ValorInicial = false;
            campoCheck6.Visible = false;
            campoTexto4.EnOrigenDatos = true;
            resources.ApplyResources(campoTexto4, "campoTexto4");
            campoTexto4.Nombre = "ClaseXML";
            campoTexto4.SeparacionVertical = 3;
            campoTexto4.Tag = null;
            campoTexto4.Tamano = 50;
            campoTexto4.ValorInicial = null;
            campoTexto4.Visible = false;
            campoNumero2.EnOrigenDatos = true;
            resources.ApplyResources(campoNumero2, "campoNumero2");
            campoNumero2.Nombre = "IDImagen";
            campoNumero2.SeparacionVertical = 3;
            campoNumero2.Tag = null;
            campoNumero2.ValorInicial = null;
            campoNumero2.Visible = false;
            campoCheck7.EnOrigenDatos = true;
            resources.ApplyResources(campoCheck7, "campoCheck7");
            campoCheck7.MostrarEtiqueta = false;
            campoCheck7.Nombre = "Instalable";
            campoCheck7.SeparacionVertical = 3;
            campoCheck7.Tag = null;
            campoCheck7.ValorInicial = false;
            resources.ApplyResources(campoRotulo3, "campoRotulo3");
            campoRotulo3.Nombre = "AsignacionRecursos";
            campoRotulo3.SeparacionVertical = 3;
            campoRotulo3.Tag = null;
            resources.ApplyResources(campoCheck8, "campoCheck8");
            campoCheck8.MostrarEtiqueta = false;
            campoCheck8.Nombre = "PermiteRecursosHijos";
            campoCheck8.SeparacionVertical = 3;
            campoCheck8.SoloLectura = true;
            campoCheck8.Tag = null;
            campoCheck8.ValorInicial = false;
            campoComboCheck1.DisplayMember = "";
            resources.ApplyResources(campoComboCheck1, "campoComboCheck1");
            campoComboCheck1.Nombre = "RecursosPadre";
            campoComboCheck1.SeparacionVertical = 3;
            campoComboCheck1.SoloLectura = true;
            campoComboCheck1.Tag = null;
            campoComboCheck1.Valores = ((System.Collections.Generic.List<object>)(resources.GetObject("campoComboCheck1.Valores")));
            campoComboCheck1.ValoresTexto = ((System.Collections.Generic.List<object>)(resources.GetObject("campoComboCheck1.ValoresTexto")));
            campoComboCheck1.ValueMember = "";
            this._GCInfoTipoRecurso.Configuracion.Add(campoRotulo1);
            this._GCInfoTipoRecurso.Configuracion.Add(campoNumero1);
            this._GCInfoTipoRecurso.Configuracion.Add(campoTexto1);
            this._GCInfoTipoRecurso.Configuracion.Add(campoTexto2);
            this._GCInfoTipoRecurso.Configuracion.Add(campoTexto3);
            this._GCInfoTipoRecurso.Configuracion.Add(campoRotulo2);
            this._GCInfoTipoRecurso.Configuracion.Add(campoCheck1);
            this._GCInfoTipoRecurso.Configuracion.Add(campoCheck2);
            this._GCInfoTipoRecurso.Configuracion.Add(campoCheck3);
            this._GCInfoTipoRecurso.Configuracion.Add(campoCheck4);
            this._GCInfoTipoRecurso.Configuracion.Add(campoCheck5);
            this._GCInfoTipoRecurso.Configuracion.Add(campoCheck6);
            this._GCInfoTipoRecurso.Configuracion.Add(campoTexto4);
            this._GCInfoTipoRecurso.Configuracion.Add(campoNumero2);
            this._GCInfoTipoRecurso.Configuracion.Add(campoCheck7);
            this._GCInfoTipoRecurso.Configuracion.Add(campoRotulo3);
            this._GCInfoTipoRecurso.Configuracion.Add(campoCheck8);
            this._GCInfoTipoRecurso.Configuracion.Add(campoComboCheck1);
            this._GCInfoTipoRecurso.ImagenCabecera = null;
            resources.ApplyResources(this._GCInfoTipoRecurso, "_GCInfoTipoRecurso");
            this._GCInfoTipoRecurso.MostrarCabecera = false;
            this._GCInfoTipoRecurso.MostrarColumnaChecks = false;
            this._GCInfoTipoRecurso.Name = "_GCInfoTipoRecurso";
            origenDatos_Objeto1.ClaseOrigenString = "BD.REC_TipoRecurso,BD";
            origenDatos_Objeto1.Objeto = null;
            this._GCInfoTipoRecurso.OrigenDatos = origenDatos_Objeto1;
            this._GCInfoTipoRecurso.SeparacionCabecera = 13;
            this._GCInfoTipoRecurso.SeparacionVertical = 3;
            this._GCInfoTipoRecurso.SoloLectura = false;
            // 
            // _HGInfoTipoRecurso
            // 
            resources.ApplyResources(this._HGInfoTipoRecurso, "_HGInfoTipoRecurso");
            this._HGInfoTipoRecurso.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowOnly;
            this._HGInfoTipoRecurso.ButtonSpecs.AddRange(new ComponentFactory.Krypton.Toolkit.ButtonSpecHeaderGroup[] {
            this.buttonSpecHeaderGroup1});
            this._HGInfoTipoRecurso.GroupBorderStyle = ComponentFactory.Krypton.Toolkit.PaletteBorderStyle.ButtonLowProfile;
            this._HGInfoTipoRecurso.HeaderStylePrimary = ComponentFactory.Krypton.Toolkit.HeaderStyle.Custom2;
            this._HGInfoTipoRecurso.HeaderVisibleSecondary = false;
            this._HGInfoTipoRecurso.Name = "_HGInfoTipoRecurso";
            // 
            // _HGInfoTipoRecurso.Panel
            // 
            this._HGInfoTipoRecurso.Panel.Controls.Add(this._ImagenTipo);
            this._HGInfoTipoRecurso.Panel.Controls.Add(this._GCInfoTipoRecurso);
            this._HGInfoTipoRecurso.ValuesPrimary.Image = null;
            // 
            // buttonSpecHeaderGroup1
            // 
            resources.ApplyResources(this.buttonSpecHeaderGroup1, "buttonSpecHeaderGroup1");
            this.buttonSpecHeaderGroup1.UniqueName = "9A78C437D28140A99A78C437D28140A9";
            // 
            // _ImagenTipo
            // 
            this._ImagenTipo.BackColor = System.Drawing.Color.Transparent;
            this._ImagenTipo.ConvertirAJpeg = false;
            this._ImagenTipo.Imagen = null;
            this._ImagenTipo.ImagenSinSeleccion = null;
            resources.ApplyResources(this._ImagenTipo, "_ImagenTipo");
            this._ImagenTipo.Name = "_ImagenTipo";
            this._ImagenTipo.SoloLectura = false;
            this._ImagenTipo.TamañoMax = null;
            this._ImagenTipo.ImagenModificada += new PGNucleo.Controles.PGImportarImagen.Delegate_ImagenModificada(this._Imagen_ImagenModificada);
            // 
            // _ControlTipos
            // 
            this._ControlTipos.IDModulo = null;
            resources.ApplyResources(this._ControlTipos, "_ControlTipos");
            this._ControlTipos.Name = "_ControlTipos";
            this._ControlTipos.PermiteEliminar = false;
            // 
            // FEntidad_TipoRecurso
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            pgCategoriaVentana1.Descripcion = null;
            pgCategoriaVentana1.IncluirTituloEnDescripcion = true;
            pgCategoriaVentana1.NumPanel = 0;
            pgCategoriaVentana1.Panel = this.PanelCategoria1;
            pgCategoriaVentana1.SoloLectura = false;
            resources.ApplyResources(pgCategoriaVentana1, "pgCategoriaVentana1");
            pgCategoriaVentana2.Descripcion = null;
            pgCategoriaVentana2.IncluirTituloEnDescripcion = true;
            pgCategoriaVentana2.NumPanel = 1;
            pgCategoriaVentana2.Panel = this.PanelCategoria2;
            pgCategoriaVentana2.SoloLectura = false;
            resources.ApplyResources(pgCategoriaVentana2, "pgCategoriaVentana2");
            this.Categorias.Add(pgCategoriaVentana1);
            this.Categorias.Add(pgCategoriaVentana2);
            this.Name = "FEntidad_TipoRecurso";
            this.Load += new System.EventHandler(this.FEntidad_TipoRecurso_Load);
            ((System.ComponentModel.ISupportInitialize)(this.PanelCategoria1)).EndInit();
            this.PanelCategoria1.ResumeLayout(false);
            this.PanelCategoria1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.PanelCategoria2)).EndInit();
            this.PanelCategoria2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.PanelCategoria3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.PanelCategoria4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.PanelCategoria5)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.PanelCategoria6)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.PanelCategoria7)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.PanelCategoria8)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.PanelCategoria9)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.PanelCategoria10)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.PanelCategoria11)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.PanelCategoria12)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.PanelCategoria13)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.PanelCategoria14)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.PanelCategoria15)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.PanelCategoria16)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.PanelCategoria17)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.PanelCategoria18)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.PanelCategoria19)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.PanelCategoria20)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._PanelFondo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._GCInfoTipoRecurso)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._HGInfoTipoRecurso.Panel)).EndInit();
            this._HGInfoTipoRecurso.Panel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._HGInfoTipoRecurso)).EndInit();
            this._HGInfoTipoRecurso.ResumeLayout(false);
            this.ResumeLayout(false);

        }

    }
}
