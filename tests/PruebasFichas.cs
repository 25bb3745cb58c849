/*
 * Tests for resource and resource-type sheets opened from their sections and driven through
 * Usuario. They fill in fields and press toolbar buttons, with the answers to the expected dialogs
 * registered before each click. Stored rows are then checked through a fresh context with EnBD.
 * Saving a resource sheet is turned down by the licence, so GuardarTrasLicencia checks that notice
 * and calls GuardarBD and PostGuardar directly. The remaining tests check the events sent to the
 * server, deletion questions, zone validation, and the rules of type sheets: unique name, required
 * image, and system or read-only types.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using BD;
using Modulo_GestionRecursos;
using PAComun;
using PAComun.Clases;
using PGNucleo;
using Xunit;
using static Pruebas.Usuario;
using Accion = PAComun.Clases.PAEvento_RecursoModificado.TipoAccion;
using TipoSistema = BD.REC_TipoRecurso.EnumTipoSistema;

namespace Pruebas
{
    /// <summary>Fichas de recurso y de tipo de recurso, y los avisos al servidor.</summary>
    public class PruebasFichas
    {
        /// <summary>Abre desde el apartado la ficha del elemento id (Abrir) o una nueva (Nuevo, id null).</summary>
        private static PGVentanaEntidad Ficha(Usuario u, int? id, string apartado = "Recursos", string ventana = "FEntidad_Recurso")
        {
            u.Elegir(apartado);
            var lista = Buscar<PGBuscador>(u.Principal, "_Lista");
            lista.Buscar();                             // al día con lo guardado en otras fichas
            // With an ID, the row is selected and Abrir pressed; otherwise Nuevo is pressed. The
            // window found by name is cast, which fails if it is not an entity window.
            if (id != null)
                ElegirFila(lista, id.Value);
            u.Accion(id == null ? "_BotonNuevo" : "_BotonAbrir");
            return (PGVentanaEntidad)Abierto(ventana);
        }

        private static PGVentanaEntidad Tipo(Usuario u, int? id) => Ficha(u, id, "Tipos de recurso", "FEntidad_TipoRecurso");

        private static void Boton(PGVentanaEntidad f, string boton, params Func<bool>[] pasos)
        {
            // The steps are registered before the click, because the click may open modal dialogs
            // that hold control until answered. DoEvents then processes the messages left pending.
            AlEstarInactivo(pasos);
            f.BarraHerramientas.Items["_Boton" + boton].PerformClick();
            Application.DoEvents();
        }

        /// <summary>
        /// Guardar la ficha de un recurso: sin licencia Entidad_Recurso.Validar lo rechaza y se avisa; la prueba sigue
        /// detrás de la licencia, con lo que Guardar hace después de validar (GuardarBD y PostGuardar).
        /// </summary>
        private static void GuardarTrasLicencia(PGVentanaEntidad f)
        {
            var textos = new List<string>();
            Boton(f, "Guardar", Responder("_BotonAceptar", textos));
            // Exactly one notice must appear, and it must be the licence one.
            Assert.Equal(PAComun.Properties.Resources.LicenciaExcedidaTipoRecurso, textos.Single());
            // Saving goes straight to the database and is followed by PostGuardar, in that order.
            f.Entidad.GuardarBD();
            f.PostGuardar();
        }

        private static GestorClase GC(Control f, string nombre) => Buscar<GestorClase>(f, nombre);
        private static TextBox Texto(Control f, string campo) => Buscar<TextBox>(f, campo);
        /// <summary>
        /// The walk is recursive, and each child comes before its own descendants. The control
        /// passed in is not included.
        /// </summary>
        private static IEnumerable<Control> Todos(Control c) => c.Controls.Cast<Control>().SelectMany(x => Todos(x).Prepend(x));

        /// <summary>
        /// f runs in a fresh context and its changes are then submitted, so f can both read and
        /// modify data. Entities inserted inside f have their IDs once EnBD returns.
        /// </summary>
        private static T EnBD<T>(Func<BDDataContext, T> f)
        {
            using (var dc = new BDDataContext())
            {
                T r = f(dc);
                dc.SubmitChanges();
                return r;
            }
        }

        /// <summary>
        /// The result is null when no resource has that ID, which the deletion checks rely on.
        /// </summary>
        private static REC_Recurso R(BDDataContext dc, int id) => dc.REC_Recursos.SingleOrDefault(x => x.ID == id);

        /// <summary>Paso: en el diálogo de leer código (o en el de abrir archivo) escribe el texto y acepta.</summary>
        private static Func<bool> Escribir(Func<Form, bool> dialogo, string texto) => () =>
        {
            // The dialog is matched by predicate among all open forms. The step returns false
            // until it exists.
            Form d = Application.OpenForms.Cast<Form>().FirstOrDefault(dialogo);
            if (d == null)
                return false;
            // The text goes into the reader's _ECodigo box or into the editable combo of the file
            // dialog.
            Todos(d).First(c => c.Name == "_ECodigo" || c.GetType() == typeof(ComboBox) && ((ComboBox)c).DropDownStyle == ComboBoxStyle.DropDown).Text = texto;
            // The accept button is found by name in the reader and by the caption Open in the file
            // dialog.
            Todos(d).OfType<Button>().First(c => c.Name == "_BAceptar" || c.Text == "Open").PerformClick();
            return true;
        };

        [Fact]
        public void FichaDeRecurso_MuestraLeeElCodigoYGuarda()
        {
            int id = NuevoRecurso((int)TipoSistema.TarjetaRFID), idHijo = NuevoRecurso((int)TipoSistema.TarjetaRFID), idPersona = NuevaPersona("TRA_Trabajador");
            // The tuple assigns both values inside one context. The resource is assigned to the
            // worker, and idHijo becomes a resource connected under it.
            EnBD(dc => (R(dc, id).IDPersona, R(dc, idHijo).IDRecursoPadre) = (idPersona, id));
            using (var u = new Usuario())
            {
                var f = Ficha(u, id);
                GestorClase info = GC(f, "_GCInfoRecurso"), conf = GC(f, "_GCConfiguracion");
                // The sheet must show the RFID type and the initial state -1.
                Assert.Equal(((int)TipoSistema.TarjetaRFID, -1), ((int)info["IDTipoRecurso"].Valor, (int)info["IDTipoEstadoRecurso"].Valor));
                Assert.StartsWith("Trabajador", (string)GC(f, "_GCAsignacion")["Asignado"].Valor);
                Pulsar(f, "_Categoria2");               // "Leer código" abre FLeerTarjeta, donde el lector escribe el código
                // The reader types the code with a space on each side. For ID 42 it types " C42 ",
                // and the check at the end expects ">C42<" in the stored XML, so the spaces must
                // be trimmed.
                AlEstarInactivo(Escribir(d => d is FLeerTarjeta, " C" + id + " "));
                Pulsar(conf, "LeerCodigo");
                Texto(info, "Descripcion").Text = "Editada";
                GuardarTrasLicencia(f);

                Pulsar(f, "_Categoria3");               // recursos conectados: el botón abre el elegido
                DataGridView conectados = Buscar<DataGridView>(f, "_DGVRecursosConectados");
                // The first row is the only connected resource, idHijo.
                conectados.CurrentCell = conectados.Rows[0].Cells[1];
                ((ToolStrip)Buscar<Control>(f, "_PanelRecursosConectados").Controls["_Barra"]).Items["_BotonExtra1"].PerformClick();
                Assert.Equal(idHijo, ((Entidad_Recurso)((PGVentanaEntidad)Abierto("FEntidad_Recurso")).Entidad).RecursoActual.ID);
            }
            // Both the edited description and the read code must have been stored.
            Assert.Equal(("Editada", true), EnBD(dc => (R(dc, id).Descripcion, R(dc, id).Configuracion.Contains(">C" + id + "<"))));
        }

        [Fact]
        public void FichaDeRecurso_Nuevo_EstadoYConfiguracionDelTipo_LaLicenciaRechazaGuardar()
        {
            int id = NuevoRecurso((int)TipoSistema.TarjetaRFID), idOtro = NuevoRecurso((int)TipoSistema.TarjetaRFID);
            string serie = Unico("S"), serieOtro = EnBD(dc => R(dc, idOtro).NSerie);
            var textos = new List<string>();
            using (var u = new Usuario())
            {
                var f = Ficha(u, null);
                GestorClase info = GC(f, "_GCInfoRecurso");
                // A new resource starts in state -1.
                Assert.Equal(-1, info["IDTipoEstadoRecurso"].Valor);
                Func<int, string> elegirTipo = t =>         // la configuración se rehace con el tipo
                {
                    // The index comes from ListaTipoRecurso, so the combo must list types in that
                    // order. The configuration field names are then joined with commas.
                    Buscar<ComboBox>(info, "IDTipoRecurso").SelectedIndex = ((Entidad_Recurso)f.Entidad).ListaTipoRecurso.FindIndex(x => x.ID == t);
                    return string.Join(",", GC(f, "_GCConfiguracion").Configuracion.Select(c => c.Nombre));
                };
                Assert.Equal("CodigoRFID,CodigoImpreso,LeerCodigo", elegirTipo((int)TipoSistema.TarjetaRFID));
                // The ZKTeco reader's list includes one field with an empty name between
                // TipoLector and ZonaOrigen.
                Assert.Equal("TipoLector,,ZonaOrigen,ZonaDestino", elegirTipo((int)TipoSistema.LectorZKTeco));
                elegirTipo((int)TipoSistema.TelefonoDECT);
                Texto(info, "NSerie").Text = serie;
                // Saving the new DECT resource records the development-mode notice as the first
                // text.
                Boton(f, "Guardar", Responder("_BotonAceptar", textos));

                // The existing resource takes the other resource's serial, and its save records
                // the licence notice.
                Texto(f = Ficha(u, id), "NSerie").Text = serieOtro;
                Boton(f, "Guardar", Responder("_BotonAceptar", textos));
            }
            Assert.Equal(PAComun.Properties.Resources.Recursos_LaAplicacionEstaEnModoDeDesarrolloPorLoTantoSe_Etc, textos[0]);
            Assert.Equal(PAComun.Properties.Resources.LicenciaExcedidaTipoRecurso, textos[1]);
            // Neither the new serial nor the changed one was stored.
            Assert.False(EnBD(dc => dc.REC_Recursos.Any(r => r.NSerie == serie || r.ID == id && r.NSerie == serieOtro)));
        }

        [Fact]
        public void FichaDeRecurso_ZonasDelLector_AmbasONingunaYDistintas_YDescargaDelTerminal()
        {
            int idLector = NuevoRecurso((int)TipoSistema.LectorZKTeco), idTerminal = NuevoRecurso((int)TipoSistema.Terminal);
            // Two door zones get run-specific names so that they can be found in the combos.
            var zonas = new[] { "A", "B" }.Select(x => new PLA_Zona { Nombre = Unico(x), IDTipoZona = (int)PLA_TipoZona.EnumTipoSistema.Puerta }).ToArray();
            var descarga = new DateTime(2024, 5, 6, 7, 8, 0);
            EnBD(dc =>
            {
                dc.PLA_Zonas.InsertAllOnSubmit(zonas);
                dc.SAT_TerminalUltimaDescargas.InsertOnSubmit(new SAT_TerminalUltimaDescarga { IDRecurso = idTerminal, FechaUltimaDescarga = descarga });
                // The 0 is returned only because EnBD needs a result.
                return 0;
            });
            using (var u = new Usuario())
            {
                var f = Ficha(u, idTerminal);
                Pulsar(f, "_Categoria2");
                Assert.True(GC(f, "_GCUltimaDescarga").Visible);
                // The terminal's sheet shows its stored last-download time.
                Assert.Equal(descarga, GC(f, "_GCUltimaDescarga")["FechaUltimaDescarga"].Valor);

                Pulsar(f = Ficha(u, idLector), "_Categoria2");
                ComboBox origen = Buscar<ComboBox>(f, "ZonaOrigen"), destino = Buscar<ComboBox>(f, "ZonaDestino");
                // The indexes are found in the origin combo and used for both combos, which
                // assumes the same order in each.
                int a = origen.Items.IndexOf(zonas[0].Nombre), b = origen.Items.IndexOf(zonas[1].Nombre);
                Func<int, int, bool> validas = (o, d) =>
                {
                    (origen.SelectedIndex, destino.SelectedIndex) = (o, d);
                    return ((PGIFormularioEntidad)f).ValidarControles();
                };
                // An index of -1 clears a combo. Only both zones set and different passes: (a,-1),
                // (-1,b) and (a,a) fail, and (a,b) passes.
                Assert.Equal(new[] { false, false, false, true }, new[] { validas(a, -1), validas(-1, b), validas(a, a), validas(a, b) });
                // The last selection, (a,b), is still in place and is what gets saved.
                GuardarTrasLicencia(f);
            }
            Assert.Equal((zonas[0].ID, zonas[1].ID), EnBD(dc => dc.ACC_Lector_ZonasAccesos.Single(x => x.IDRecurso == idLector) is var z ? (z.IDZona, z.IDZonaDestino) : default));
        }

        [Fact]
        public void FichaDeRecurso_Eliminar_EnUsoNo_InstaladoYAsignadoPreguntan_ConectadosSeSueltan()
        {
            int id = NuevoRecurso((int)TipoSistema.TarjetaRFID), idHijo = NuevoRecurso((int)TipoSistema.TarjetaRFID), idCliente = NuevaPersona("CLI_Cliente");
            var zona = new PLA_Zona { Nombre = Unico("Z"), IDTipoZona = (int)PLA_TipoZona.EnumTipoSistema.Puerta };
            var incidencia = new REC_Incidencia { IDRecurso = id, FechaInicio = DateTime.Now };
            // The zone and the open incident are inserted first, so the next context can use their
            // generated IDs.
            EnBD(dc => { dc.PLA_Zonas.InsertOnSubmit(zona); dc.REC_Incidencias.InsertOnSubmit(incidencia); return 0; });
            // The resource ends up installed in the zone, assigned to the client and parent of
            // idHijo.
            EnBD(dc => (R(dc, id).IDZona, R(dc, id).IDPersona, R(dc, idHijo).IDRecursoPadre) = (zona.ID, idCliente, id));
            var textos = new List<string>();
            using (var u = new Usuario())
            {
                var f = Ficha(u, id);
                // With the incident open, the confirmation is followed by the in-use notice, which
                // records key 0.
                Boton(f, "Eliminar", Responder("_BotonSi"), Responder("_BotonAceptar", textos));
                EnBD(dc => dc.REC_Incidencias.Single(x => x.ID == incidencia.ID).FechaFinalizacion = DateTime.Now);
                // After the incident is closed, the installed question answered No records key 1
                // and keeps the sheet open.
                Boton(f, "Eliminar", Responder("_BotonSi"), Responder("_BotonNo", textos));
                Assert.True(f.Visible);
                // Every text is recorded here. Answering No to the connected-resources question
                // still keeps the sheet open.
                Boton(f, "Eliminar", new[] { "_BotonSi", "_BotonSi", "_BotonSi", "_BotonNo" }.Select(b => Responder(b, textos)).ToArray());
                Assert.True(f.Visible);
                Boton(f, "Eliminar", new[] { "", "", "", "" }.Select(x => Responder("_BotonSi", textos)).ToArray());
                Assert.False(f.Visible);
            }
            string[] claves = { "utilizado", "instalado", "asignado", "conectados" };       // los avisos y preguntas, en orden
            // FindIndex returns the first key each text contains. Plain confirmations contain
            // none, give -1 and are filtered out. That leaves 0, then 1, then 1 2 3 twice.
            Assert.Equal(new[] { 0, 1, 1, 2, 3, 1, 2, 3 }, textos.Select(t => Array.FindIndex(claves, t.Contains)).Where(i => i >= 0));
            // The resource is gone and its child's parent link is cleared.
            Assert.Equal((null, null), EnBD(dc => (R(dc, id), R(dc, idHijo).IDRecursoPadre)));
        }

        [Fact]
        public void GuardarYEliminarElRecurso_AvisanAlServidor()
        {
            int id = NuevoRecurso((int)TipoSistema.Terminal);
            using (var u = new Usuario())
            {
                var f = Ficha(u, id);
                Texto(f, "Observaciones").Text = "Revisado";
                GuardarTrasLicencia(f);
                Boton(f, "Eliminar", Responder("_BotonSi"));
                // Every received event is cast to PAEvento_RecursoModificado, and the cast throws
                // on any other type.
                var e = u.Servidor.EventosRecibidos.Cast<PAEvento_RecursoModificado>().ToList();
                // Changing only the observations sends a Modificar event that does not flag the
                // configuration as modified.
                Assert.Equal((Accion.Modificar, id, REC_TipoRecurso.EnumTipoSistema.Terminal, false),
                    (e[0].AccionRealizada, e[0].IDRecurso, e[0].IDTipoRecurso, e[0].ConfiguracionModificada));
                // Deletion adds an Eliminado event, and exactly two events are received in all.
                Assert.Equal((Accion.Eliminado, id, 2), (e[1].AccionRealizada, e[1].IDRecurso, e.Count));
            }
            Assert.Null(EnBD(dc => R(dc, id)));
        }

        [Fact]
        public void FichaDeTipo_NuevoConImagenPorDefecto_EditarYEliminar()
        {
            string nombre = Unico("T"), png = System.IO.Path.GetTempPath() + nombre + ".png";
            using (var bmp = new Bitmap(8, 8))
            {
                // The red top-left pixel lets the stored image be told apart from the default one.
                bmp.SetPixel(0, 0, Color.Red);
                bmp.Save(png);
            }
            int id;
            using (var u = new Usuario())
            {
                var f = Tipo(u, null);
                // A new type sheet starts with an image already set.
                Assert.NotNull(Buscar<PGNucleo.Controles.PGImportarImagen>(f, "_ImagenTipo").Imagen);
                Texto(f, "Nombre").Text = nombre;
                // The type is saved without picking an image, and the lookup below requires a
                // non-null stored image.
                Boton(f, "Guardar");
                id = EnBD(dc => dc.REC_TipoRecursos.Single(t => t.Nombre == nombre && t.PAC_Imagen.Imagen != null).ID);

                Texto(f = Tipo(u, id), "Descripcion").Text = "Llavero";
                Buscar<CheckBox>(f, "AsignableAVehiculo").Checked = Buscar<CheckBox>(f, "Instalable").Checked = true;
                // The file dialog's form type is named DialogForm, and it receives the temporary
                // PNG path.
                AlEstarInactivo(Escribir(d => d.GetType().Name == "DialogForm", png));     // "Examinar…": abrir archivo
                Pulsar(f, "_BotonExaminar");
                Boton(f, "Guardar");
                // AsignableATrabajador stays false. The stored image's top-left pixel must be the
                // red one.
                Assert.Equal(("Llavero", true, true, false, Color.Red.ToArgb()), EnBD(dc => dc.REC_TipoRecursos.Single(x => x.ID == id) is var t
                    ? (t.Descripcion, t.AsignableAVehiculo, t.Instalable, t.AsignableATrabajador, ((Bitmap)t.PAC_Imagen.LeerImagen()).GetPixel(0, 0).ToArgb()) : default));
                Boton(f, "Eliminar", Responder("_BotonSi"));
            }
            Assert.False(EnBD(dc => dc.REC_TipoRecursos.Any(t => t.ID == id)));
        }

        [Fact]
        public void FichaDeTipo_NombreUnicoEImagenObligatoria_SistemaYSoloLecturaNoSeEditan()
        {
            string nombre = Unico("T");
            var textos = new List<string>();
            // A read-only type is inserted directly, and its ID is set once EnBD has submitted.
            var soloLectura = new REC_TipoRecurso { Nombre = Unico("T"), SoloLectura = true };
            EnBD(dc => { dc.REC_TipoRecursos.InsertOnSubmit(soloLectura); return 0; });
            using (var u = new Usuario())
            {
                var f = Tipo(u, null);
                Texto(f, "Nombre").Text = "Tarjeta RFID";
                // Tarjeta RFID is already a type name, so saving records the formatted name-exists
                // error.
                Boton(f, "Guardar", Responder("_BotonAceptar", textos));
                Texto(f, "Nombre").Text = nombre;
                // With the image removed, this save records no text, and no type with this name is
                // stored.
                Pulsar(f, "_BotonQuitar");
                Boton(f, "Guardar");

                // A system type's name field is read-only.
                Assert.True(Texto(Tipo(u, (int)TipoSistema.TarjetaRFID), "Nombre").ReadOnly);
                f = Tipo(u, soloLectura.ID);
                // A read-only type opens as read-only, with Guardar disabled and the name locked.
                Assert.True(f.SoloLectura && !f.BarraHerramientas.Items["_BotonGuardar"].Enabled && Texto(f, "Nombre").ReadOnly);
            }
            Assert.False(EnBD(dc => dc.REC_TipoRecursos.Any(t => t.Nombre == nombre)));
            Assert.Equal(new[] { string.Format(Modulo_GestionRecursos.Properties.Resources.ApartadoTipoRecurso_ErrorNombreExiste, "Tarjeta RFID") }, textos);
        }
    }
}
