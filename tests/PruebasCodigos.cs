/*
 * UI-driven tests for resources found by their code: reading a card code, creating and assigning
 * resources, the card searcher, the resource searchers, and the sections with their actions. Test
 * data goes straight into the database through ConCodigo and the Usuario helpers. A Usuario then
 * drives the main window, and modal dialogs are handled by step functions passed to Accion. Each
 * step returns false and does nothing while the dialog it expects is not on top. Cierra records in
 * Cerrados the dialog a step acted on, and Luego acts on the searcher dialog only once every
 * recorded dialog is disposed.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using BD;
using Modulo_GestionRecursos;
using PAComun;
using PAComun.Clases.Recursos;
using PGNucleo;
using PGNucleo.Clases.Areas.PGBuscador;
using PGNucleo.Controles;
using Xunit;
using static Pruebas.Usuario;
using R = Modulo_GestionRecursos.Properties.Resources;
using BR = Modulo_GestionRecursos.BuscadoresRecursos;
using TipoSistema = BD.REC_TipoRecurso.EnumTipoSistema;

namespace Pruebas;

/// <summary>Recursos por su código (leerlo, crearlo y asignarlo, buscador de tarjetas), buscadores de recursos y apartados.</summary>
public class PruebasCodigos
{
    /// <summary>Recursos del tipo con esos códigos en su configuración (una sola INSERT); el id del primero.</summary>
    static int ConCodigo(int idTipo, int? idPersona, params string[] codigos)
    {
        // All codes go into a single multi-row INSERT. Each row gets state -1, the code as serial
        // number, and a configuration XML whose root element is the type's ClaseXML name with the
        // code in CodigoRFID. For codes X1 and X2 this gives two value tuples joined by a comma.
        using (var dc = new BDDataContext())
        {
            // A null person becomes the SQL literal NULL, so the row is stored unassigned.
            string x = dc.REC_TipoRecursos.Single(t => t.ID == idTipo).ClaseXML, p = idPersona?.ToString() ?? "NULL";
            dc.ExecuteCommand("INSERT INTO REC_Recurso (IDTipoRecurso, IDTipoEstadoRecurso, NSerie, IDPersona, Configuracion) VALUES "
                + string.Join(",", codigos.Select(c => $"({idTipo}, -1, '{c}', {p}, '<{x}><CodigoRFID>{c}</CodigoRFID></{x}>')")));
            // Only the first code's ID is read back, matched by type and serial. Single throws if
            // no row or more than one row matches.
            return dc.REC_Recursos.Single(r => r.IDTipoRecurso == idTipo && r.NSerie == codigos[0]).ID;
        }
    }

    /// <summary>
    /// The code is upper-cased so that its lower-case form, used in the rules test, differs from
    /// the stored serial only by case.
    /// </summary>
    static string Codigo() => Unico("C").ToUpper();

    /// <summary>
    /// The last open form that is both visible and modal counts as the dialog on top. The value is
    /// null when there is none.
    /// </summary>
    static Form Arriba => Application.OpenForms.Cast<Form>().LastOrDefault(x => x.Visible && x.Modal);

    /// <summary>Modales que han cerrado los pasos: Luego espera a que su ShowDialog haya vuelto.</summary>
    static readonly HashSet<Form> Cerrados = new HashSet<Form>();

    /// <summary>
    /// The form on top is captured before paso runs and is recorded only when paso succeeds. The
    /// `|| true` keeps the result true even when the form was already in the set.
    /// </summary>
    static Func<bool> Cierra(Func<bool> paso) => () => Arriba is Form f && paso() && (Cerrados.Add(f) || true);

    /// <summary>Paso: con el diálogo arriba, actúa tras devolver el control (puede abrir otro modal).</summary>
    static Func<bool> Luego(Action<Form> accion) => () =>
    {
        // The step waits until the top modal is the one named PGDialogoModal and every form
        // recorded by Cierra reports IsDisposed.
        if (!(Arriba is Form f && f.Name == "PGDialogoModal" && Cerrados.All(x => x.IsDisposed)))
            return false;
        // The action is handed to Despues instead of running here, and the step reports itself as
        // taken straight away.
        Despues(() => accion(f));
        return true;
    };

    /// <summary>Paso: el lector (un teclado) escribe el código en FLeerTarjeta y pulsa Intro.</summary>
    static Func<bool> Leer(string codigo) => Cierra(() =>
    {
        // The step acts only when FLeerTarjeta is on top. Because it is wrapped in Cierra, the
        // reader dialog is then recorded as closed.
        if (!(Arriba is FLeerTarjeta f))
            return false;
        CampoCodigo(f).Text = codigo;
        // Clicking the accept button stands in for the Enter key that the reader sends.
        f.AcceptButton.PerformClick();
        return true;
    });

    static void Marcar(Form f, string casilla) => Buscar<CheckBox>(f, casilla).Checked = true;

    static void Tipo(Form f, int id)
    {
        ComboBox tipos = Buscar<ComboBox>(f, "_CBNuevoRecurso");
        // The combo items are ParCombo values holding a REC_TipoRecurso. Single fails if the type
        // is missing or listed twice.
        tipos.SelectedItem = tipos.Items.Cast<ParCombo>().Single(p => ((REC_TipoRecurso)p.Valor).ID == id);
    }

    static TextBox CampoCodigo(Form f) => Buscar<TextBox>(f, "_ECodigo");

    static DataGridView Rejilla(Form f) => Buscar<PGDataGridEnPanel>(f, "_DGVRecursos");

    static IEnumerable<DataGridViewRow> Filas(Form f) => Rejilla(f).Rows.Cast<DataGridViewRow>();

    /// <summary>
    /// The codes are sorted so that assertions do not depend on the grid's row order.
    /// </summary>
    static List<string> Codigos(Form f) => Filas(f).Select(r => (string)r.Cells["Col_Codigo"].Value).OrderBy(c => c).ToList();

    /// <summary>
    /// First throws if no row shows that code.
    /// </summary>
    static void Fila(Form f, string codigo) => Rejilla(f).CurrentCell = Filas(f).First(r => (string)r.Cells["Col_Codigo"].Value == codigo).Cells[0];

    /// <summary>Menú contextual de la rejilla: 1 abre la ficha del recurso, 2 la de la persona.</summary>
    static void Menu(Form f, int i)
    {
        // The menu is shown at a point of the grid and closed at once. Its item is then checked
        // and clicked, and it must be enabled for the selected row.
        ContextMenuStrip menu = Rejilla(f).ContextMenuStrip;
        menu.Show(Rejilla(f), 5, 5);
        menu.Close();
        Assert.True(menu.Items[i].Enabled);
        menu.Items[i].PerformClick();
    }

    /// <summary>
    /// The result is true when any open entity window named FEntidad_Recurso holds the resource
    /// with that ID.
    /// </summary>
    static bool Ficha(int id) => Application.OpenForms.OfType<PGVentanaEntidad>().Any(v => v.Name == "FEntidad_Recurso" && v.Entidad.ID == id);

    /// <summary>
    /// Both tests that use this text expect it after item 2 of the grid menu, the person's sheet.
    /// </summary>
    const string OtroModulo = "La ficha de este elemento pertenece a un módulo que no forma parte de este programa.";

    [Fact]
    public void LeerCodigoBuscarAbrirFichasYAsignar()
    {
        string c = Codigo();
        // c1 is an RFID card with no person. c2 is a MiFare card assigned to a new contact, and c3
        // is a DECT phone.
        int idTarjeta = ConCodigo((int)TipoSistema.TarjetaRFID, null, c + "1"), idPersona = NuevaPersona("TRA_Trabajador");
        ConCodigo((int)TipoSistema.TarjetaMiFare, NuevaPersona("CLI_Contacto"), c + "2");
        ConCodigo((int)TipoSistema.TelefonoDECT, null, c + "3");
        List<string> codigos = null, textos = new List<string>();
        using (var u = new Usuario())
        {
            u.Elegir("Recursos");
            // The steps run in this order. From the searcher, open the reader, which types c. In
            // the searcher, record the codes, open c2's person sheet, open c1's resource sheet,
            // tick assignment and pick a person. Then answer the module notice, choose the worker
            // in the person searcher and accept the searcher. Finally confirm the assignment with
            // Sí and close the last notice.
            u.Accion("Accion_LeerCodigoRFIDTarjeta", Luego(f => Pulsar(f, "_BLeerTarjeta")), Leer(c), Luego(f =>
            {
                codigos = Codigos(f);
                Fila(f, c + "2");
                Menu(f, 2);
                Fila(f, c + "1");
                Menu(f, 1);
                Marcar(f, "_CH_AsignarRecurso");
                Pulsar(f, "_BPersona");
            }), Responder("_BotonAceptar", textos), Cierra(ElegirEnBuscador(idPersona)),
                Luego(f => Pulsar(f, "_BotonAceptar")), Responder("_BotonSi", textos), Responder("_BotonAceptar"));
            // The resource sheet opened from the menu is still open while the Usuario is alive.
            Assert.True(Ficha(idTarjeta));
        }
        // Reading the partial code c lists all three resources, the DECT phone included. The card
        // searcher test lists only the two cards.
        Assert.Equal(new[] { c + "1", c + "2", c + "3" }, codigos);
        Assert.Equal(OtroModulo, textos[0]);
        // The second recorded text is the assignment question, which names the card's code.
        Assert.Contains(c + "1", textos[1]);
        using (var dc = new BDDataContext())
        {
            REC_HistoricoAsignacionRecurso h = dc.REC_HistoricoAsignacionRecursos.Single(x => x.IDRecurso == idTarjeta);
            // Exactly one assignment history row exists for the card. Both that row and the
            // resource itself carry the chosen worker.
            Assert.Equal(new int?[] { idPersona, idPersona }, new[] { h.IDPersona, h.REC_Recurso.IDPersona });
        }
    }

    [Fact]
    public void BuscarPorCodigo_Reglas_MasDe100_SinTipoOSinCodigo_CodigoRepetido()
    {
        string c = Codigo();
        // Range with the "000" format gives c000 to c099, and c itself is added. That makes 101
        // rows that all start with c.
        ConCodigo((int)TipoSistema.TarjetaRFID, null, Enumerable.Range(0, 100).Select(i => c + i.ToString("000")).Concat(new[] { c }).ToArray());
        var vistos = new List<object>();
        var textos = new List<string>();
        // One step is reused for all three notices. Each time it answers with Aceptar, records the
        // text and marks the notice as closed.
        Func<bool> aviso = Cierra(Responder("_BotonAceptar", textos));
        Action<Form> aceptar = f => Pulsar(f, "_BotonAceptar");
        using (var u = new Usuario())
        {
            u.Elegir("Recursos");
            u.Accion("Accion_LeerCodigoRFIDTarjeta", Luego(f =>
            {
                CampoCodigo(f).Text = c;
                // With 101 matches, the too-many-results button must be visible, while the grid
                // below must list only c.
                vistos.Add(Buscar<Button>(f, "_BDemasiadosResultados").Visible);
                vistos.Add(string.Join(",", Codigos(f)));
                Marcar(f, "_CH_CrearRecurso");
                aceptar(f);
            }), aviso, Luego(f => { Tipo(f, (int)TipoSistema.TarjetaRFID); CampoCodigo(f).Text = ""; aceptar(f); }), aviso,
                Luego(f => { CampoCodigo(f).Text = c.ToLower(); aceptar(f); }), aviso, Luego(f => Pulsar(f, "_BotonCancelar")));
        }
        Assert.Equal(new object[] { true, c }, vistos);
        // The third message is the actions error header, a colon, a blank line and the indented
        // CodigoExiste reason. So the lower-case code counts as an existing one.
        Assert.Equal(new[] { R.FBuscarRecursoPorCodigo_ParaCrearUnNuevoRecursoDebeSeleccionarUnTipoDe_Etc,
            R.FBuscarRecursoPorCodigo_ParaCrearUnNuevoRecursoDebeIntroducirElCodigoQ_Etc,
            R.Acciones_Apartado_SeHaProducidoUnErrorRealizandoLasAcciones + ":\n\n    " + R.FBuscarRecursoPorCodigo_CodigoExiste }, textos);
        // No attempt created anything, so c is still the serial of just one resource.
        using (var dc = new BDDataContext())
            Assert.Equal(1, dc.REC_Recursos.Count(r => r.NSerie == c));
    }

    [Fact]
    public void CrearRecursoYAsignarDesdeTrabajador()
    {
        string c = Codigo();
        int idPersona = NuevaPersona("TRA_Trabajador");
        var textos = new List<string>();
        using (var u = new Usuario())
        {
            // The worker is chosen in its section before running its action, so that action works
            // on that person.
            u.Elegir("Trabajadores", idPersona);
            u.Accion("Accion_CrearRecursoYAsignar_Trabajador", Luego(f =>
            {
                CampoCodigo(f).Text = c;
                Marcar(f, "_CH_CrearRecurso");
                Tipo(f, (int)TipoSistema.TarjetaMiFare);
                Pulsar(f, "_BotonAceptar");
            }), Responder("_BotonSi", textos), Responder("_BotonAceptar"));
        }
        // Exactly one text is recorded, the Sí question, and it mentions the new code.
        Assert.Contains(c, textos.Single());
        using (var dc = new BDDataContext())
        {
            REC_Recurso r = dc.REC_Recursos.Single(x => x.NSerie == c);
            // The created resource is assigned to the worker and starts in state -1.
            Assert.Equal(new object[] { -78, idPersona, -1 }, new object[] { r.IDTipoRecurso, r.IDPersona, r.IDTipoEstadoRecurso });
            // The code view must expose the typed code for the new resource.
            Assert.Contains(dc.VREC_CodigoRecursos, v => v.IDRecurso == r.ID && v.Codigo == c);
        }
    }

    [Fact]
    public void BuscadorDeTarjetas()
    {
        string c = Codigo();
        int idRfid = ConCodigo((int)TipoSistema.TarjetaRFID, NuevaPersona("TRA_Trabajador"), c + "1");
        ConCodigo((int)TipoSistema.TarjetaMiFare, null, c + "2");
        ConCodigo((int)TipoSistema.TelefonoDECT, null, c + "3");
        var textos = new List<string>();
        using (var u = new Usuario())
        {
            Buscar<ToolStrip>(u.Principal, "_Barra").Items["_BotonBuscadorTarjetas"].PerformClick();
            // DoEvents processes pending messages so that the searcher window exists before it is
            // looked up.
            Application.DoEvents();
            Form f = Application.OpenForms.OfType<FBuscadorTarjetas>().Single();
            CampoCodigo(f).Text = c;
            // The DECT phone c3 shares the prefix but is not listed here.
            Assert.Equal(new[] { c + "1", c + "2" }, Codigos(f));
            Fila(f, c + "1");
            // The answer step is registered before the menu clicks, because the person sheet
            // raises the module notice.
            AlEstarInactivo(Responder("_BotonAceptar", textos));
            Menu(f, 2);
            Menu(f, 1);
            Application.DoEvents();
            Assert.True(Ficha(idRfid));
        }
        Assert.Equal(new[] { OtroModulo }, textos);
    }

    /// <summary>El buscador devuelve esos valores en la columna.</summary>
    static void Es(PGConfigBuscador b, string columna, params int[] ids) =>
        Assert.Equal(ids, b.Buscar().Rows.Cast<DataRow>().Select(r => Convert.ToInt32(r[columna])));

    /// <summary>Da valor a un campo de búsqueda (como la pantalla).</summary>
    static PGConfigBuscador Con(PGConfigBuscador b, string campo, object valor, string propiedad = "Valor")
    {
        // First throws if the searcher has no field named campo.
        PGCampoBusqueda c = b.CamposBusqueda.First(x => x.Campo == campo);
        // The property is set by reflection on the field's runtime type, so any property name
        // works, such as Desde for a date lower bound. The same searcher is returned so calls can
        // be chained.
        c.GetType().GetProperty(propiedad).SetValue(c, valor);
        return b;
    }

    [Fact]
    public void BuscadoresDeRecursos()
    {
        // a is an RFID card and b is a vehicle tag. a is assigned to the worker and b to the
        // vehicle below.
        int idP = NuevaPersona("TRA_Trabajador"), idV = NuevoVehiculo(), idA = NuevoRecurso((int)TipoSistema.TarjetaRFID), idB = NuevoRecurso((int)TipoSistema.TagVehiculo);
        // a's incident is left open, and b's is created already finished.
        var inc = new[] { new REC_Incidencia { IDRecurso = idA, FechaInicio = DateTime.Now },
            new REC_Incidencia { IDRecurso = idB, FechaInicio = DateTime.Now, FechaFinalizacion = DateTime.Now } };
        REC_Recurso a, b;
        using (var dc = new BDDataContext())
        {
            a = dc.REC_Recursos.Single(r => r.ID == idA);
            b = dc.REC_Recursos.Single(r => r.ID == idB);
            AsignacionRecurso.AsignarRecursoPersona(a, dc.PAC_Personas.Single(p => p.ID == idP));
            AsignacionRecurso.AsignarRecursoVehiculo(dc.VIS_Vehiculos.Single(x => x.ID == idV), b);
            dc.REC_Incidencias.InsertAllOnSubmit(inc);
            dc.SubmitChanges();
        }
        string m = b.VIS_Vehiculo.Matricula;
        // One full resource search is passed as the table to the installable and parent searchers.
        DataTable tabla = Buscadores.DeRecursos().Buscar();
        Es(Con(BR.DarBuscadorRecursosAsignables(true, false, false, false, false), "NSerie", a.NSerie), "ID", idA);
        // Es with no IDs asserts an empty result. With these arguments, the assignable searcher
        // finds a by serial but not b.
        Es(Con(BR.DarBuscadorRecursosAsignables(true, false, false, false, false), "NSerie", b.NSerie), "ID");
        Es(BR.DarBuscadorRecursosAsignadosAPersonas(idP, "P"), "ID", idA);
        Es(BR.DarBuscadorRecursosAsignadosAVehiculo(idV, m), "ID", idB);
        Es(Con(BR.DarBuscadorRecursosInstalables(tabla), "NSerie", a.NSerie), "ID", idA);
        Es(Con(Con(BR.DarBuscadorRecursosPadre(tabla), "NSerie", b.NSerie), "IDTipoRecurso", (int)TipoSistema.TagVehiculo), "ID", idB);
        // With no resource given, the history searcher filtered by a's serial returns one row, in
        // the initial state -1.
        Es(Con(BR.DarBuscadorHistoricoEstado(null), "NSerie", a.NSerie), "IDTipoEstadoRecurso", -1);
        Es(Con(BR.DarBuscadorHistoricoEstado(a), "Fecha", DateTime.Today.AddDays(-5), "Desde"), "ID"); // la inicial es de hace 10 días
        Es(BR.DarBuscadorAsignacionesPersona(null, idP, "P"), "IDRecurso", idA);
        Es(BR.DarBuscadorAsignacionesPersona(idVehiculo: idV, matriculaVehiculo: m), "IDRecurso", idB);
        Es(BR.DarBuscadorAsignacionesPersona(a), "IDPersona", idP);
        Es(Con(BR.DarBuscadorAsignacionesPersona(), "Vehiculo", m), "IDRecurso", idB);
        // Passing true returns a's open incident, and passing false returns b's finished one.
        Es(BR.DarBuscadorIncidencias("T", "D", true, a), "ID", inc[0].ID);
        Es(BR.DarBuscadorIncidencias("T", "D", false, b), "ID", inc[1].ID);
        // b's only incident is finished, so filtering by b and Finalizada false returns nothing.
        Es(Con(Con(BR.DarBuscadorIncidencias("T", "D", false, null), "NSerie", b.NSerie), "Finalizada", false), "ID");
    }

    [Fact]
    public void ApartadosConSusListasYAcciones()
    {
        // The resource gets an open incident so that it also appears in the Incidencias section.
        int idR = NuevoRecurso((int)TipoSistema.TarjetaRFID), idV = NuevoVehiculo();
        using (var dc = new BDDataContext())
        {
            dc.REC_Incidencias.InsertOnSubmit(new REC_Incidencia { IDRecurso = idR, FechaInicio = DateTime.Now });
            dc.SubmitChanges();
        }
        // Apartado, un elemento de su lista, IDApartado de sus acciones
        var apartados = new (string, int, TiposApartado)[]
        {
            ("Recursos", idR, TiposApartado.REC_Recurso_Listado),
            ("Tipos de recurso", (int)TipoSistema.TarjetaRFID, TiposApartado.REC_TipoRecurso_Listado),
            ("Trabajadores", NuevaPersona("TRA_Trabajador"), TiposApartado.TRA_TB_TRA_Trabajador_Listado),
            ("Clientes", NuevaPersona("CLI_Cliente"), TiposApartado.CLI_TB_CLI_Cliente),
            ("Contactos", NuevaPersona("CLI_Contacto"), TiposApartado.NOM_TB_NOM_Contacto),
            ("Contratas", NuevaPersona("CTT_Empleado"), TiposApartado.CONTRATA_Contrata),
            ("Vehículos", idV, TiposApartado.VEHICULO_Vehiculo_Listado),
            ("Incidencias", idR, TiposApartado.REC_Apartado_Listado_Incidencias),
            ("Vehículos de contratas", NuevoVehiculo(true), TiposApartado.Vehiculo_Contrata_Listado),
        };
        using (var u = new Usuario())
        {
            ToolStrip barra = Buscar<ToolStrip>(u.Principal, "_Barra");
            // Each section is chosen with one of its elements selected before its toolbar is
            // inspected.
            foreach ((string nombre, int id, TiposApartado apartado) in apartados)
            {
                u.Elegir(nombre, id);
                // Drop-down items are replaced by their children, one level deep.
                var elementos = barra.Items.Cast<ToolStripItem>().SelectMany(i => i is ToolStripDropDownItem d ? d.DropDownItems.Cast<ToolStripItem>() : new[] { i });
                // Item names are resolved as type names in the module's assembly. Items with no
                // such type, such as plain buttons, drop out.
                var acciones = elementos.Select(i => typeof(Entidad_Recurso).Assembly.GetType("Modulo_GestionRecursos." + i.Name)).Where(t => t != null).ToList();
                // Every section except resource types must offer at least one module action.
                Assert.Equal(apartado != TiposApartado.REC_TipoRecurso_Listado, acciones.Count > 0);
                // Each action type is built with its parameterless constructor, and its IDApartado
                // must equal the section's value.
                Assert.All(acciones, t => Assert.Equal((int)apartado, ((PGAccionApartado)Activator.CreateInstance(t)).IDApartado));
                // Only the resource and resource-type listings show both the Nuevo and Abrir
                // buttons.
                Assert.Equal(apartado is TiposApartado.REC_TipoRecurso_Listado or TiposApartado.REC_Recurso_Listado, elementos.Count(i => i.Name is "_BotonNuevo" || i.Name is "_BotonAbrir") == 2);
            }
            // The list still in the main window comes from the last section chosen. It must not
            // include the vehicle created by the plain NuevoVehiculo call.
            Assert.DoesNotContain(idV, Buscar<PGBuscador>(u.Principal, "_Lista").Configuracion.Buscar().Rows.Cast<DataRow>().Select(r => (int)r["ID"]));
        }
    }
}
