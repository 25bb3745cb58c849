/*
 * Dialog for editing one REC_HistoricoEstadoRecurso entry through a GestorClase field grid with
 * hidden ID and IDRecurso, a state combo, a date and observations. Before the form loads, the
 * caller sets OrigenDatos, ListaEstados and any date bounds. On load, labels are applied and the
 * record is written into the controls. Validar runs the field checks, including the date bounds.
 * LeerDatosDeControles copies the edited values back and attaches the chosen state object.
 */
using BD;
using ComponentFactory.Krypton.Toolkit;
using PGNucleo;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

namespace Modulo_GestionRecursos
{
	internal class FCambioEstadoRecurso : KryptonForm
	{
		private GestorClase.OrigenDatos_Objeto _Objeto;

		/// <summary>
		/// The record is later cast to REC_HistoricoEstadoRecurso, so it should be of that type.
		/// </summary>
		public object OrigenDatos
		{
			set
			{
				_Objeto.Objeto = value;
			}
		}

		/// <summary>
		/// Null leaves the date unbounded below; the same holds for FechaMaxima above.
		/// </summary>
		private DateTime? _FechaMinima;

		public DateTime? FechaMinima
		{
			set
			{
				_FechaMinima = value;
			}
		}

		private DateTime? _FechaMaxima;

		public DateTime? FechaMaxima
		{
			set
			{
				_FechaMaxima = value;
			}
		}

		/// <summary>
		/// Fills the combo in _GC_Load and is searched by LeerDatosDeControles, so it must hold the
		/// selected ID.
		/// </summary>
		private List<REC_TipoEstadoRecurso> _ListaEstados;
		public List<REC_TipoEstadoRecurso> ListaEstados
		{
			get
			{
				return _ListaEstados;
			}
			set
			{
				_ListaEstados = value;
			}
		}

		private IContainer components;
		private GestorClase _GC;
		private KryptonPanel kryptonPanel1;

		private void FCambioEstadoRecurso_Load(object sender, EventArgs e)
		{
			_GC.SuspenderRepintado = true;

			_GC["IDTipoEstadoRecurso"].Etiqueta = Modulo_GestionRecursos.Properties.Resources.ApartadoRecurso_Estado;
			_GC["IDTipoEstadoRecurso"].TextoAyuda = Modulo_GestionRecursos.Properties.Resources.ApartadoRecurso_BuscadorEstadoRecurso_Desc;

			_GC["Fecha"].Etiqueta = Modulo_GestionRecursos.Properties.Resources.ApartadoRecurso_Fecha;
			_GC["Fecha"].TextoAyuda = Modulo_GestionRecursos.Properties.Resources.ApartadoRecurso_Fecha_Desc;

			_GC["Observaciones"].Etiqueta = Modulo_GestionRecursos.Properties.Resources.ApartadoRecurso_Observaciones;
			_GC["Observaciones"].TextoAyuda = Modulo_GestionRecursos.Properties.Resources.ApartadoRecurso_ObservacionesCambioEstado_Desc;

			_GC.OrigenDatos = _Objeto;
			_GC.SuspenderRepintado = false;

			_GC.EscribirDatosEnControles();
			// Unlike the other fields, campoCombo1 is not flagged EnOrigenDatos, so its value is
			// copied over by hand.
			_GC["IDTipoEstadoRecurso"].Valor = (_Objeto.Objeto as REC_HistoricoEstadoRecurso).IDTipoEstadoRecurso;
		}

		private void _GC_ValidarCampo(object sender, GestorClase.Campo campo, CancelEventArgs e)
		{
			if (campo.Nombre == "Fecha")
			{
				// Bounds are inclusive: with a minimum of 10:00, a date of 10:00 passes and 09:59
				// is rejected with FechaNoPermitida.
				if (_FechaMinima != null)
				{
					DateTime fecha = (DateTime)((campo as GestorClase.CampoFecha).Valor);

					if (fecha < _FechaMinima)
					{
						campo.Error = Modulo_GestionRecursos.Properties.Resources.ApartadoRecurso_FechaNoPermitida;
						e.Cancel = true;
					}
				}
				if (_FechaMaxima != null)
				{
					DateTime fecha = (DateTime)((campo as GestorClase.CampoFecha).Valor);

					if (fecha > _FechaMaxima)
					{
						campo.Error = Modulo_GestionRecursos.Properties.Resources.ApartadoRecurso_FechaNoPermitida;
						e.Cancel = true;
					}
				}
			}
		}

		public FCambioEstadoRecurso()
		{
			// Set before InitializeComponent; Load later replaces the designer's placeholder
			// source with this holder.
			_Objeto = new GestorClase.OrigenDatos_Objeto();
			_Objeto.ClaseOrigen = typeof(REC_HistoricoEstadoRecurso);
			InitializeComponent();
		}

		private void _GC_Load(object sender, EventArgs e)
		{
			(_GC["IDTipoEstadoRecurso"] as GestorClase.CampoCombo).SetDataSource(_ListaEstados, "Nombre", "ID");
		}

		public bool Validar()
		{
			return _GC.ValidarCampos();
		}

		public void LeerDatosDeControles()
		{
			// First throws if no entry in ListaEstados has the chosen ID.
			_GC.LeerDatosDeControles();

			(_Objeto.Objeto as REC_HistoricoEstadoRecurso).REC_TipoEstadoRecurso = null;
			(_Objeto.Objeto as REC_HistoricoEstadoRecurso).REC_TipoEstadoRecurso = ListaEstados.First(x => x.ID == (int)_GC["IDTipoEstadoRecurso"].Valor);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			GestorClase.CampoNumero campoNumero1 = new GestorClase.CampoNumero();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FCambioEstadoRecurso));
			GestorClase.CampoNumero campoNumero2 = new GestorClase.CampoNumero();
			GestorClase.CampoCombo campoCombo1 = new GestorClase.CampoCombo();
			GestorClase.CampoFecha campoFecha1 = new GestorClase.CampoFecha();
			GestorClase.CampoTexto campoTexto1 = new GestorClase.CampoTexto();
			GestorClase.OrigenDatos_Objeto origenDatos_Objeto1 = new GestorClase.OrigenDatos_Objeto();
			this._GC = new GestorClase();
			this.kryptonPanel1 = new KryptonPanel();
			((System.ComponentModel.ISupportInitialize)(this._GC)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.kryptonPanel1)).BeginInit();
			this.kryptonPanel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// _GC
			// 
			this._GC.AutoValidate = System.Windows.Forms.AutoValidate.Disable;
			this._GC.BackColor = System.Drawing.Color.Transparent;
			campoNumero1.EnOrigenDatos = true;
			resources.ApplyResources(campoNumero1, "campoNumero1");
			campoNumero1.Nombre = "ID";
			campoNumero1.SeparacionVertical = 3;
			campoNumero1.Tag = null;
			campoNumero1.ValorInicial = null;
			campoNumero1.Visible = false;
			campoNumero2.EnOrigenDatos = true;
			resources.ApplyResources(campoNumero2, "campoNumero2");
			campoNumero2.Nombre = "IDRecurso";
			campoNumero2.SeparacionVertical = 3;
			campoNumero2.Tag = null;
			campoNumero2.ValorInicial = null;
			campoNumero2.Visible = false;
			campoCombo1.DisplayMember = "Nombre";
			resources.ApplyResources(campoCombo1, "campoCombo1");
			campoCombo1.Nombre = "IDTipoEstadoRecurso";
			campoCombo1.Obligatorio = true;
			campoCombo1.SeparacionVertical = 3;
			campoCombo1.Tag = null;
			campoCombo1.ValueMember = "ID";
			campoFecha1.EnOrigenDatos = true;
			resources.ApplyResources(campoFecha1, "campoFecha1");
			campoFecha1.FormatoDateTime = PGFormatoFecha.FechaHora;
			campoFecha1.Nombre = "Fecha";
			campoFecha1.Obligatorio = true;
			campoFecha1.SeparacionVertical = 3;
			campoFecha1.Tag = null;
			campoFecha1.ValorInicial = new System.DateTime(2010, 4, 20, 11, 58, 16, 0);
			campoTexto1.Altura = 100;
			campoTexto1.EnOrigenDatos = true;
			resources.ApplyResources(campoTexto1, "campoTexto1");
			campoTexto1.MultiLinea = true;
			campoTexto1.Nombre = "Observaciones";
			campoTexto1.SeparacionVertical = 3;
			campoTexto1.Tag = null;
			campoTexto1.ValorInicial = null;
			this._GC.Configuracion.Add(campoNumero1);
			this._GC.Configuracion.Add(campoNumero2);
			this._GC.Configuracion.Add(campoCombo1);
			this._GC.Configuracion.Add(campoFecha1);
			this._GC.Configuracion.Add(campoTexto1);
			this._GC.ImagenCabecera = null;
			resources.ApplyResources(this._GC, "_GC");
			this._GC.MostrarCabecera = false;
			this._GC.MostrarColumnaChecks = false;
			this._GC.Name = "_GC";
			origenDatos_Objeto1.ClaseOrigenString = "BD.REC_HistoricoEstadoRecurso,BD";
			origenDatos_Objeto1.Objeto = null;
			this._GC.OrigenDatos = origenDatos_Objeto1;
			this._GC.SeparacionCabecera = 13;
			this._GC.SeparacionVertical = 3;
			this._GC.SoloLectura = false;
			this._GC.Load += new System.EventHandler(this._GC_Load);
			this._GC.ValidarCampo += new GestorClase.Delegate_ValidarCampo(this._GC_ValidarCampo);
			// 
			// kryptonPanel1
			// 
			this.kryptonPanel1.Controls.Add(this._GC);
			resources.ApplyResources(this.kryptonPanel1, "kryptonPanel1");
			this.kryptonPanel1.Name = "kryptonPanel1";
			this.kryptonPanel1.StateCommon.Color1 = System.Drawing.Color.White;
			// 
			// FCambioEstadoRecurso
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.kryptonPanel1);
			this.Name = "FCambioEstadoRecurso";
			this.Load += new System.EventHandler(this.FCambioEstadoRecurso_Load);
			((System.ComponentModel.ISupportInitialize)(this._GC)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.kryptonPanel1)).EndInit();
			this.kryptonPanel1.ResumeLayout(false);
			this.ResumeLayout(false);
		}
	}
}
