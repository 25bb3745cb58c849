/*
 * Builds search configurations, plus a list of resource types, for the shared lists: resources,
 * people and vehicles. Each SQL builder makes a new PGConfigBuscadorSQL with its query, ID and
 * sort field, search fields and result columns, so callers can change the returned object freely.
 * The resource query is split into a SELECT part and a FROM part so the extended resource list can
 * add columns and joins to the basic one. The people list is one query over the person table, with
 * its WHERE built from the roles asked for.
 */
using System.Collections.Generic;
using System.Linq;
using BD;
using PAComun.Clases.Recursos;
using PGNucleo;
using PGNucleo.Clases.Areas.PGBuscador;

namespace PAComun
{
    /// <summary>
    /// Buscadores comunes: recursos, tipos de recurso, personas y vehículos. Cada llamada devuelve uno nuevo (quien
    /// llama lo modifica).
    /// </summary>
    public static class Buscadores
    {
        #region Recursos

        /// <summary>
        /// Kept apart from FromRecursos so DeRecursos can add columns after Imagen and before FROM.
        /// </summary>
        private const string SelectRecursos = @"SELECT r.ID, r.NSerie, r.Descripcion, r.IDTipoRecurso, tr.Referencia AS TipoRecurso,
       r.IDTipoEstadoRecurso, er.Nombre AS EstadoRecurso, i.Icono32 AS Imagen";

        /// <summary>
        /// The inner join keeps only resources whose type row exists; state and image are outer
        /// joins, so a missing state or image leaves those columns null.
        /// </summary>
        private const string FromRecursos = @"
FROM REC_Recurso r
INNER JOIN REC_TipoRecurso tr ON r.IDTipoRecurso = tr.ID
LEFT OUTER JOIN REC_TipoEstadoRecurso er ON r.IDTipoEstadoRecurso = er.ID
LEFT OUTER JOIN PAC_Imagen i ON tr.IDImagen = i.ID";

        /// <summary>
        /// Buscador de recursos con los campos básicos (número de serie, descripción, tipo y estado); CampoID "ID"
        /// </summary>
        public static PGConfigBuscador BuscadorBasicoRecursos
        {
            get
            {
                // The trailing space keeps text that a caller appends, such as " WHERE ...", from
                // joining the last alias.
                PGConfigBuscadorSQL buscador = new PGConfigBuscadorSQL(SelectRecursos + FromRecursos + " ")
                {
                    Titulo = "Recursos",
                    Descripcion = "Busca recursos por número de serie, descripción, tipo o estado",
                    CampoID = "ID",
                    CampoOrden = "NSerie"
                };
                // Text search fields are added first, then the type and state combo boxes, which
                // list REC_TipoRecurso by Referencia and REC_TipoEstadoRecurso by Nombre, using ID
                // as the value.
                buscador.CamposBusqueda.Add(new PGCampoBusqueda_Cadena("NSerie", "Nº de serie").InsertarDescripcion("Introduzca el número de serie del recurso o una parte"));
                buscador.CamposBusqueda.Add(new PGCampoBusqueda_Cadena("Descripcion", "Descripción").InsertarDescripcion("Introduzca la descripción del recurso o una parte"));
                buscador.CamposBusqueda.Add(new PGCampoBusqueda_ComboBox("IDTipoRecurso", "Tipo de recurso", typeof(REC_TipoRecurso), "ID", "Referencia").InsertarDescripcion("Seleccione el tipo de los recursos"));
                buscador.CamposBusqueda.Add(new PGCampoBusqueda_ComboBox("IDTipoEstadoRecurso", "Estado", typeof(REC_TipoEstadoRecurso), "ID", "Nombre").InsertarDescripcion("Seleccione el estado de los recursos"));

                buscador.CamposResultado.Add(new PGCampoResultado("ID", "ID", false));
                buscador.CamposResultado.Add(new PGCampoResultado("Imagen", "Imagen"));
                buscador.CamposResultado.Add(new PGCampoResultado("TipoRecurso", "Tipo de recurso"));
                buscador.CamposResultado.Add(new PGCampoResultado("NSerie", "Nº de serie"));
                buscador.CamposResultado.Add(new PGCampoResultado("Descripcion", "Descripción"));
                buscador.CamposResultado.Add(new PGCampoResultado("EstadoRecurso", "Estado"));
                return buscador;
            }
        }

        /// <summary>
        /// Buscador del apartado Recursos: los básicos más la zona donde está instalado y la persona o el vehículo al que
        /// está asignado. Su consulta no tiene WHERE: quien lo usa puede añadir " WHERE ..." (alias r, tr).
        /// </summary>
        public static PGConfigBuscador DeRecursos()
        {
            // Starts from a new basic configuration and replaces only its query, so the basic
            // search fields, result columns, ID and sort order are kept; the cast holds because
            // the getter always builds a PGConfigBuscadorSQL.
            PGConfigBuscadorSQL buscador = (PGConfigBuscadorSQL)BuscadorBasicoRecursos;
            // The extra columns go before FROM and the extra joins after the basic ones; outer
            // joins keep resources with no zone, person or vehicle, with null in those columns.
            buscador.VistaSQL = SelectRecursos + @",
       r.IDZona, z.Nombre AS Zona, r.IDPersona, p.NombreCompleto AS Persona, r.IDVehiculo, v.Matricula AS Vehiculo" + FromRecursos + @"
LEFT OUTER JOIN PLA_Zona z ON r.IDZona = z.ID
LEFT OUTER JOIN PAC_Persona p ON r.IDPersona = p.ID
LEFT OUTER JOIN VIS_Vehiculo v ON r.IDVehiculo = v.ID ";
            buscador.Descripcion = "Recursos del sistema: tarjetas, tags, teléfonos, lectores, terminales...";

            // These search fields are appended, so they come after the basic ones.
            buscador.CamposBusqueda.Add(new PGCampoBusqueda_ComboBox("IDZona", "Zona", typeof(PLA_Zona), "ID", "Nombre").InsertarDescripcion("Seleccione la zona en la que están instalados los recursos"));
            buscador.CamposBusqueda.Add(new PGCampoBusqueda_SiNo("Zona", "Está instalado", null, PGCampoBusqueda.TipoOperadorCampoBusqueda.IguakQue, true).InsertarDescripcion("Indique si desea obtener los recursos instalados o los no instalados"));
            buscador.CamposBusqueda.Add(new PGCampoBusqueda_Cadena("Persona", "Asignado a").InsertarDescripcion("Introduzca el nombre de la persona a la que está asignado o una parte"));
            buscador.CamposBusqueda.Add(new PGCampoBusqueda_ComboBox("IDVehiculo", "Vehículo", typeof(VIS_Vehiculo), "ID", "Matricula").InsertarDescripcion("Seleccione el vehículo al que están asignados los recursos"));
            buscador.CamposBusqueda.Add(new PGCampoBusqueda_Cadena("Vehiculo", "Matrícula del vehículo").InsertarDescripcion("Introduzca la matrícula del vehículo al que está asignado o una parte"));

            // The result columns are appended after Estado, in this order.
            buscador.CamposResultado.Add(new PGCampoResultado("Zona", "Zona"));
            buscador.CamposResultado.Add(new PGCampoResultado("Persona", "Asignado a"));
            buscador.CamposResultado.Add(new PGCampoResultado("Vehiculo", "Vehículo"));
            return buscador;
        }

        /// <summary>
        /// Tipos de recurso que se ofrecen, según el conjunto de recursos que usa la instalación
        /// (PGConfiguracionNucleo.ConjuntoRecursosAUtilizar, igual que el buscador de tipos de recurso)
        /// </summary>
        public static List<REC_TipoRecurso> GetListaTiposRecurso(BDDataContext dc)
        {
            // The query only runs at ToList, so each filter below is added to the SQL rather than
            // applied in memory.
            IQueryable<REC_TipoRecurso> tipos = dc.REC_TipoRecursos;
            // The setting is read from the database on each call; values other than the two cases
            // leave the list unfiltered.
            switch (PGConfiguracionNucleo.DeBD().ConjuntoRecursosAUtilizar)
            {
                case PGConfiguracionNucleo.ConjuntoRecursos.Antiguo:
                    tipos = tipos.Where(x => x.VersionTipoRecurso != null && x.VersionTipoRecurso != ConstantesRecursos.VERSION_TIPO_RECURSO_IP_ANTIGUO);
                    break;
                case PGConfiguracionNucleo.ConjuntoRecursos.Nuevo:
                    tipos = tipos.Where(x => x.VersionTipoRecurso == null || x.VersionTipoRecurso != ConstantesRecursos.VERSION_TIPO_RECURSO_IP_NUEVO);
                    break;
            }
            return tipos.ToList();
        }

        #endregion

        #region Personas y vehículos

        /// <summary>
        /// Buscador de las personas que tienen alguno de los papeles indicados; CampoID "ID" (el de la persona)
        /// </summary>
        /// <param name="trabajadores">Trabajadores (TRA_Trabajador)</param>
        /// <param name="clientes">Clientes (CLI_Cliente)</param>
        /// <param name="contactos">Contactos (CLI_Contacto)</param>
        /// <param name="empleados">Empleados de contratas (CTT_Empleado)</param>
        public static PGConfigBuscador DePersonas(bool trabajadores, bool clientes, bool contactos, bool empleados) =>
            DePersonas(trabajadores, clientes, contactos, empleados, "Personas", "Busca una persona: trabajador, cliente, contacto o empleado de contrata");

        /// <summary>
        /// Each of these shortcuts asks for exactly one role and gives the list its own title and
        /// description.
        /// </summary>
        public static PGConfigBuscador DeTrabajadores() => DePersonas(true, false, false, false, "Trabajadores", "Busca un trabajador");

        public static PGConfigBuscador DeClientes => DePersonas(false, true, false, false, "Clientes", "Busca un cliente");

        public static PGConfigBuscador DeContactos => DePersonas(false, false, true, false, "Contactos", "Busca un contacto");

        public static PGConfigBuscador DeEmpleadosContratas => DePersonas(false, false, false, true, "Empleados de contratas", "Busca un empleado de una contrata");

        /// <summary>
        /// Each requested role adds an "IS NOT NULL" test on its outer join, and the tests are
        /// combined with OR, so a person matches when they have any of the roles asked for.
        /// </summary>
        private static PGConfigBuscador DePersonas(bool trabajadores, bool clientes, bool contactos, bool empleados, string titulo, string descripcion)
        {
            var papeles = new List<string>();
            if (trabajadores) papeles.Add("t.IDPersona IS NOT NULL");
            if (clientes) papeles.Add("c.IDPersona IS NOT NULL");
            if (contactos) papeles.Add("co.IDPersona IS NOT NULL");
            if (empleados) papeles.Add("e.IDPersona IS NOT NULL");
            // The CASE checks roles in order, so a person who is both a worker and a client shows
            // as 'Trabajador'; anyone with no worker, client or contractor-employee row shows as
            // 'Contacto'.
            string sql = @"SELECT p.ID, p.NombreCompleto,
       CASE WHEN t.IDPersona IS NOT NULL THEN 'Trabajador' WHEN c.IDPersona IS NOT NULL THEN 'Cliente'
            WHEN e.IDPersona IS NOT NULL THEN 'Empleado de contrata' ELSE 'Contacto' END AS Tipo
FROM PAC_Persona p
LEFT OUTER JOIN TRA_Trabajador t ON t.IDPersona = p.ID
LEFT OUTER JOIN CLI_Cliente c ON c.IDPersona = p.ID
LEFT OUTER JOIN CLI_Contacto co ON co.IDPersona = p.ID
LEFT OUTER JOIN CTT_Empleado e ON e.IDPersona = p.ID
WHERE " + (papeles.Count == 0 ? "1 = 0" : string.Join(" OR ", papeles));

            PGConfigBuscadorSQL buscador = new PGConfigBuscadorSQL(sql) { Titulo = titulo, Descripcion = descripcion, CampoID = "ID", CampoOrden = "NombreCompleto" };
            buscador.CamposBusqueda.Add(new PGCampoBusqueda_Cadena("NombreCompleto", "Nombre").InsertarDescripcion("Introduzca el nombre de la persona o una parte"));
            buscador.CamposResultado.Add(new PGCampoResultado("ID", "ID", false));
            buscador.CamposResultado.Add(new PGCampoResultado("NombreCompleto", "Nombre"));
            // The Tipo column is added only when more than one role is asked for.
            if (papeles.Count > 1)
                buscador.CamposResultado.Add(new PGCampoResultado("Tipo", "Tipo"));
            return buscador;
        }

        /// <summary>
        /// Buscador de vehículos; CampoID "ID" (el del vehículo)
        /// </summary>
        public static PGConfigBuscador BuscadorVehiculos
        {
            get
            {
                // The outer join keeps vehicles with no contractor, with a null Contrata; the
                // query has no WHERE, so callers can append one.
                PGConfigBuscadorSQL buscador = new PGConfigBuscadorSQL(
                    "SELECT v.ID, v.Matricula, c.Nombre AS Contrata FROM VIS_Vehiculo v LEFT OUTER JOIN CTT_Contrata c ON v.IDContrata = c.ID")
                {
                    Titulo = "Vehículos",
                    Descripcion = "Busca un vehículo por su matrícula",
                    CampoID = "ID",
                    CampoOrden = "Matricula"
                };
                buscador.CamposBusqueda.Add(new PGCampoBusqueda_Cadena("Matricula", "Matrícula").InsertarDescripcion("Introduzca la matrícula del vehículo o una parte"));
                buscador.CamposBusqueda.Add(new PGCampoBusqueda_Cadena("Contrata", "Contrata").InsertarDescripcion("Introduzca el nombre de la contrata del vehículo o una parte"));
                buscador.CamposResultado.Add(new PGCampoResultado("ID", "ID", false));
                buscador.CamposResultado.Add(new PGCampoResultado("Matricula", "Matrícula"));
                buscador.CamposResultado.Add(new PGCampoResultado("Contrata", "Contrata"));
                return buscador;
            }
        }

        #endregion
    }
}
