using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using BD;
using Cliente;
using Modulo_GestionRecursos;
using ServidorAplicaciones;

namespace Pruebas
{
    /// <summary>
    /// El cliente tal como arranca (contenedor, servidor y ventana principal) y un usuario que lo maneja: elige
    /// apartados, filas y acciones, y contesta los diálogos cuando se abren (en Application.Idle).
    /// </summary>
    public sealed class Usuario : IDisposable
    {
        public readonly PGServidorAplicaciones Servidor = new PGServidorAplicaciones();
        public readonly ContenedorCliente Contenedor;
        public readonly FPrincipal Principal;

        public Usuario()
        {
            Contenedor = new ContenedorCliente(typeof(Entidad_Recurso).Assembly, Servidor);
            Principal = new FPrincipal(Contenedor);
            Principal.Show();
            Application.DoEvents();
        }

        public void Dispose()
        {
            // The list is copied first because disposing a form removes it from OpenForms during
            // enumeration. Every open form is disposed, not only those this instance created.
            foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
                f.Dispose();
        }

        /// <summary>Elige el apartado y, en su lista, la fila del elemento id.</summary>
        public void Elegir(string apartado, int? id = null)
        {
            ListBox apartados = Buscar<ListBox>(Principal, "_Apartados");
            // An unknown name gives -1, which leaves no apartado selected.
            apartados.SelectedIndex = apartados.FindStringExact(apartado);
            if (id != null)
                ElegirFila(Buscar<PGNucleo.PGBuscador>(Principal, "_Lista"), id.Value);
        }

        /// <summary>Pulsa la acción (por el nombre de su clase) en la barra de la ventana principal.</summary>
        public void Accion(string clase, params Func<bool>[] respuestas)
        {
            // Answers are queued before the click because the action may open a modal that blocks
            // PerformClick.
            AlEstarInactivo(respuestas);
            ToolStrip barra = Buscar<ToolStrip>(Principal, "_Barra");
            // Only one level of drop-down items is flattened, and a drop-down's own item is not a
            // candidate. Single throws on zero or several matches.
            barra.Items.Cast<ToolStripItem>()
                .SelectMany(i => i is ToolStripDropDownItem d ? d.DropDownItems.Cast<ToolStripItem>() : new[] { i })
                .Single(i => i.Name == clase).PerformClick();
            Application.DoEvents();
        }

        /// <summary>En cada Application.Idle prueba el paso actual; pasa al siguiente cuando devuelve true.</summary>
        public static void AlEstarInactivo(params Func<bool>[] pasos)
        {
            // Steps run strictly in order. On each idle only the head is tried, and a step
            // returning false is retried on the next idle. Idle also fires inside modal loops,
            // which is how the steps reach dialogs.
            var cola = new Queue<Func<bool>>(pasos);
            EventHandler h = null;
            h = (s, e) =>
            {
                if (cola.Count > 0 && cola.Peek()())
                    cola.Dequeue();
                // The handler unsubscribes once every step has passed. While any step keeps
                // returning false, it stays attached.
                if (cola.Count == 0)
                    Application.Idle -= h;
            };
            // With no steps, nothing is subscribed.
            if (cola.Count > 0)
                Application.Idle += h;
        }

        /// <summary>Último formulario visible con ese nombre.</summary>
        public static Form Abierto(string nombre) => Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Name == nombre && f.Visible);

        /// <summary>
        /// Searches all descendants. It throws if nothing matches, or if the first match is not a
        /// T.
        /// </summary>
        public static T Buscar<T>(Control raiz, string nombre) where T : Control => (T)raiz.Controls.Find(nombre, true).First();

        /// <summary>Paso: en el formulario abierto con ese nombre hace lo que se pide (false si aún no está abierto).</summary>
        public static Func<bool> En(string formulario, Action<Form> accion) => () =>
        {
            Form f = Abierto(formulario);
            if (f == null)
                return false;
            accion(f);
            return true;
        };

        /// <summary>Hace la acción tras devolver el control (puede abrir un modal), con un temporizador: BeginInvoke en Mono calla sus excepciones.</summary>
        public static void Despues(Action accion)
        {
            var t = new Timer { Interval = 1 };
            // The timer is disposed before the action runs, so it fires once even if the action
            // opens a modal or throws.
            t.Tick += (s, e) => { t.Dispose(); accion(); };
            t.Start();
        }

        /// <summary>Pulsa el botón de ese nombre dentro del control.</summary>
        public static void Pulsar(Control raiz, string boton) => Buscar<Button>(raiz, boton).PerformClick();

        /// <summary>Paso: pulsa el botón del formulario abierto con ese nombre.</summary>
        public static Func<bool> Pulsar(string formulario, string boton) => En(formulario, f => Pulsar(f, boton));

        /// <summary>Paso: contesta el mensaje (PGMessageBox) con "_BotonSi", "_BotonNo" o "_BotonAceptar", guardando su texto.</summary>
        public static Func<bool> Responder(string boton, List<string> textos = null) =>
            En("PGMessageBox", f => { textos?.Add(Buscar<Label>(f, "_Texto").Text); Pulsar(f, boton); });

        /// <summary>Paso: en el buscador modal elige la fila del elemento id y acepta.</summary>
        public static Func<bool> ElegirEnBuscador(int id) => En("PGBuscador", f =>
        {
            ElegirFila(Buscar<PGNucleo.PGBuscador>(f, "_Buscador"), id);
            Pulsar(f, "_BotonAceptar");
        });

        /// <summary>Busca (si aún no hay filas) y pone como fila actual la del elemento id.</summary>
        public static void ElegirFila(PGNucleo.PGBuscador buscador, int id)
        {
            // A search runs only when the grid is empty. Existing results are not refreshed, so an
            // id missing from them makes First throw.
            if (buscador.Resultados.Rows.Count == 0)
                buscador.Buscar();
            string campoID = string.IsNullOrEmpty(buscador.Configuracion.CampoID) ? "ID" : buscador.Configuracion.CampoID;
            DataGridViewRow fila = buscador.Resultados.Rows.Cast<DataGridViewRow>()
                .First(r => Convert.ToInt32(((DataRowView)r.DataBoundItem).Row[campoID]) == id);
            // The first visible cell is used because DataGridView refuses a hidden cell as
            // CurrentCell.
            buscador.Resultados.CurrentCell = fila.Cells.Cast<DataGridViewCell>().First(c => c.Visible);
            fila.Selected = true;
        }

        /// <summary>Datos de prueba: los crea cada prueba con nombres únicos.</summary>
        public static string Unico(string prefijo) => prefijo + Guid.NewGuid().ToString("N").Substring(0, 10);

        /// <summary>Crea un recurso del tipo dado (con su estado inicial) y devuelve su id.</summary>
        public static int NuevoRecurso(int idTipo, string nSerie = null)
        {
            using (var dc = new BDDataContext())
            {
                var r = new REC_Recurso { IDTipoRecurso = idTipo, NSerie = nSerie ?? Unico("R"), Descripcion = "Recurso de prueba" };
                dc.REC_Recursos.InsertOnSubmit(r);
                // Requires a REC_TipoEstadoRecursos row with ID -1; First throws if there is none.
                r.NuevoEstadoRecurso(dc.REC_TipoEstadoRecursos.First(x => x.ID == -1), DateTime.Now.AddDays(-10), "Alta");
                dc.SubmitChanges();
                // The ID is read after SubmitChanges, once the database has assigned it.
                return r.ID;
            }
        }

        /// <summary>Crea una persona con el papel dado (TRA_Trabajador, CLI_Cliente, CLI_Contacto o CTT_Empleado) y devuelve su id.</summary>
        public static int NuevaPersona(string papel, int? idUsuario = null)
        {
            using (var dc = new BDDataContext())
            {
                var p = new PAC_Persona { Nombre = Unico("N"), Apellidos = "Prueba" };
                switch (papel)
                {
                    case "TRA_Trabajador": p.TRA_Trabajador = new TRA_Trabajador { IDUsuario = idUsuario }; break;
                    case "CLI_Cliente": p.CLI_Cliente = new CLI_Cliente(); break;
                    case "CLI_Contacto": p.CLI_Contacto = new CLI_Contacto(); break;
                    // Any other papel, including a misspelt one, creates a CTT_Empleado.
                    default: p.CTT_Empleado = new CTT_Empleado(); break;
                }
                dc.PAC_Personas.InsertOnSubmit(p);
                dc.SubmitChanges();
                return p.ID;
            }
        }

        /// <summary>Crea un vehículo (de una contrata nueva si se pide) y devuelve su id.</summary>
        public static int NuevoVehiculo(bool deContrata = false)
        {
            using (var dc = new BDDataContext())
            {
                var v = new VIS_Vehiculo { Matricula = Unico("M") };
                if (deContrata)
                {
                    var c = new CTT_Contrata { Nombre = Unico("C") };
                    dc.CTT_Contratas.InsertOnSubmit(c);
                    // The contrata is submitted first so its ID exists before the vehicle
                    // references it. The two inserts are separate submits.
                    dc.SubmitChanges();
                    v.IDContrata = c.ID;
                }
                dc.VIS_Vehiculos.InsertOnSubmit(v);
                dc.SubmitChanges();
                return v.ID;
            }
        }
    }
}
