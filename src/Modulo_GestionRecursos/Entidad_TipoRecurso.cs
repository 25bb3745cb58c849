/*
 * Wraps one REC_TipoRecurso row for the entity framework behind PGEntidadBD. CargarBD loads an
 * existing row or NuevoBD creates and queues a new one, and the other members then read or write
 * that same _TipoActual through the shared DC context. Validar rejects a duplicate name, GuardarBD
 * fills the derived fields and submits, and Eliminar removes the loaded row. The static
 * BuscadorTipoRecurso builds the search-window configuration, with an SQL filter chosen by the
 * configured resource set. Every instance member dereferences _TipoActual, so CargarBD or NuevoBD
 * has to run first.
 */
using System;
using System.Linq;
using BD;
using PAComun;
using PGNucleo;
using System.Windows.Forms;
using PGNucleo.Clases.Areas.PGBuscador;

namespace Modulo_GestionRecursos
{
    //********************************************************************************
    /// <summary>
    /// Entidad de la tabla Tipo de Recurso
    /// </summary>
    class Entidad_TipoRecurso : PGEntidadBD
    {
        //********************************************************************************

        private REC_TipoRecurso _TipoActual;

        /// <summary>
        /// Current tipo de recurso; it stays null until CargarBD or NuevoBD assigns it.
        /// </summary>
        public REC_TipoRecurso TipoActual
        {
            get { return _TipoActual; }
            set { _TipoActual = value; }
        }

        /// <summary>
        /// Configuración del buscador para los tipos de datos
        /// </summary>
        public static PGNucleo.Clases.Areas.PGBuscador.PGConfigBuscador BuscadorTipoRecurso
        {
            get
            {
                string s;
                // Picks the base query from the resource set configured in the database. Under
                // Antiguo, rows whose VersionTipoRecurso is NULL are dropped too, because SQL's !=
                // yields unknown for NULL; the Nuevo query keeps them explicitly with IS NULL. Any
                // other setting lists every row unfiltered.
                switch (PGNucleo.PGConfiguracionNucleo.DeBD().ConjuntoRecursosAUtilizar)
                {
                    case PGNucleo.PGConfiguracionNucleo.ConjuntoRecursos.Antiguo:
                        s = "SELECT I.Icono32 as Imagen, T.* FROM REC_TipoRecurso T LEFT JOIN PAC_Imagen I ON I.ID = T.IDImagen WHERE T.VersionTipoRecurso != " + PAComun.Clases.Recursos.ConstantesRecursos.VERSION_TIPO_RECURSO_IP_ANTIGUO;
                        break;
                    case PGNucleo.PGConfiguracionNucleo.ConjuntoRecursos.Nuevo:
                        s = "SELECT I.Icono32 as Imagen, T.* FROM REC_TipoRecurso T LEFT JOIN PAC_Imagen I ON I.ID = T.IDImagen WHERE T.VersionTipoRecurso IS NULL OR T.VersionTipoRecurso != " + PAComun.Clases.Recursos.ConstantesRecursos.VERSION_TIPO_RECURSO_IP_NUEVO;
                        break;
                    default:
                        s = "SELECT I.Icono32 as Imagen, T.* FROM REC_TipoRecurso T LEFT JOIN PAC_Imagen I ON I.ID = T.IDImagen";
                        break;
                }

                // The LEFT JOIN keeps tipos without an image, which get a NULL Imagen column;
                // Imagen is the alias that the result column below binds to.
                PGConfigBuscadorSQL buscador = new PGConfigBuscadorSQL(s);
                buscador.Titulo = Properties.Resources.ApartadoTipoRecurso_BuscadorTitulo;
                buscador.Descripcion = Properties.Resources.ApartadoTipoRecurso_BuscadorDescripcion;
                buscador.BusquedaPorCamposVisible = true;

                // The first argument of each search field is a column name that must exist in the
                // query's result, which T.* supplies from REC_TipoRecurso.
                buscador.CamposBusqueda.Add(PGCampoBusqueda.InsertarDescripcion(
                    new PGCampoBusqueda_Cadena(
                        "Nombre", Properties.Resources.ApartadoTipoRecurso_BuscadorCampoNombre, ""),
                        Properties.Resources.ApartadoTipoRecurso_Nombre_Desc));
                buscador.CamposBusqueda.Add(PGCampoBusqueda.InsertarDescripcion(
                    new PGCampoBusqueda_Cadena(
                        "Referencia", Properties.Resources.ModuloRecursos_Referencia),
                        Properties.Resources.ModuloRecursos_Referencia_D));
                buscador.CamposBusqueda.Add(PGCampoBusqueda.InsertarDescripcion(
                    new PGCampoBusqueda_SiNo(
                        "AsignableATrabajador", Properties.Resources.ApartadoTipoRecurso_BuscadorCampoAsignablaATrabajador),
                        Properties.Resources.Entidad_TipoRecurso_IndiqueSiDeseaObtenerLosTiposDeRecursoAsignabl_Etc));
                buscador.CamposBusqueda.Add(PGCampoBusqueda.InsertarDescripcion(
                    new PGCampoBusqueda_SiNo(
                        "AsignableACliente", Properties.Resources.ApartadoTipoRecurso_BuscadorCampoAsignableACliente),
                        Properties.Resources.Entidad_TipoRecurso_IndiqueSiDeseaObtenerLosTiposDeRecursoAsignablesACliente));
                buscador.CamposBusqueda.Add(PGCampoBusqueda.InsertarDescripcion(
                    new PGCampoBusqueda_SiNo(
                        "AsignableAContacto", Properties.Resources.ApartadoTipoRecurso_BuscadorCampoAsignableAContacto),
                        Properties.Resources.Entidad_TipoRecurso_IndiqueSiDeseaObtenerLosTiposDeRecursoAsignablesAContacto));
                buscador.CamposBusqueda.Add(PGCampoBusqueda.InsertarDescripcion(
                    new PGCampoBusqueda_SiNo(
                        "AsignableAVehiculo", Properties.Resources.Entidad_TipoRecurso_AsignableAVehiculo),
                        Properties.Resources.Entidad_TipoRecurso_IndiqueSiDeseaObtenerLosTiposDeRecursoAsigVehic_Etc));
                    buscador.CamposBusqueda.Add(PGCampoBusqueda.InsertarDescripcion(
                    new PGCampoBusqueda_SiNo(
                        "Instalable", Properties.Resources.ApartadoTipoRecurso_Instalable),
                        Properties.Resources.Entidad_TipoRecurso_IndiqueSiDeseaObtenerLosTiposDeRecursoInstalab_Etc));

                // CampoID must name a column present in the SELECT; T.* provides ID, and
                // CampoOrden sorts the results by Nombre.
                buscador.CampoID = "ID";

                buscador.CamposResultado.Add(new PGCampoResultado("ID", "ID", false));
                buscador.CamposResultado.Add(new PGCampoResultado("Imagen", Properties.Resources.Entidad_Recurso_Imagen, true));
                buscador.CamposResultado.Add(new PGCampoResultado("Nombre", Properties.Resources.ApartadoTipoRecurso_BuscadorCampoNombre));
                buscador.CamposResultado.Add(new PGCampoResultado("Descripcion", Properties.Resources.ApartadoTipoRecurso_BuscadorCampoDescripcion));
                buscador.CamposResultado.Add(new PGCampoResultado("Referencia", Properties.Resources.ModuloRecursos_Referencia));
                buscador.CamposResultado.Add(new PGCampoResultado("AsignableATrabajador", Properties.Resources.ApartadoTipoRecurso_BuscadorCampoAsignablaATrabajador));
                buscador.CamposResultado.Add(new PGCampoResultado("AsignableACliente", Properties.Resources.ApartadoTipoRecurso_BuscadorCampoAsignableACliente));
                buscador.CamposResultado.Add(new PGCampoResultado("AsignableAContacto", Properties.Resources.ApartadoTipoRecurso_BuscadorCampoAsignableAContacto));
                buscador.CamposResultado.Add(new PGCampoResultado("AsignableAVehiculo", Properties.Resources.Entidad_TipoRecurso_AsignableAVehiculo));
                buscador.CamposResultado.Add(new PGCampoResultado("Instalable", Properties.Resources.ApartadoTipoRecurso_Instalable));

                buscador.CampoOrden = "Nombre";

                return buscador;
            }
        }

        public override void CargarBD(int id)
        {
            // When no row has that id, PGExcepcion_ElementoNoEncontrado is thrown, so callers
            // never continue with a null _TipoActual.
            _TipoActual = DC.REC_TipoRecursos.FirstOrDefault(x => x.ID == id);

            if (_TipoActual == null || _TipoActual.ID != id)
                throw new PGExcepcion_ElementoNoEncontrado();
        }

        public override int? ID
        {
            // An unsaved tipo reports 0 here, which Eliminar and HayDatosModificadosBD treat as
            // new.
            get { return _TipoActual.ID; }
        }

        public override PGConfigBuscador ConfiguracionBuscador
        {
            get { return BuscadorTipoRecurso; }
        }

        public override void NuevoBD()
        {
            // InsertOnSubmit only queues the row, which reaches the database when GuardarBD calls
            // SubmitChanges. The new row gets its own PAC_Imagen filled with the default resource
            // image, and VersionTipoRecurso starts at -1 rather than NULL.
            _TipoActual = new REC_TipoRecurso();
            DC.REC_TipoRecursos.InsertOnSubmit(_TipoActual);

            _TipoActual.PAC_Imagen = new PAC_Imagen();
            _TipoActual.Gestionable = true;
            _TipoActual.SoloLectura = false;
            _TipoActual.DispositivoIP = false;
            _TipoActual.TagLocalizacion = false;
            _TipoActual.VersionTipoRecurso = -1;

            ExtensionBD.EscribirImagen(_TipoActual.PAC_Imagen, PAComun.Properties.Resources.Apartado_Recurso, "");
        }

        public override bool Eliminar(int id)
        {
            // ID 0 means the row was never saved, so there is nothing to delete and false is
            // returned. Any failure while deleting or submitting is rethrown as
            // PGExcepcion_EliminarElemento carrying the original message.
            if (_TipoActual.ID != 0)
            {
                try
                {
                    _TipoActual.EliminarDeBD(DC);
                    DC.SubmitChanges();

                    return true;
                }
                catch (Exception e)
                {
                    throw new PGExcepcion_EliminarElemento(e.Message);
                }
            }
            else
                return false;
        }

        public override void Validar()
        {
            // Compares against every other tipo in the table; saving a tipo whose Nombre another
            // row already has throws the ApartadoTipoRecurso_ErrorNombreExiste message formatted
            // with that name.
            if (DC.REC_TipoRecursos.Where(x => x != _TipoActual).Select(x => x.Nombre).Contains(_TipoActual.Nombre)) throw new Exception(string.Format(Properties.Resources.ApartadoTipoRecurso_ErrorNombreExiste, _TipoActual.Nombre));
        }

        public override bool HayDatosModificadosBD()
        {

            // Only an unsaved tipo (ID 0) counts as modified; changes to a loaded row are not
            // detected here and yield false.
            if (_TipoActual.ID == 0)
                return true;
            return false;
        }

        public override void GuardarBD()
        {
            // Nombre is copied into the image's Nombre and into Referencia before submitting, so
            // any other Referencia value is replaced. SubmitChanges commits the insert queued by
            // NuevoBD or the changes to a loaded row.
            TipoActual.PAC_Imagen.Nombre = TipoActual.Nombre;
            TipoActual.Referencia = TipoActual.Nombre; 
            DC.SubmitChanges();
        }

        public override string NombreTipo
        {
            get { return Properties.Resources.ModuloRecursos_BuscadorCampoTipoRecurso; }
        }

        public override string NombreElemento
        {
            // Name shown for the element; like the other instance members it needs a loaded tipo.
            get { return _TipoActual.Nombre; }
        }
    }
}
