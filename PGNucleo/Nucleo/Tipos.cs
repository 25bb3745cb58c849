namespace PGNucleo
{
    /// <summary>Apartados (listados) del cliente; el número es el IDApartado de sus acciones.</summary>
    public enum TiposApartado
    {
        TRA_TB_TRA_Trabajador_Listado = 1002,
        CLI_TB_CLI_Cliente = 3001,
        NOM_TB_NOM_Contacto = 3003,
        REC_TipoRecurso_Listado = 5001,
        REC_Recurso_Listado = 5002,
        REC_Apartado_Listado_Incidencias = 5003,
        VEHICULO_Vehiculo_Listado = 14002,
        CONTRATA_Contrata = 19004,
        Vehiculo_Contrata_Listado = 19005,
    }

    /// <summary>Marca que el contenedor añade a un icono (CrearIconoCompuesto).</summary>
    public enum PGTipoIcono
    {
        Ver,
        Mostrar,
        Editar,
        NuevoYModificar,
        Añadir,
        Eliminar,
        Asociado,
        Reportes,
        Finalizacion,
        CodigoRFID,
        LiberarRecursoVehiculo,
        RecursosAsociadosDesdeFicha,
    }

    /// <summary>Formato de los campos de fecha.</summary>
    public enum PGFormatoFecha
    {
        Fecha,
        FechaHora,
    }
}
