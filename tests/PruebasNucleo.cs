/*
 * Checks the search model's filters by running PGConfigBuscadorSQL and PGConfigBuscadorDataTable
 * over rows that this test instance creates in the database. CrearDatos inserts two resource
 * types, a zone and three resources, each with one state-history entry, all named with the
 * instance's random mark. Series always puts a text filter on that mark first, so only these rows
 * come back, and it strips the mark from each serial. The test must call CrearDatos before any
 * Series call, then checks which of -uno, -dos and -uno2 each field keeps.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using BD;
using PGNucleo;
using PGNucleo.Clases.Areas.PGBuscador;
using Xunit;
using TipoSistema = BD.REC_TipoRecurso.EnumTipoSistema;

namespace Pruebas
{
    /// <summary>Filtros del modelo de búsqueda (PGConfigBuscador.Buscar) sobre MariaDB.</summary>
    public class PruebasNucleo
    {
        /// <summary>
        /// A random eight-hex-digit prefix for every name and serial written here, which keeps each
        /// test instance's rows apart from other data in the shared database.
        /// </summary>
        private readonly string _Marca = "PN" + Guid.NewGuid().ToString("N").Substring(0, 8);
        private int _IDTipoA, _IDTipoB;

        /// <summary>
        /// Recurso adds a single history entry per resource, so the outer join to the history gives
        /// one row per resource, and Zona comes back null for a resource without a zone.
        /// </summary>
        private const string Vista = @"SELECT r.ID, r.NSerie, r.IDTipoRecurso, tr.AsignableATrabajador, z.Nombre AS Zona, h.Fecha
            FROM REC_Recurso r INNER JOIN REC_TipoRecurso tr ON tr.ID = r.IDTipoRecurso
            LEFT OUTER JOIN PLA_Zona z ON z.ID = r.IDZona
            LEFT OUTER JOIN REC_HistoricoEstadoRecurso h ON h.IDRecurso = r.ID";

        /// <summary>Tipo A (asignable a trabajador): -uno (instalado, 1/3 23:30) y -dos (2/3 0:00); tipo B: -uno2 (3/3).</summary>
        private void CrearDatos()
        {
            using (var dc = new BDDataContext())
            {
                var tipoA = new REC_TipoRecurso { Nombre = _Marca + "A", Referencia = _Marca + "A", AsignableATrabajador = true };
                var tipoB = new REC_TipoRecurso { Nombre = _Marca + "B", Referencia = _Marca + "B" };
                var zona = new PLA_Zona { Nombre = _Marca + "Z", IDTipoZona = (int)PLA_TipoZona.EnumTipoSistema.Puerta };
                Recurso(dc, tipoA, "-uno", zona, new DateTime(2001, 3, 1, 23, 30, 0));
                Recurso(dc, tipoA, "-dos", null, new DateTime(2001, 3, 2));
                Recurso(dc, tipoB, "-uno2", null, new DateTime(2001, 3, 3, 12, 0, 0));
                dc.SubmitChanges();
                // The IDs are read only after SubmitChanges, once the database has assigned them.
                _IDTipoA = tipoA.ID;
                _IDTipoB = tipoB.ID;
            }
        }

        private void Recurso(BDDataContext dc, REC_TipoRecurso tipo, string serie, PLA_Zona zona, DateTime fecha)
        {
            var r = new REC_Recurso { REC_TipoRecurso = tipo, IDTipoEstadoRecurso = -1, NSerie = _Marca + serie, PLA_Zona = zona };
            r.REC_HistoricoEstadoRecursos.Add(new REC_HistoricoEstadoRecurso { IDTipoEstadoRecurso = -1, Fecha = fecha });
            dc.REC_Recursos.InsertOnSubmit(r);
        }

        /// <summary>Series (sin la marca) que devuelve el buscador con los campos dados más el de la marca.</summary>
        private string Series(PGConfigBuscador buscador, params PGCampoBusqueda[] campos)
        {
            buscador.CamposBusqueda = new List<PGCampoBusqueda> { new PGCampoBusqueda_Cadena("NSerie", "Serie", _Marca) };
            buscador.CamposBusqueda.AddRange(campos);
            DataTable tabla = buscador.Buscar();
            // Every serial begins with the mark, so cutting its length leaves the suffix, such as
            // -uno; the rows keep the buscador's order.
            return string.Join(" ", tabla.Rows.Cast<DataRow>().Select(f => ((string)f["NSerie"]).Substring(_Marca.Length)));
        }

        [Fact]
        public void CadaCampoDeBusquedaFiltraLasFilas()
        {
            CrearDatos();
            var sql = new PGConfigBuscadorSQL(Vista) { CampoID = "ID", CampoOrden = "NSerie" };

            Assert.Equal("-dos -uno -uno2", Series(sql));
            // The filter text differs in case and matches only part of the serial, so -UNO keeps
            // -uno and -uno2 but not -dos.
            Assert.Equal("-uno -uno2", Series(sql, new PGCampoBusqueda_Cadena("NSerie", "Serie", "-UNO")));
            Assert.Equal("-dos -uno", Series(sql, new PGCampoBusqueda_SiNo("AsignableATrabajador", "") { Valor = true }));
            Assert.Equal("-uno2", Series(sql, new PGCampoBusqueda_SiNo("AsignableATrabajador", "") { Valor = false }));
            // With these extra arguments the field tests whether Zona has a value: true keeps
            // -uno, the one resource with a zone, and false keeps the two whose join gives a null
            // zone.
            var instalado = new PGCampoBusqueda_SiNo("Zona", "", true, PGCampoBusqueda.TipoOperadorCampoBusqueda.IguakQue, true);
            Assert.Equal("-uno", Series(sql, instalado));
            instalado.Valor = false;
            Assert.Equal("-dos -uno2", Series(sql, instalado));
            // Comprobación de valor sobre una columna 0/1 (como "Finalizada" de las incidencias)
            Assert.Equal("-uno2", Series(sql, new PGCampoBusqueda_SiNo("AsignableATrabajador", "", false, default, true)));
            var tipo = new PGCampoBusqueda_ComboBox("IDTipoRecurso", "", typeof(REC_TipoRecurso), "ID", "Nombre");
            Assert.Contains(new KeyValuePair<object, string>(_IDTipoB, _Marca + "B"), tipo.LeerOpciones());
            tipo.Valor = _IDTipoB;
            Assert.Equal("-uno2", Series(sql, tipo));
            // Desde 1/3 to Hasta 2/3 keeps -uno (1/3 23:30) and -dos (2/3 0:00) but not -uno2 (3/3
            // 12:00); in descending serial order -uno comes before -dos.
            var fechas = new PGCampoBusqueda_RangoFecha("Fecha", "") { Desde = new DateTime(2001, 3, 1), Hasta = new DateTime(2001, 3, 2) };
            sql.OrdenarAscendente = false;
            Assert.Equal("-uno -dos", Series(sql, fechas));

            // La vista con su propio WHERE: los filtros se suman al suyo
            sql.VistaSQL = Vista + " WHERE tr.ID = " + _IDTipoA;
            // The view's own condition keeps type A only, so the zone check leaves -dos, the one
            // of them without a zone.
            Assert.Equal("-dos", Series(sql, new PGCampoBusqueda_SiNo("Zona", "", false, default, true)));
            Assert.Equal("-uno", Series(sql, new PGCampoBusqueda_Cadena("NSerie", "Serie", "-uno")));

            // Los mismos filtros sobre una tabla en memoria
            var tabla = new PGConfigBuscadorDataTable { Tabla = new PGConfigBuscadorSQL(Vista).Buscar(), CampoID = "ID", CampoOrden = "NSerie" };
            instalado.Valor = false;
            Assert.Equal("-dos -uno2", Series(tabla, instalado));
            Assert.Equal("-uno2", Series(tabla, tipo));
            // Without Hasta the range has no upper end and also takes -uno2 (3/3).
            fechas.Hasta = null;
            Assert.Equal("-dos -uno -uno2", Series(tabla, fechas));
            // Two fields combine: assignable to a worker keeps -uno and -dos, and the text dos
            // then leaves only -dos.
            Assert.Equal("-dos", Series(tabla, new PGCampoBusqueda_SiNo("AsignableATrabajador", "", true), new PGCampoBusqueda_Cadena("NSerie", "", "dos")));
        }
    }
}
