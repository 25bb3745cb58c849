using System;
using System.Windows.Forms;
using System.Drawing;
using PGNucleo;
using PGNucleo.Clases.Areas.PGBuscador;
using BD;
using Modulo_GestionRecursos.Properties;

namespace Modulo_GestionRecursos
{
    /// <summary>
    /// Clase de acción "Leer código RFID de tarjeta" en apartado Recurso.
    /// </summary>
    public class Accion_LeerCodigoRFIDTarjeta : PGAccionApartado
    {
        #region Propiedades
        /// <summary>Identificador numérico propio de la acción en base de datos local. Debe ser único para cada acción y quedar entre los rangos establecidos según IDModulo.</summary>
        public override int IDApartado
        {
            get
            {
                return (int)TiposApartado.REC_Recurso_Listado;
            }
        }

        /// <summary>Un valor entero que indica el orden de esta acción cuando aparezca en el despliegue en formato menú. 
        /// El 1 indica que está en primer lugar, y así sucesivamente.</summary>
        public override int Posicion
        {
            // Position 1, first in its group.
            get { return 1; }
        }

        /// <summary>Texto que indica el grupo al que pertenece la acción. Si está vacío saldrá directamente del menú. Si no está vacío se creará un TabItem con el nombre del grupo, que contendrá a todas las acciones de su mismo grupo.</summary>
        public override string Grupo
        {
            get { return Resources.Acciones_Apartado_Buscar; }
        }

        /// <summary>Nombre de la acción. Aparece en el menú de acciones y (obligatoriamente) en las pestañas de acceso rápido.</summary>
        public override string Nombre
        {
            get { return Resources.Acciones_Apartado_BuscarRecursoPorCodigo; }
        }

        /// <summary>Texto que muestra la descripción de la acción en un globo de ayuda.</summary>
        public override string Descripcion
        {
            get { return Resources.Acciones_Apartado_PermiteBuscarUnRecursoMedianteSuCodigoYAsignar_Etc; }
        }

        /// <summary>Devuelve el icono de la acción. Se interpretará como una imagen que mide 32x32 píxeles. Hay una propiedad del módulo llamada TamañoImagenPorDefecto que indica las medidas en las que se querrá obtener la imagen de la acción.</summary>
        public override Image Imagen
        {
            get { return ContenedorCliente.CrearIconoCompuesto(PAComun.Properties.Resources.Apartado_Recurso, PGTipoIcono.CodigoRFID, TamañoImagenPorDefecto); }
        }

        /// <summary>Determina si habrá que pasar el identificador de la entidad seleccionada para poder realizar la acción (en el método EjecutarAccion). Si no devuelve True, el identificador siempre será null.</summary>
        public override bool RequiereIDEntidad
        {
            // False, because the search starts from the resource list with no selected entity.
            // idEntidad arrives as null and is never read.
            get { return false; }
        }
        #endregion

        #region Métodos
        /// <summary>
        /// Realiza la acción seleccionada por el usuario en el explorador maestro-detalle de apartado. Para más información sobre qué tiene que hacer este método consultar la clase PGAccionApartado.
        /// </summary>
        /// <param name="idEntidad">Identificador de la entidad seleccionada en el DataGridView del explorador. Este identificador corresponde a la primary key en la base de datos de la entidad original.
        /// <b>Si RequiereIDEntidad es False este parámetro siempre será null, si no se pasará el ID</b></param>
        /// <param name="ventana">Ventana elemento de donde se hace la llamada.</param>
        public override void EjecutarAccion(int? idEntidad, PGVentanaCliente ventana)
        {
            // No IDPersona is set on the panel, unlike Accion_CrearRecursoYAsignar, which fills it
            // from the selected entity.
            FBuscarRecursoPorCodigo panel = new FBuscarRecursoPorCodigo { ContenedorCliente = ContenedorCliente };
            PGDialogoModal d = new PGDialogoModal();
            d.OnAceptar += dialogo_OnAceptar;
            d.Mostrar(Resources.Acciones_Apartado_BuscarRecursoPorCodigo, Resources.Acciones_Apartado_PermiteBuscarUnRecursoDelSistemaPorSuCodigoYAs_Etc, panel);
            d.Dispose();
        }

        /// <summary>
        /// Same rule as the other search action: true only after validation passes and
        /// RealizarAcciones completes. Validation failures and exceptions return false.
        /// </summary>
        bool dialogo_OnAceptar(object sender)
        {
            // Relies on the sender being the dialog from EjecutarAccion, whose Control is the
            // FBuscarRecursoPorCodigo panel. Otherwise the casts yield null.
            FBuscarRecursoPorCodigo control = ((sender as PGDialogoModal).Control as FBuscarRecursoPorCodigo);
            if (!control.Validar())
                return false;

            try
            {
                control.RealizarAcciones();
                return true;
            }
            catch (Exception ex)
            {
                // Exceptions are reported to the user and turned into a false result instead of
                // propagating.
                PGMessageBox.Avisar(Resources.Acciones_Apartado_SeHaProducidoUnErrorRealizandoLasAcciones + ":" + "\n\n    " + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Indica si esta acción modifica datos.
        /// </summary>
        public override bool ModificaDatos
        {
            get { return true; }
        }
        #endregion
    }

}
