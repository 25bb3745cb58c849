using BD;
using PGNucleo;
using PAComun;
using PAComun.Clases.Areas.PGEntidad;
using PAComun.Areas.PGEntidad;
using PAComun.Clases.Recursos;
using PGNucleo.Clases.Areas.PGBuscador;
using PAComun.Clases.Areas.PGAreaConsulta;
using PAComun.Areas.PGAreaConsulta;
using PGNucleo.Clases.AccreditedValueHolders;

namespace Modulo_GestionRecursos
{
    /// <summary>
    /// Acción para liberar un recurso de una contrata, desde su ficha
    /// </summary>
    public class Accion_LiberarRecursoDesdeContrata : Accion_LiberarRecursoDesdeFichaPersona
    {
        #region Propiedades

        public override int IDApartado
        {
            get { return (int)TiposApartado.CONTRATA_Contrata; }
        }

        #endregion
    }
}
