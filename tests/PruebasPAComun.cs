/*
 * Exercises the PAComun resource helpers: assignment to a person and to a vehicle with its
 * history, creation of each kind of resource, the XML configuration round trip and the check on
 * which parent type a resource may have. The database tests save through one BDDataContext and
 * check through a fresh one, so the assertions see what was stored rather than objects the first
 * context still holds. Codigo gives each test unique codes, so repeated runs do not collide.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BD;
using PAComun;
using PAComun.Clases.Recursos;
using PAComun.ConfiguracionRecursosXML;
using PAComun.ConfiguracionRecursosXML.UCR;
using Xunit;
using TipoSistema = BD.REC_TipoRecurso.EnumTipoSistema;

namespace Pruebas
{
    /// <summary>
    /// PAComun: asignación, creación, configuración XML y validación de recursos
    /// </summary>
    public class PruebasPAComun
    {
        /// <summary>
        /// PAC followed by twelve hex digits of a new Guid, fifteen characters in all.
        /// </summary>
        private static string Codigo() => "PAC" + Guid.NewGuid().ToString("N").Substring(0, 12);

        private static REC_TipoRecurso Tipo(BDDataContext dc, int id) => dc.REC_TipoRecursos.First(x => x.ID == id);

        [Fact]
        public void Asignacion_APersonaAVehiculoYLiberacion_DejaElDueñoYSuHistorico()
        {
            int id, idPersona, idVehiculo;
            using (BDDataContext dc = new BDDataContext())
            {
                REC_Recurso recurso = CreacionRecursos.CrearRecursoTarjeta(Codigo());
                // Giving the new resource a type loaded from dc ties it to that context, so the
                // next SubmitChanges inserts it together with the person and the vehicle.
                recurso.REC_TipoRecurso = Tipo(dc, (int)TipoSistema.TarjetaRFID);
                PAC_Persona persona = new PAC_Persona { Nombre = "Eva", Apellidos = "Gil", TRA_Trabajador = new TRA_Trabajador() };
                // Ten characters of a fresh code: the PAC prefix and seven random hex digits.
                VIS_Vehiculo vehiculo = new VIS_Vehiculo { Matricula = Codigo().Substring(0, 10) };
                dc.PAC_Personas.InsertOnSubmit(persona);
                dc.VIS_Vehiculos.InsertOnSubmit(vehiculo);
                // Saving here gives the person and the vehicle their IDs, which the assignment
                // assertions compare against.
                dc.SubmitChanges();
                idPersona = persona.ID;
                idVehiculo = vehiculo.ID;

                Assert.True(AsignacionRecurso.AsignarRecursoPersona(recurso, persona));
                dc.SubmitChanges();
                Assert.Equal(idPersona, recurso.IDPersona);
                // The test expects IDPersona to be cleared when the resource moves to a vehicle.
                AsignacionRecurso.AsignarRecursoVehiculo(vehiculo, recurso, false);
                dc.SubmitChanges();
                Assert.Null(recurso.IDPersona);
                Assert.Equal(idVehiculo, recurso.IDVehiculo);
                // Assigning to a null person leaves the resource with neither a person nor a
                // vehicle.
                AsignacionRecurso.AsignarRecursoPersona(recurso, null, false);
                dc.SubmitChanges();
                id = recurso.ID;
            }
            using (BDDataContext dc = new BDDataContext())
            {
                REC_Recurso recurso = dc.REC_Recursos.Single(x => x.ID == id);
                Assert.True(recurso.IDPersona == null && recurso.IDVehiculo == null);
                // Each call above left one history row, the release included, in order of ID:
                // (person, null), (null, vehicle), (null, null).
                Assert.Equal(new (int?, int?)[] { (idPersona, null), (null, idVehiculo), (null, null) },
                             recurso.REC_HistoricoAsignacionRecursos.OrderBy(x => x.ID).Select(x => (x.IDPersona, x.IDVehiculo)));
            }
        }

        [Fact]
        public void Creacion_CadaClaseDeRecurso_TieneUnCodigoQueListaLaVista()
        {
            // Maps each system type ID to the helper that builds that kind of resource;
            // TagLocalizacion's helper is the only one here that takes the type, and the other
            // lambdas ignore it.
            var creadores = new Dictionary<int, Func<string, REC_TipoRecurso, REC_Recurso>>
            {
                [(int)TipoSistema.TarjetaRFID] = (c, t) => CreacionRecursos.CrearRecursoTarjeta(c),
                [(int)TipoSistema.TarjetaMiFare] = (c, t) => CreacionRecursos.CrearRecursoTarjetaMiFare(c),
                [(int)TipoSistema.TagVehiculo] = (c, t) => CreacionRecursos.CrearTagVehiculo(c),
                [(int)TipoSistema.UCR] = (c, t) => CreacionRecursos.CrearRecursoUCR(c, TipoModeloUCR.UCR2003),
                [(int)TipoSistema.TelefonoDECT] = (c, t) => CreacionRecursos.CrearRecursoDECT(c),
                [(int)TipoSistema.TagLocalizacion] = CreacionRecursos.CrearTagLocalizacion,
            };
            var creados = new List<(REC_Recurso Recurso, string Codigo)>();
            using (BDDataContext dc = new BDDataContext())
            {
                foreach (var creador in creadores)
                {
                    string codigo = Codigo();
                    REC_Recurso recurso = creador.Value(codigo, Tipo(dc, creador.Key));
                    recurso.REC_TipoRecurso = Tipo(dc, creador.Key); // así lo une al contexto FBuscarRecursoPorCodigo
                    // The configuration written by the helper must read back and pass validation
                    // before anything is saved.
                    recurso.LeerConfiguracion().ValidarConfiguracion();
                    creados.Add((recurso, codigo));
                }
                dc.SubmitChanges();
            }
            using (BDDataContext dc = new BDDataContext())
                foreach (var (recurso, codigo) in creados)
                {
                    // VREC_CodigoRecursos must list each resource under the code it was built
                    // with, and each new resource starts in state -1 with exactly one history
                    // entry in that state.
                    Assert.Equal(codigo, dc.VREC_CodigoRecursos.Single(x => x.IDRecurso == recurso.ID).Codigo);
                    REC_Recurso leido = dc.REC_Recursos.Single(x => x.ID == recurso.ID);
                    Assert.Equal(-1, leido.IDTipoEstadoRecurso);
                    Assert.Equal(-1, leido.REC_HistoricoEstadoRecursos.Single().IDTipoEstadoRecurso);
                }
        }

        [Fact]
        public void Configuracion_SeEscribeYSeLeeIgual()
        {
            // No context is used here: the type exists only in memory, and its ClaseXML selects
            // the class that EscribirConfiguracion writes and LeerConfiguracion returns.
            REC_Recurso recurso = new REC_Recurso { REC_TipoRecurso = new REC_TipoRecurso { ClaseXML = "Dispositivo_UCR" } };
            recurso.EscribirConfiguracion(new Dispositivo_UCR { CodigoRFID = "00A1", Modelo = TipoModeloUCR.UCR2003 });
            Assert.Equal("<Dispositivo_UCR><CodigoRFID>00A1</CodigoRFID><Modelo>UCR2003</Modelo></Dispositivo_UCR>", recurso.Configuracion);
            Assert.Equal("00A1", ((Dispositivo_UCR)recurso.LeerConfiguracion()).CodigoRFID);

            // Configuracion still holds the Dispositivo_UCR XML when the type switches to
            // LectorZKTeco, and the test expects LeerConfiguracion to give a LectorZKTeco with
            // TipoLector Accesos.
            recurso.REC_TipoRecurso = new REC_TipoRecurso { ClaseXML = "LectorZKTeco" };
            Assert.Equal(LectorZKTeco.TipoLectorZKTeco.Accesos, ((LectorZKTeco)recurso.LeerConfiguracion()).TipoLector);
            recurso.EscribirConfiguracion(new LectorZKTeco { TipoLector = LectorZKTeco.TipoLectorZKTeco.Presencia });
            Assert.Equal(LectorZKTeco.TipoLectorZKTeco.Presencia, ((LectorZKTeco)recurso.LeerConfiguracion()).TipoLector);
        }

        [Fact]
        public void ValidarConfiguracion_RechazaUnPadreDeTipoNoAceptado()
        {
            using (BDDataContext dc = new BDDataContext())
            {
                REC_Recurso lector = new REC_Recurso { REC_TipoRecurso = Tipo(dc, (int)TipoSistema.LectorZKTeco) };
                REC_Recurso terminal = new REC_Recurso { REC_TipoRecurso = Tipo(dc, (int)TipoSistema.Terminal) };
                REC_Recurso tarjeta = new REC_Recurso { REC_TipoRecurso = Tipo(dc, (int)TipoSistema.TarjetaRFID) };

                // A ZKTeco reader under a terminal passes, while the same reader under an RFID
                // card throws an Exception whose message contains no se pueden asociar.
                ValidacionRecurso.ValidarConfiguracion(dc, lector, null, false, terminal);
                Exception ex = Assert.Throws<Exception>(() => ValidacionRecurso.ValidarConfiguracion(dc, lector, null, false, tarjeta));
                Assert.Contains("no se pueden asociar", ex.Message);
            }
        }
    }
}
