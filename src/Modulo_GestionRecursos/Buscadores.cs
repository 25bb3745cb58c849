/*
 * Builds the search-screen configurations ("buscadores") used by the resource management module.
 * Most start from a shared resource searcher from `Buscadores` and extend its SQL view with WHERE
 * fragments. They then adjust its title, description, search fields and result columns to the
 * context. Two builders wrap a DataTable supplied by the caller instead of querying. The incident
 * and assignment-history builders write their own SQL and choose search fields and result columns
 * from which optional arguments are set.
 */
using System.Collections.Generic;
using PGNucleo.Clases.Areas.PGBuscador;
using BD;
using System.Data;
using Modulo_GestionRecursos.Properties;


using Recurso = BD.REC_Recurso;
using TipoRecurso = BD.REC_TipoRecurso;
using TipoEstado = BD.REC_TipoEstadoRecurso;
using HistoricoEstado = BD.REC_HistoricoEstadoRecurso;
using HistoricoAsignacion = BD.REC_HistoricoAsignacionRecurso;
using PAComun;

namespace Modulo_GestionRecursos
{
    /// <summary>
    /// Static factory of searcher configurations; it keeps no state of its own, and each method
    /// returns the configuration it has just set up.
    /// </summary>
    public static class BuscadoresRecursos
    {
        /// <summary>
        /// Lists resources whose type may be assigned to every requested kind of holder. Each true
        /// flag adds one `AsignableA...` condition on the `tr` alias, joined with AND. When all
        /// flags are false the base view is left unfiltered.
        /// </summary>
        public static PGConfigBuscador DarBuscadorRecursosAsignables(bool paraTrabajador, bool paraCliente, bool paraContacto, bool paraVehiculo, bool paraContratas)
        {
            // The base view is extended by plain string concatenation. The first condition is
            // appended with WHERE, so the base `VistaSQL` must not already end in a WHERE clause.
            PGConfigBuscadorSQL buscador = (PGConfigBuscadorSQL)Buscadores.DeRecursos();
            string sql = buscador.VistaSQL;

            buscador.Titulo = Resources.ApartadoRecurso_BuscadorRecursosAsignables;
            buscador.Descripcion = Resources.ApartadoRecurso_BuscadorRecursosAsignablesDescripcion;

            // Tracks whether a WHERE has been emitted, so later conditions use AND. Example:
            // paraCliente and paraVehiculo true, the rest false, gives " WHERE
            // tr.AsignableACliente = 1  AND tr.AsignableAVehiculo = 1 ".
            bool primerFiltro = false;
            if (paraTrabajador)
            {
                sql += " WHERE tr.AsignableATrabajador = 1 ";
                primerFiltro = true;
            }

            if (paraCliente)
            {
                if (primerFiltro)
                {
                    sql += " AND tr.AsignableACliente = 1 ";
                }
                else
                {
                    sql += " WHERE tr.AsignableACliente = 1 ";
                    primerFiltro = true;
                }
            }

            if (paraContacto)
            {
                if (primerFiltro)
                {
                    sql += " AND tr.AsignableAContacto = 1 ";
                }
                else
                {
                    sql += " WHERE tr.AsignableAContacto = 1 ";
                    primerFiltro = true;
                }
            }

            if (paraVehiculo)
            {
                if (primerFiltro)
                {
                    sql += " AND tr.AsignableAVehiculo = 1 ";
                }
                else
                {
                    sql += " WHERE tr.AsignableAVehiculo = 1 ";
                    primerFiltro = true;
                }
            }

            // Last condition in the chain, so the flag is not updated after writing WHERE here.
            if (paraContratas)
            {
                if (primerFiltro)
                {
                    sql += " AND tr.AsignableAContrata = 1 ";
                }
                else
                {
                    sql += " WHERE tr.AsignableAContrata = 1 ";
                }
            }

            // The extended SQL has to be written back, because `sql` is a local copy of the
            // string.
            buscador.VistaSQL = sql;

            // Zone criteria and the zone column are taken out of this searcher's field lists.
            buscador.CamposBusqueda.Remove(buscador.CamposBusqueda.Find(x => x.Campo == "IDZona"));
            buscador.CamposBusqueda.Remove(buscador.CamposBusqueda.Find(x => x.Campo == "Zona"));

            buscador.CamposResultado.Remove(buscador.CamposResultado.Find(x => x.Campo == "Zona"));

            return buscador;
        }
        
        /// <summary>
        /// Shows the resources assigned to one person. The person's name is appended to the
        /// localized title and description. An `idPersona` of 0 adds no filter, so every resource
        /// in the base view is listed.
        /// </summary>
        public static PGConfigBuscador DarBuscadorRecursosAsignadosAPersonas(int idPersona, string nombrePersona)
        {
            PGConfigBuscadorSQL buscador = (PGConfigBuscadorSQL)Buscadores.DeRecursos();
            string sql = buscador.VistaSQL;

            buscador.Titulo = Resources.Entidad_Recurso_InformeDeRecursosAsignadosA + " " + nombrePersona;
            buscador.Descripcion = Resources.Entidad_Recurso_MuestraUnListadoConTodosLosRecursosQueEstaAsignadosActualmenteA + " " + nombrePersona;

            // Runs the query as soon as the searcher opens, so the list appears without the user
            // pressing search.
            buscador.BuscarAlIniciar = true;

            // The filter is appended directly after the base view text, with no separator of its
            // own.
            if (idPersona != 0)
            {
                sql += string.Format("WHERE r.IDPersona = {0}", idPersona);
            }

            buscador.VistaSQL = sql;

            // Besides zone, the vehicle criteria and the vehicle column are removed, since this
            // listing is about a person.
            buscador.CamposBusqueda.Remove(buscador.CamposBusqueda.Find(x => x.Campo == "IDZona"));
            buscador.CamposBusqueda.Remove(buscador.CamposBusqueda.Find(x => x.Campo == "Zona"));
            buscador.CamposBusqueda.Remove(buscador.CamposBusqueda.Find(x => x.Campo == "IDVehiculo"));
            buscador.CamposBusqueda.Remove(buscador.CamposBusqueda.Find(x => x.Campo == "Vehiculo"));

            buscador.CamposResultado.Remove(buscador.CamposResultado.Find(x => x.Campo == "Zona"));
            buscador.CamposResultado.Remove(buscador.CamposResultado.Find(x => x.Campo == "Vehiculo"));

            return buscador;
        }

        /// <summary>
        /// Same construction as the person version, but filtered on `r.IDVehiculo`. Only zone
        /// fields are removed, so the vehicle criteria and column stay. An `idVehiculo` of 0 again
        /// means no filter.
        /// </summary>
        public static PGConfigBuscador DarBuscadorRecursosAsignadosAVehiculo(int idVehiculo, string nombre)
        {
            PGConfigBuscadorSQL buscador = (PGConfigBuscadorSQL)Buscadores.DeRecursos();
            string sql = buscador.VistaSQL;

            buscador.Titulo = Resources.Entidad_Recurso_InformeDeRecursosAsignadosA + " " + nombre;
            buscador.Descripcion = Resources.Entidad_Recurso_MuestraUnListadoConTodosLosRecursosQueEstaAsignadosActualmenteA + " " + nombre;

            buscador.BuscarAlIniciar = true;

            if (idVehiculo != 0)
            {
                sql += string.Format("WHERE r.IDVehiculo = {0}", idVehiculo);
            }

            buscador.VistaSQL = sql;

            buscador.CamposBusqueda.Remove(buscador.CamposBusqueda.Find(x => x.Campo == "IDZona"));
            buscador.CamposBusqueda.Remove(buscador.CamposBusqueda.Find(x => x.Campo == "Zona"));
            
            buscador.CamposResultado.Remove(buscador.CamposResultado.Find(x => x.Campo == "Zona"));

            return buscador;
        }

        /// <summary>
        /// Searcher over an in-memory table instead of SQL. The caller's `tabla` must contain every
        /// column named below: ID, NSerie, Descripcion, IDTipoRecurso, IDTipoEstadoRecurso, Zona,
        /// Icono32, TipoRecurso and EstadoRecurso.
        /// </summary>
        public static PGConfigBuscador DarBuscadorRecursosInstalables(System.Data.DataTable tabla)
        {
            PGConfigBuscadorDataTable buscador = new PGConfigBuscadorDataTable();
            buscador.Titulo = Resources.ApartadoRecurso_BuscadorRecursosInstalables;
            buscador.Descripcion = Resources.ApartadoRecurso_BuscadorRecursosInstalablesDescripcion;

            buscador.Tabla = tabla;

            // The two combo boxes read their options from the resource-type and resource-state
            // entities, using ID as the value and Referencia or Nombre as the display text.
            buscador.CamposBusqueda.Add(new PGCampoBusqueda_Cadena("NSerie", Resources.ApartadoRecurso_BuscadorCampoNSerie, "").InsertarDescripcion(Resources.Entidad_Recurso_IntroduzcaElNumeroDeSerieOUnaParteDelRecurso));
            buscador.CamposBusqueda.Add(new PGCampoBusqueda_Cadena("Descripcion", Resources.ApartadoTipoRecurso_BuscadorCampoDescripcion, "").InsertarDescripcion(Resources.Entidad_Recurso_IntroduzcaLaDescripcionOUnaParteDelRecurso));
            buscador.CamposBusqueda.Add(new PGCampoBusqueda_ComboBox("IDTipoRecurso", Resources.ModuloRecursos_BuscadorCampoTipoRecurso, typeof(TipoRecurso), "ID", "Referencia").InsertarDescripcion(Resources.Entidad_Recurso_SeleccioneLosTiposDeRecursosQueDeseaObtener));
            buscador.CamposBusqueda.Add(new PGCampoBusqueda_ComboBox("IDTipoEstadoRecurso", Resources.ApartadoRecurso_Estado, typeof(TipoEstado), "ID", "Nombre").InsertarDescripcion(Resources.Entidad_Recurso_SeleccioneElEstadoDeLosRecursosQueDeseaObtener));
            // The yes/no criterion is bound to the Zona column and compared with the equal-to
            // operator.
            buscador.CamposBusqueda.Add(new PGCampoBusqueda_SiNo("Zona", Resources.ApartadoRecurso_BuscadorCampoEstaInstalado, false, PGCampoBusqueda.TipoOperadorCampoBusqueda.IguakQue, true).InsertarDescripcion(Resources.Entidad_Recurso_IndiqueSiDeseaObtenerLosRecursosInstalados));

            // ID is used as the key of the selected row and is also added as a result column
            // created with `false`, as are the ID columns of the other builders.
            buscador.CampoID = "ID";

            buscador.CamposResultado.Add(new PGCampoResultado("ID", "ID", false));
            buscador.CamposResultado.Add(new PGCampoResultado("Icono32", Resources.Entidad_Recurso_Imagen));
            buscador.CamposResultado.Add(new PGCampoResultado("TipoRecurso", Resources.ModuloRecursos_BuscadorCampoTipoRecurso));
            buscador.CamposResultado.Add(new PGCampoResultado("NSerie", Resources.ApartadoRecurso_BuscadorCampoNSerie));
            buscador.CamposResultado.Add(new PGCampoResultado("Descripcion", Resources.ApartadoTipoRecurso_BuscadorCampoDescripcion));
            buscador.CamposResultado.Add(new PGCampoResultado("EstadoRecurso", Resources.ApartadoRecurso_Estado));
            buscador.CamposResultado.Add(new PGCampoResultado("Zona", Resources.ApartadoRecurso_BuscadorCampoNombreZona));

            // Results are sorted by serial number.
            buscador.CampoOrden = "NSerie";

            // Field search is switched on and shown, so the criteria above are presented to the
            // user.
            buscador.BusquedaPorCamposActiva = true;
            buscador.BusquedaPorCamposVisible = true;

            return buscador;
        }

        /// <summary>
        /// State-change history, either for one resource or for all of them when `recurso` is null.
        /// It reuses the basic resource searcher's fields but replaces its SQL view with a query
        /// over REC_HistoricoEstadoRecurso. Each history row is joined to its state name, its
        /// resource and the resource type.
        /// </summary>
        public static PGConfigBuscador DarBuscadorHistoricoEstado(Recurso recurso)
        {
            string sql = @"SELECT her.ID, 
                her.IDTipoEstadoRecurso,
                r.NSerie,
                r.Descripcion,
                her.Fecha,
                t.ID as IDTipoRecurso,
                t.Referencia as TipoRecurso,
                er.Nombre as EstadoRecurso,
                her.Observaciones
            FROM 
                  REC_HistoricoEstadoRecurso her INNER JOIN 
                  REC_TipoEstadoRecurso er ON her.IDTipoEstadoRecurso = er.ID LEFT OUTER JOIN 
                  REC_Recurso r ON her.IDRecurso = r.ID INNER JOIN 
                  REC_TipoRecurso t ON r.IDTipoRecurso = t.ID ";

            // The basic searcher supplies the default search and result fields that are trimmed
            // and extended below. Its original view is discarded by the next line.
            PGConfigBuscadorSQL buscador = (PGConfigBuscadorSQL)Buscadores.BuscadorBasicoRecursos;
            buscador.VistaSQL = sql;

            // The image column is removed here, whether or not a resource is given.
            buscador.CamposResultado.Remove(buscador.CamposResultado.Find(x => x.Campo == "Imagen"));

            // With a specific resource the query is filtered by its ID, for example " WHERE
            // idrecurso = 5". Serial number, description and type are then the same on every row,
            // so their criteria and columns are removed.
            if (recurso != null)
            {
                buscador.VistaSQL += string.Format(" WHERE idrecurso = {0}", recurso.ID);

                // The localized title is a format string that receives the resource's serial
                // number.
                buscador.Titulo = string.Format(Resources.ApartadoRecurso_BuscadorHistoricoEstadoTitulo, recurso.NSerie);
                buscador.Descripcion = Resources.ApartadoRecurso_BuscadorHistoricoEstadoDescripcion;
                buscador.CamposBusqueda.Remove(buscador.CamposBusqueda.Find(x => x.Campo == "NSerie"));
                buscador.CamposBusqueda.Remove(buscador.CamposBusqueda.Find(x => x.Campo == "Descripcion"));
                buscador.CamposBusqueda.Remove(buscador.CamposBusqueda.Find(x => x.Campo == "IDTipoRecurso"));

                buscador.CamposResultado.Remove(buscador.CamposResultado.Find(x => x.Campo == "NSerie"));
                buscador.CamposResultado.Remove(buscador.CamposResultado.Find(x => x.Campo == "Descripcion"));
                buscador.CamposResultado.Remove(buscador.CamposResultado.Find(x => x.Campo == "TipoRecurso"));

            }
            else
            {
                buscador.Titulo = Resources.ApartadoRecurso_AccionMostrarHistoricoEstado;
                buscador.Descripcion = Resources.ModuloRecursos_HistoricoEstadosDescripcion;
            }

            // The date-range criterion is added in both branches and applies to the Fecha column
            // of the history row.
            buscador.CamposBusqueda.Add(new PGCampoBusqueda_RangoFecha("Fecha", Resources.ApartadoRecurso_Fecha).InsertarDescripcion(Resources.Entidad_Recurso_IntroduzcaElRangoDeFechasQueDebeContenerLaFechaDeCambioDeSituacion));

            // Inserting at index 1 places the date right after the first result column of the
            // basic searcher instead of at the end.
            buscador.CamposResultado.Insert(1, new PGCampoResultado("Fecha", Resources.ApartadoRecurso_Fecha));
            buscador.CamposResultado.Add(new PGCampoResultado("Observaciones", Resources.ApartadoRecurso_Observaciones));

            buscador.BuscarAlIniciar = true;

            // Sorted by date in descending order, so the most recent state change is listed first.
            buscador.CampoOrden = "Fecha";
            buscador.OrdenarAscendente = false;

            return buscador;
        }

        /// <summary>
        /// Assignment history of resources to people and vehicles. Every argument is optional, and
        /// each non-null one adds an AND filter. Each also changes the title, and when both are
        /// given the vehicle title overwrites the person title. With no filter arguments the
        /// general title is used. The person and vehicle columns are shown only when the list is
        /// not already restricted to that person or vehicle.
        /// </summary>
        public static PGConfigBuscador DarBuscadorAsignacionesPersona(Recurso recurso = null, int? idPersona = null, string nombrePersona = null, int? idVehiculo = null, string matriculaVehiculo = null)
        {
            // Each assignment row gets its end date (FechaFin) from the Fecha of the next history
            // row of the same resource, picked by the subquery. The subquery picks the
            // earliest-dated row among those with a higher ID. FechaFin stays NULL when there is
            // no later row. The two UNION ALL branches cover person and vehicle assignments. Each
            // branch fills the other kind's name column with NULL. The outer "WHERE 1 = 1" lets
            // every filter start with AND.
            string sql = @"
SELECT a.ID, a.Fecha, a.IDPersona, a.IDRecurso, a.IDVehiculo, a.Observaciones,  
       a.FechaFin, a.NombreCompleto, a.Vehiculo, a.NSerie, a.Descripcion, a.IDTipoRecurso, 
       a.TipoRecurso
FROM (( 
    SELECT h.*, h1.Fecha as FechaFin, p.NombreCompleto, NULL as Vehiculo, r.NSerie, r.Descripcion, tr.ID as IDTipoRecurso, tr.Referencia as TipoRecurso
    FROM REC_Recurso r
    INNER JOIN REC_TipoRecurso tr ON r.IDTipoRecurso = tr.ID
    INNER JOIN REC_HistoricoAsignacionRecurso h ON h.IDRecurso = r.ID
    INNER JOIN PAC_Persona p ON h.IDPersona = p.ID 
    LEFT OUTER JOIN REC_HistoricoAsignacionRecurso h1 ON h1.ID = 
    (
        SELECT TOP 1 id FROM REC_HistoricoAsignacionRecurso
        WHERE ID > h.ID AND IDRecurso = h.IDRecurso ORDER BY Fecha
    )
    WHERE h.IDPersona IS NOT NULL 
) 
UNION ALL 
(
    SELECT h.*, h1.Fecha as FechaFin, NULL as NombreCompleto, v.Matricula, r.NSerie, r.Descripcion, tr.ID as IDTipoRecurso, tr.Referencia as TipoRecurso
    FROM REC_Recurso r
    INNER JOIN REC_TipoRecurso tr ON r.IDTipoRecurso = tr.ID
    INNER JOIN REC_HistoricoAsignacionRecurso h ON h.IDRecurso = r.ID
    INNER JOIN VIS_Vehiculo v ON h.IDVehiculo = v.ID 
    LEFT OUTER JOIN REC_HistoricoAsignacionRecurso h1 ON h1.ID = 
    (
        SELECT TOP 1 id FROM REC_HistoricoAsignacionRecurso
        WHERE ID > h.ID AND IDRecurso = h.IDRecurso ORDER BY Fecha
    )
    WHERE h.IDVehiculo IS NOT NULL 
)
)a 
WHERE 1 = 1 ";

            // The basic resource searcher provides the default fields, and its view is replaced by
            // the query above.
            PGConfigBuscadorSQL buscador = (PGConfigBuscadorSQL)Buscadores.BuscadorBasicoRecursos;
            buscador.VistaSQL = sql;

            // Filters accumulate. For example, resource 7 and person 3 give "WHERE 1 = 1 AND
            // a.IDRecurso = 7 AND a.IDPersona = 3 ". Each fragment ends in a space so the next one
            // can follow directly.
            if (recurso != null)
            {
                buscador.VistaSQL += string.Format("AND a.IDRecurso = {0} ", recurso.ID);

                buscador.Titulo = string.Format(Resources.ApartadoRecurso_BuscadorHistoricoAsignacionesTitulo, recurso.NSerie);
                buscador.Descripcion = Resources.ApartadoRecurso_BuscadorHistoricoAsignacionesDescripcion;

                // When the list is for one resource, its serial number, description and type
                // repeat on every row, so those criteria and columns are dropped.
                buscador.CamposBusqueda.Remove(buscador.CamposBusqueda.Find(x => x.Campo == "NSerie"));
                buscador.CamposBusqueda.Remove(buscador.CamposBusqueda.Find(x => x.Campo == "Descripcion"));
                buscador.CamposBusqueda.Remove(buscador.CamposBusqueda.Find(x => x.Campo == "IDTipoRecurso"));

                buscador.CamposResultado.Remove(buscador.CamposResultado.Find(x => x.Campo == "NSerie"));
                buscador.CamposResultado.Remove(buscador.CamposResultado.Find(x => x.Campo == "Descripcion"));
                buscador.CamposResultado.Remove(buscador.CamposResultado.Find(x => x.Campo == "TipoRecurso"));
            }

            if (idPersona != null)
            {
                buscador.VistaSQL += string.Format("AND a.IDPersona = {0} ", idPersona.Value);

                // The title and description are format strings filled with the person's name. This
                // name is only read here and is not checked against `idPersona`.
                buscador.Titulo = string.Format(Resources.ModuloRecursos_HistoricoAsignacionesPersona, nombrePersona);
                buscador.Descripcion = string.Format(Resources.ModuloRecursos_HistoricoAsignacionesPersona_Desc, nombrePersona);
            }

            if (idVehiculo != null)
            {
                buscador.VistaSQL += string.Format("AND a.IDVehiculo = {0} ", idVehiculo.Value);

                // Runs after the person branch, so when both a person and a vehicle are given, the
                // vehicle title and description are the ones that remain.
                buscador.Titulo = string.Format(Resources.Entidad_Recurso_HistoricoDeAsignacionesDeRecursosAlVehiculoCon_Etc, matriculaVehiculo);
                buscador.Descripcion = string.Format(Resources.Entidad_Recurso_MuestraUnInformeConTodasLasAsignacionesDeRecur_Etc, matriculaVehiculo);
            }

            if (idPersona == null && recurso == null && idVehiculo == null)
            {
                buscador.Titulo = Resources.ModuloRecursos_HistoricoAsignaciones;
                buscador.Descripcion = Resources.ModuloRecursos_HistoricoAsignacionesDescripcion;
            }


            // Assignment rows carry no resource state, so the state criterion and column of the
            // basic searcher are removed in every case, along with the image column.
            buscador.CamposBusqueda.Remove(buscador.CamposBusqueda.Find(x => x.Campo == "IDTipoEstadoRecurso"));

            buscador.CamposResultado.Remove(buscador.CamposResultado.Find(x => x.Campo == "EstadoRecurso"));
            buscador.CamposResultado.Remove(buscador.CamposResultado.Find(x => x.Campo == "Imagen"));

            // These criteria refer to columns of the outer query: Fecha, NombreCompleto and
            // Vehiculo. NombreCompleto is filled only for person rows, and Vehiculo only for
            // vehicle rows.
            buscador.CamposBusqueda.Add(new PGCampoBusqueda_RangoFecha("Fecha", Resources.ApartadoRecurso_Fecha).InsertarDescripcion(Resources.Entidad_Recurso_SeleccioneRangoFechasAsignacionRecurso));
            buscador.CamposBusqueda.Add(new PGCampoBusqueda_Cadena("NombreCompleto", Resources.ApartadoRecurso_BuscadorCampoNombrePersona).InsertarDescripcion(Resources.Entidad_Recurso_IntroduzcaNombreUsuarioQueTieneAsignadoElRecurso));
            buscador.CamposBusqueda.Add(new PGCampoBusqueda_Cadena("Vehiculo", Resources.Entidad_Recurso_AsignadoAlVehiculo).InsertarDescripcion(Resources.Entidad_Recurso_IntroduzcaLaMatriculaDelVehiculoAlQueEstaAsign_Etc));

            // The assignment date and release date go at positions 1 and 2, right after the first
            // column of the basic searcher.
            buscador.CamposResultado.Insert(1, new PGCampoResultado("Fecha", Resources.ModuloRecurso_FechaAsignacion));
            buscador.CamposResultado.Insert(2, new PGCampoResultado("FechaFin", Resources.ModuloRecurso_FechaLiberacion));

            // The person columns are added only when the list is not already for one person.
            // IDPersona is added with `false`, next to the visible name.
            if (idPersona == null)
            {
                buscador.CamposResultado.Add(new PGCampoResultado("IDPersona", "IDPersona", false));

                buscador.CamposResultado.Add(new PGCampoResultado("NombreCompleto", Resources.ApartadoRecurso_BuscadorCampoNombrePersona));
            }

            if (idVehiculo == null)
            {
                buscador.CamposResultado.Add(new PGCampoResultado("Vehiculo", Resources.Entidad_Recurso_AsignadoAlVehiculo));
            }

            buscador.CamposResultado.Add(new PGCampoResultado("Observaciones", Resources.ApartadoRecurso_Observaciones));

            buscador.BuscarAlIniciar = true;

            // Newest assignments are listed first.
            buscador.CampoOrden = "Fecha";
            buscador.OrdenarAscendente = false;
            // The custom information access is keyed on the IDPersona column of each row and
            // targets the persons entity. Vehicle rows have a NULL there, because the vehicle
            // branch only selects rows with a vehicle.
            PGConfigBuscador.AccesoInfoPersonalizada accesoInfoPersonalizada = new PGConfigBuscador.AccesoInfoPersonalizada();
            accesoInfoPersonalizada.CampoID = "IDPersona";
            accesoInfoPersonalizada.Entidad = PGConfigBuscador.AccesoInfoPersonalizada.EntidadInfoPersonalizada.Personas;

            buscador.InformacionPersonalizada = accesoInfoPersonalizada;
            return buscador;
        }

        /// <summary>
        /// Resource incident searcher. The title and description come from the caller. With
        /// `actuales` true, only unfinished incidents are listed, meaning those with
        /// FechaFinalizacion null. A non-null `recurso` restricts the list to that resource and
        /// hides its serial-number and type fields.
        /// </summary>
        public static PGConfigBuscador DarBuscadorIncidencias(string titulo, string descripcion, bool actuales, Recurso recurso)
        {
            // The nested RIGHT OUTER joins keep every REC_Incidencia row, even when it has no
            // resource, no finishing worker or no incident type. Those columns are then NULL.
            // Finalizada is derived as 1 when FechaFinalizacion is set and 0 otherwise.
            // FechaInicio, FechaUltimoMensaje, Contador and Observaciones, used below, come from
            // i.*.
            string sql = "SELECT i.*, r.NSerie, r.IDTipoRecurso, tr.Referencia AS NombreTipo, ti.Nombre AS NombreTipoIncidencia, " + 
			"	   p.NombreCompleto, (CASE WHEN i.FechaFinalizacion IS NOT NULL THEN 1 ELSE 0 END) AS Finalizada " + 
			"FROM REC_TipoRecurso tr INNER JOIN " + 
			"	  REC_Recurso r ON tr.ID = r.IDTipoRecurso RIGHT OUTER JOIN " + 
			"	  PAC_Persona p RIGHT OUTER JOIN " + 
			"	  REC_Incidencia i ON p.ID = i.IDTrabajadorFinalizador LEFT OUTER JOIN " + 
			"	  REC_TipoIncidencia ti ON i.IDTipoIncidencia = ti.ID ON " + 
			"	  r.ID = i.IDRecurso ";

            // With `actuales` the WHERE is always present, so a resource filter is added with AND.
            // Otherwise the resource filter, if any, opens the WHERE itself.
            if (actuales)
            {
                sql += " WHERE i.FechaFinalizacion IS NULL ";
                if (recurso != null)
                {
                    sql += string.Format(" AND idrecurso = {0}", recurso.ID);
                }
            }
            else
            {
                if (recurso != null)
                {
                    sql += string.Format(" WHERE idrecurso = {0}", recurso.ID);
                }
            }

            // A fresh SQL searcher is created here instead of starting from the basic resource
            // searcher, so every field below is added explicitly.
            PGConfigBuscadorSQL buscador = new PGConfigBuscadorSQL();
            buscador.VistaSQL = sql;

            buscador.Titulo = titulo;
            buscador.Descripcion = descripcion;

            // Serial number and resource-type criteria only make sense when incidents of several
            // resources can appear.
            if (recurso == null)
            {
                buscador.CamposBusqueda.Add(new PGCampoBusqueda_Cadena("NSerie", Resources.ApartadoRecurso_BuscadorCampoNSerie).InsertarDescripcion(Resources.Entidad_Recurso_IntroduzcaElNumeroDeSerieOUnaParteDelRecurso));
                buscador.CamposBusqueda.Add(new PGCampoBusqueda_ComboBox("IDTipoRecurso", Resources.ModuloRecursos_BuscadorCampoTipoRecurso, typeof(TipoRecurso), "ID", "Referencia").InsertarDescripcion(Resources.Entidad_Recurso_SeleccioneLosTiposDeRecursosQueDeseaObtener));
            }
            buscador.CamposBusqueda.Add(new PGCampoBusqueda_ComboBox("IDTipoIncidencia", Resources.ApartadoRecurso_TipoIncidencia, typeof(REC_TipoIncidencia), "ID", "Nombre").InsertarDescripcion(Resources.Entidad_Recurso_SeleccioneElTipoDeIncidencia));
            buscador.CamposBusqueda.Add(new PGCampoBusqueda_RangoFecha("FechaInicio", Resources.ApartadoRecurso_FechaInicio).InsertarDescripcion(Resources.Entidad_Recurso_SeleccioneRangoDeFechasOcurrioIncidenciaPorPrimeraVez));
            buscador.CamposBusqueda.Add(new PGCampoBusqueda_RangoFecha("FechaUltimoMensaje", Resources.ApartadoRecurso_FechaUltimoMensaje).InsertarDescripcion(Resources.Entidad_Recurso_SeleccioneRangoDeFechasEnQueSeProdujoLaIncidenciaPorUltimaVez));
            
            // Finished-related criteria are offered only for the full list. With `actuales` every
            // row is unfinished, so Finalizada would always be 0 and the finishing date and person
            // would be empty.
            if (!actuales)
            {
                // The yes/no criterion on Finalizada is created with a null initial value and the
                // default operator.
                buscador.CamposBusqueda.Add(new PGCampoBusqueda_SiNo("Finalizada", Resources.Entidad_Recurso_Finalizada, null, default(PGCampoBusqueda.TipoOperadorCampoBusqueda), true).InsertarDescripcion(Resources.Entidad_Recurso_IndiqueSiDeseaObtenerLasIncidenciasFinalizadas));
                buscador.CamposBusqueda.Add(new PGCampoBusqueda_RangoFecha("FechaFinalizacion", Resources.ApartadoRecurso_FechaFinalizacion).InsertarDescripcion(Resources.Entidad_Recurso_SeleccioneRangoDeFechasEnQueLaIncidenciaSeDioPorFinalizada));
                buscador.CamposBusqueda.Add(new PGCampoBusqueda_Cadena("NombreCompleto", Resources.ApartadoRecurso_FinalizadaPor).InsertarDescripcion(Resources.Entidad_Recurso_IntroduzcaLaPersonaQueFinalizoLaIncidencia));
            }
            
            buscador.CampoID = "ID";

            buscador.CamposResultado.Add(new PGCampoResultado("ID", "ID", false));

            buscador.CamposResultado.Add(new PGCampoResultado("FechaInicio", Resources.ApartadoRecurso_FechaInicio));

            if (recurso == null)
            {
                buscador.CamposResultado.Add(new PGCampoResultado("NSerie", Resources.ApartadoRecurso_BuscadorCampoNSerie));
                buscador.CamposResultado.Add(new PGCampoResultado("NombreTipo", Resources.ModuloRecursos_BuscadorCampoTipoRecurso));
            }

            buscador.CamposResultado.Add(new PGCampoResultado("NombreTipoIncidencia", Resources.ApartadoRecurso_TipoIncidencia));
            buscador.CamposResultado.Add(new PGCampoResultado("FechaUltimoMensaje", Resources.ApartadoRecurso_FechaUltimoMensaje));
            buscador.CamposResultado.Add(new PGCampoResultado("Contador", Resources.ApartadoRecurso_NumeroMensajes));
            buscador.CamposResultado.Add(new PGCampoResultado("Observaciones", Resources.ApartadoRecurso_Observaciones));

            // The finishing date and finisher columns are added in both modes. For current
            // incidents they stay empty.
            buscador.CamposResultado.Add(new PGCampoResultado("FechaFinalizacion", Resources.ApartadoRecurso_FechaFinalizacion));
            buscador.CamposResultado.Add(new PGCampoResultado("NombreCompleto", Resources.ApartadoRecurso_FinalizadaPor));

            buscador.BuscarAlIniciar = true;

            // Sorted by start date in descending order, so the newest incidents come first.
            buscador.CampoOrden = "FechaInicio";
            buscador.OrdenarAscendente = false;

            return buscador;
        }

        /// <summary>
        /// Searcher over a caller-supplied table of resources that can be chosen as a parent. The
        /// table must contain ID, NSerie, Descripcion, IDTipoRecurso, IDTipoEstadoRecurso,
        /// TipoRecurso, EstadoRecurso and NombreZona. It runs at once when opened.
        /// </summary>
        public static PGConfigBuscador DarBuscadorRecursosPadre(DataTable tabla)
        {
            PGConfigBuscadorDataTable buscador = new PGConfigBuscadorDataTable();
            buscador.Titulo = Resources.ApartadoRecurso_BuscadorRecursosAsociables;
            buscador.Descripcion = Resources.ApartadoRecurso_BuscadorRecursosAsociables_Desc;

            buscador.Tabla = tabla;

            buscador.CamposBusqueda.Add(new PGCampoBusqueda_Cadena("NSerie", Resources.ApartadoRecurso_BuscadorCampoNSerie, "").InsertarDescripcion(Resources.Entidad_Recurso_IntroduzcaElNumeroDeSerieOUnaParteDelRecurso));
            buscador.CamposBusqueda.Add(new PGCampoBusqueda_Cadena("Descripcion", Resources.ApartadoTipoRecurso_BuscadorCampoDescripcion, "").InsertarDescripcion(Resources.Entidad_Recurso_IntroduzcaLaDescripcionOUnaParteDelRecurso));
            buscador.CamposBusqueda.Add(new PGCampoBusqueda_ComboBox("IDTipoRecurso", Resources.ModuloRecursos_BuscadorCampoTipoRecurso, typeof(TipoRecurso), "ID", "Referencia").InsertarDescripcion(Resources.Entidad_Recurso_SeleccioneLosTiposDeRecursosQueDeseaObtener));
            buscador.CamposBusqueda.Add(new PGCampoBusqueda_ComboBox("IDTipoEstadoRecurso", Resources.ApartadoRecurso_Estado, typeof(TipoEstado), "ID", "Nombre").InsertarDescripcion(Resources.Entidad_Recurso_SeleccioneElEstadoDeLosRecursosQueDeseaObtener));
            
            buscador.CampoID = "ID";

            buscador.CamposResultado.Add(new PGCampoResultado("ID", "ID", false));
            buscador.CamposResultado.Add(new PGCampoResultado("NSerie", Resources.ApartadoRecurso_BuscadorCampoNSerie));
            buscador.CamposResultado.Add(new PGCampoResultado("Descripcion", Resources.ApartadoTipoRecurso_BuscadorCampoDescripcion));
            buscador.CamposResultado.Add(new PGCampoResultado("TipoRecurso", Resources.ModuloRecursos_BuscadorCampoTipoRecurso));
            buscador.CamposResultado.Add(new PGCampoResultado("EstadoRecurso", Resources.ApartadoRecurso_Estado));
            buscador.CamposResultado.Add(new PGCampoResultado("NombreZona", Resources.ApartadoRecurso_BuscadorCampoNombreZona));

            // Only one row can be selected, so the caller receives a single parent ID.
            buscador.PermitirSeleccionMultiple = false;

            buscador.BusquedaPorCamposActiva = true;
            buscador.BusquedaPorCamposVisible = true;
            buscador.BuscarAlIniciar = true;

            return buscador;
        }
    }
}
