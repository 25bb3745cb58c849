namespace Modulo_GestionRecursos
{
    partial class FEntidad_Recurso
    {
        private System.ComponentModel.IContainer components;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Código generado por el Diseñador de Windows Forms

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            PGNucleo.GestorClase.CampoNumero campoNumero1 = new PGNucleo.GestorClase.CampoNumero();
            PGNucleo.GestorClase.CampoTexto campoTexto1 = new PGNucleo.GestorClase.CampoTexto();
            PGNucleo.GestorClase.CampoTexto campoTexto2 = new PGNucleo.GestorClase.CampoTexto();
            PGNucleo.GestorClase.CampoSaltoColumna campoSaltoColumna1 = new PGNucleo.GestorClase.CampoSaltoColumna();
            PGNucleo.GestorClase.CampoCombo campoCombo1 = new PGNucleo.GestorClase.CampoCombo();
            PGNucleo.GestorClase.CampoCombo campoCombo2 = new PGNucleo.GestorClase.CampoCombo();
            PGNucleo.GestorClase.CampoTexto campoTexto3 = new PGNucleo.GestorClase.CampoTexto();
            PGNucleo.GestorClase.CampoNumero campoNumero2 = new PGNucleo.GestorClase.CampoNumero();
            PGNucleo.GestorClase.CampoNumero campoNumero3 = new PGNucleo.GestorClase.CampoNumero();
            PGNucleo.GestorClase.CampoNumero campoNumero4 = new PGNucleo.GestorClase.CampoNumero();
            PGNucleo.GestorClase.OrigenDatos_Objeto origenDatos_Objeto1 = new PGNucleo.GestorClase.OrigenDatos_Objeto();
            PGNucleo.GestorClase.CampoEtiqueta campoEtiqueta4 = new PGNucleo.GestorClase.CampoEtiqueta();
            PGNucleo.GestorClase.CampoEtiqueta campoEtiqueta3 = new PGNucleo.GestorClase.CampoEtiqueta();
            PGNucleo.GestorClase.CampoEtiqueta campoEtiqueta2 = new PGNucleo.GestorClase.CampoEtiqueta();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FEntidad_Recurso));
            PGNucleo.GestorClase.CampoEtiqueta campoEtiqueta1 = new PGNucleo.GestorClase.CampoEtiqueta();
            PGNucleo.GestorClase.CampoNumero campoNumero5 = new PGNucleo.GestorClase.CampoNumero();
            PGNucleo.GestorClase.CampoFecha campoFecha1 = new PGNucleo.GestorClase.CampoFecha();
            PGNucleo.GestorClase.OrigenDatos_Objeto origenDatos_Objeto2 = new PGNucleo.GestorClase.OrigenDatos_Objeto();
            PGNucleo.PGVentana.PGCategoriaVentana pgCategoriaVentana1 = new PGNucleo.PGVentana.PGCategoriaVentana();
            PGNucleo.PGVentana.PGCategoriaVentana pgCategoriaVentana2 = new PGNucleo.PGVentana.PGCategoriaVentana();
            PGNucleo.PGVentana.PGCategoriaVentana pgCategoriaVentana3 = new PGNucleo.PGVentana.PGCategoriaVentana();
            this._GCInfoRecurso = new PGNucleo.GestorClase();
            this._GCAsignacion = new PGNucleo.GestorClase();
            this._GCAsignacionVehiculo = new PGNucleo.GestorClase();
            this._GCInstalado = new PGNucleo.GestorClase();
            this._GCAsociacion = new PGNucleo.GestorClase();
            this._GCConfiguracion = new PGNucleo.GestorClase();
            this._GCUltimaDescarga = new PGNucleo.GestorClase();
            this._PanelRecursosConectados = new PGNucleo.PGControlPanelGestion();
            this._DGVRecursosConectados = new PGNucleo.Controles.PGDataGridEnPanel();
            this.Col_Imagen = new System.Windows.Forms.DataGridViewImageColumn();
            this.Col_Tipo = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Col_Nombre = new ComponentFactory.Krypton.Toolkit.KryptonDataGridViewTextBoxColumn();
            this.Col_Descripcion = new ComponentFactory.Krypton.Toolkit.KryptonDataGridViewTextBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(this.PanelCategoria1)).BeginInit();
            this.PanelCategoria1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.PanelCategoria2)).BeginInit();
            this.PanelCategoria2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.PanelCategoria3)).BeginInit();
            this.PanelCategoria3.SuspendLayout();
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
            ((System.ComponentModel.ISupportInitialize)(this._GCInfoRecurso)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._GCAsignacion)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._GCAsignacionVehiculo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._GCInstalado)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._GCAsociacion)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._GCConfiguracion)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._GCUltimaDescarga)).BeginInit();
            this._PanelRecursosConectados.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._DGVRecursosConectados)).BeginInit();
            this.SuspendLayout();
            // 
            // PanelCategoria1
            // 
            this.PanelCategoria1.Controls.Add(this._GCAsociacion);
            this.PanelCategoria1.Controls.Add(this._GCInstalado);
            this.PanelCategoria1.Controls.Add(this._GCAsignacionVehiculo);
            this.PanelCategoria1.Controls.Add(this._GCAsignacion);
            this.PanelCategoria1.Controls.Add(this._GCInfoRecurso);
            // 
            // PanelCategoria2
            // 
            this.PanelCategoria2.Controls.Add(this._GCUltimaDescarga);
            this.PanelCategoria2.Controls.Add(this._GCConfiguracion);
            // 
            // PanelCategoria3
            // 
            this.PanelCategoria3.Controls.Add(this._PanelRecursosConectados);
            // 
            // _GCInfoRecurso
            // 
            resources.ApplyResources(this._GCInfoRecurso, "_GCInfoRecurso");
            this._GCInfoRecurso.AutoValidate = System.Windows.Forms.AutoValidate.Disable;
            this._GCInfoRecurso.BackColor = System.Drawing.Color.Transparent;
            campoNumero1.EnOrigenDatos = true;
            resources.ApplyResources(campoNumero1, "campoNumero1");
            campoNumero1.Maximo = null;
            campoNumero1.Minimo = null;
            campoNumero1.Nombre = "ID";
            campoNumero1.SeparacionVertical = 3;
            campoNumero1.SeparadorMAC = ':';
            campoNumero1.Tag = null;
            campoNumero1.ValorInicial = null;
            campoNumero1.Visible = false;
            campoTexto1.EnOrigenDatos = true;
            resources.ApplyResources(campoTexto1, "campoTexto1");
            campoTexto1.Nombre = "NSerie";
            campoTexto1.Obligatorio = true;
            campoTexto1.SeparacionVertical = 3;
            campoTexto1.SeparadorMAC = ':';
            campoTexto1.Tag = null;
            campoTexto1.Tamano = 50;
            campoTexto1.ValorInicial = null;
            campoTexto2.EnOrigenDatos = true;
            resources.ApplyResources(campoTexto2, "campoTexto2");
            campoTexto2.Nombre = "Descripcion";
            campoTexto2.SeparacionVertical = 3;
            campoTexto2.SeparadorMAC = ':';
            campoTexto2.Tag = null;
            campoTexto2.Tamano = 255;
            campoTexto2.ValorInicial = null;
            resources.ApplyResources(campoSaltoColumna1, "campoSaltoColumna1");
            campoSaltoColumna1.Nombre = null;
            campoSaltoColumna1.PorcentajeAncho = 60F;
            campoSaltoColumna1.SeparacionVertical = 3;
            campoSaltoColumna1.Tag = null;
            campoCombo1.DisplayMember = "";
            resources.ApplyResources(campoCombo1, "campoCombo1");
            campoCombo1.Nombre = "IDTipoRecurso";
            campoCombo1.Obligatorio = true;
            campoCombo1.SeparacionVertical = 3;
            campoCombo1.Tag = null;
            campoCombo1.ValueMember = "";
            campoCombo2.DisplayMember = "";
            resources.ApplyResources(campoCombo2, "campoCombo2");
            campoCombo2.Nombre = "IDTipoEstadoRecurso";
            campoCombo2.Obligatorio = true;
            campoCombo2.SeparacionVertical = 3;
            campoCombo2.Tag = null;
            campoCombo2.ValueMember = "";
            campoTexto3.Altura = 80;
            campoTexto3.EnOrigenDatos = true;
            resources.ApplyResources(campoTexto3, "campoTexto3");
            campoTexto3.MultiLinea = true;
            campoTexto3.Nombre = "Observaciones";
            campoTexto3.SeparacionVertical = 3;
            campoTexto3.SeparadorMAC = ':';
            campoTexto3.Tag = null;
            campoTexto3.ValorInicial = null;
            campoNumero2.EnOrigenDatos = true;
            resources.ApplyResources(campoNumero2, "campoNumero2");
            campoNumero2.Maximo = null;
            campoNumero2.Minimo = null;
            campoNumero2.Nombre = "IDPersona";
            campoNumero2.SeparacionVertical = 3;
            campoNumero2.SeparadorMAC = ':';
            campoNumero2.Tag = null;
            campoNumero2.ValorInicial = null;
            campoNumero2.Visible = false;
            campoNumero3.EnOrigenDatos = true;
            resources.ApplyResources(campoNumero3, "campoNumero3");
            campoNumero3.Maximo = null;
            campoNumero3.Minimo = null;
            campoNumero3.Nombre = "IDZona";
            campoNumero3.SeparacionVertical = 3;
            campoNumero3.SeparadorMAC = ':';
            campoNumero3.Tag = null;
            campoNumero3.ValorInicial = null;
            campoNumero3.Visible = false;
            campoNumero4.EnOrigenDatos = true;
            resources.ApplyResources(campoNumero4, "campoNumero4");
            campoNumero4.Maximo = null;
            campoNumero4.Minimo = null;
            campoNumero4.Nombre = "IDRecursoPadre";
            campoNumero4.SeparacionVertical = 3;
            campoNumero4.SeparadorMAC = ':';
            campoNumero4.Tag = null;
            campoNumero4.ValorInicial = null;
            campoNumero4.Visible = false;
            this._GCInfoRecurso.Configuracion.Add(campoNumero1);
            this._GCInfoRecurso.Configuracion.Add(campoTexto1);
            this._GCInfoRecurso.Configuracion.Add(campoTexto2);
            this._GCInfoRecurso.Configuracion.Add(campoSaltoColumna1);
            this._GCInfoRecurso.Configuracion.Add(campoCombo1);
            this._GCInfoRecurso.Configuracion.Add(campoCombo2);
            this._GCInfoRecurso.Configuracion.Add(campoTexto3);
            this._GCInfoRecurso.Configuracion.Add(campoNumero2);
            this._GCInfoRecurso.Configuracion.Add(campoNumero3);
            this._GCInfoRecurso.Configuracion.Add(campoNumero4);
            this._GCInfoRecurso.ImagenCabecera = null;
            this._GCInfoRecurso.MostrarCabecera = true;
            this._GCInfoRecurso.MostrarColumnaChecks = false;
            this._GCInfoRecurso.Name = "_GCInfoRecurso";
            origenDatos_Objeto1.ClaseOrigenString = "BD.REC_Recurso,BD";
            origenDatos_Objeto1.Objeto = null;
            this._GCInfoRecurso.OrigenDatos = origenDatos_Objeto1;
            this._GCInfoRecurso.SeparacionCabecera = 13;
            this._GCInfoRecurso.SeparacionVertical = 3;
            this._GCInfoRecurso.SoloLectura = false;
            this._GCInfoRecurso.ValorCambiado += new PGNucleo.GestorClase.Delegate_ValorCambiado(this._GCInfoRecurso_ValorCambiado);
            // 
            // _GCAsignacion
            // 
            resources.ApplyResources(this._GCAsignacion, "_GCAsignacion");
            this._GCAsignacion.AutoValidate = System.Windows.Forms.AutoValidate.Disable;
            this._GCAsignacion.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(campoEtiqueta4, "campoEtiqueta4");
            campoEtiqueta4.MostrarCampoValor = true;
            campoEtiqueta4.Nombre = "Asignado";
            campoEtiqueta4.SeparacionVertical = 3;
            campoEtiqueta4.Tag = null;
            campoEtiqueta4.ValorInicial = null;
            this._GCAsignacion.Configuracion.Add(campoEtiqueta4);
            this._GCAsignacion.ImagenCabecera = null;
            this._GCAsignacion.MostrarCabecera = true;
            this._GCAsignacion.MostrarColumnaChecks = false;
            this._GCAsignacion.Name = "_GCAsignacion";
            this._GCAsignacion.OrigenDatos = null;
            this._GCAsignacion.SeparacionCabecera = 13;
            this._GCAsignacion.SeparacionVertical = 3;
            this._GCAsignacion.SoloLectura = false;
            // 
            // _GCAsignacionVehiculo
            // 
            resources.ApplyResources(this._GCAsignacionVehiculo, "_GCAsignacionVehiculo");
            this._GCAsignacionVehiculo.AutoValidate = System.Windows.Forms.AutoValidate.Disable;
            this._GCAsignacionVehiculo.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(campoEtiqueta3, "campoEtiqueta3");
            campoEtiqueta3.MostrarCampoValor = true;
            campoEtiqueta3.Nombre = "Asignado";
            campoEtiqueta3.SeparacionVertical = 3;
            campoEtiqueta3.Tag = null;
            campoEtiqueta3.ValorInicial = null;
            this._GCAsignacionVehiculo.Configuracion.Add(campoEtiqueta3);
            this._GCAsignacionVehiculo.ImagenCabecera = null;
            this._GCAsignacionVehiculo.MostrarCabecera = true;
            this._GCAsignacionVehiculo.MostrarColumnaChecks = false;
            this._GCAsignacionVehiculo.Name = "_GCAsignacionVehiculo";
            this._GCAsignacionVehiculo.OrigenDatos = null;
            this._GCAsignacionVehiculo.SeparacionCabecera = 13;
            this._GCAsignacionVehiculo.SeparacionVertical = 3;
            this._GCAsignacionVehiculo.SoloLectura = false;
            // 
            // _GCInstalado
            // 
            resources.ApplyResources(this._GCInstalado, "_GCInstalado");
            this._GCInstalado.AutoValidate = System.Windows.Forms.AutoValidate.Disable;
            this._GCInstalado.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(campoEtiqueta2, "campoEtiqueta2");
            campoEtiqueta2.MostrarCampoValor = true;
            campoEtiqueta2.Nombre = "Instalado";
            campoEtiqueta2.SeparacionVertical = 3;
            campoEtiqueta2.Tag = null;
            campoEtiqueta2.ValorInicial = null;
            this._GCInstalado.Configuracion.Add(campoEtiqueta2);
            this._GCInstalado.ImagenCabecera = null;
            this._GCInstalado.MostrarCabecera = true;
            this._GCInstalado.MostrarColumnaChecks = false;
            this._GCInstalado.Name = "_GCInstalado";
            this._GCInstalado.OrigenDatos = null;
            this._GCInstalado.SeparacionCabecera = 13;
            this._GCInstalado.SeparacionVertical = 3;
            this._GCInstalado.SoloLectura = false;
            // 
            // _GCAsociacion
            // 
            resources.ApplyResources(this._GCAsociacion, "_GCAsociacion");
            this._GCAsociacion.AutoValidate = System.Windows.Forms.AutoValidate.Disable;
            this._GCAsociacion.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(campoEtiqueta1, "campoEtiqueta1");
            campoEtiqueta1.MostrarCampoValor = true;
            campoEtiqueta1.Nombre = "Asociado";
            campoEtiqueta1.SeparacionVertical = 3;
            campoEtiqueta1.Tag = null;
            campoEtiqueta1.ValorInicial = null;
            this._GCAsociacion.Configuracion.Add(campoEtiqueta1);
            this._GCAsociacion.ImagenCabecera = null;
            this._GCAsociacion.MostrarCabecera = true;
            this._GCAsociacion.MostrarColumnaChecks = false;
            this._GCAsociacion.Name = "_GCAsociacion";
            this._GCAsociacion.OrigenDatos = null;
            this._GCAsociacion.SeparacionCabecera = 13;
            this._GCAsociacion.SeparacionVertical = 3;
            this._GCAsociacion.SoloLectura = false;
            // 
            // _GCConfiguracion
            // 
            resources.ApplyResources(this._GCConfiguracion, "_GCConfiguracion");
            this._GCConfiguracion.AutoValidate = System.Windows.Forms.AutoValidate.Disable;
            this._GCConfiguracion.BackColor = System.Drawing.Color.Transparent;
            this._GCConfiguracion.ImagenCabecera = null;
            this._GCConfiguracion.MostrarCabecera = true;
            this._GCConfiguracion.MostrarColumnaChecks = false;
            this._GCConfiguracion.Name = "_GCConfiguracion";
            this._GCConfiguracion.OrigenDatos = null;
            this._GCConfiguracion.SeparacionCabecera = 13;
            this._GCConfiguracion.SeparacionVertical = 3;
            this._GCConfiguracion.SoloLectura = false;
            // 
            // _GCUltimaDescarga
            // 
            resources.ApplyResources(this._GCUltimaDescarga, "_GCUltimaDescarga");
            this._GCUltimaDescarga.AutoValidate = System.Windows.Forms.AutoValidate.Disable;
            this._GCUltimaDescarga.BackColor = System.Drawing.Color.Transparent;
            campoNumero5.EnOrigenDatos = true;
            resources.ApplyResources(campoNumero5, "campoNumero5");
            campoNumero5.Maximo = null;
            campoNumero5.Minimo = null;
            campoNumero5.Nombre = "IDRecurso";
            campoNumero5.SeparacionVertical = 3;
            campoNumero5.SeparadorMAC = ':';
            campoNumero5.Tag = null;
            campoNumero5.ValorInicial = null;
            campoNumero5.Visible = false;
            campoFecha1.EnOrigenDatos = true;
            resources.ApplyResources(campoFecha1, "campoFecha1");
            campoFecha1.FormatoDateTime = PGNucleo.PGFormatoFecha.FechaHora;
            campoFecha1.MostrarCheck = true;
            campoFecha1.Nombre = "FechaUltimaDescarga";
            campoFecha1.SeparacionVertical = 3;
            campoFecha1.SoloLectura = true;
            campoFecha1.Tag = null;
            campoFecha1.ValorInicial = null;
            this._GCUltimaDescarga.Configuracion.Add(campoNumero5);
            this._GCUltimaDescarga.Configuracion.Add(campoFecha1);
            this._GCUltimaDescarga.ImagenCabecera = null;
            this._GCUltimaDescarga.MostrarCabecera = true;
            this._GCUltimaDescarga.MostrarColumnaChecks = false;
            this._GCUltimaDescarga.Name = "_GCUltimaDescarga";
            origenDatos_Objeto2.ClaseOrigenString = "BD.SAT_TerminalUltimaDescarga,BD";
            origenDatos_Objeto2.Objeto = null;
            this._GCUltimaDescarga.OrigenDatos = origenDatos_Objeto2;
            this._GCUltimaDescarga.SeparacionCabecera = 13;
            this._GCUltimaDescarga.SeparacionVertical = 3;
            this._GCUltimaDescarga.SoloLectura = true;
            // 
            // _PanelRecursosConectados
            // 
            resources.ApplyResources(this._PanelRecursosConectados, "_PanelRecursosConectados");
            this._PanelRecursosConectados.BackColor = System.Drawing.Color.Transparent;
            this._PanelRecursosConectados.BotonBajarEnabled = true;
            this._PanelRecursosConectados.BotonBajarVisible = false;
            this._PanelRecursosConectados.BotonEditarEnabled = true;
            this._PanelRecursosConectados.BotonEditarVisible = false;
            this._PanelRecursosConectados.BotonEliminarEnabled = true;
            this._PanelRecursosConectados.BotonEliminarVisible = false;
            this._PanelRecursosConectados.BotonExtra1Enabled = true;
            this._PanelRecursosConectados.BotonExtra1Imagen = ((System.Drawing.Image)(resources.GetObject("_PanelRecursosConectados.BotonExtra1Imagen")));
            this._PanelRecursosConectados.BotonExtra1Visible = true;
            this._PanelRecursosConectados.BotonExtra2Enabled = true;
            this._PanelRecursosConectados.BotonExtra2Imagen = ((System.Drawing.Image)(resources.GetObject("_PanelRecursosConectados.BotonExtra2Imagen")));
            this._PanelRecursosConectados.BotonExtra2Visible = false;
            this._PanelRecursosConectados.BotonNuevoEnabled = true;
            this._PanelRecursosConectados.BotonNuevoVisible = false;
            this._PanelRecursosConectados.BotonSubirEnabled = true;
            this._PanelRecursosConectados.BotonSubirVisible = false;
            this._PanelRecursosConectados.Controls.Add(this._DGVRecursosConectados);
            this._PanelRecursosConectados.Imagen = null;
            this._PanelRecursosConectados.Name = "_PanelRecursosConectados";
            this._PanelRecursosConectados.SoloLectura = false;
            this._PanelRecursosConectados.BotonExtra1Pulsado += new PGNucleo.PGControlPanelGestion.Delegate_BotonPulsado(this.PanelRecursosConectados_BotonExtra1Pulsado);
            // 
            // _DGVRecursosConectados
            // 
            this._DGVRecursosConectados.AllowUserToAddRows = false;
            this._DGVRecursosConectados.AllowUserToDeleteRows = false;
            this._DGVRecursosConectados.AllowUserToResizeRows = false;
            this._DGVRecursosConectados.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.AllCells;
            this._DGVRecursosConectados.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Col_Imagen,
            this.Col_Tipo,
            this.Col_Nombre,
            this.Col_Descripcion});
            resources.ApplyResources(this._DGVRecursosConectados, "_DGVRecursosConectados");
            this._DGVRecursosConectados.GridStyles.Style = ComponentFactory.Krypton.Toolkit.DataGridViewStyle.Custom1;
            this._DGVRecursosConectados.GridStyles.StyleBackground = ComponentFactory.Krypton.Toolkit.PaletteBackStyle.PanelClient;
            this._DGVRecursosConectados.GridStyles.StyleColumn = ComponentFactory.Krypton.Toolkit.GridStyle.Custom1;
            this._DGVRecursosConectados.GridStyles.StyleDataCells = ComponentFactory.Krypton.Toolkit.GridStyle.Custom1;
            this._DGVRecursosConectados.GridStyles.StyleRow = ComponentFactory.Krypton.Toolkit.GridStyle.Custom1;
            this._DGVRecursosConectados.MultiSelect = false;
            this._DGVRecursosConectados.Name = "_DGVRecursosConectados";
            this._DGVRecursosConectados.ReadOnly = true;
            this._DGVRecursosConectados.RowHeadersVisible = false;
            this._DGVRecursosConectados.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this._DGVRecursosConectados.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this._DGVRecursosConectados.SuspenderRepintado = false;
            // 
            // Col_Imagen
            // 
            resources.ApplyResources(this.Col_Imagen, "Col_Imagen");
            this.Col_Imagen.Name = "Col_Imagen";
            this.Col_Imagen.ReadOnly = true;
            // 
            // Col_Tipo
            // 
            resources.ApplyResources(this.Col_Tipo, "Col_Tipo");
            this.Col_Tipo.Name = "Col_Tipo";
            this.Col_Tipo.ReadOnly = true;
            // 
            // Col_Nombre
            // 
            resources.ApplyResources(this.Col_Nombre, "Col_Nombre");
            this.Col_Nombre.Name = "Col_Nombre";
            this.Col_Nombre.ReadOnly = true;
            // 
            // Col_Descripcion
            // 
            this.Col_Descripcion.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            resources.ApplyResources(this.Col_Descripcion, "Col_Descripcion");
            this.Col_Descripcion.Name = "Col_Descripcion";
            this.Col_Descripcion.ReadOnly = true;
            // 
            // FEntidad_Recurso
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            resources.ApplyResources(pgCategoriaVentana1, "pgCategoriaVentana1");
            pgCategoriaVentana1.IncluirTituloEnDescripcion = true;
            pgCategoriaVentana1.NumPanel = 0;
            pgCategoriaVentana1.Panel = this.PanelCategoria1;
            pgCategoriaVentana1.SoloLectura = false;
            resources.ApplyResources(pgCategoriaVentana2, "pgCategoriaVentana2");
            pgCategoriaVentana2.IncluirTituloEnDescripcion = true;
            pgCategoriaVentana2.NumPanel = 1;
            pgCategoriaVentana2.Panel = this.PanelCategoria2;
            pgCategoriaVentana2.SoloLectura = false;
            resources.ApplyResources(pgCategoriaVentana3, "pgCategoriaVentana3");
            pgCategoriaVentana3.IncluirTituloEnDescripcion = true;
            pgCategoriaVentana3.NumPanel = 2;
            pgCategoriaVentana3.Panel = this.PanelCategoria3;
            pgCategoriaVentana3.SoloLectura = false;
            this.Categorias.Add(pgCategoriaVentana1);
            this.Categorias.Add(pgCategoriaVentana2);
            this.Categorias.Add(pgCategoriaVentana3);
            this.Name = "FEntidad_Recurso";
            this.Load += new System.EventHandler(this.FEntidad_Recurso_Load);
            ((System.ComponentModel.ISupportInitialize)(this.PanelCategoria1)).EndInit();
            this.PanelCategoria1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.PanelCategoria2)).EndInit();
            this.PanelCategoria2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.PanelCategoria3)).EndInit();
            this.PanelCategoria3.ResumeLayout(false);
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
            ((System.ComponentModel.ISupportInitialize)(this._GCInfoRecurso)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._GCAsignacion)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._GCAsignacionVehiculo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._GCInstalado)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._GCAsociacion)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._GCConfiguracion)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._GCUltimaDescarga)).EndInit();
            this._PanelRecursosConectados.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._DGVRecursosConectados)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private PGNucleo.GestorClase _GCInfoRecurso;
        private PGNucleo.GestorClase _GCAsignacion;
        private PGNucleo.GestorClase _GCConfiguracion;
        private PGNucleo.GestorClase _GCInstalado;
        private PGNucleo.GestorClase _GCUltimaDescarga;
        private PGNucleo.GestorClase _GCAsociacion;
        private PGNucleo.GestorClase _GCAsignacionVehiculo;
        private PGNucleo.PGControlPanelGestion _PanelRecursosConectados;
        private PGNucleo.Controles.PGDataGridEnPanel _DGVRecursosConectados;
        private System.Windows.Forms.DataGridViewImageColumn Col_Imagen;
        private System.Windows.Forms.DataGridViewTextBoxColumn Col_Tipo;
        private ComponentFactory.Krypton.Toolkit.KryptonDataGridViewTextBoxColumn Col_Nombre;
        private ComponentFactory.Krypton.Toolkit.KryptonDataGridViewTextBoxColumn Col_Descripcion;
    }
}
