using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data.Common;
using System.Data.Linq;
using System.Data.Linq.Mapping;

namespace BD
{
    /// <summary>
    /// Contexto LINQ to SQL de la base de datos. La conexión es la cadena "BD" de la configuración, con el proveedor
    /// ADO.NET que nombra (providerName); LINQ to SQL la abre y la cierra en cada operación.
    /// </summary>
    public class BDDataContext : DataContext
    {
        private readonly DbConnection _Conexion;

        public BDDataContext() : base(CrearConexion())
        {
            _Conexion = Connection;
        }

        private static DbConnection CrearConexion()
        {
            ConnectionStringSettings cadena = ConfigurationManager.ConnectionStrings["BD"]
                ?? throw new ConfigurationErrorsException("Falta la cadena de conexión \"BD\" en la configuración.");
            DbConnection conexion = DbProviderFactories.GetFactory(cadena.ProviderName).CreateConnection();
            conexion.ConnectionString = cadena.ConnectionString;
            return conexion;
        }

        /// <summary>La conexión la ha creado el contexto: se cierra con él</summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            if (disposing)
                _Conexion.Dispose();
        }

        public Table<REC_Recurso> REC_Recursos => GetTable<REC_Recurso>();
        public Table<REC_TipoRecurso> REC_TipoRecursos => GetTable<REC_TipoRecurso>();
        public Table<REC_TipoRecursoPadre> REC_TipoRecursoPadres => GetTable<REC_TipoRecursoPadre>();
        public Table<REC_TipoEstadoRecurso> REC_TipoEstadoRecursos => GetTable<REC_TipoEstadoRecurso>();
        public Table<REC_HistoricoEstadoRecurso> REC_HistoricoEstadoRecursos => GetTable<REC_HistoricoEstadoRecurso>();
        public Table<REC_HistoricoAsignacionRecurso> REC_HistoricoAsignacionRecursos => GetTable<REC_HistoricoAsignacionRecurso>();
        public Table<REC_Incidencia> REC_Incidencias => GetTable<REC_Incidencia>();
        public Table<REC_TipoIncidencia> REC_TipoIncidencias => GetTable<REC_TipoIncidencia>();
        public Table<VREC_CodigoRecurso> VREC_CodigoRecursos => GetTable<VREC_CodigoRecurso>();
        public Table<ACC_Lector_ZonasAcceso> ACC_Lector_ZonasAccesos => GetTable<ACC_Lector_ZonasAcceso>();
        public Table<ACC_TipoRecursoLector> ACC_TipoRecursoLectors => GetTable<ACC_TipoRecursoLector>();
        public Table<SAT_TerminalUltimaDescarga> SAT_TerminalUltimaDescargas => GetTable<SAT_TerminalUltimaDescarga>();
        public Table<PAC_Persona> PAC_Personas => GetTable<PAC_Persona>();
        public Table<PAC_Imagen> PAC_Imagens => GetTable<PAC_Imagen>();
        public Table<TRA_Trabajador> TRA_Trabajadors => GetTable<TRA_Trabajador>();
        public Table<CLI_Cliente> CLI_Clientes => GetTable<CLI_Cliente>();
        public Table<CLI_Contacto> CLI_Contactos => GetTable<CLI_Contacto>();
        public Table<CTT_Contrata> CTT_Contratas => GetTable<CTT_Contrata>();
        public Table<CTT_Empleado> CTT_Empleados => GetTable<CTT_Empleado>();
        public Table<VIS_Vehiculo> VIS_Vehiculos => GetTable<VIS_Vehiculo>();
        public Table<PLA_Zona> PLA_Zonas => GetTable<PLA_Zona>();
        public Table<PLA_TipoZona> PLA_TipoZonas => GetTable<PLA_TipoZona>();
        public Table<PG_ConfiguracionNucleo> PG_ConfiguracionNucleos => GetTable<PG_ConfiguracionNucleo>();
    }

    /// <summary>
    /// Ayudas del mapeo: las relaciones se mantienen como en el código que genera el diseñador de LINQ to SQL
    /// </summary>
    internal static class Mapeo
    {
        /// <summary>Sin comprobación de concurrencia (MariaDB pierde parte de los ticks de las fechas)</summary>
        internal const UpdateCheck Nunca = UpdateCheck.Never;

        /// <summary>
        /// Asigna el extremo de una relación: lo quita del anterior (<paramref name="quitar"/>), lo pone en el nuevo
        /// (<paramref name="poner"/>) y copia la clave (<paramref name="clave"/>)
        /// </summary>
        internal static void Asignar<T>(ref EntityRef<T> referencia, T valor, Action<T> quitar, Action<T> poner, Action<T> clave = null)
            where T : class
        {
            T anterior = referencia.Entity;
            if (anterior == valor && referencia.HasLoadedOrAssignedValue)
                return;
            if (anterior != null)
            {
                referencia.Entity = null;
                quitar?.Invoke(anterior);
            }
            referencia.Entity = valor;
            if (valor != null)
                poner?.Invoke(valor);
            clave?.Invoke(valor);
        }

        /// <summary>Cambia una clave ajena; no si su relación ya está cargada o asignada</summary>
        internal static void CambiarClave<TClave, T>(ref TClave clave, TClave valor, EntityRef<T> referencia) where T : class
        {
            if (EqualityComparer<TClave>.Default.Equals(clave, valor))
                return;
            if (referencia.HasLoadedOrAssignedValue)
                throw new ForeignKeyReferenceAlreadyHasValueException();
            clave = valor;
        }

        /// <summary>
        /// Elimina la entidad al guardar; si el contexto aún no la sigue (es nueva), la suelta de la colección
        /// </summary>
        internal static void Eliminar<T>(Table<T> tabla, T entidad, EntitySet<T> coleccion = null) where T : class
        {
            if (tabla.GetOriginalEntityState(entidad) != null)
                tabla.DeleteOnSubmit(entidad);
            else
                coleccion?.Remove(entidad);
        }
    }
}
