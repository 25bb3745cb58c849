using System.Linq;

namespace PGNucleo
{
    /// <summary>Configuración del núcleo guardada en base de datos (fila de PG_ConfiguracionNucleo).</summary>
    public class PGConfiguracionNucleo
    {
        /// <summary>Conjunto de tipos de recurso que se usa (por su VersionTipoRecurso).</summary>
        public enum ConjuntoRecursos { Todos = 0, Antiguo = 1, Nuevo = 2 }

        public ConjuntoRecursos ConjuntoRecursosAUtilizar { get; set; }

        /// <summary>Lee la configuración de la base de datos.</summary>
        public static PGConfiguracionNucleo DeBD()
        {
            using (var dc = new BD.BDDataContext())
                return new PGConfiguracionNucleo
                {
                    ConjuntoRecursosAUtilizar = (ConjuntoRecursos)dc.PG_ConfiguracionNucleos.First().ConjuntoRecursosAUtilizar
                };
        }
    }
}
