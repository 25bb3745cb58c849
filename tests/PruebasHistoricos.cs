using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using BD;
using PGNucleo;
using Xunit;
using R = Modulo_GestionRecursos.Properties.Resources;
using TipoSistema = BD.REC_TipoRecurso.EnumTipoSistema;

namespace Pruebas
{
    // Históricos de asignaciones y estados, cambio de estado, incidencias, recursos de personas y vehículos.
    public class PruebasHistoricos
    {
        // Filas de la rejilla del informe que abre la acción sobre el elemento del apartado.
        private static List<DataRow> Informe(string apartado, int id, string accion)
        {
            // Rows are gathered inside the viewer callback and are only complete once the action
            // has run, so the list is returned after the user session is disposed.
            var filas = new List<DataRow>();
            using (var u = new Usuario())
            {
                u.Elegir(apartado, id);
                u.Accion(accion, Usuario.En("PGVisorInformes", f =>
                {
                    // Reads the DataRow behind each grid row, so the assertions use column names
                    // rather than what the grid displays.
                    filas.AddRange(((PGVisorInformes)f).Buscador.Resultados.Rows.Cast<DataGridViewRow>().Select(r => ((DataRowView)r.DataBoundItem).Row));
                    // Closing the viewer is what lets the action finish.
                    Usuario.Pulsar(f, "_BotonCerrar");
                }));
            }
            return filas;
        }

        // Asigna el recurso (a persona, a vehículo o a nadie) hace tantos días.
        private static void Asignacion(int idRecurso, int dias, int? idPersona, int? idVehiculo = null)
        {
            using (var dc = new BDDataContext())
            {
                var r = dc.REC_Recursos.Single(x => x.ID == idRecurso);
                (r.IDPersona, r.IDVehiculo) = (idPersona, idVehiculo);
                // The entry is dated today minus dias, for example dias 5 gives five days ago at
                // midnight.
                r.REC_HistoricoAsignacionRecursos.Add(new REC_HistoricoAsignacionRecurso { Fecha = DateTime.Today.AddDays(-dias), IDPersona = idPersona, IDVehiculo = idVehiculo });
                dc.SubmitChanges();
            }
        }

        // Recurso con su alta (Nuevo, hace 10 días), Activo hace 5 y Averiado hace 2.
        private static int RecursoConEstados()
        {
            int id = Usuario.NuevoRecurso((int)TipoSistema.TarjetaRFID);
            using (var dc = new BDDataContext())
            {
                var r = dc.REC_Recursos.Single(x => x.ID == id);
                // The second entry is later than the first, so the current state ends up as 2
                // (Averiado), as the tests expect.
                r.NuevoEstadoRecurso(dc.REC_TipoEstadoRecursos.Single(x => x.ID == 1), DateTime.Today.AddDays(-5), "E1");
                r.NuevoEstadoRecurso(dc.REC_TipoEstadoRecursos.Single(x => x.ID == 2), DateTime.Today.AddDays(-2), "E2");
                dc.SubmitChanges();
            }
            return id;
        }

        // Histórico de estados ("estado/días atrás/observaciones") y el estado actual ("=estado").
        private static string[] Historico(int id)
        {
            using (var dc = new BDDataContext())
            {
                var r = dc.REC_Recursos.Single(x => x.ID == id);
                // Days back are counted on the date part only, so an entry from five days ago at
                // any hour gives "1/5/E1". The trailing "=" item lets the tests check that the
                // current state follows the history.
                return r.REC_HistoricoEstadoRecursos.OrderBy(x => x.Fecha).Select(x => $"{x.IDTipoEstadoRecurso}/{(DateTime.Today - x.Fecha.Date).Days}/{x.Observaciones}")
                    .Concat(new[] { "=" + r.IDTipoEstadoRecurso }).ToArray();
            }
        }

        // Control de ese nombre en el último diálogo modal abierto, o null.
        private static T EnDialogo<T>(string nombre, out Form f) where T : Control =>
            (f = Usuario.Abierto("PGDialogoModal"))?.Controls.Find(nombre, true).FirstOrDefault() as T;

        // Paso: en el cambio de estado (cargado) elige estado (si se da), fecha y observaciones, y acepta.
        private static Func<bool> Estado(string estado, int dias, string observaciones = "", List<string> ofrecidos = null) => () =>
        {
            // An empty combo means the dialog isn't loaded yet, so the step reports false without
            // acting.
            var combo = EnDialogo<ComboBox>("IDTipoEstadoRecurso", out Form f);
            if (combo == null || combo.Items.Count == 0)
                return false;
            // The offered states are recorded before anything is selected. Cast<string> assumes
            // the items are plain strings.
            ofrecidos?.AddRange(combo.Items.Cast<string>());
            // A null state keeps the dialog's own selection and changes only the date.
            if (estado != null)
                combo.SelectedItem = estado;
            Usuario.Buscar<DateTimePicker>(f, "Fecha").Value = DateTime.Today.AddDays(-dias);
            Usuario.Buscar<TextBox>(f, "Observaciones").Text = observaciones;
            Usuario.Pulsar(f, "_BotonAceptar");
            return true;
        };

        // Paso: si el cambio de estado sigue abierto, guarda el error de la fecha y cancela (si no, null).
        private static Func<bool> ErrorFecha(List<string> errores) => () =>
        {
            // If the dialog has already closed after accepting, a null is added. A null entry
            // therefore means the date was accepted.
            var gc = EnDialogo<GestorClase>("_GC", out Form f);
            errores.Add(gc?["Fecha"].Error);
            if (gc != null)
                Usuario.Pulsar(f, "_BotonCancelar");
            return true;
        };

        // Paso: en la gestión del histórico (cargada) elige la fila y pulsa el botón (después: abre otro modal).
        private static Func<bool> EnHistorico(int fila, string boton) => () =>
        {
            var rejilla = EnDialogo<DataGridView>("_DGVHistorico", out Form f);
            // The row index must already exist in the grid, otherwise the step is not ready.
            if (rejilla == null || rejilla.Rows.Count <= fila)
                return false;
            rejilla.CurrentCell = rejilla.Rows[fila].Cells[0];
            // The click is deferred because the button opens another modal dialog that would block
            // this step.
            Usuario.Despues(() => Usuario.Buscar<ToolStrip>(f, "_Barra").Items[boton].PerformClick());
            return true;
        };

        private static readonly Func<bool> AceptarHistorico = () =>
        {
            // Accepts only once the history dialog is on top again.
            if (EnDialogo<DataGridView>("_DGVHistorico", out Form f) == null)
                return false;
            Usuario.Pulsar(f, "_BotonAceptar");
            return true;
        };

        [Fact]
        public void HistoricoAsignacionesDelRecurso()
        {
            // The resource goes to the person 5 days ago, to the vehicle 3 days ago, and is
            // released 1 day ago.
            int idRecurso = Usuario.NuevoRecurso((int)TipoSistema.TarjetaRFID), idPersona = Usuario.NuevaPersona("TRA_Trabajador"), idVehiculo = Usuario.NuevoVehiculo();
            Asignacion(idRecurso, 5, idPersona);
            Asignacion(idRecurso, 3, null, idVehiculo);
            Asignacion(idRecurso, 1, null);
            // The last character of each key is the first letter of whichever of the two name
            // columns is filled.
            List<DataRow> filas = Informe("Recursos", idRecurso, "Accion_HistoricoAsignaciones");
            // La liberación no es una asignación; cada asignación acaba con la fila siguiente del recurso
            Assert.Equal(new[] { $"{idPersona}//{DateTime.Today.AddDays(-3)}/N", $"/{idVehiculo}/{DateTime.Today.AddDays(-1)}/M" },
                filas.OrderBy(f => f["Fecha"]).Select(f => $"{f["IDPersona"]}/{f["IDVehiculo"]}/{f["FechaFin"]}/{(f["NombreCompleto"] + "" + f["Vehiculo"])[0]}"));
        }

        [Fact]
        public void CambiarEstado()
        {
            int idRecurso = Usuario.NuevoRecurso((int)TipoSistema.TarjetaRFID);
            var ofrecidos = new List<string>();
            using (var u = new Usuario())
            {
                u.Elegir("Recursos", idRecurso);
                u.Accion("Accion_CambioEstado", Estado("Averiado", 1, "Se ha caído", ofrecidos));
            }
            Assert.Equal(new[] { "Activo", "Averiado", "Baja", "En reparación" }, ofrecidos); // el actual (Nuevo) no se ofrece
            // "-1/10/Alta" is the entry the new resource starts with. The change adds state 2 one
            // day back, and the current state becomes 2.
            Assert.Equal(new[] { "-1/10/Alta", "2/1/Se ha caído", "=2" }, Historico(idRecurso));
        }

        [Fact]
        public void GestionarHistoricoEstado()
        {
            int idRecurso = RecursoConEstados();
            // The edit at index 2 must run before the deletion at index 1. Deleting first would
            // leave only two rows, and index 2 would no longer exist.
            using (var u = new Usuario())
            {
                u.Elegir("Recursos", idRecurso);
                // Se edita la última entrada (Averiado → En reparación, un día después) y se elimina la de en medio (Activo)
                u.Accion("Accion_GestionarHistoricoEstado", EnHistorico(2, "_BotonEditar"), Estado("En reparación", 1, "Al taller"),
                    EnHistorico(1, "_BotonEliminar"), Usuario.Responder("_BotonSi"), AceptarHistorico);
            }
            Assert.Equal(new[] { "-1/10/Alta", "3/1/Al taller", "=3" }, Historico(idRecurso)); // el estado actual sigue a la última entrada
        }

        [Fact]
        public void CambioYGestionDeEstado_LimitesDeFechaYPrimeraEntrada()
        {
            int idRecurso = RecursoConEstados();
            List<string> errores = new List<string>(), avisos = new List<string>();
            DateTime? limite = null; // el aviso se espera 3 s: si la entrada se eliminara, no lo habría
            // limite is set the first time the step runs and is then reused, so the 3 s count from
            // then and not from when the lambda was created.
            Func<bool> avisoSiLoHay = () => Usuario.Responder("_BotonAceptar", avisos)() || DateTime.Now > (limite ?? (limite = DateTime.Now.AddSeconds(3)));
            using (var u = new Usuario())
            {
                u.Elegir("Recursos", idRecurso);
                // Un cambio de estado anterior al último (hace 2 días) no se admite
                u.Accion("Accion_CambioEstado", Estado("Activo", 3), ErrorFecha(errores));
                // Una entrada editada no sale de entre sus vecinas (hace 10 y 2 días); la primera guardada no se elimina
                u.Elegir("Recursos", idRecurso);
                // Row 0 is the oldest entry (Alta) and row 1 is the middle one, at 5 days.
                u.Accion("Accion_GestionarHistoricoEstado",
                    EnHistorico(1, "_BotonEditar"), Estado(null, 1), ErrorFecha(errores),
                    EnHistorico(1, "_BotonEditar"), Estado(null, 11), ErrorFecha(errores),
                    EnHistorico(0, "_BotonEliminar"), Usuario.Responder("_BotonSi"), avisoSiLoHay, AceptarHistorico);
            }
            // One error per attempt: a change dated 3 days back falls before the latest entry at
            // 2. The middle entry edited to 1 day lands after its neighbour at 2, and edited to 11
            // days lands before its neighbour at 10.
            Assert.Equal(new[] { R.ApartadoRecurso_FechaNoPermitida, R.ApartadoRecurso_FechaNoPermitida, R.ApartadoRecurso_FechaNoPermitida }, errores);
            Assert.Equal(new[] { R.ApartadorRecurso_AccionGestionarEstadoEliminarPrimeraEntrada }, avisos);
            // Nothing was saved, so all three entries and the current state are unchanged.
            Assert.Equal(new[] { "-1/10/Alta", "1/5/E1", "2/2/E2", "=2" }, Historico(idRecurso));
        }

        [Fact]
        public void HistoricoEstadoInforme()
        {
            List<DataRow> filas = Informe("Recursos", RecursoConEstados(), "Accion_HistoricoEstado");
            // The order is the report's own, newest first. The test does not sort.
            Assert.Equal(new[] { "Averiado/E2", "Activo/E1", "Nuevo/Alta" }, filas.Select(f => f["EstadoRecurso"] + "/" + f["Observaciones"]));
        }

        [Fact]
        public void ListadoIncidencias()
        {
            int idRecurso = Usuario.NuevoRecurso((int)TipoSistema.TarjetaRFID), idTrabajador = Usuario.NuevaPersona("TRA_Trabajador");
            using (var dc = new BDDataContext())
            {
                dc.REC_Incidencias.InsertOnSubmit(new REC_Incidencia { IDRecurso = idRecurso, IDTipoIncidencia = -1, FechaInicio = DateTime.Today.AddDays(-3), Observaciones = "Abierta" });
                dc.REC_Incidencias.InsertOnSubmit(new REC_Incidencia { IDRecurso = idRecurso, IDTipoIncidencia = -2, FechaInicio = DateTime.Today.AddDays(-6), Observaciones = "Cerrada",
                    FechaFinalizacion = DateTime.Today.AddDays(-4), IDTrabajadorFinalizador = idTrabajador });
                dc.SubmitChanges();
            }
            List<DataRow> filas = Informe("Recursos", idRecurso, "Accion_ListadoIncidencias");
            // The open incidence has no finalizer, so its name is null and its key ends in an
            // empty string.
            Assert.Equal(new[] { "Abierta/Batería baja/", "Cerrada/Sin comunicación/N" },
                filas.Select(f => f["Observaciones"] + "/" + f["NombreTipoIncidencia"] + "/" + (f["NombreCompleto"] as string)?.Substring(0, 1)));
        }

        [Fact]
        public void RecursosEHistoricoDePersonasYVehiculos()
        {
            // Apartado, papel (V: vehículo, VC: de una contrata) y sufijo de sus acciones
            foreach (var (apartado, papel, sufijo) in new[] { ("Trabajadores", "TRA_Trabajador", "Trabajador"), ("Clientes", "CLI_Cliente", "Cliente"),
                ("Contactos", "CLI_Contacto", "Contacto"), ("Contratas", "CTT_Empleado", "Contrata"), ("Vehículos", "V", "Vehiculo"), ("Vehículos de contratas", "VC", "VehiculoContrata") })
            {
                // Roles starting with "V" create vehicles, and "VC" creates a contractor's
                // vehicle.
                bool vehiculo = papel.StartsWith("V");
                int id = !vehiculo ? Usuario.NuevaPersona(papel) : Usuario.NuevoVehiculo(papel == "VC");
                int antiguo = Usuario.NuevoRecurso((int)TipoSistema.TarjetaRFID), actual = Usuario.NuevoRecurso((int)TipoSistema.TarjetaRFID);
                // Tuvo uno (liberado hace 2 días) y tiene otro
                foreach (var (r, dias) in new[] { (antiguo, 4), (actual, 1) })
                    Asignacion(r, dias, vehiculo ? null : (int?)id, vehiculo ? (int?)id : null);
                // The old resource is released 2 days back and the current one stays assigned.
                // Only the current one is listed as associated, while the history shows both, the
                // current one with no end date.
                Asignacion(antiguo, 2, null);
                var recursos = Informe(apartado, id, "Accion_ListadoRecursosAsociados" + sufijo);
                Assert.Equal(new[] { actual }, recursos.Select(f => (int)f["ID"]));
                var historico = Informe(apartado, id, "Accion_HistoricoAsignaciones" + sufijo);
                Assert.Equal(new[] { $"{actual}/", $"{antiguo}/{DateTime.Today.AddDays(-2)}" }, historico.Select(f => f["IDRecurso"] + "/" + f["FechaFin"]));
            }
        }
    }
}
