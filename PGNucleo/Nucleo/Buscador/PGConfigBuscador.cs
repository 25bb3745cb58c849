using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;

namespace PGNucleo.Clases.Areas.PGBuscador
{
    /// <summary>
    /// Configuración de un buscador: campos de búsqueda (filtros), columnas de resultado, orden y origen de los datos.
    /// Buscar() devuelve las filas que cumplen los valores que la pantalla haya puesto en los campos de búsqueda.
    /// </summary>
    public abstract class PGConfigBuscador
    {
        public string Titulo { get; set; }
        public string Descripcion { get; set; }
        public List<PGCampoBusqueda> CamposBusqueda { get; set; } = new List<PGCampoBusqueda>();
        public List<PGCampoResultado> CamposResultado { get; set; } = new List<PGCampoResultado>();
        /// <summary>Columna con el identificador que devuelve la selección.</summary>
        public string CampoID { get; set; }
        public string CampoOrden { get; set; }
        public bool OrdenarAscendente { get; set; } = true;
        public bool BuscarAlIniciar { get; set; }
        public bool BusquedaPorCamposVisible { get; set; } = true;
        public bool BusquedaPorCamposActiva { get; set; } = true;
        public bool PermitirSeleccionMultiple { get; set; }
        /// <summary>Columna del resultado que da acceso a la información de otra entidad (p.ej. la persona).</summary>
        public AccesoInfoPersonalizada InformacionPersonalizada { get; set; }

        public class AccesoInfoPersonalizada
        {
            public enum EntidadInfoPersonalizada { Personas, Vehiculos }

            public string CampoID { get; set; }
            public EntidadInfoPersonalizada Entidad { get; set; }
        }

        /// <summary>Ejecuta la búsqueda con los filtros de los campos que tienen valor, ordenada por CampoOrden.</summary>
        public abstract DataTable Buscar();

        /// <summary>Condiciones de todos los campos de búsqueda con valor.</summary>
        protected IEnumerable<(string Campo, PGCampoBusqueda.Comparacion Tipo, object Valor)> Condiciones() =>
            CamposBusqueda.Where(c => c != null).SelectMany(c => c.Condiciones().Select(x => (c.Campo, x.Tipo, x.Valor)));
    }

    /// <summary>Buscador sobre una consulta SQL (que puede acabar en su propio WHERE).</summary>
    public class PGConfigBuscadorSQL : PGConfigBuscador
    {
        public string VistaSQL { get; set; }

        public PGConfigBuscadorSQL() { }

        public PGConfigBuscadorSQL(string vistaSQL) { VistaSQL = vistaSQL; }

        public override DataTable Buscar()
        {
            using (var dc = new BD.BDDataContext())
            {
                DbConnection con = dc.Connection;
                if (con.State != ConnectionState.Open)
                    con.Open();
                using (DbCommand cmd = con.CreateCommand())
                {
                    var filtros = new List<string>();
                    foreach (var c in Condiciones())
                    {
                        string col = "v.[" + c.Campo + "]";
                        if (c.Tipo == PGCampoBusqueda.Comparacion.ConValor)
                        {
                            filtros.Add($"({col} IS NOT NULL AND {col} <> '0' AND {col} <> '')");
                            continue;
                        }
                        if (c.Tipo == PGCampoBusqueda.Comparacion.SinValor)
                        {
                            filtros.Add($"({col} IS NULL OR {col} = '0' OR {col} = '')");
                            continue;
                        }
                        DbParameter p = cmd.CreateParameter();
                        p.ParameterName = "@p" + cmd.Parameters.Count;
                        p.Value = c.Tipo == PGCampoBusqueda.Comparacion.Contiene ? "%" + c.Valor + "%"
                                : c.Valor is bool b ? (b ? 1 : 0) : c.Valor;
                        cmd.Parameters.Add(p);
                        string op = c.Tipo == PGCampoBusqueda.Comparacion.Contiene ? "LIKE"
                                  : c.Tipo == PGCampoBusqueda.Comparacion.MayorOIgual ? ">="
                                  : c.Tipo == PGCampoBusqueda.Comparacion.Menor ? "<" : "=";
                        filtros.Add($"{col} {op} {p.ParameterName}");
                    }
                    cmd.CommandText = "SELECT * FROM (" + VistaSQL + ") AS v"
                        + (filtros.Count > 0 ? " WHERE " + string.Join(" AND ", filtros) : "")
                        + (string.IsNullOrEmpty(CampoOrden) ? "" : $" ORDER BY v.[{CampoOrden}] {(OrdenarAscendente ? "ASC" : "DESC")}");
                    var tabla = new DataTable();
                    using (DbDataReader r = cmd.ExecuteReader())
                        tabla.Load(r);
                    return tabla;
                }
            }
        }
    }

    /// <summary>Buscador sobre una tabla ya cargada en memoria.</summary>
    public class PGConfigBuscadorDataTable : PGConfigBuscador
    {
        public DataTable Tabla { get; set; }

        public override DataTable Buscar()
        {
            var condiciones = Condiciones().ToList();
            DataTable resultado = Tabla.Clone();
            foreach (DataRow fila in Tabla.Rows)
                if (condiciones.All(c => PGCampoBusqueda.Cumple(fila[c.Campo], c.Tipo, c.Valor)))
                    resultado.ImportRow(fila);
            if (string.IsNullOrEmpty(CampoOrden))
                return resultado;
            return new DataView(resultado, null, $"[{CampoOrden}] {(OrdenarAscendente ? "ASC" : "DESC")}", DataViewRowState.CurrentRows).ToTable();
        }
    }

    /// <summary>Columna del resultado de un buscador.</summary>
    public class PGCampoResultado
    {
        public string Campo { get; set; }
        public string Titulo { get; set; }
        public bool Visible { get; set; }

        public PGCampoResultado(string campo, string titulo, bool visible = true)
        {
            Campo = campo;
            Titulo = titulo;
            Visible = visible;
        }
    }
}
