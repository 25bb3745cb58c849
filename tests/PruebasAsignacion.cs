/*
 * Drives the resource module's client the way a user would, then checks the database. Each test
 * creates its data directly, then inside a Usuario session calls Ejecutar, which selects an
 * element and runs an action whose dialogs are answered by the scripted steps, in order. The steps
 * from Responder add each dialog's text to textos, and Viendo adds the offered buscador rows to
 * ofrecidos, so both lists hold the whole test's history. xUnit creates a new instance for each
 * test, so both lists start empty.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using BD;
using PAComun.Clases.Recursos;
using Xunit;
using static Pruebas.Usuario;
using R = Modulo_GestionRecursos.Properties.Resources;
using TipoSistema = BD.REC_TipoRecurso.EnumTipoSistema;

namespace Pruebas
{
    /// <summary>Asignar y liberar recursos (desde Recursos y desde los apartados de personas y vehículos) y finalizar incidencias desde el cliente.</summary>
    public class PruebasAsignacion
    {
        /// <summary>
        /// These are the expected message texts; tests compare them with the dialog texts collected
        /// in textos.
        /// </summary>
        private static readonly string OK = R.ApartadoRecurso_RecursoAsignadoOK, Liberado = R.ApartadoRecurso_RecursoLiberadoOK,
            YaAsignado = R.ApartadoRecurso_AccionAsignarRecursoYaAsignado;
        private readonly List<string> textos = new List<string>();
        private readonly List<int> ofrecidos = new List<int>();
        /// <summary>
        /// The field is set by each test's using block, so Ejecutar works only inside that block.
        /// </summary>
        private Usuario u;
        /// <summary>
        /// These are properties, so each access builds a new step. The same name can therefore
        /// appear several times in one script.
        /// </summary>
        private Func<bool> Aceptar => Responder("_BotonAceptar", textos);
        private Func<bool> Si => Responder("_BotonSi", textos);
        private Func<bool> No => Responder("_BotonNo", textos);

        /// <summary>Persona y vehículo del recurso y de su último histórico de asignación; devuelve cuántos hay.</summary>
        private static int Comprobar(int idRecurso, int? persona, int? vehiculo)
        {
            // A fresh DataContext is used so that it sees what the client session wrote. One array
            // comparison shows all four values if the check fails. If there is no history,
            // FirstOrDefault gives null, so both expected values must be null and the count is 0.
            // For example, a card assigned once to person P expects {P, null, P, null} and returns
            // 1.
            using (var dc = new BDDataContext())
            {
                REC_Recurso r = dc.REC_Recursos.Single(x => x.ID == idRecurso);
                var h = dc.REC_HistoricoAsignacionRecursos.Where(x => x.IDRecurso == idRecurso).OrderByDescending(x => x.ID).ToList();
                Assert.Equal(new[] { persona, vehiculo, persona, vehiculo }, new[] { r.IDPersona, r.IDVehiculo, h.FirstOrDefault()?.IDPersona, h.FirstOrDefault()?.IDVehiculo });
                return h.Count;
            }
        }

        /// <summary>Recurso nuevo ya asignado a la persona o, si no se da, al vehículo.</summary>
        private static int Asignado(int idTipo, int? idPersona, int? idVehiculo = null)
        {
            // The assignment is done straight through AsignacionRecurso, bypassing the UI, and it
            // counts as one history row. When both idPersona and idVehiculo are given, only the
            // person is used.
            int id = NuevoRecurso(idTipo);
            using (var dc = new BDDataContext())
            {
                REC_Recurso r = dc.REC_Recursos.Single(x => x.ID == id);
                if (idPersona != null)
                    AsignacionRecurso.AsignarRecursoPersona(r, dc.PAC_Personas.Single(p => p.ID == idPersona), false);
                else
                    AsignacionRecurso.AsignarRecursoVehiculo(dc.VIS_Vehiculos.Single(v => v.ID == idVehiculo), r, false);
                dc.SubmitChanges();
            }
            return id;
        }

        private static Func<bool> Elegir(int id) => ElegirEnBuscador(id);

        /// <summary>Paso: anota las filas del buscador modal en ofrecidos y elige la del elemento id.</summary>
        private Func<bool> Viendo(int id) => En("PGBuscador", f =>
        {
            var b = Buscar<PGNucleo.PGBuscador>(f, "_Buscador");
            // If the grid is empty, the search is run first so that there are rows to record. IDs
            // are read from the CampoID column of the bound rows, which lets tests assert what the
            // buscador filters in or out.
            if (b.Resultados.Rows.Count == 0)
                b.Buscar();
            ofrecidos.AddRange(b.Resultados.Rows.Cast<DataGridViewRow>().Select(r => Convert.ToInt32(((DataRowView)r.DataBoundItem).Row[b.Configuracion.CampoID])));
            Elegir(id)();
        });

        private void Ejecutar(string apartado, int id, string accion, params Func<bool>[] pasos)
        {
            // This selects the element id in the apartado, then runs the action "Accion_" +
            // accion, with the steps consumed in the order given.
            u.Elegir(apartado, id);
            u.Accion("Accion_" + accion, pasos);
        }

        [Fact]
        public void AsignarRecursoATrabajador()
        {
            int idRecurso = NuevoRecurso((int)TipoSistema.TarjetaRFID), idPersona = NuevaPersona("TRA_Trabajador");
            using (u = new Usuario())
                Ejecutar("Recursos", idRecurso, "AsignarRecursoATrabajador", Elegir(idPersona), Aceptar);
            Assert.Equal(1, Comprobar(idRecurso, idPersona, null));
            Assert.Equal(new[] { OK }, textos);
        }

        [Fact]
        public void AsignarRecursoAVehiculo()
        {
            int idRecurso = NuevoRecurso((int)TipoSistema.TagVehiculo), idVehiculo = NuevoVehiculo();
            using (u = new Usuario())
                Ejecutar("Recursos", idRecurso, "AsignarRecursoAVehiculo", Elegir(idVehiculo), Aceptar);
            Assert.Equal(1, Comprobar(idRecurso, null, idVehiculo));
            Assert.Equal(new[] { OK }, textos);
        }

        /// <summary>Avisos y preguntas al asignar desde Recursos (cada rama una vez, en distintos tipos de persona).</summary>
        [Fact]
        public void ReglasAlAsignarDesdeRecursos()
        {
            // Each case gets its own person, vehicle and resource, so every rule branch starts
            // from known data.
            int cliente = NuevaPersona("CLI_Cliente"), contacto = NuevaPersona("CLI_Contacto"), empleado = NuevaPersona("CTT_Empleado"), vehiculo = NuevoVehiculo();
            int dect = NuevoRecurso((int)TipoSistema.TelefonoDECT), tarjeta = NuevoRecurso((int)TipoSistema.TarjetaRFID), deCliente = Asignado((int)TipoSistema.TarjetaRFID, cliente), deEmpleado = Asignado((int)TipoSistema.TarjetaRFID, empleado), tag = Asignado((int)TipoSistema.TagVehiculo, null, vehiculo);
            using (u = new Usuario())
            {
                // Tipo no asignable (DECT a cliente, tarjeta a vehículo): aviso
                Ejecutar("Recursos", dect, "AsignarRecursoACliente", Aceptar);
                Ejecutar("Recursos", tarjeta, "AsignarRecursoAVehiculo", Aceptar);
                // Ya asignado: pregunta; No lo deja, Sí lo asigna a la persona elegida
                Ejecutar("Recursos", deCliente, "AsignarRecursoAContacto", No);
                Ejecutar("Recursos", deCliente, "AsignarRecursoAContacto", Si, Elegir(contacto), Aceptar);
                // La misma persona o el mismo vehículo: se informa
                Ejecutar("Recursos", deEmpleado, "AsignarRecursoAContrata", Si, Elegir(empleado), Aceptar);
                Ejecutar("Recursos", tag, "AsignarRecursoAVehiculo", No);
                Ejecutar("Recursos", tag, "AsignarRecursoAVehiculo", Si, Elegir(vehiculo), Aceptar);
            }
            // The refused assignments leave both resources free, with no history rows.
            Assert.Equal(0, Comprobar(dect, null, null) + Comprobar(tarjeta, null, null));
            // The two rows are the setup assignment plus the reassignment to the contact that Sí
            // allowed. The refusal with No adds nothing.
            Assert.Equal(2, Comprobar(deCliente, contacto, null));
            // Reassigning to the same person or vehicle adds no row, so each contributes only its
            // setup row: 1+1.
            Assert.Equal(2, Comprobar(deEmpleado, empleado, null) + Comprobar(tag, null, vehiculo));
            // The entries follow the script: one warning for each refusal, "already assigned" for
            // each No, "already assigned" then the result for each Sí. That gives 10 texts.
            Assert.Equal(new[] { R.ApartadoRecurso_AccionAsignarNoATrabajadores, R.Acciones_Apartado_ElRecursoNoSePuedeAsignarAVehiculos,
                YaAsignado, YaAsignado, OK, YaAsignado, R.ApartadoRecurso_RecursoAsignadoMismaPersona,
                YaAsignado, YaAsignado, R.Acciones_Apartado_ElRecursoYaEstabaAsignadoAEseVehiculo }, textos);
        }

        /// <summary>Liberar de una persona, de un vehículo, y un recurso sin asignar (solo se informa).</summary>
        [Fact]
        public void LiberarRecurso()
        {
            int dePersona = Asignado((int)TipoSistema.TarjetaRFID, NuevaPersona("TRA_Trabajador")), deVehiculo = Asignado((int)TipoSistema.TagVehiculo, null, NuevoVehiculo()), libre = NuevoRecurso((int)TipoSistema.TarjetaRFID);
            using (u = new Usuario())
                foreach (int id in new[] { dePersona, deVehiculo, libre })
                    Ejecutar("Recursos", id, "LiberarRecurso", Aceptar);
            // Each release adds a history row with both fields null. dePersona and deVehiculo have
            // 2 rows each (assign plus release), and libre has 0, for a total of 4.
            Assert.Equal(4, Comprobar(dePersona, null, null) + Comprobar(deVehiculo, null, null) + Comprobar(libre, null, null));
            Assert.Equal(new[] { Liberado, Liberado, R.ModuloRecursos_RecursoNoAsignado }, textos);
        }

        [Fact]
        public void AsignarRecursoDesdeTrabajadores()
        {
            int trabajador = NuevaPersona("TRA_Trabajador"), tarjeta = NuevoRecurso((int)TipoSistema.TarjetaRFID), tag = NuevoRecurso((int)TipoSistema.TagVehiculo);
            using (u = new Usuario())
                Ejecutar("Trabajadores", trabajador, "AsignarRecursoATrabajadorDesdeTrabajador", Viendo(tarjeta), Aceptar);
            // The buscador opened from Trabajadores offers cards but not vehicle tags.
            Assert.Contains(tarjeta, ofrecidos);
            Assert.DoesNotContain(tag, ofrecidos);
            Assert.Equal(1, Comprobar(tarjeta, trabajador, null));
            Assert.Equal(new[] { OK }, textos);
        }

        /// <summary>Avisos y preguntas al asignar desde los apartados de personas y de vehículos.</summary>
        [Fact]
        public void ReglasAlAsignarDesdePersonasYVehiculos()
        {
            int cliente = NuevaPersona("CLI_Cliente"), contacto = NuevaPersona("CLI_Contacto"), empleado = NuevaPersona("CTT_Empleado");
            int v1 = NuevoVehiculo(), v2 = NuevoVehiculo();
            int tarjeta = Asignado((int)TipoSistema.TarjetaRFID, cliente), tagDePersona = Asignado((int)TipoSistema.TagVehiculo, cliente), tag = Asignado((int)TipoSistema.TagVehiculo, null, v1);
            using (u = new Usuario())
            {
                // Persona: la misma → aviso; otra → pregunta (No: sigue igual; Sí: cambia)
                Ejecutar("Clientes", cliente, "AsignarRecursoAClienteDesdeCliente", Elegir(tarjeta), Aceptar);
                Ejecutar("Contactos", contacto, "AsignarRecursoAContactoDesdeContacto", Elegir(tarjeta), No);
                Ejecutar("Contratas", empleado, "AsignarRecursoAContrataDesdeContrata", Elegir(tarjeta), Si, Aceptar);
                // Vehículo: de una persona → pregunta (No); el mismo → aviso; otro → pregunta (Sí: cambia)
                Ejecutar("Vehículos", v2, "AsignarRecursoAVehiculoDesdeVehiculo", Elegir(tagDePersona), No);
                Ejecutar("Vehículos", v1, "AsignarRecursoAVehiculoDesdeVehiculo", Elegir(tag), Aceptar);
                Ejecutar("Vehículos", v2, "AsignarRecursoAVehiculoDesdeVehiculo", Elegir(tag), Si, Aceptar);
            }
            // The card has 2 rows: the setup to cliente plus the change to empleado. The
            // same-person attempt and the refused contacto attempt add none.
            Assert.Equal(2, Comprobar(tarjeta, empleado, null));
            // tagDePersona keeps its single setup row after No. tag has its setup row to v1 plus
            // the change to v2. That gives 1+2=3.
            Assert.Equal(3, Comprobar(tagDePersona, cliente, null) + Comprobar(tag, null, v2));
            Assert.Equal(new[] { R.ApartadoRecurso_RecursoAsignadoMismaPersona, YaAsignado, YaAsignado, OK, YaAsignado,
                "El recurso seleccionado ya está asignado al vehículo seleccionado",
                "El recurso seleccionado está ya asignado a otro vehículo. \n¿Desea cambiar la asignación al vehículo seleccionado?", OK }, textos);
        }

        [Fact]
        public void LiberarRecursoDesdeTrabajadores()
        {
            int trabajador = NuevaPersona("TRA_Trabajador"), suyo = Asignado((int)TipoSistema.TarjetaRFID, trabajador);
            Asignado((int)TipoSistema.TarjetaRFID, NuevaPersona("TRA_Trabajador"));
            using (u = new Usuario())
                Ejecutar("Trabajadores", trabajador, "LiberarRecursoDesdeTrabajador", Viendo(suyo), Aceptar);
            // Only the worker's own resource is offered, even though another worker also holds a
            // card.
            Assert.Equal(new[] { suyo }, ofrecidos);
            Assert.Equal(2, Comprobar(suyo, null, null));
            Assert.Equal(new[] { Liberado }, textos);
        }

        /// <summary>Asignar (solo recursos asignables a vehículos) y liberar desde ambos apartados de vehículos.</summary>
        [Fact]
        public void AsignarYLiberarDesdeVehiculos()
        {
            int vehiculo = NuevoVehiculo(true), tag = NuevoRecurso((int)TipoSistema.TagVehiculo), tarjeta = NuevoRecurso((int)TipoSistema.TarjetaRFID);
            using (u = new Usuario())
            {
                Ejecutar("Vehículos", vehiculo, "AsignarRecursoAVehiculoDesdeVehiculo", Viendo(tag), Aceptar);
                Ejecutar("Vehículos de contratas", vehiculo, "LiberarRecursoDesdeVehiculoContrata", Elegir(tag), Aceptar);
                Ejecutar("Vehículos de contratas", vehiculo, "AsignarRecursoAVehiculoDesdeVehiculoContrata", Elegir(tag), Aceptar);
                Ejecutar("Vehículos", vehiculo, "LiberarRecursoDesdeVehiculo", Elegir(tag), Aceptar);
            }
            // The four rows are assign, release, assign, release, and the last one leaves the tag
            // free.
            Assert.Equal(4, Comprobar(tag, null, null));
            Assert.Contains(tag, ofrecidos);
            Assert.DoesNotContain(tarjeta, ofrecidos);
            Assert.Equal(new[] { OK, Liberado, OK, Liberado }, textos);
        }

        /// <summary>Se ofrecen las abiertas del recurso; No no cambia nada; Sí finaliza la elegida ahora, por el trabajador del usuario.</summary>
        [Fact]
        public void FinalizarIncidencias()
        {
            int idRecurso = NuevoRecurso((int)TipoSistema.TelefonoDECT);
            List<REC_Incidencia> inc;
            using (var dc = new BDDataContext())
            {
                // The same 1 is the IDUsuario that the final assertion expects of the worker who
                // finalizes.
                NuevaPersona("TRA_Trabajador", 1);
                // d runs from 1 to 3, giving start dates two days ago, one day ago and now. Only
                // inc[0] is finished, so inc[1] and inc[2] are the open ones.
                inc = Enumerable.Range(1, 3).Select(d => new REC_Incidencia { IDRecurso = idRecurso, FechaInicio = DateTime.Now.AddDays(d - 3), Contador = 1 }).ToList();
                inc[0].FechaFinalizacion = DateTime.Now;
                dc.REC_Incidencias.InsertAllOnSubmit(inc);
                dc.SubmitChanges();
            }
            using (u = new Usuario())
            {
                // Only this run records offered rows (Viendo). ofrecidos therefore shows the open
                // incidents in the order offered: inc[2], which started last, before inc[1].
                Ejecutar("Incidencias", idRecurso, "GestionIncidencias", Viendo(inc[2].ID), No);
                Ejecutar("Incidencias", idRecurso, "GestionIncidencias", Elegir(inc[1].ID), Si);
            }
            Assert.Equal(new[] { inc[2].ID, inc[1].ID }, ofrecidos);
            Assert.Equal(new[] { R.ApartadoRecurso_PreguntaFinalizarIncidencias, R.ApartadoRecurso_PreguntaFinalizarIncidencias }, textos);
            using (var dc = new BDDataContext())
            {
                // The incidents are re-read in a new context, because the inserted objects do not
                // reflect the client's changes.
                inc = dc.REC_Incidencias.Where(i => i.IDRecurso == idRecurso).OrderBy(i => i.ID).ToList();
                // The finishing time must fall within the last minute. inc[2], answered with No,
                // must still be open.
                Assert.InRange(inc[1].FechaFinalizacion.Value, DateTime.Now.AddMinutes(-1), DateTime.Now);
                Assert.Equal(1, dc.TRA_Trabajadors.Single(x => x.IDPersona == inc[1].IDTrabajadorFinalizador).IDUsuario);
                Assert.Null(inc[2].FechaFinalizacion);
            }
        }
    }
}
