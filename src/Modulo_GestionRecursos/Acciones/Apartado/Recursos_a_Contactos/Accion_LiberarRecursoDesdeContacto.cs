using BD;
using PGNucleo;
using PAComun;
using PAComun.Clases.Recursos;
using PGNucleo.Clases.Areas.PGBuscador;

namespace Modulo_GestionRecursos
{
    /// <summary>
    /// Acción para liberar un recurso de un contacto, desde su ficha
    /// </summary>
    public class Accion_LiberarRecursoDesdeContacto : Accion_LiberarRecursoDesdeFichaPersona
    {
        #region Propiedades

        /// <summary>
        /// Attaches the inherited release action to the contact screen. Nothing else changes.
        /// </summary>
        public override int IDApartado
        {
            get { return (int)TiposApartado.NOM_TB_NOM_Contacto; }
        }

        #endregion
    }
}
