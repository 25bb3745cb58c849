// Sustituto de SQL Server: proveedor ADO.NET (invariante "SqlServerMariaDB") que ejecuta en MariaDB, mediante
// MySqlConnector, el T-SQL que escriben LINQ to SQL y las búsquedas del programa, traduciéndolo antes de ejecutarlo.
using System.Data;
using System.Data.Common;
using System.Text;
using System.Text.RegularExpressions;
using MySqlConnector;

namespace SqlServerMariaDB
{
    /// <summary>
    /// Fábrica del proveedor (App.config, system.data/DbProviderFactories)
    /// </summary>
    public sealed class FabricaMariaDB : DbProviderFactory
    {
        public static readonly FabricaMariaDB Instance = new FabricaMariaDB();

        public override DbConnection CreateConnection() => new ConexionMariaDB();

        public override DbCommand CreateCommand() => new ComandoMariaDB();

        /// <summary>
        /// Parameters come from MySqlConnector rather than being SqlParameter objects, so SqlDbType
        /// and other SQL Server-only parameter settings are not available on them.
        /// </summary>
        public override DbParameter CreateParameter() => new MySqlParameter();
    }

    /// <summary>
    /// Conexión: la cadena de conexión es la de MySqlConnector
    /// </summary>
    public sealed class ConexionMariaDB : DbConnection
    {
        internal readonly MySqlConnection Interna = new MySqlConnection();

        public override string ConnectionString { get => Interna.ConnectionString; set => Interna.ConnectionString = value; }
        public override string Database => Interna.Database;
        public override string DataSource => Interna.DataSource;
        public override string ServerVersion => Interna.ServerVersion;
        public override ConnectionState State => Interna.State;

        public override void ChangeDatabase(string nombre) => Interna.ChangeDatabase(nombre);

        public override void Open()
        {
            Interna.Open();
            OnStateChange(new StateChangeEventArgs(ConnectionState.Closed, ConnectionState.Open));
        }

        public override void Close()
        {
            if (Interna.State == ConnectionState.Closed)
                return;
            Interna.Close();
            OnStateChange(new StateChangeEventArgs(ConnectionState.Open, ConnectionState.Closed));
        }

        protected override DbTransaction BeginDbTransaction(IsolationLevel nivel) =>
            new TransaccionMariaDB(this, Interna.BeginTransaction(nivel));

        protected override DbCommand CreateDbCommand() => new ComandoMariaDB { Connection = this };

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                Close();
                Interna.Dispose();
            }
            base.Dispose(disposing);
        }
    }

    /// <summary>
    /// Transacción: su conexión es la del sustituto (LINQ to SQL lo comprueba)
    /// </summary>
    public sealed class TransaccionMariaDB : DbTransaction
    {
        internal readonly MySqlTransaction Interna;
        private readonly ConexionMariaDB _Conexion;

        internal TransaccionMariaDB(ConexionMariaDB conexion, MySqlTransaction interna)
        {
            _Conexion = conexion;
            Interna = interna;
        }

        protected override DbConnection DbConnection => _Conexion;
        public override IsolationLevel IsolationLevel => Interna.IsolationLevel;

        public override void Commit() => Interna.Commit();

        public override void Rollback() => Interna.Rollback();

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                Interna.Dispose();
            base.Dispose(disposing);
        }
    }

    /// <summary>
    /// Comando: traduce CommandText (T-SQL) al ejecutarlo
    /// </summary>
    public sealed class ComandoMariaDB : DbCommand
    {
        private readonly MySqlCommand _Interno = new MySqlCommand();
        private ConexionMariaDB _Conexion;
        private TransaccionMariaDB _Transaccion;

        public override string CommandText { get; set; }
        public override int CommandTimeout { get => _Interno.CommandTimeout; set => _Interno.CommandTimeout = value; }
        public override CommandType CommandType { get => _Interno.CommandType; set => _Interno.CommandType = value; }
        public override bool DesignTimeVisible { get; set; }
        public override UpdateRowSource UpdatedRowSource { get => _Interno.UpdatedRowSource; set => _Interno.UpdatedRowSource = value; }

        protected override DbConnection DbConnection
        {
            get => _Conexion;
            set
            {
                _Conexion = (ConexionMariaDB)value;
                _Interno.Connection = _Conexion?.Interna;
            }
        }

        protected override DbTransaction DbTransaction
        {
            get => _Transaccion;
            set
            {
                _Transaccion = (TransaccionMariaDB)value;
                _Interno.Transaction = _Transaccion?.Interna;
            }
        }

        protected override DbParameterCollection DbParameterCollection => _Interno.Parameters;

        public override void Cancel() => _Interno.Cancel();

        /// <summary>
        /// Prepare does nothing in this stub, whereas SqlCommand.Prepare creates a prepared version
        /// of the command on the server.
        /// </summary>
        public override void Prepare() { }

        protected override DbParameter CreateDbParameter() => _Interno.CreateParameter();

        private MySqlCommand Traducido()
        {
            // SqlCommand sends CommandText to the server unchanged. Here, each execution
            // translates it again into the inner MySqlCommand, while CommandText itself keeps the
            // caller's T-SQL.
            _Interno.CommandText = TraductorTSQL.Traducir(CommandText);
            return _Interno;
        }

        public override int ExecuteNonQuery() => Traducido().ExecuteNonQuery();

        public override object ExecuteScalar() => Traducido().ExecuteScalar();

        protected override DbDataReader ExecuteDbDataReader(CommandBehavior comportamiento) => Traducido().ExecuteReader(comportamiento);

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                _Interno.Dispose();
            base.Dispose(disposing);
        }
    }

    /// <summary>
    /// Traducción del T-SQL de LINQ to SQL y de las búsquedas al SQL de MariaDB
    /// </summary>
    public static class TraductorTSQL
    {
        private const RegexOptions Opciones = RegexOptions.IgnoreCase | RegexOptions.CultureInvariant;
        private static readonly Regex _Top = new Regex(@"\bSELECT(\s+DISTINCT)?\s+TOP\s*(?:\(\s*(?<n>\d+|@\w+)\s*\)|(?<n>\d+))", Opciones);
        private static readonly Regex _Identidad = new Regex(@"CONVERT\s*\(\s*Int\s*,\s*SCOPE_IDENTITY\s*\(\s*\)\s*\)|SCOPE_IDENTITY\s*\(\s*\)", Opciones);
        private static readonly Regex _SegundaSentencia = new Regex(@"\s*\n(?=\s*SELECT\b)", Opciones);
        private static readonly Regex _Modificacion = new Regex(@"^\s*(INSERT|UPDATE|DELETE)\b", Opciones);

        public static string Traducir(string sql)
        {
            if (string.IsNullOrEmpty(sql))
                return sql;
            sql = Corchetes(sql);
            sql = _Identidad.Replace(sql, "LAST_INSERT_ID()").Replace("@@ROWCOUNT", "ROW_COUNT()");
            // LINQ to SQL pone tras un INSERT/UPDATE, en otra línea y sin ';', el SELECT que lee lo generado por la BD
            if (_Modificacion.IsMatch(sql))
                sql = _SegundaSentencia.Replace(sql, ";\n");
            return Top(sql);
        }

        /// <summary>[nombre] → `nombre` (fuera de las cadenas)</summary>
        private static string Corchetes(string sql)
        {
            StringBuilder sb = new StringBuilder(sql.Length);
            bool enCadena = false;
            foreach (char c in sql)
            {
                if (c == '\'')
                    enCadena = !enCadena;
                sb.Append(!enCadena && (c == '[' || c == ']') ? '`' : c);
            }
            return sb.ToString();
        }

        /// <summary>SELECT TOP (n) ... → SELECT ... LIMIT n, al final de ese mismo SELECT (también en subconsultas)</summary>
        private static string Top(string sql)
        {
            MatchCollection tops = _Top.Matches(sql);
            for (int i = tops.Count - 1; i >= 0; i--)
            {
                Match m = tops[i];
                if (DentroDeCadena(sql, m.Index))
                    continue;
                int fin = FinDelSelect(sql, m.Index + m.Length);
                string antes = sql.Substring(0, fin).TrimEnd();
                sql = antes + " LIMIT " + m.Groups["n"].Value + " " + sql.Substring(fin);
                sql = sql.Remove(m.Index, m.Length).Insert(m.Index, "SELECT" + m.Groups[1].Value);
            }
            return sql;
        }

        /// <summary>Posición del ')' que cierra el paréntesis en que está el SELECT, del ';' o del final</summary>
        private static int FinDelSelect(string sql, int desde)
        {
            int nivel = 0;
            bool enCadena = false;
            for (int i = desde; i < sql.Length; i++)
            {
                char c = sql[i];
                if (c == '\'')
                    enCadena = !enCadena;
                else if (enCadena)
                    continue;
                else if (c == '(')
                    nivel++;
                else if (c == ')' && nivel-- == 0 || c == ';' && nivel == 0)
                    return i;
            }
            return sql.Length;
        }

        private static bool DentroDeCadena(string sql, int posicion)
        {
            int comillas = 0;
            for (int i = 0; i < posicion; i++)
                if (sql[i] == '\'')
                    comillas++;
            return comillas % 2 == 1;
        }
    }
}
