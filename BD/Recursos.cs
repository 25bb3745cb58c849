/*
 * Maps the recurso tables for LINQ to SQL: recursos, their types and the allowed connections
 * between types, estados and their history, assignment history, incidencias, lector zones, a
 * terminal's last download and a read-only view of codes. A relation is held as a private key plus
 * an EntityRef on the child and, where the parent keeps a collection, an EntitySet whose add and
 * remove handlers call the child's setter. Relation setters run Mapeo.Asignar and key setters run
 * Mapeo.CambiarClave, so both ends and the key stay in step. REC_Recurso records state changes and
 * checks open incidencias. REC_Recurso, REC_TipoRecurso and REC_HistoricoEstadoRecurso schedule
 * their own deletion with the rows that hang from them; nothing reaches the database before
 * SubmitChanges.
 */
using System;
using System.Collections.Generic;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Linq;
using static BD.Mapeo;

namespace BD
{
    /// <summary>
    /// Recurso (tarjeta, tag, teléfono, lector, terminal...): asignado a una persona o a un vehículo, instalado en una
    /// zona, asociado (conectado) a otro recurso
    /// </summary>
    [Table(Name = "REC_Recurso")]
    public class REC_Recurso
    {
        /// <summary>
        /// Storage for the foreign-key columns. The relation setters write these fields directly
        /// through their key callbacks, while the public key properties go through CambiarClave.
        /// </summary>
        private int _IDTipoRecurso, _IDTipoEstadoRecurso;
        private int? _IDPersona, _IDVehiculo, _IDZona, _IDRecursoPadre;
        /// <summary>
        /// Deferred references: for a recurso from a context, each one loads its entity on first
        /// read. Until it is read or assigned, HasLoadedOrAssignedValue is false and CambiarClave
        /// lets the matching key change freely.
        /// </summary>
        private EntityRef<REC_TipoRecurso> _REC_TipoRecurso;
        private EntityRef<REC_TipoEstadoRecurso> _REC_TipoEstadoRecurso;
        private EntityRef<PAC_Persona> _PAC_Persona;
        private EntityRef<VIS_Vehiculo> _VIS_Vehiculo;
        private EntityRef<PLA_Zona> _PLA_Zona;
        /// <summary>
        /// Reference to the parent recurso of the same table, backed by IDRecursoPadre.
        /// </summary>
        private EntityRef<REC_Recurso> _IDRecursoPadreREC_Recurso;
        /// <summary>
        /// One-to-one with SAT_TerminalUltimaDescarga; the key is that row's IDRecurso, not a
        /// column here.
        /// </summary>
        private EntityRef<SAT_TerminalUltimaDescarga> _SAT_TerminalUltimaDescarga;
        /// <summary>
        /// These sets are readonly because the collection setters copy into them with Assign
        /// instead of replacing them, which keeps the handlers from the constructor attached.
        /// </summary>
        private readonly EntitySet<REC_Recurso> _REC_Recurso_REC_Recursos;
        private readonly EntitySet<REC_HistoricoEstadoRecurso> _REC_HistoricoEstadoRecursos;
        private readonly EntitySet<REC_HistoricoAsignacionRecurso> _REC_HistoricoAsignacionRecursos;
        private readonly EntitySet<REC_Incidencia> _REC_Incidencias;
        private readonly EntitySet<ACC_Lector_ZonasAcceso> _ACC_Lector_ZonasAccesos;

        public REC_Recurso()
        {
            // Each add handler points the item's reference at this recurso, which sets the item's
            // key to this ID (0 while this recurso is not inserted); each remove handler sets the
            // reference to null. The item's setter then calls Add or Remove back on this set, and
            // Mapeo.Asignar ends that loop because the reference already holds the value.
            _REC_Recurso_REC_Recursos = new EntitySet<REC_Recurso>(x => x.IDRecursoPadreREC_Recurso = this, x => x.IDRecursoPadreREC_Recurso = null);
            _REC_HistoricoEstadoRecursos = new EntitySet<REC_HistoricoEstadoRecurso>(x => x.REC_Recurso = this, x => x.REC_Recurso = null);
            _REC_HistoricoAsignacionRecursos = new EntitySet<REC_HistoricoAsignacionRecurso>(x => x.REC_Recurso = this, x => x.REC_Recurso = null);
            _REC_Incidencias = new EntitySet<REC_Incidencia>(x => x.REC_Recurso = this, x => x.REC_Recurso = null);
            _ACC_Lector_ZonasAccesos = new EntitySet<ACC_Lector_ZonasAcceso>(x => x.REC_Recurso = this, x => x.REC_Recurso = null);
        }

        /// <summary>
        /// Generated on insert and 0 until then. EstaEnUso and EliminarDeBD use 0 to recognise a
        /// recurso that has never been stored.
        /// </summary>
        [Column(IsPrimaryKey = true, IsDbGenerated = true, UpdateCheck = Nunca)] public int ID { get; set; }

        /// <summary>
        /// Required type. Once REC_TipoRecurso has been read or assigned, a different value throws
        /// ForeignKeyReferenceAlreadyHasValueException.
        /// </summary>
        [Column(Storage = "_IDTipoRecurso", UpdateCheck = Nunca)]
        public int IDTipoRecurso { get => _IDTipoRecurso; set => CambiarClave(ref _IDTipoRecurso, value, _REC_TipoRecurso); }

        /// <summary>Estado actual (el de la última entrada del histórico de estados)</summary>
        [Column(Storage = "_IDTipoEstadoRecurso", UpdateCheck = Nunca)]
        public int IDTipoEstadoRecurso { get => _IDTipoEstadoRecurso; set => CambiarClave(ref _IDTipoEstadoRecurso, value, _REC_TipoEstadoRecurso); }

        [Column(UpdateCheck = Nunca)] public string NSerie { get; set; }
        [Column(UpdateCheck = Nunca)] public string Nombre { get; set; }
        [Column(UpdateCheck = Nunca)] public string Descripcion { get; set; }
        [Column(UpdateCheck = Nunca)] public string Observaciones { get; set; }

        /// <summary>Configuración del tipo en XML (PAComun.ExtensionBD la lee y la escribe)</summary>
        [Column(UpdateCheck = Nunca)] public string Configuracion { get; set; }

        /// <summary>
        /// Optional persona, null when unassigned. Once PAC_Persona is loaded or assigned, change
        /// it through PAC_Persona and not through this key.
        /// </summary>
        [Column(Storage = "_IDPersona", UpdateCheck = Nunca)]
        public int? IDPersona { get => _IDPersona; set => CambiarClave(ref _IDPersona, value, _PAC_Persona); }

        /// <summary>
        /// Optional vehicle. VIS_Vehiculo has no set of recursos, so only this key and its
        /// reference record the link.
        /// </summary>
        [Column(Storage = "_IDVehiculo", UpdateCheck = Nunca)]
        public int? IDVehiculo { get => _IDVehiculo; set => CambiarClave(ref _IDVehiculo, value, _VIS_Vehiculo); }

        /// <summary>Zona en la que está instalado</summary>
        [Column(Storage = "_IDZona", UpdateCheck = Nunca)]
        public int? IDZona { get => _IDZona; set => CambiarClave(ref _IDZona, value, _PLA_Zona); }

        /// <summary>Recurso al que está asociado (conectado)</summary>
        [Column(Storage = "_IDRecursoPadre", UpdateCheck = Nunca)]
        public int? IDRecursoPadre { get => _IDRecursoPadre; set => CambiarClave(ref _IDRecursoPadre, value, _IDRecursoPadreREC_Recurso); }

        /// <summary>
        /// Child side of the link with REC_TipoRecurso.REC_Recursos; IDTipoRecurso points at the
        /// type's ID.
        /// </summary>
        [Association(Name = "TipoRecurso_Recurso", Storage = "_REC_TipoRecurso", ThisKey = "IDTipoRecurso", OtherKey = "ID", IsForeignKey = true)]
        public REC_TipoRecurso REC_TipoRecurso
        {
            get => _REC_TipoRecurso.Entity;
            // Moving a recurso from type A to type B removes it from A.REC_Recursos, adds it to
            // B.REC_Recursos and sets IDTipoRecurso to B.ID. The set handlers call back into this
            // setter and return at once, because the reference already holds B. Null sets
            // IDTipoRecurso to 0.
            set => Asignar(ref _REC_TipoRecurso, value, x => x.REC_Recursos.Remove(this), x => x.REC_Recursos.Add(this), x => _IDTipoRecurso = x?.ID ?? 0);
        }

        [Association(Name = "TipoEstadoRecurso_Recurso", Storage = "_REC_TipoEstadoRecurso", ThisKey = "IDTipoEstadoRecurso", OtherKey = "ID", IsForeignKey = true)]
        public REC_TipoEstadoRecurso REC_TipoEstadoRecurso
        {
            get => _REC_TipoEstadoRecurso.Entity;
            // REC_TipoEstadoRecurso keeps no set of recursos, so no callbacks are passed and only
            // the key is copied, 0 for null.
            set => Asignar(ref _REC_TipoEstadoRecurso, value, null, null, x => _IDTipoEstadoRecurso = x?.ID ?? 0);
        }

        [Association(Name = "Persona_Recurso", Storage = "_PAC_Persona", ThisKey = "IDPersona", OtherKey = "ID", IsForeignKey = true)]
        public PAC_Persona PAC_Persona
        {
            get => _PAC_Persona.Entity;
            // The column is nullable, so null sets IDPersona to null rather than 0. The
            // REC_Recursos sets of both the old and the new persona are updated.
            set => Asignar(ref _PAC_Persona, value, x => x.REC_Recursos.Remove(this), x => x.REC_Recursos.Add(this), x => _IDPersona = x?.ID);
        }

        [Association(Name = "Vehiculo_Recurso", Storage = "_VIS_Vehiculo", ThisKey = "IDVehiculo", OtherKey = "ID", IsForeignKey = true)]
        public VIS_Vehiculo VIS_Vehiculo
        {
            get => _VIS_Vehiculo.Entity;
            // One-way relation: only IDVehiculo is copied, and it becomes null when the vehicle is
            // cleared.
            set => Asignar(ref _VIS_Vehiculo, value, null, null, x => _IDVehiculo = x?.ID);
        }

        [Association(Name = "Zona_Recurso", Storage = "_PLA_Zona", ThisKey = "IDZona", OtherKey = "ID", IsForeignKey = true)]
        public PLA_Zona PLA_Zona
        {
            get => _PLA_Zona.Entity;
            // One-way like the vehicle: only IDZona is copied, and it becomes null when the zone
            // is cleared.
            set => Asignar(ref _PLA_Zona, value, null, null, x => _IDZona = x?.ID);
        }

        /// <summary>
        /// Self-relation: ThisKey IDRecursoPadre points at another recurso's ID, and that recurso
        /// lists this one in REC_Recurso_REC_Recursos.
        /// </summary>
        [Association(Name = "Recurso_RecursoHijo", Storage = "_IDRecursoPadreREC_Recurso", ThisKey = "IDRecursoPadre", OtherKey = "ID", IsForeignKey = true)]
        public REC_Recurso IDRecursoPadreREC_Recurso
        {
            get => _IDRecursoPadreREC_Recurso.Entity;
            // Moves this recurso from the old parent's set of connected recursos to the new
            // parent's, then copies the parent's ID; null leaves IDRecursoPadre null.
            set => Asignar(ref _IDRecursoPadreREC_Recurso, value, x => x.REC_Recurso_REC_Recursos.Remove(this),
                x => x.REC_Recurso_REC_Recursos.Add(this), x => _IDRecursoPadre = x?.ID);
        }

        /// <summary>Recursos asociados (conectados) a este</summary>
        [Association(Name = "Recurso_RecursoHijo", Storage = "_REC_Recurso_REC_Recursos", ThisKey = "ID", OtherKey = "IDRecursoPadre")]
        public EntitySet<REC_Recurso> REC_Recurso_REC_Recursos { get => _REC_Recurso_REC_Recursos; set => _REC_Recurso_REC_Recursos.Assign(value); }

        /// <summary>
        /// Each of these sets loads from the database on first enumeration when the recurso comes
        /// from a context; for a new recurso it starts empty.
        /// </summary>
        [Association(Name = "Recurso_HistoricoEstado", Storage = "_REC_HistoricoEstadoRecursos", ThisKey = "ID", OtherKey = "IDRecurso")]
        public EntitySet<REC_HistoricoEstadoRecurso> REC_HistoricoEstadoRecursos { get => _REC_HistoricoEstadoRecursos; set => _REC_HistoricoEstadoRecursos.Assign(value); }

        [Association(Name = "Recurso_HistoricoAsignacion", Storage = "_REC_HistoricoAsignacionRecursos", ThisKey = "ID", OtherKey = "IDRecurso")]
        public EntitySet<REC_HistoricoAsignacionRecurso> REC_HistoricoAsignacionRecursos { get => _REC_HistoricoAsignacionRecursos; set => _REC_HistoricoAsignacionRecursos.Assign(value); }

        [Association(Name = "Recurso_Incidencia", Storage = "_REC_Incidencias", ThisKey = "ID", OtherKey = "IDRecurso")]
        public EntitySet<REC_Incidencia> REC_Incidencias { get => _REC_Incidencias; set => _REC_Incidencias.Assign(value); }

        [Association(Name = "Recurso_LectorZonas", Storage = "_ACC_Lector_ZonasAccesos", ThisKey = "ID", OtherKey = "IDRecurso")]
        public EntitySet<ACC_Lector_ZonasAcceso> ACC_Lector_ZonasAccesos { get => _ACC_Lector_ZonasAccesos; set => _ACC_Lector_ZonasAccesos.Assign(value); }

        /// <summary>Última descarga (terminales)</summary>
        [Association(Name = "Recurso_UltimaDescarga", Storage = "_SAT_TerminalUltimaDescarga", ThisKey = "ID", OtherKey = "IDRecurso", IsUnique = true, IsForeignKey = false)]
        public SAT_TerminalUltimaDescarga SAT_TerminalUltimaDescarga
        {
            // The row's own getter is the source of truth: null means no download row, loaded
            // lazily for a stored recurso.
            get => _SAT_TerminalUltimaDescarga.Entity;
            // Replacing the row clears the old row's REC_Recurso, which sets that row's IDRecurso
            // to 0, and points the new row at this recurso. No key is copied here, because
            // IDRecurso lives on the download row.
            set => Asignar(ref _SAT_TerminalUltimaDescarga, value, x => x.REC_Recurso = null, x => x.REC_Recurso = this);
        }

        /// <summary>
        /// Cambia el estado actual del recurso y lo anota en su histórico de estados
        /// </summary>
        public void NuevoEstadoRecurso(REC_TipoEstadoRecurso estado, DateTime fecha, string observaciones)
        {
            // Adding the entry runs this set's handler, which points the entry's REC_Recurso and
            // IDRecurso at this recurso. The entry's REC_TipoEstadoRecurso copies estado.ID, or 0
            // if estado is null. Fecha is stored exactly as passed.
            REC_HistoricoEstadoRecursos.Add(new REC_HistoricoEstadoRecurso { REC_TipoEstadoRecurso = estado, Fecha = fecha, Observaciones = observaciones });
            // The current state is set to the same estado, so it matches the entry just added.
            REC_TipoEstadoRecurso = estado;
        }

        /// <summary>
        /// Cambia el estado actual (por su id) y lo anota en el histórico: para un recurso que aún no está en ningún
        /// contexto, del que no se puede cargar el estado
        /// </summary>
        public void NuevoEstadoRecurso(int idEstado, DateTime fecha, string observaciones)
        {
            // Only keys are set, so the estado row is never loaded. The new entry's reference has
            // never been assigned, so setting its key cannot throw.
            REC_HistoricoEstadoRecursos.Add(new REC_HistoricoEstadoRecurso { IDTipoEstadoRecurso = idEstado, Fecha = fecha, Observaciones = observaciones });
            // Throws ForeignKeyReferenceAlreadyHasValueException if REC_TipoEstadoRecurso has
            // already been read or assigned on this recurso and idEstado is different. On a
            // recurso loaded from a context, the key can be set as long as that reference has not
            // been read.
            IDTipoEstadoRecurso = idEstado;
        }

        /// <summary>
        /// Un recurso está en uso mientras tiene incidencias abiertas (sin finalizar): el sistema sigue recibiendo sus
        /// mensajes. Que esté instalado, asignado o tenga recursos conectados no lo impide (se pregunta o se suelta).
        /// </summary>
        public bool EstaEnUso(BDDataContext dc) =>
            ID != 0 && dc.REC_Incidencias.Any(x => x.IDRecurso == ID && x.FechaFinalizacion == null);

        /// <summary>
        /// Elimina al guardar el recurso y lo que cuelga de él (históricos, incidencias, zonas de lector, última
        /// descarga); los recursos conectados a él quedan sin asociar. Si es nuevo, además lo suelta de su tipo, su
        /// persona, su vehículo y su zona para que no se inserte.
        /// </summary>
        public void EliminarDeBD(BDDataContext dc)
        {
            // ToList takes a snapshot, because unlinking a child removes it from this set through
            // its parent setter. The child row is kept and its IDRecursoPadre becomes null.
            foreach (REC_Recurso hijo in REC_Recurso_REC_Recursos.ToList())
                hijo.IDRecursoPadreREC_Recurso = null;
            // Eliminar schedules a delete for each entry the context tracks. A new entry is
            // removed from the set instead, and its handler clears the entry's REC_Recurso, so it
            // can no longer be reached for insert. The snapshot keeps those removals from breaking
            // the loop.
            foreach (REC_HistoricoEstadoRecurso x in REC_HistoricoEstadoRecursos.ToList())
                Eliminar(dc.REC_HistoricoEstadoRecursos, x, REC_HistoricoEstadoRecursos);
            // Same treatment for the assignment history.
            foreach (REC_HistoricoAsignacionRecurso x in REC_HistoricoAsignacionRecursos.ToList())
                Eliminar(dc.REC_HistoricoAsignacionRecursos, x, REC_HistoricoAsignacionRecursos);
            // Incidencias go whether open or finalised; the next loop does the same for the lector
            // zones.
            foreach (REC_Incidencia x in REC_Incidencias.ToList())
                Eliminar(dc.REC_Incidencias, x, REC_Incidencias);
            foreach (ACC_Lector_ZonasAcceso x in ACC_Lector_ZonasAccesos.ToList())
                Eliminar(dc.ACC_Lector_ZonasAccesos, x, ACC_Lector_ZonasAccesos);
            // Reading the property loads the row if there is one. With no collection argument, the
            // row is deleted only if the context tracks it.
            if (SAT_TerminalUltimaDescarga != null)
                Eliminar(dc.SAT_TerminalUltimaDescargas, SAT_TerminalUltimaDescarga);
            // The recurso itself is scheduled for delete only if tracked. Eliminar has no
            // collection to take a new recurso out of, which is why the block below is needed.
            Eliminar(dc.REC_Recursos, this);
            // A recurso that has never been inserted is still reachable from its type, persona and
            // parent. Setting those references to null removes it from their sets, so
            // SubmitChanges does not insert it through them. The vehicle and zone have no sets, so
            // clearing them only resets the keys.
            if (ID == 0)
            {
                REC_TipoRecurso = null;
                PAC_Persona = null;
                VIS_Vehiculo = null;
                PLA_Zona = null;
                IDRecursoPadreREC_Recurso = null;
            }
        }
    }

    /// <summary>
    /// Tipo de recurso. Los de sistema (id negativo) los nombra EnumTipoSistema.
    /// </summary>
    [Table(Name = "REC_TipoRecurso")]
    public class REC_TipoRecurso
    {
        /// <summary>Tipos de recurso de sistema (su ID)</summary>
        public enum EnumTipoSistema
        {
            /// <summary>
            /// Each value is the fixed ID of a type row, so TipoSistema can turn an ID back into a
            /// member with a cast.
            /// </summary>
            TelefonoDECT = -1,
            TarjetaRFID = -2,
            UCR = -3,
            Terminal = -4,
            LectorZKTeco = -5,
            TagVehiculo = -31,
            TarjetaMiFare = -78,
            TagLocalizacionWifi = -84,
            TagLocalizacionBLE = -85,
            TagLocalizacion = -100,
            TagLocalizacionPulsador = -101,
            PulseraLocalizacion = -102
        }

        private int? _IDImagen;
        private EntityRef<PAC_Imagen> _PAC_Imagen;
        private readonly EntitySet<REC_Recurso> _REC_Recursos;
        /// <summary>
        /// Both sets hold REC_TipoRecursoPadre rows. Padres are the rows whose IDTipoRecurso is
        /// this type, and Hijos are the rows whose IDTipoRecursoPadre is this type.
        /// </summary>
        private readonly EntitySet<REC_TipoRecursoPadre> _REC_TipoRecursoPadres, _REC_TipoRecursoHijos;

        public REC_TipoRecurso()
        {
            _REC_Recursos = new EntitySet<REC_Recurso>(x => x.REC_TipoRecurso = this, x => x.REC_TipoRecurso = null);
            _REC_TipoRecursoPadres = new EntitySet<REC_TipoRecursoPadre>(x => x.REC_TipoRecurso = this, x => x.REC_TipoRecurso = null);
            // The Hijos handlers set the row's IDTipoRecursoPadreREC_TipoRecurso and not
            // REC_TipoRecurso, because in those rows this type is the parent.
            _REC_TipoRecursoHijos = new EntitySet<REC_TipoRecursoPadre>(x => x.IDTipoRecursoPadreREC_TipoRecurso = this, x => x.IDTipoRecursoPadreREC_TipoRecurso = null);
        }

        [Column(IsPrimaryKey = true, IsDbGenerated = true, UpdateCheck = Nunca)] public int ID { get; set; }
        [Column(UpdateCheck = Nunca)] public string Nombre { get; set; }
        [Column(UpdateCheck = Nunca)] public string Referencia { get; set; }
        [Column(UpdateCheck = Nunca)] public string Descripcion { get; set; }
        /// <summary>
        /// These flags are stored only; the REC_Recurso setters do not read them when a recurso is
        /// assigned.
        /// </summary>
        [Column(UpdateCheck = Nunca)] public bool AsignableATrabajador { get; set; }
        [Column(UpdateCheck = Nunca)] public bool AsignableACliente { get; set; }
        [Column(UpdateCheck = Nunca)] public bool AsignableAContacto { get; set; }
        [Column(UpdateCheck = Nunca)] public bool AsignableAVehiculo { get; set; }
        [Column(UpdateCheck = Nunca)] public bool AsignableAContrata { get; set; }

        /// <summary>Si sus recursos se pueden asociar (conectar) a otros recursos</summary>
        [Column(UpdateCheck = Nunca)] public bool AsignableARecurso { get; set; }

        [Column(UpdateCheck = Nunca)] public bool Instalable { get; set; }
        [Column(UpdateCheck = Nunca)] public bool Gestionable { get; set; }
        [Column(UpdateCheck = Nunca)] public bool SoloLectura { get; set; }
        [Column(UpdateCheck = Nunca)] public bool DispositivoIP { get; set; }
        [Column(UpdateCheck = Nunca)] public bool TagLocalizacion { get; set; }
        [Column(UpdateCheck = Nunca)] public int? VersionTipoRecurso { get; set; }

        /// <summary>Clase de PAComun.ConfiguracionRecursosXML de la configuración de sus recursos (null: sin configuración)</summary>
        [Column(UpdateCheck = Nunca)] public string ClaseXML { get; set; }

        /// <summary>
        /// Optional image. Once PAC_Imagen has been read or assigned, change it through PAC_Imagen.
        /// </summary>
        [Column(Storage = "_IDImagen", UpdateCheck = Nunca)]
        public int? IDImagen { get => _IDImagen; set => CambiarClave(ref _IDImagen, value, _PAC_Imagen); }

        [Association(Name = "Imagen_TipoRecurso", Storage = "_PAC_Imagen", ThisKey = "IDImagen", OtherKey = "ID", IsForeignKey = true)]
        public PAC_Imagen PAC_Imagen
        {
            get => _PAC_Imagen.Entity;
            // PAC_Imagen keeps no set of types, so only the key is copied, null when cleared.
            set => Asignar(ref _PAC_Imagen, value, null, null, x => _IDImagen = x?.ID);
        }

        [Association(Name = "TipoRecurso_Recurso", Storage = "_REC_Recursos", ThisKey = "ID", OtherKey = "IDTipoRecurso")]
        public EntitySet<REC_Recurso> REC_Recursos { get => _REC_Recursos; set => _REC_Recursos.Assign(value); }

        /// <summary>Filas de los tipos a los que se pueden asociar sus recursos</summary>
        [Association(Name = "TipoRecurso_Padres", Storage = "_REC_TipoRecursoPadres", ThisKey = "ID", OtherKey = "IDTipoRecurso")]
        public EntitySet<REC_TipoRecursoPadre> REC_TipoRecursoPadres { get => _REC_TipoRecursoPadres; set => _REC_TipoRecursoPadres.Assign(value); }

        /// <summary>Filas de los tipos cuyos recursos se pueden asociar a los de este</summary>
        [Association(Name = "TipoRecurso_Hijos", Storage = "_REC_TipoRecursoHijos", ThisKey = "ID", OtherKey = "IDTipoRecursoPadre")]
        public EntitySet<REC_TipoRecursoPadre> REC_TipoRecursoHijos { get => _REC_TipoRecursoHijos; set => _REC_TipoRecursoHijos.Assign(value); }

        /// <summary>Tipos de recurso a los que se pueden asociar (conectar) los recursos de este tipo</summary>
        public List<REC_TipoRecurso> ListaTiposRecursoPadre => REC_TipoRecursoPadres.Select(x => x.IDTipoRecursoPadreREC_TipoRecurso).ToList();

        /// <summary>Si hay tipos cuyos recursos se pueden asociar (conectar) a los de este</summary>
        public bool PermiteRecursosHijos => REC_TipoRecursoHijos.Count > 0;

        /// <summary>El tipo de sistema que es (null si no es de sistema)</summary>
        public EnumTipoSistema? TipoSistema => Enum.IsDefined(typeof(EnumTipoSistema), ID) ? (EnumTipoSistema?)ID : null;

        /// <summary>
        /// Elimina al guardar el tipo, su imagen y sus relaciones con otros tipos; no si hay recursos de ese tipo
        /// </summary>
        public void EliminarDeBD(BDDataContext dc)
        {
            // A new type with ID 0 skips the query. The check asks the database, so recursos added
            // in memory but not yet submitted are not counted. A type with even one stored recurso
            // throws here before anything has been scheduled.
            if (ID != 0 && dc.REC_Recursos.Any(x => x.IDTipoRecurso == ID))
                throw new InvalidOperationException($"No se puede eliminar el tipo de recurso {Nombre}: hay recursos de ese tipo.");
            // Rows in both directions, snapshotted before the loop. With no collection argument,
            // only the rows the context tracks are scheduled for delete.
            foreach (REC_TipoRecursoPadre x in REC_TipoRecursoPadres.Concat(REC_TipoRecursoHijos).ToList())
                Eliminar(dc.REC_TipoRecursoPadres, x);
            // DeleteAllOnSubmit enumerates the query, which runs against the database now, and
            // schedules every matching lector-type row for delete.
            dc.ACC_TipoRecursoLectors.DeleteAllOnSubmit(dc.ACC_TipoRecursoLectors.Where(x => x.IDTipoRecurso == ID));
            // Reading PAC_Imagen loads it; null means there is no image and nothing else happens.
            PAC_Imagen?.EliminarDeBD(dc);
            // The type goes last in this method; all the scheduled deletes are sent together on
            // SubmitChanges.
            Eliminar(dc.REC_TipoRecursos, this);
        }
    }

    /// <summary>Un tipo de recurso (IDTipoRecursoPadre) al que se pueden asociar los recursos de otro (IDTipoRecurso)</summary>
    [Table(Name = "REC_TipoRecursoPadre")]
    public class REC_TipoRecursoPadre
    {
        private int _IDTipoRecurso, _IDTipoRecursoPadre;
        private EntityRef<REC_TipoRecurso> _REC_TipoRecurso, _IDTipoRecursoPadreREC_TipoRecurso;

        /// <summary>
        /// The pair of keys is the primary key. For example, the row (IDTipoRecurso 7,
        /// IDTipoRecursoPadre 3) lets recursos of type 7 be connected to recursos of type 3. It
        /// appears in type 7's REC_TipoRecursoPadres and in type 3's REC_TipoRecursoHijos.
        /// </summary>
        [Column(Storage = "_IDTipoRecurso", IsPrimaryKey = true, UpdateCheck = Nunca)]
        public int IDTipoRecurso { get => _IDTipoRecurso; set => CambiarClave(ref _IDTipoRecurso, value, _REC_TipoRecurso); }

        [Column(Storage = "_IDTipoRecursoPadre", IsPrimaryKey = true, UpdateCheck = Nunca)]
        public int IDTipoRecursoPadre { get => _IDTipoRecursoPadre; set => CambiarClave(ref _IDTipoRecursoPadre, value, _IDTipoRecursoPadreREC_TipoRecurso); }

        [Association(Name = "TipoRecurso_Padres", Storage = "_REC_TipoRecurso", ThisKey = "IDTipoRecurso", OtherKey = "ID", IsForeignKey = true)]
        public REC_TipoRecurso REC_TipoRecurso
        {
            get => _REC_TipoRecurso.Entity;
            // Keeps the REC_TipoRecursoPadres sets of the old and new child type in step and
            // copies the child type's ID, 0 for null.
            set => Asignar(ref _REC_TipoRecurso, value, x => x.REC_TipoRecursoPadres.Remove(this), x => x.REC_TipoRecursoPadres.Add(this),
                x => _IDTipoRecurso = x?.ID ?? 0);
        }

        [Association(Name = "TipoRecurso_Hijos", Storage = "_IDTipoRecursoPadreREC_TipoRecurso", ThisKey = "IDTipoRecursoPadre", OtherKey = "ID", IsForeignKey = true)]
        public REC_TipoRecurso IDTipoRecursoPadreREC_TipoRecurso
        {
            get => _IDTipoRecursoPadreREC_TipoRecurso.Entity;
            // Same for the parent side, through REC_TipoRecursoHijos, copying the parent type's ID
            // into IDTipoRecursoPadre.
            set => Asignar(ref _IDTipoRecursoPadreREC_TipoRecurso, value, x => x.REC_TipoRecursoHijos.Remove(this),
                x => x.REC_TipoRecursoHijos.Add(this), x => _IDTipoRecursoPadre = x?.ID ?? 0);
        }
    }

    /// <summary>Estado de un recurso (-1: el inicial, "Nuevo")</summary>
    [Table(Name = "REC_TipoEstadoRecurso")]
    public class REC_TipoEstadoRecurso
    {
        [Column(IsPrimaryKey = true, IsDbGenerated = true, UpdateCheck = Nunca)] public int ID { get; set; }
        [Column(UpdateCheck = Nunca)] public string Nombre { get; set; }
    }

    [Table(Name = "REC_HistoricoEstadoRecurso")]
    public class REC_HistoricoEstadoRecurso
    {
        private int _IDRecurso, _IDTipoEstadoRecurso;
        private EntityRef<REC_Recurso> _REC_Recurso;
        private EntityRef<REC_TipoEstadoRecurso> _REC_TipoEstadoRecurso;

        [Column(IsPrimaryKey = true, IsDbGenerated = true, UpdateCheck = Nunca)] public int ID { get; set; }

        /// <summary>
        /// Required. An entry added through REC_Recurso.REC_HistoricoEstadoRecursos takes this
        /// value from the recurso's ID at the moment it is added.
        /// </summary>
        [Column(Storage = "_IDRecurso", UpdateCheck = Nunca)]
        public int IDRecurso { get => _IDRecurso; set => CambiarClave(ref _IDRecurso, value, _REC_Recurso); }

        [Column(Storage = "_IDTipoEstadoRecurso", UpdateCheck = Nunca)]
        public int IDTipoEstadoRecurso { get => _IDTipoEstadoRecurso; set => CambiarClave(ref _IDTipoEstadoRecurso, value, _REC_TipoEstadoRecurso); }

        [Column(UpdateCheck = Nunca)] public DateTime Fecha { get; set; }
        [Column(UpdateCheck = Nunca)] public string Observaciones { get; set; }

        [Association(Name = "Recurso_HistoricoEstado", Storage = "_REC_Recurso", ThisKey = "IDRecurso", OtherKey = "ID", IsForeignKey = true)]
        public REC_Recurso REC_Recurso
        {
            get => _REC_Recurso.Entity;
            // Keeps the recurso's history set in step and copies its ID, 0 for null.
            set => Asignar(ref _REC_Recurso, value, x => x.REC_HistoricoEstadoRecursos.Remove(this), x => x.REC_HistoricoEstadoRecursos.Add(this),
                x => _IDRecurso = x?.ID ?? 0);
        }

        [Association(Name = "TipoEstadoRecurso_HistoricoEstado", Storage = "_REC_TipoEstadoRecurso", ThisKey = "IDTipoEstadoRecurso", OtherKey = "ID", IsForeignKey = true)]
        public REC_TipoEstadoRecurso REC_TipoEstadoRecurso
        {
            get => _REC_TipoEstadoRecurso.Entity;
            // No set on the estado side, so only the key is copied, 0 for null.
            set => Asignar(ref _REC_TipoEstadoRecurso, value, null, null, x => _IDTipoEstadoRecurso = x?.ID ?? 0);
        }

        /// <summary>Elimina la entrada al guardar y la quita del histórico de su recurso</summary>
        public void EliminarDeBD(BDDataContext dc)
        {
            // Scheduled for delete only if the context tracks the entry.
            Eliminar(dc.REC_HistoricoEstadoRecursos, this);
            // Removing the entry from the set runs its handler, which sets REC_Recurso to null and
            // IDRecurso to 0. That detaches a new entry so it is not inserted. With no recurso,
            // this line does nothing.
            REC_Recurso?.REC_HistoricoEstadoRecursos.Remove(this);
        }
    }

    /// <summary>Asignación de un recurso a una persona o a un vehículo (sin ninguno de los dos: liberación)</summary>
    [Table(Name = "REC_HistoricoAsignacionRecurso")]
    public class REC_HistoricoAsignacionRecurso
    {
        private int _IDRecurso;
        private int? _IDPersona, _IDVehiculo;
        private EntityRef<REC_Recurso> _REC_Recurso;
        private EntityRef<PAC_Persona> _PAC_Persona;
        private EntityRef<VIS_Vehiculo> _VIS_Vehiculo;

        [Column(IsPrimaryKey = true, IsDbGenerated = true, UpdateCheck = Nunca)] public int ID { get; set; }
        /// <summary>
        /// Date of the assignment or release, stored as given.
        /// </summary>
        [Column(UpdateCheck = Nunca)] public DateTime Fecha { get; set; }

        [Column(Storage = "_IDPersona", UpdateCheck = Nunca)]
        public int? IDPersona { get => _IDPersona; set => CambiarClave(ref _IDPersona, value, _PAC_Persona); }

        [Column(Storage = "_IDRecurso", UpdateCheck = Nunca)]
        public int IDRecurso { get => _IDRecurso; set => CambiarClave(ref _IDRecurso, value, _REC_Recurso); }

        [Column(Storage = "_IDVehiculo", UpdateCheck = Nunca)]
        public int? IDVehiculo { get => _IDVehiculo; set => CambiarClave(ref _IDVehiculo, value, _VIS_Vehiculo); }

        [Column(UpdateCheck = Nunca)] public string Observaciones { get; set; }

        [Association(Name = "Recurso_HistoricoAsignacion", Storage = "_REC_Recurso", ThisKey = "IDRecurso", OtherKey = "ID", IsForeignKey = true)]
        public REC_Recurso REC_Recurso
        {
            get => _REC_Recurso.Entity;
            // Keeps the recurso's assignment history set in step and copies its ID, 0 for null.
            set => Asignar(ref _REC_Recurso, value, x => x.REC_HistoricoAsignacionRecursos.Remove(this), x => x.REC_HistoricoAsignacionRecursos.Add(this),
                x => _IDRecurso = x?.ID ?? 0);
        }

        [Association(Name = "Persona_HistoricoAsignacion", Storage = "_PAC_Persona", ThisKey = "IDPersona", OtherKey = "ID", IsForeignKey = true)]
        public PAC_Persona PAC_Persona
        {
            get => _PAC_Persona.Entity;
            // One-way: PAC_Persona keeps no set of these entries, so only IDPersona is copied,
            // null when cleared.
            set => Asignar(ref _PAC_Persona, value, null, null, x => _IDPersona = x?.ID);
        }

        [Association(Name = "Vehiculo_HistoricoAsignacion", Storage = "_VIS_Vehiculo", ThisKey = "IDVehiculo", OtherKey = "ID", IsForeignKey = true)]
        public VIS_Vehiculo VIS_Vehiculo
        {
            get => _VIS_Vehiculo.Entity;
            // One-way like the persona: only IDVehiculo is copied, null when cleared.
            set => Asignar(ref _VIS_Vehiculo, value, null, null, x => _IDVehiculo = x?.ID);
        }
    }

    [Table(Name = "REC_TipoIncidencia")]
    public class REC_TipoIncidencia
    {
        [Column(IsPrimaryKey = true, IsDbGenerated = true, UpdateCheck = Nunca)] public int ID { get; set; }
        [Column(UpdateCheck = Nunca)] public string Nombre { get; set; }
    }

    /// <summary>Incidencia de un recurso: abierta hasta que un trabajador la finaliza</summary>
    [Table(Name = "REC_Incidencia")]
    public class REC_Incidencia
    {
        private int _IDRecurso;
        /// <summary>
        /// IDTrabajadorFinalizador matches TRA_Trabajador.IDPersona, which is the trabajador's
        /// primary key.
        /// </summary>
        private int? _IDTipoIncidencia, _IDTrabajadorFinalizador;
        private EntityRef<REC_Recurso> _REC_Recurso;
        private EntityRef<REC_TipoIncidencia> _REC_TipoIncidencia;
        private EntityRef<TRA_Trabajador> _TRA_Trabajador;

        [Column(IsPrimaryKey = true, IsDbGenerated = true, UpdateCheck = Nunca)] public int ID { get; set; }

        [Column(Storage = "_IDRecurso", UpdateCheck = Nunca)]
        public int IDRecurso { get => _IDRecurso; set => CambiarClave(ref _IDRecurso, value, _REC_Recurso); }

        [Column(Storage = "_IDTipoIncidencia", UpdateCheck = Nunca)]
        public int? IDTipoIncidencia { get => _IDTipoIncidencia; set => CambiarClave(ref _IDTipoIncidencia, value, _REC_TipoIncidencia); }

        /// <summary>
        /// The start date is required; the date of the last message and the finalisation date stay
        /// null until set.
        /// </summary>
        [Column(UpdateCheck = Nunca)] public DateTime FechaInicio { get; set; }
        [Column(UpdateCheck = Nunca)] public DateTime? FechaUltimoMensaje { get; set; }

        /// <summary>Número de mensajes recibidos</summary>
        [Column(UpdateCheck = Nunca)] public int Contador { get; set; }
        [Column(UpdateCheck = Nunca)] public string Observaciones { get; set; }
        /// <summary>
        /// Null while the incidencia is open. REC_Recurso.EstaEnUso looks for rows where this is
        /// null.
        /// </summary>
        [Column(UpdateCheck = Nunca)] public DateTime? FechaFinalizacion { get; set; }

        /// <summary>Trabajador (su IDPersona) que la finalizó</summary>
        [Column(Storage = "_IDTrabajadorFinalizador", UpdateCheck = Nunca)]
        public int? IDTrabajadorFinalizador { get => _IDTrabajadorFinalizador; set => CambiarClave(ref _IDTrabajadorFinalizador, value, _TRA_Trabajador); }

        [Association(Name = "Recurso_Incidencia", Storage = "_REC_Recurso", ThisKey = "IDRecurso", OtherKey = "ID", IsForeignKey = true)]
        public REC_Recurso REC_Recurso
        {
            get => _REC_Recurso.Entity;
            // Keeps the recurso's incidencias set in step and copies its ID, 0 for null.
            set => Asignar(ref _REC_Recurso, value, x => x.REC_Incidencias.Remove(this), x => x.REC_Incidencias.Add(this), x => _IDRecurso = x?.ID ?? 0);
        }

        [Association(Name = "TipoIncidencia_Incidencia", Storage = "_REC_TipoIncidencia", ThisKey = "IDTipoIncidencia", OtherKey = "ID", IsForeignKey = true)]
        public REC_TipoIncidencia REC_TipoIncidencia
        {
            get => _REC_TipoIncidencia.Entity;
            // One-way: only IDTipoIncidencia is copied, null when cleared.
            set => Asignar(ref _REC_TipoIncidencia, value, null, null, x => _IDTipoIncidencia = x?.ID);
        }

        /// <summary>Trabajador que la finalizó</summary>
        [Association(Name = "Trabajador_Incidencia", Storage = "_TRA_Trabajador", ThisKey = "IDTrabajadorFinalizador", OtherKey = "IDPersona", IsForeignKey = true)]
        public TRA_Trabajador TRA_Trabajador
        {
            get => _TRA_Trabajador.Entity;
            // Copies the trabajador's IDPersona, the key that OtherKey names, and null when
            // cleared.
            set => Asignar(ref _TRA_Trabajador, value, null, null, x => _IDTrabajadorFinalizador = x?.IDPersona);
        }
    }

    /// <summary>Vista: el código (CodigoRFID de la configuración) de cada recurso que lo tiene</summary>
    [Table(Name = "VREC_CodigoRecurso")]
    public class VREC_CodigoRecurso
    {
        /// <summary>
        /// No column is marked as primary key, so LINQ to SQL does not track these rows and refuses
        /// inserts, updates and deletes on this table; it can only be queried.
        /// </summary>
        [Column]
        public int IDRecurso { get; set; }

        [Column]
        public int IDTipoRecurso { get; set; }

        [Column]
        public string Codigo { get; set; }
    }

    /// <summary>Zonas de origen y de destino (anti-passback) de un lector de accesos</summary>
    [Table(Name = "ACC_Lector_ZonasAcceso")]
    public class ACC_Lector_ZonasAcceso
    {
        private int _IDRecurso, _IDZona;
        private int? _IDZonaDestino;
        private EntityRef<REC_Recurso> _REC_Recurso;
        private EntityRef<PLA_Zona> _PLA_Zona, _IDZonaDestinoPLA_Zona;

        [Column(IsPrimaryKey = true, IsDbGenerated = true, UpdateCheck = Nunca)] public int ID { get; set; }

        [Column(Storage = "_IDRecurso", UpdateCheck = Nunca)]
        public int IDRecurso { get => _IDRecurso; set => CambiarClave(ref _IDRecurso, value, _REC_Recurso); }

        /// <summary>Zona de origen</summary>
        [Column(Storage = "_IDZona", UpdateCheck = Nunca)]
        public int IDZona { get => _IDZona; set => CambiarClave(ref _IDZona, value, _PLA_Zona); }

        /// <summary>
        /// Optional destination zone, null when the lector has only an origin zone.
        /// </summary>
        [Column(Storage = "_IDZonaDestino", UpdateCheck = Nunca)]
        public int? IDZonaDestino { get => _IDZonaDestino; set => CambiarClave(ref _IDZonaDestino, value, _IDZonaDestinoPLA_Zona); }

        [Association(Name = "Recurso_LectorZonas", Storage = "_REC_Recurso", ThisKey = "IDRecurso", OtherKey = "ID", IsForeignKey = true)]
        public REC_Recurso REC_Recurso
        {
            get => _REC_Recurso.Entity;
            // Keeps the recurso's set of lector zones in step and copies its ID, 0 for null.
            set => Asignar(ref _REC_Recurso, value, x => x.ACC_Lector_ZonasAccesos.Remove(this), x => x.ACC_Lector_ZonasAccesos.Add(this),
                x => _IDRecurso = x?.ID ?? 0);
        }

        /// <summary>Zona de origen</summary>
        [Association(Name = "Zona_LectorZonas", Storage = "_PLA_Zona", ThisKey = "IDZona", OtherKey = "ID", IsForeignKey = true)]
        public PLA_Zona PLA_Zona
        {
            get => _PLA_Zona.Entity;
            // PLA_Zona keeps no set for either role, so only the key is copied, 0 when cleared.
            set => Asignar(ref _PLA_Zona, value, null, null, x => _IDZona = x?.ID ?? 0);
        }

        /// <summary>
        /// Second association to PLA_Zona. Its own Storage and key keep it apart from the origin
        /// zone, and its key becomes null when cleared.
        /// </summary>
        [Association(Name = "ZonaDestino_LectorZonas", Storage = "_IDZonaDestinoPLA_Zona", ThisKey = "IDZonaDestino", OtherKey = "ID", IsForeignKey = true)]
        public PLA_Zona IDZonaDestinoPLA_Zona
        {
            get => _IDZonaDestinoPLA_Zona.Entity;
            set => Asignar(ref _IDZonaDestinoPLA_Zona, value, null, null, x => _IDZonaDestino = x?.ID);
        }
    }

    /// <summary>Tipo de recurso que es un lector de accesos (tiene zonas de origen y destino)</summary>
    [Table(Name = "ACC_TipoRecursoLector")]
    public class ACC_TipoRecursoLector
    {
        /// <summary>
        /// The only column is the type's ID, which is not generated. REC_TipoRecurso.EliminarDeBD
        /// deletes the row together with its type.
        /// </summary>
        [Column(IsPrimaryKey = true, UpdateCheck = Nunca)] public int IDTipoRecurso { get; set; }
    }

    /// <summary>Fecha de la última descarga de un terminal</summary>
    [Table(Name = "SAT_TerminalUltimaDescarga")]
    public class SAT_TerminalUltimaDescarga
    {
        private int _IDRecurso;
        private EntityRef<REC_Recurso> _REC_Recurso;

        /// <summary>
        /// Primary key and foreign key at once, so a recurso has one row at most.
        /// </summary>
        [Column(Storage = "_IDRecurso", IsPrimaryKey = true, UpdateCheck = Nunca)]
        public int IDRecurso { get => _IDRecurso; set => CambiarClave(ref _IDRecurso, value, _REC_Recurso); }

        /// <summary>
        /// Null when no download has been recorded.
        /// </summary>
        [Column(UpdateCheck = Nunca)] public DateTime? FechaUltimaDescarga { get; set; }

        [Association(Name = "Recurso_UltimaDescarga", Storage = "_REC_Recurso", ThisKey = "IDRecurso", OtherKey = "ID", IsForeignKey = true)]
        public REC_Recurso REC_Recurso
        {
            get => _REC_Recurso.Entity;
            // Clears the old recurso's SAT_TerminalUltimaDescarga, sets the new recurso's to this
            // row, then copies the new recurso's ID, 0 for null.
            set => Asignar(ref _REC_Recurso, value, x => x.SAT_TerminalUltimaDescarga = null, x => x.SAT_TerminalUltimaDescarga = this,
                x => _IDRecurso = x?.ID ?? 0);
        }
    }
}
