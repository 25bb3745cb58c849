using System;
using System.Collections.Generic;
using System.Linq;
using BD;
using PAComun.ConfiguracionRecursosXML;
using PGNucleo;

namespace PAComun
{
    /// <summary>
    /// Comprobaciones de un recurso antes de guardarlo: las de la licencia y las de su configuración
    /// </summary>
    public static class ValidacionRecurso
    {
        /// <summary>
        /// Un recurso con la configuración que se está editando (p.ej. en el árbol de zonas, antes de guardarla)
        /// </summary>
        public class RecursoConfiguracion
        {
            public RecursoConfiguracion(REC_Recurso recurso)
            {
                Recurso = recurso;
                TipoRecurso = recurso.REC_TipoRecurso;
                Configuracion = recurso.LeerConfiguracion();
            }

            public REC_Recurso Recurso { get; }

            public REC_TipoRecurso TipoRecurso { get; set; }

            public ConfiguracionRecursoXML Configuracion { get; set; }
        }

        #region Licencia

        /// <summary>
        /// Si la licencia admite el total de recursos que habrá al guardar los cambios del contexto
        /// </summary>
        public static bool ValidarTotalRecursosInstalados(BDDataContext dc)
        {
            var cambios = dc.GetChangeSet();
            int total = dc.REC_Recursos.Count() + cambios.Inserts.OfType<REC_Recurso>().Count() - cambios.Deletes.OfType<REC_Recurso>().Count();
            return PGLicencia.PermiteTotalRecursos(total);
        }

        /// <summary>
        /// Si la licencia admite los recursos instalados del tipo que habrá al guardar los cambios del contexto
        /// </summary>
        /// <param name="idTipoRecurso">Tipo del recurso, o PGLicencia.IDLectorZKTeco_Presencia para los lectores ZKTeco de presencia</param>
        /// <param name="instalado">Si el recurso que se guarda está instalado</param>
        public static bool ValidarNumRecursosTipoExcedido(BDDataContext dc, int idTipoRecurso, bool instalado)
        {
            int zkteco = (int)REC_TipoRecurso.EnumTipoSistema.LectorZKTeco;
            bool presencia = idTipoRecurso == PGLicencia.IDLectorZKTeco_Presencia;
            int idTipo = presencia ? zkteco : idTipoRecurso;

            var cambios = dc.GetChangeSet();
            List<REC_Recurso> pendientes = cambios.Inserts.Concat(cambios.Updates).OfType<REC_Recurso>().ToList();
            List<REC_Recurso> eliminados = cambios.Deletes.OfType<REC_Recurso>().ToList();
            int instalados = dc.REC_Recursos.Where(x => x.IDTipoRecurso == idTipo && x.IDZona != null).ToList()
                .Where(x => !pendientes.Contains(x) && !eliminados.Contains(x))
                .Concat(pendientes.Where(x => x.IDTipoRecurso == idTipo && x.IDZona != null))
                .Count(x => idTipo != zkteco || (x.LeerConfiguracion() as LectorZKTeco)?.TipoLector == LectorZKTeco.TipoLectorZKTeco.Presencia == presencia);
            return PGLicencia.PermiteRecursos(idTipoRecurso, instalados);
        }

        #endregion

        #region Configuración

        /// <summary>
        /// Comprueba la configuración del recurso; lanza una excepción con el motivo si no es válida
        /// </summary>
        public static void ValidarConfiguracion(BDDataContext dc, REC_Recurso recurso, PLA_Zona zona, bool instalar, REC_Recurso recursoPadre)
        {
            ValidarConfiguracion(dc, new RecursoConfiguracion(recurso), zona, instalar, recursoPadre, null);
        }

        /// <summary>
        /// Comprueba la configuración del recurso: su XML, la instalación en la zona y el recurso padre (cuyo tipo se
        /// toma de la lista de recursos en edición si está en ella); lanza una excepción con el motivo si no es válida
        /// </summary>
        public static void ValidarConfiguracion(BDDataContext dc, RecursoConfiguracion recurso, PLA_Zona zona, bool instalar,
                                                REC_Recurso recursoPadre, List<RecursoConfiguracion> listaConfiguracionRecursos)
        {
            REC_TipoRecurso tipo = recurso.TipoRecurso;
            recurso.Configuracion?.ValidarConfiguracion();

            if (instalar && !tipo.Instalable)
                throw new Exception($"Los recursos de tipo {tipo.Nombre} no se pueden instalar.");

            if (recursoPadre != null)
            {
                REC_TipoRecurso tipoPadre = listaConfiguracionRecursos?.FirstOrDefault(x => x.Recurso == recursoPadre)?.TipoRecurso
                                            ?? recursoPadre.REC_TipoRecurso;
                if (!tipo.ListaTiposRecursoPadre.Any(x => x.ID == tipoPadre.ID))
                    throw new Exception($"Los recursos de tipo {tipo.Nombre} no se pueden asociar a recursos de tipo {tipoPadre.Nombre}.");
            }
        }

        #endregion
    }
}
