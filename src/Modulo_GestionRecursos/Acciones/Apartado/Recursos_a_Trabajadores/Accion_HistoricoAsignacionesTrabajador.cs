/*
 * Shows a worker's resource assignment history through the shared history action, bound to the
 * worker list record type.
 */
using PGNucleo;
using BD;
using PAComun;
using PAComun.Clases.Recursos;
using PGNucleo.Clases.Areas.PGBuscador;

namespace Modulo_GestionRecursos
{
    public class Accion_HistoricoAsignacionesTrabajador : Accion_HistoricoAsignacionesDesdeFichaPersona
    {
        #region Propiedades

        public override int IDApartado
        {
            get { return (int)TiposApartado.TRA_TB_TRA_Trabajador_Listado; }
        }

        /// <summary>
        /// This override and the ones after it return the same values as the base history action.
        /// Because they are declared here, changing the base values no longer reaches the worker
        /// action.
        /// </summary>
        public override int Posicion
        {
            get { return 4; }
        }

        public override string Grupo
        {
            get { return Properties.Resources.ApartadoRecurso_Titulo; }
        }

        public override string Nombre
        {
            get { return Properties.Resources.ModuloRecursos_HistoricoAsignaciones; }
        }

        public override string Descripcion
        {
            get { return Properties.Resources.ApartadoRecurso_AccionHistoricoAsignacionesDescripcion; }
        }

        public override System.Drawing.Image Imagen
        {
            get { return base.ContenedorCliente.CrearIconoCompuesto(PGNucleo.Properties.Resources.Historico, PGTipoIcono.Reportes, TamañoImagenPorDefecto); }
        }

        public override bool RequiereIDEntidad
        {
            get { return true; }
        }

        /// <summary>
        /// The action only reads data, so it reports that it does not modify anything, as the base
        /// does.
        /// </summary>
        public override bool ModificaDatos
        {
            get { return false; }
        }

        #endregion
    }
}
