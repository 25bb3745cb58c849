/*
 * Drives PGNucleo's forms the way a user would: it fills GestorClase controls, clicks toolbar and
 * dialog buttons, and then reads back what the bound objects and counters hold. Ficha,
 * EntidadFicha and VentanaFicha make up the smallest entity window, and EntidadFicha counts each
 * validation and save, so a test can tell at which step Guardar stopped. Steps that must act
 * inside a modal window are handed to AlEstarInactivo before the call that opens it, and such a
 * step returns false while its window is not open yet.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using PGNucleo;
using PGNucleo.Clases.Areas.PGBuscador;
using Xunit;
using static Pruebas.Usuario;

namespace Pruebas
{
    /// <summary>Ventanas, diálogos, GestorClase y buscador de PGNucleo, usados como un usuario.</summary>
    public class PruebasVentanas
    {
        public class Ficha
        {
            public string Nombre { get; set; }
            public int Edad { get; set; }
        }

        /// <summary>Entidad mínima: Validar rechaza el nombre "mal"; GuardarBD solo cuenta.</summary>
        public class EntidadFicha : PGEntidadBD
        {
            /// <summary>
            /// The object being edited; CargarBD and NuevoBD each replace it with a new Ficha.
            /// </summary>
            public Ficha Actual;
            /// <summary>
            /// Counters that the tests compare after each click of Guardar.
            /// </summary>
            public int Guardados, Validados;
            public override int? ID => 1;
            public override PGConfigBuscador ConfiguracionBuscador => null;
            public override string NombreTipo => "Ficha";
            public override string NombreElemento => Actual.Nombre;
            /// <summary>
            /// The id is ignored: every load gives Ana, aged 30.
            /// </summary>
            public override void CargarBD(int id) => Actual = new Ficha { Nombre = "Ana", Edad = 30 };
            public override void NuevoBD() => Actual = new Ficha();
            public override void GuardarBD() => Guardados++;

            public override void Validar()
            {
                Validados++;
                if (Actual.Nombre == "mal")
                    throw new Exception("Nombre rechazado");
            }
        }

        public class VentanaFicha : PGVentanaEntidad, PGIFormularioEntidad
        {
            public readonly GestorClase GC = new GestorClase { Dock = DockStyle.Fill };
            public int PostGuardados;

            public VentanaFicha()
            {
                // Field names match the Ficha properties that GestorClase reads and writes; Nombre
                // is required, which stops an empty name before the entity is validated.
                GC.Configuracion.Add(new GestorClase.CampoTexto { Nombre = "Nombre", EnOrigenDatos = true, Obligatorio = true });
                GC.Configuracion.Add(new GestorClase.CampoNumero { Nombre = "Edad", EnOrigenDatos = true });
                PanelCategoria1.Controls.Add(GC);
                Categorias.Add(new PGCategoriaVentana { Titulo = "Datos", Panel = PanelCategoria1 });
            }

            public Type ClaseEntidad => typeof(EntidadFicha);
            public Ficha Actual => ((EntidadFicha)Entidad).Actual;

            public void EscribirDatosEnControles()
            {
                // The origin is rebuilt on every call because CargarBD or NuevoBD may have
                // replaced Actual with another object.
                GC.OrigenDatos = new GestorClase.OrigenDatos_Objeto(typeof(Ficha), Actual);
                GC.EscribirDatosEnControles();
            }

            public void LeerDatosDeControles() => GC.LeerDatosDeControles();
            public bool ValidarControles() => GC.ValidarCampos();
            public override void PostGuardar() => PostGuardados++;
        }

        [Fact]
        public void GestorClaseEnlazaLasPropiedadesYExigeLosObligatorios()
        {
            var ficha = new Ficha { Nombre = "Ana", Edad = 30 };
            using (var f = new Form())
            {
                var gc = new GestorClase { Dock = DockStyle.Fill };
                f.Controls.Add(gc);
                gc.Configuracion.Add(new GestorClase.CampoTexto { Nombre = "Nombre", EnOrigenDatos = true, Obligatorio = true });
                gc.Configuracion.Add(new GestorClase.CampoNumero { Nombre = "Edad", EnOrigenDatos = true });
                gc.OrigenDatos = new GestorClase.OrigenDatos_Objeto(typeof(Ficha), ficha);
                f.Show();
                gc.EscribirDatosEnControles();
                // Edad is shown as text, and writing the values into the controls does not count
                // as a change.
                Assert.Equal("30", Buscar<TextBox>(gc, "Edad").Text);
                Assert.False(gc.DatosModificados);

                Buscar<TextBox>(gc, "Nombre").Text = "Berta";
                Buscar<TextBox>(gc, "Edad").Text = "41";
                Assert.True(gc.DatosModificados);
                Assert.True(gc.ValidarCampos());
                // Reading the controls copies the edited text back into ficha and converts 41 to
                // an int.
                gc.LeerDatosDeControles();
                Assert.Equal("Berta", ficha.Nombre);
                Assert.Equal(41, ficha.Edad);

                Buscar<TextBox>(gc, "Nombre").Text = "";
                // Clearing a required field makes validation fail and leaves an error on that
                // field.
                Assert.False(gc.ValidarCampos());
                Assert.NotNull(gc["Nombre"].Error);
            }
        }

        [Fact]
        public void GuardarDeLaFichaLeeValidaYGuardaYSeParaSiAlgoRechaza()
        {
            var v = new VentanaFicha();
            var entidad = new EntidadFicha();
            v.Abrir(null, entidad, 1);
            try
            {
                TextBox nombre = Buscar<TextBox>(v.GC, "Nombre");
                Assert.Equal("Ana", nombre.Text);
                ToolStripItem guardar = v.BarraHerramientas.Items["_BotonGuardar"];

                nombre.Text = "Carmen";
                guardar.PerformClick();
                // One click ran the whole chain: the value was read into Actual, the entity was
                // validated once and saved once, and PostGuardar was called once.
                Assert.Equal(("Carmen", 1, 1, 1), (v.Actual.Nombre, entidad.Validados, entidad.Guardados, v.PostGuardados));

                nombre.Text = "";                       // obligatorio: no llega a validar la entidad
                guardar.PerformClick();
                Assert.Equal((1, 1), (entidad.Validados, entidad.Guardados));

                nombre.Text = "mal";                    // la entidad lo rechaza: se avisa y no se guarda
                string aviso = null;
                // This is registered before the click because the rejection appears in a modal
                // PGMessageBox; the step keeps the box's text and accepts it.
                AlEstarInactivo(() =>
                {
                    Form m = Abierto("PGMessageBox");
                    aviso = m == null ? null : Buscar<Label>(m, "_Texto").Text;
                    return Pulsar("PGMessageBox", "_BotonAceptar")();
                });
                guardar.PerformClick();
                Assert.Equal("Nombre rechazado", aviso);
                // Validar ran a second time and threw, so neither GuardarBD nor PostGuardar was
                // reached again.
                Assert.Equal((2, 1, 1), (entidad.Validados, entidad.Guardados, v.PostGuardados));
            }
            finally
            {
                v.Dispose();
            }
        }

        [Fact]
        public void ElBuscadorModalDevuelveElIdDeLaFilaElegida()
        {
            var tabla = new DataTable();
            tabla.Columns.Add("ID", typeof(int));
            tabla.Columns.Add("Nombre");
            tabla.Rows.Add(7, "Siete");
            tabla.Rows.Add(9, "Nueve");
            tabla.Rows.Add(4, "Cuatro");
            // BuscarAlIniciar runs the search when the window opens, and the step expects all
            // three rows to be in the grid already.
            var config = new PGConfigBuscadorDataTable { Tabla = tabla, CampoID = "ID", CampoOrden = "Nombre", BuscarAlIniciar = true };
            config.CamposBusqueda.Add(new PGCampoBusqueda_Cadena("Nombre", "Nombre"));
            config.CamposResultado.Add(new PGCampoResultado("ID", "ID", false));
            config.CamposResultado.Add(new PGCampoResultado("Nombre", "Nombre"));

            AlEstarInactivo(() =>
            {
                Form f = Abierto("PGBuscador");
                if (f == null)
                    return false;
                DataGridView rejilla = Buscar<DataGridView>(f, "_Resultados");
                // The row is found by name rather than position, since CampoOrden sorts by Nombre
                // and not in the order of Rows.Add.
                DataGridViewRow fila = rejilla.Rows.Cast<DataGridViewRow>().Single(r => (string)r.Cells["Nombre"].Value == "Siete");
                rejilla.CurrentCell = fila.Cells["Nombre"];
                return Pulsar("PGBuscador", "_BotonAceptar")();
            });
            // Choosing Siete must return that row's ID, 7.
            Assert.Equal(7, PGBuscador.BuscarElementoModal(config));
        }

        [Fact]
        public void ElDialogoModalSigueAbiertoSiOnAceptarRechaza()
        {
            int llamadas = 0;
            bool abiertoTrasRechazo = false;
            using (var d = new PGDialogoModal())
            {
                // The handler returns ++llamadas > 1, which is false on the first accept (1 > 1)
                // and true on the second (2 > 1).
                d.OnAceptar += s => ++llamadas > 1;
                // The first step clicks Accept and is rejected; the second records that the dialog
                // is still open and only then, through &&, clicks Accept again, which closes it.
                AlEstarInactivo(
                    Pulsar("PGDialogoModal", "_BotonAceptar"),
                    () => (abiertoTrasRechazo = Abierto("PGDialogoModal") != null) && Pulsar("PGDialogoModal", "_BotonAceptar")());
                // Mostrar returns true once the dialog has been accepted.
                Assert.True(d.Mostrar("Título", "Descripción", new TextBox()));
            }
            Assert.True(abiertoTrasRechazo);
            Assert.Equal(2, llamadas);
        }
    }
}
