using System;
using System.Linq;
using BD;
using Xunit;

namespace Pruebas
{
    /// <summary>
    /// Reglas de BD sobre las que descansan los trabajos: el contexto a través del sustituto de SQL Server en MariaDB
    /// </summary>
    public class PruebasBD
    {
        private static REC_Recurso NuevoRecurso(BDDataContext dc, int idTipo = -2)
        {
            REC_Recurso recurso = new REC_Recurso { NSerie = "PBD" + Guid.NewGuid().ToString("N").Substring(0, 12) };
            recurso.REC_TipoRecurso = dc.REC_TipoRecursos.First(x => x.ID == idTipo);
            recurso.NuevoEstadoRecurso(dc.REC_TipoEstadoRecursos.First(x => x.ID == -1), DateTime.Now.AddMinutes(-1), "Alta");
            dc.REC_Recursos.InsertOnSubmit(recurso);
            return recurso;
        }

        [Fact]
        public void ConsultasConTop_LeenLasFilasDeSistema()
        {
            using (BDDataContext dc = new BDDataContext())
            {
                foreach (int id in new[] { -1, -2, -3, -31, -78, -84, -85, -100, -101, -102, -4, -5 })
                    Assert.Equal(id, (int)dc.REC_TipoRecursos.FirstOrDefault(x => x.ID == id).TipoSistema);
                REC_TipoRecurso tarjeta = dc.REC_TipoRecursos.FirstOrDefault(x => x.ID == (int)REC_TipoRecurso.EnumTipoSistema.TarjetaRFID);
                Assert.True(tarjeta.ClaseXML == "Dispositivo_RFID" && tarjeta.AsignableATrabajador && tarjeta.PAC_Imagen.Imagen.Length > 0);
                Assert.Equal("Nuevo", dc.REC_TipoEstadoRecursos.FirstOrDefault(x => x.ID == -1).Nombre);
                Assert.Equal("Puerta", dc.PLA_TipoZonas.FirstOrDefault(x => x.ID == (int)PLA_TipoZona.EnumTipoSistema.Puerta).Nombre);
                REC_TipoRecurso terminal = dc.REC_TipoRecursos.First(x => x.ID == -5).ListaTiposRecursoPadre.Single();
                Assert.True(terminal.TipoSistema == REC_TipoRecurso.EnumTipoSistema.Terminal && terminal.PermiteRecursosHijos);
            }
        }

        [Fact]
        public void SubconsultaConTop_YVistaDeCodigos()
        {
            using (BDDataContext dc = new BDDataContext())
            {
                REC_Recurso recurso = NuevoRecurso(dc);
                recurso.Configuracion = "<Dispositivo_RFID><CodigoRFID>" + recurso.NSerie + "</CodigoRFID></Dispositivo_RFID>";
                recurso.NuevoEstadoRecurso(dc.REC_TipoEstadoRecursos.First(x => x.ID == 2), DateTime.Now, "Avería");
                dc.SubmitChanges();
                Assert.Equal(-2, dc.VREC_CodigoRecursos.Single(x => x.Codigo == recurso.NSerie).IDTipoRecurso);

                dc.Connection.Open();
                var comando = dc.Connection.CreateCommand();
                comando.CommandText = "SELECT r.[NSerie], (SELECT TOP 1 h.IDTipoEstadoRecurso FROM REC_HistoricoEstadoRecurso h " +
                                      "WHERE h.IDRecurso = r.ID ORDER BY h.Fecha DESC) AS Ultimo FROM REC_Recurso r WHERE r.ID = " + recurso.ID;
                using (var lector = comando.ExecuteReader())
                {
                    Assert.True(lector.Read());
                    Assert.Equal(2, Convert.ToInt32(lector["Ultimo"]));
                }
            }
        }

        [Fact]
        public void Insercion_LeeSuIdentidad_YNuevoEstadoRecursoLoAnotaEnElHistorico()
        {
            int id;
            using (BDDataContext dc = new BDDataContext())
            {
                REC_Recurso recurso = NuevoRecurso(dc);
                recurso.PAC_Persona = new PAC_Persona { Nombre = "Ana", Apellidos = "Ruiz" };
                dc.SubmitChanges();
                id = recurso.ID;
                Assert.True(id > 0 && recurso.REC_HistoricoEstadoRecursos.Single().IDRecurso == id);
                Assert.Equal("Ana Ruiz", recurso.PAC_Persona.NombreCompleto);
                recurso.NuevoEstadoRecurso(dc.REC_TipoEstadoRecursos.First(x => x.ID == 1), DateTime.Now, "Puesta en marcha");
                dc.SubmitChanges();
            }
            using (BDDataContext dc = new BDDataContext())
            {
                REC_Recurso recurso = dc.REC_Recursos.Single(x => x.ID == id);
                Assert.Equal("Activo", recurso.REC_TipoEstadoRecurso.Nombre);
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
                REC_Incidencia incidencia = new REC_Incidencia { FechaInicio = DateTime.Now, Contador = 1, IDTipoIncidencia = -1 };
                recurso.REC_Incidencias.Add(incidencia);
                dc.SubmitChanges();
                Assert.True(recurso.EstaEnUso(dc));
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
                REC_Recurso terminal = NuevoRecurso(dc, -4), lector = NuevoRecurso(dc, -5);
                lector.IDRecursoPadreREC_Recurso = terminal;
                PLA_Zona zona = new PLA_Zona { Nombre = "Entrada", IDTipoZona = -1 };
                terminal.ACC_Lector_ZonasAccesos.Add(new ACC_Lector_ZonasAcceso { PLA_Zona = zona, IDZonaDestinoPLA_Zona = zona });
                terminal.SAT_TerminalUltimaDescarga = new SAT_TerminalUltimaDescarga { FechaUltimaDescarga = DateTime.Now };
                terminal.REC_Incidencias.Add(new REC_Incidencia { FechaInicio = DateTime.Now, Contador = 1, FechaFinalizacion = DateTime.Now });
                terminal.REC_HistoricoAsignacionRecursos.Add(new REC_HistoricoAsignacionRecurso { Fecha = DateTime.Now, Observaciones = "Liberado" });
                dc.SubmitChanges();
                id = terminal.ID;
                idHijo = lector.ID;
            }
            using (BDDataContext dc = new BDDataContext())
            {
                dc.REC_Recursos.Single(x => x.ID == id).EliminarDeBD(dc);
                dc.SubmitChanges();
                Assert.False(dc.REC_Recursos.Any(x => x.ID == id));
                Assert.Null(dc.REC_Recursos.Single(x => x.ID == idHijo).IDRecursoPadre);
                Assert.Equal(0, dc.REC_HistoricoEstadoRecursos.Count(x => x.IDRecurso == id) + dc.REC_HistoricoAsignacionRecursos.Count(x => x.IDRecurso == id)
                    + dc.REC_Incidencias.Count(x => x.IDRecurso == id) + dc.ACC_Lector_ZonasAccesos.Count(x => x.IDRecurso == id)
                    + dc.SAT_TerminalUltimaDescargas.Count(x => x.IDRecurso == id));
            }
        }
    }
}
