/*
 * Maps to LINQ to SQL the person table, the role tables a person can have a row in, and contratas,
 * vehículos, imágenes, zonas and the núcleo configuration. PAC_Persona holds one optional
 * one-to-one link per role, and each role row uses the person's ID as its own primary key.
 * Relation setters go through Mapeo.Asignar, which unhooks the old partner, hooks the new one and
 * copies the key. Key setters go through Mapeo.CambiarClave, so once a relation has been read or
 * assigned its key can only change by assigning the relation. No column takes part in concurrency
 * checks, so updates and deletes match on the primary key alone.
 */
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Linq;
using static BD.Mapeo;

namespace BD
{
    /// <summary>
    /// Persona: trabajador, cliente, contacto o empleado de una contrata (una fila en la tabla de ese papel)
    /// </summary>
    [Table(Name = "PAC_Persona")]
    public class PAC_Persona
    {
        private EntityRef<TRA_Trabajador> _TRA_Trabajador;
        private EntityRef<CLI_Cliente> _CLI_Cliente;
        private EntityRef<CLI_Contacto> _CLI_Contacto;
        private EntityRef<CTT_Empleado> _CTT_Empleado;
        private readonly EntitySet<REC_Recurso> _REC_Recursos;

        public PAC_Persona()
        {
            // Adding a recurso to this set sets that recurso's PAC_Persona to this persona, which
            // copies this persona's ID into its IDPersona; that ID is 0 while the persona is not
            // yet inserted. Removing the recurso sets its PAC_Persona and IDPersona to null.
            _REC_Recursos = new EntitySet<REC_Recurso>(x => x.PAC_Persona = this, x => x.PAC_Persona = null);
        }

        [Column(IsPrimaryKey = true, IsDbGenerated = true, UpdateCheck = Nunca)] public int ID { get; set; }
        [Column(UpdateCheck = Nunca)] public string Nombre { get; set; }
        [Column(UpdateCheck = Nunca)] public string Apellidos { get; set; }

        /// <summary>Nombre y apellidos: lo calcula la base de datos al guardar</summary>
        [Column(IsDbGenerated = true, AutoSync = AutoSync.Always, UpdateCheck = Nunca)] public string NombreCompleto { get; set; }

        /// <summary>
        /// ThisKey is this persona's ID and OtherKey is the trabajador's IDPersona, so the key
        /// lives on the trabajador row. IsForeignKey false marks this as the parent side, and
        /// IsUnique allows one trabajador at most.
        /// </summary>
        [Association(Name = "Persona_Trabajador", Storage = "_TRA_Trabajador", ThisKey = "ID", OtherKey = "IDPersona", IsUnique = true, IsForeignKey = false)]
        public TRA_Trabajador TRA_Trabajador
        {
            get => _TRA_Trabajador.Entity;
            // Clearing the old trabajador's PAC_Persona runs that trabajador's setter, which sets
            // its IDPersona to 0 and calls back into this setter. That call finds the reference
            // already null and returns at once. No key is copied on this side.
            set => Asignar(ref _TRA_Trabajador, value, x => x.PAC_Persona = null, x => x.PAC_Persona = this);
        }

        /// <summary>
        /// This association and the next two follow the trabajador pattern, each with its own role
        /// table keyed by IDPersona.
        /// </summary>
        [Association(Name = "Persona_Cliente", Storage = "_CLI_Cliente", ThisKey = "ID", OtherKey = "IDPersona", IsUnique = true, IsForeignKey = false)]
        public CLI_Cliente CLI_Cliente
        {
            get => _CLI_Cliente.Entity;
            set => Asignar(ref _CLI_Cliente, value, x => x.PAC_Persona = null, x => x.PAC_Persona = this);
        }

        [Association(Name = "Persona_Contacto", Storage = "_CLI_Contacto", ThisKey = "ID", OtherKey = "IDPersona", IsUnique = true, IsForeignKey = false)]
        public CLI_Contacto CLI_Contacto
        {
            get => _CLI_Contacto.Entity;
            set => Asignar(ref _CLI_Contacto, value, x => x.PAC_Persona = null, x => x.PAC_Persona = this);
        }

        [Association(Name = "Persona_Empleado", Storage = "_CTT_Empleado", ThisKey = "ID", OtherKey = "IDPersona", IsUnique = true, IsForeignKey = false)]
        public CTT_Empleado CTT_Empleado
        {
            get => _CTT_Empleado.Entity;
            set => Asignar(ref _CTT_Empleado, value, x => x.PAC_Persona = null, x => x.PAC_Persona = this);
        }

        /// <summary>Recursos asignados a la persona</summary>
        [Association(Name = "Persona_Recurso", Storage = "_REC_Recursos", ThisKey = "ID", OtherKey = "IDPersona")]
        public EntitySet<REC_Recurso> REC_Recursos { get => _REC_Recursos; set => _REC_Recursos.Assign(value); }

        /// <summary>Nombre y apellidos (también antes de guardar la persona)</summary>
        public string DarNombreCompleto() =>
            string.Join(" ", new[] { Nombre, Apellidos }.Where(x => !string.IsNullOrWhiteSpace(x)).Select(x => x.Trim()));
    }

    /// <summary>
    /// Trabajador role of a persona: its primary key is the persona's ID, so a persona has one
    /// trabajador row at most.
    /// </summary>
    [Table(Name = "TRA_Trabajador")]
    public class TRA_Trabajador
    {
        private int _IDPersona;
        private EntityRef<PAC_Persona> _PAC_Persona;

        /// <summary>
        /// Once PAC_Persona has been read or assigned, setting a different IDPersona throws
        /// ForeignKeyReferenceAlreadyHasValueException; assign PAC_Persona instead in that case.
        /// </summary>
        [Column(Storage = "_IDPersona", IsPrimaryKey = true, UpdateCheck = Nunca)]
        public int IDPersona { get => _IDPersona; set => CambiarClave(ref _IDPersona, value, _PAC_Persona); }

        /// <summary>Usuario del programa que es este trabajador</summary>
        [Column(UpdateCheck = Nunca)] public int? IDUsuario { get; set; }

        /// <summary>
        /// IsForeignKey true marks this as the child side, whose IDPersona points at
        /// PAC_Persona.ID.
        /// </summary>
        [Association(Name = "Persona_Trabajador", Storage = "_PAC_Persona", ThisKey = "IDPersona", OtherKey = "ID", IsForeignKey = true)]
        public PAC_Persona PAC_Persona
        {
            get => _PAC_Persona.Entity;
            // Copies the persona's ID into the key, or 0 when set to null; a persona that has not
            // been inserted still has ID 0 at this point. The old persona's TRA_Trabajador is
            // cleared and the new persona's is set to this row.
            set => Asignar(ref _PAC_Persona, value, x => x.TRA_Trabajador = null, x => x.TRA_Trabajador = this, x => _IDPersona = x?.ID ?? 0);
        }
    }

    /// <summary>
    /// Same shape as TRA_Trabajador with no columns of its own beyond the persona's ID.
    /// </summary>
    [Table(Name = "CLI_Cliente")]
    public class CLI_Cliente
    {
        private int _IDPersona;
        private EntityRef<PAC_Persona> _PAC_Persona;

        [Column(Storage = "_IDPersona", IsPrimaryKey = true, UpdateCheck = Nunca)]
        public int IDPersona { get => _IDPersona; set => CambiarClave(ref _IDPersona, value, _PAC_Persona); }

        [Association(Name = "Persona_Cliente", Storage = "_PAC_Persona", ThisKey = "IDPersona", OtherKey = "ID", IsForeignKey = true)]
        public PAC_Persona PAC_Persona
        {
            get => _PAC_Persona.Entity;
            set => Asignar(ref _PAC_Persona, value, x => x.CLI_Cliente = null, x => x.CLI_Cliente = this, x => _IDPersona = x?.ID ?? 0);
        }
    }

    /// <summary>
    /// Same shape as CLI_Cliente, for the contacto role.
    /// </summary>
    [Table(Name = "CLI_Contacto")]
    public class CLI_Contacto
    {
        private int _IDPersona;
        private EntityRef<PAC_Persona> _PAC_Persona;

        [Column(Storage = "_IDPersona", IsPrimaryKey = true, UpdateCheck = Nunca)]
        public int IDPersona { get => _IDPersona; set => CambiarClave(ref _IDPersona, value, _PAC_Persona); }

        [Association(Name = "Persona_Contacto", Storage = "_PAC_Persona", ThisKey = "IDPersona", OtherKey = "ID", IsForeignKey = true)]
        public PAC_Persona PAC_Persona
        {
            get => _PAC_Persona.Entity;
            set => Asignar(ref _PAC_Persona, value, x => x.CLI_Contacto = null, x => x.CLI_Contacto = this, x => _IDPersona = x?.ID ?? 0);
        }
    }

    /// <summary>Empleado de una contrata (empresa externa)</summary>
    [Table(Name = "CTT_Empleado")]
    public class CTT_Empleado
    {
        private int _IDPersona;
        private EntityRef<PAC_Persona> _PAC_Persona;

        [Column(Storage = "_IDPersona", IsPrimaryKey = true, UpdateCheck = Nunca)]
        public int IDPersona { get => _IDPersona; set => CambiarClave(ref _IDPersona, value, _PAC_Persona); }

        /// <summary>
        /// Plain nullable column with no association: setting it neither loads nor checks a
        /// CTT_Contrata, and CTT_Contrata has no collection of empleados.
        /// </summary>
        [Column(UpdateCheck = Nunca)] public int? IDContrata { get; set; }

        [Association(Name = "Persona_Empleado", Storage = "_PAC_Persona", ThisKey = "IDPersona", OtherKey = "ID", IsForeignKey = true)]
        public PAC_Persona PAC_Persona
        {
            get => _PAC_Persona.Entity;
            set => Asignar(ref _PAC_Persona, value, x => x.CTT_Empleado = null, x => x.CTT_Empleado = this, x => _IDPersona = x?.ID ?? 0);
        }
    }

    /// <summary>Contrata: empresa externa con empleados y vehículos</summary>
    [Table(Name = "CTT_Contrata")]
    public class CTT_Contrata
    {
        [Column(IsPrimaryKey = true, IsDbGenerated = true, UpdateCheck = Nunca)] public int ID { get; set; }
        [Column(UpdateCheck = Nunca)] public string Nombre { get; set; }
    }

    /// <summary>Vehículo (de una contrata si tiene IDContrata)</summary>
    [Table(Name = "VIS_Vehiculo")]
    public class VIS_Vehiculo
    {
        [Column(IsPrimaryKey = true, IsDbGenerated = true, UpdateCheck = Nunca)] public int ID { get; set; }
        [Column(UpdateCheck = Nunca)] public string Matricula { get; set; }
        /// <summary>
        /// Plain nullable column like CTT_Empleado.IDContrata: null for a vehicle with no contrata,
        /// and no CTT_Contrata is loaded or checked.
        /// </summary>
        [Column(UpdateCheck = Nunca)] public int? IDContrata { get; set; }
    }

    /// <summary>Imagen (PNG) y su icono de 32x32; PAComun.ExtensionBD las lee y las escribe</summary>
    [Table(Name = "PAC_Imagen")]
    public class PAC_Imagen
    {
        [Column(IsPrimaryKey = true, IsDbGenerated = true, UpdateCheck = Nunca)] public int ID { get; set; }
        [Column(UpdateCheck = Nunca)] public string Nombre { get; set; }
        /// <summary>
        /// DbType gives the SQL type LINQ to SQL uses for these byte arrays. Both columns are
        /// independent, so one can be null while the other is set.
        /// </summary>
        [Column(DbType = "VarBinary(MAX)", UpdateCheck = Nunca)] public byte[] Imagen { get; set; }
        [Column(DbType = "VarBinary(MAX)", UpdateCheck = Nunca)] public byte[] Icono32 { get; set; }

        /// <summary>Elimina la imagen al guardar</summary>
        public void EliminarDeBD(BDDataContext dc) => Eliminar(dc.PAC_Imagens, this);
    }

    [Table(Name = "PLA_Zona")]
    public class PLA_Zona
    {
        [Column(IsPrimaryKey = true, IsDbGenerated = true, UpdateCheck = Nunca)] public int ID { get; set; }
        [Column(UpdateCheck = Nunca)] public string Nombre { get; set; }
        /// <summary>
        /// Plain int with no association; compare it with PLA_TipoZona.ID or with the int value of
        /// PLA_TipoZona.EnumTipoSistema.
        /// </summary>
        [Column(UpdateCheck = Nunca)] public int IDTipoZona { get; set; }
    }

    [Table(Name = "PLA_TipoZona")]
    public class PLA_TipoZona
    {
        /// <summary>Tipos de zona de sistema (su ID)</summary>
        public enum EnumTipoSistema
        {
            /// <summary>
            /// Cast to int to compare with PLA_Zona.IDTipoZona or PLA_TipoZona.ID.
            /// </summary>
            Puerta = -1
        }

        [Column(IsPrimaryKey = true, IsDbGenerated = true, UpdateCheck = Nunca)] public int ID { get; set; }
        [Column(UpdateCheck = Nunca)] public string Nombre { get; set; }
    }

    /// <summary>Configuración del núcleo (una fila, ID 1)</summary>
    [Table(Name = "PG_ConfiguracionNucleo")]
    public class PG_ConfiguracionNucleo
    {
        /// <summary>
        /// Not generated by the database, so code that inserts this row has to set ID itself.
        /// </summary>
        [Column(IsPrimaryKey = true, UpdateCheck = Nunca)] public int ID { get; set; }

        /// <summary>Valor de PGNucleo.PGConfiguracionNucleo.ConjuntoRecursos</summary>
        [Column(UpdateCheck = Nunca)] public int ConjuntoRecursosAUtilizar { get; set; }
    }
}
