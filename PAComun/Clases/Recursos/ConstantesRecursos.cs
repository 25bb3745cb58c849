namespace PAComun.Clases.Recursos
{
    public static class ConstantesRecursos
    {
        /// <summary>Versión (REC_TipoRecurso.VersionTipoRecurso) de los tipos de dispositivos IP antiguos</summary>
        public const int VERSION_TIPO_RECURSO_IP_ANTIGUO = 1;

        /// <summary>Versión (REC_TipoRecurso.VersionTipoRecurso) de los tipos de dispositivos IP nuevos</summary>
        public const int VERSION_TIPO_RECURSO_IP_NUEVO = 2;
    }
}
