/*
 * Integration tests that run the data context against the database. They check three things: an
 * inserted resource gets its identity and its first state-history row, an open incident makes a
 * resource count as in use, and deleting a resource removes the rows that hang from it and
 * detaches its children. Each test builds its own rows, with serial numbers made distinct per run,
 * and commits them with SubmitChanges. Where a test must prove what was stored rather than what
 * the first context still holds in memory, it re-reads through a fresh context.
 */
using System;
using System.Linq;
using BD;
using Xunit;
using TipoSistema = BD.REC_TipoRecurso.EnumTipoSistema;

namespace Pruebas
{
    /// <summary>
    /// Reglas de BD sobre las que descansa el módulo: el contexto a través del sustituto de SQL Server en MariaDB
    /// </summary>
    public class PruebasBD
    {
        /// <summary>
        /// Builds a resource of the given type, an RFID card by default, and gives it the state
        /// with ID -1 through NuevoEstadoRecurso. It then queues the resource for insertion.
        /// Nothing reaches the database until the caller submits, and the returned entity has no ID
        /// before that.
        /// </summary>
        private static REC_Recurso NuevoRecurso(BDDataContext dc, int idTipo = (int)TipoSistema.TarjetaRFID)
        {
            // The "N" format gives 32 hex digits with no dashes. Keeping 12 of them after the
            // three-letter prefix makes a 15-character serial that differs between runs.
            REC_Recurso recurso = new REC_Recurso { NSerie = "PBD" + Guid.NewGuid().ToString("N").Substring(0, 12) };
            recurso.REC_TipoRecurso = dc.REC_TipoRecursos.First(x => x.ID == idTipo);
            // The first state is dated one minute back so that it sorts strictly before any state
            // later set with DateTime.Now. The ordering by Fecha in the first test relies on this.
            recurso.NuevoEstadoRecurso(dc.REC_TipoEstadoRecursos.First(x => x.ID == -1), DateTime.Now.AddMinutes(-1), "Alta");
            dc.REC_Recursos.InsertOnSubmit(recurso);
            return recurso;
        }

        [Fact]
        public void Insercion_LeeSuIdentidad_YNuevoEstadoRecursoLoAnotaEnElHistorico()
        {
            int id;
            using (BDDataContext dc = new BDDataContext())
            {
                // The person is attached as a new entity, so the same SubmitChanges inserts the
                // person, the resource and the queued history row together.
                REC_Recurso recurso = NuevoRecurso(dc);
                recurso.PAC_Persona = new PAC_Persona { Nombre = "Ana", Apellidos = "Ruiz" };
                dc.SubmitChanges();
                // The generated identity is only readable after the submit has written it back
                // into the entity.
                id = recurso.ID;
                // There must be exactly one history row, the one queued by NuevoEstadoRecurso, and
                // it must now carry the resource's generated ID.
                Assert.True(id > 0 && recurso.REC_HistoricoEstadoRecursos.Single().IDRecurso == id);
                Assert.Equal("Ana Ruiz", recurso.PAC_Persona.NombreCompleto);
                // This second state change is dated now, after the initial one, and is committed
                // by the next submit.
                recurso.NuevoEstadoRecurso(dc.REC_TipoEstadoRecursos.First(x => x.ID == 1), DateTime.Now, "Puesta en marcha");
                dc.SubmitChanges();
            }
            // A new context is used so that the reads below come from stored rows and not from the
            // first context's cache.
            using (BDDataContext dc = new BDDataContext())
            {
                REC_Recurso recurso = dc.REC_Recursos.Single(x => x.ID == id);
                Assert.Equal("Activo", recurso.REC_TipoEstadoRecurso.Nombre);
                // Ordered by date, the history must hold the creation state and then state 1. The
                // current state above must be the last one set.
                Assert.Equal(new[] { -1, 1 }, recurso.REC_HistoricoEstadoRecursos.OrderBy(x => x.Fecha).Select(x => x.IDTipoEstadoRecurso));
                Assert.Equal("Puesta en marcha", recurso.REC_HistoricoEstadoRecursos.OrderBy(x => x.Fecha).Last().Observaciones);
            }
        }

        [Fact]
        public void RecursoConIncidenciaAbierta_EstaEnUso()
        {
            using (BDDataContext dc = new BDDataContext())
            {
                REC_Recurso recurso = NuevoRecurso(dc);
                dc.SubmitChanges();
                Assert.False(recurso.EstaEnUso(dc));
                // The incident has no end date, so it stays open after this submit.
                REC_Incidencia incidencia = new REC_Incidencia { FechaInicio = DateTime.Now, Contador = 1, IDTipoIncidencia = -1 };
                recurso.REC_Incidencias.Add(incidencia);
                dc.SubmitChanges();
                Assert.True(recurso.EstaEnUso(dc));
                // Setting an end date on the only incident is enough for the resource to stop
                // counting as in use.
                incidencia.FechaFinalizacion = DateTime.Now;
                dc.SubmitChanges();
                Assert.False(recurso.EstaEnUso(dc));
            }
        }

        [Fact]
        public void EliminarDeBD_EliminaLoQueCuelgaDelRecurso()
        {
            int id, idHijo;
            using (BDDataContext dc = new BDDataContext())
            {
                // The terminal is the parent and the reader is its child through
                // IDRecursoPadreREC_Recurso, so the deletion must deal with a dependent resource.
                REC_Recurso terminal = NuevoRecurso(dc, (int)TipoSistema.Terminal), lector = NuevoRecurso(dc, (int)TipoSistema.LectorZKTeco);
                lector.IDRecursoPadreREC_Recurso = terminal;
                PLA_Zona zona = new PLA_Zona { Nombre = "Entrada", IDTipoZona = (int)PLA_TipoZona.EnumTipoSistema.Puerta };
                // One zone serves as both origin and destination of the access row.
                terminal.ACC_Lector_ZonasAccesos.Add(new ACC_Lector_ZonasAcceso { PLA_Zona = zona, IDZonaDestinoPLA_Zona = zona });
                terminal.SAT_TerminalUltimaDescarga = new SAT_TerminalUltimaDescarga { FechaUltimaDescarga = DateTime.Now };
                // This incident is created already finished.
                terminal.REC_Incidencias.Add(new REC_Incidencia { FechaInicio = DateTime.Now, Contador = 1, FechaFinalizacion = DateTime.Now });
                terminal.REC_HistoricoAsignacionRecursos.Add(new REC_HistoricoAsignacionRecurso { Fecha = DateTime.Now, Observaciones = "Liberado" });
                dc.SubmitChanges();
                id = terminal.ID;
                idHijo = lector.ID;
            }
            using (BDDataContext dc = new BDDataContext())
            {
                // EliminarDeBD only queues the changes, and the following submit applies them.
                dc.REC_Recursos.Single(x => x.ID == id).EliminarDeBD(dc);
                dc.SubmitChanges();
                Assert.False(dc.REC_Recursos.Any(x => x.ID == id));
                // The child resource survives, with its parent link cleared.
                Assert.Null(dc.REC_Recursos.Single(x => x.ID == idHijo).IDRecursoPadre);
                // The sum is zero only if none of the five dependent tables keeps a row for the
                // deleted ID.
                Assert.Equal(0, dc.REC_HistoricoEstadoRecursos.Count(x => x.IDRecurso == id) + dc.REC_HistoricoAsignacionRecursos.Count(x => x.IDRecurso == id)
                    + dc.REC_Incidencias.Count(x => x.IDRecurso == id) + dc.ACC_Lector_ZonasAccesos.Count(x => x.IDRecurso == id)
                    + dc.SAT_TerminalUltimaDescargas.Count(x => x.IDRecurso == id));
            }
        }
    }
}
