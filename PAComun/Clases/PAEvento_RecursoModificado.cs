using System;
using BD;
using PGNucleo;

namespace PAComun.Clases
{
    /// <summary>
    /// Evento que el cliente envía al servidor cuando inserta, modifica o elimina un recurso
    /// </summary>
    [Serializable]
    public class PAEvento_RecursoModificado : PGEvento
    {
        public enum TipoAccion
        {
            Insertar,
            Modificar,
            Eliminado
        }

        public TipoAccion AccionRealizada { get; set; }

        /// <summary>Si cambió la configuración (XML) del recurso</summary>
        public bool ConfiguracionModificada { get; set; }

        public int IDRecurso { get; set; }

        public int? IDRecursoPadre { get; set; }

        public REC_TipoRecurso.EnumTipoSistema IDTipoRecurso { get; set; }
    }
}
