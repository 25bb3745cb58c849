using System;
using BD;
using PAComun.ConfiguracionRecursosXML;
using PAComun.ConfiguracionRecursosXML.UCR;

namespace PAComun.Clases.Recursos
{
    /// <summary>
    /// Creación de recursos identificados por un código. El recurso devuelto no está en ningún contexto: quien llama
    /// lo une al suyo al darle un tipo (REC_TipoRecurso) cargado de ese contexto. Tiene el código en su configuración
    /// (la lista la vista VREC_CodigoRecurso), el código como número de serie y el estado inicial (-1) con su entrada
    /// en el histórico de estados.
    /// </summary>
    public static class CreacionRecursos
    {
        /// <summary>Id del estado inicial de los recursos</summary>
        private const int ID_ESTADO_INICIAL = -1;

        public static REC_Recurso CrearTagLocalizacion(string codigo, REC_TipoRecurso tipo) =>
            Crear(new TAG_Localizacion(), codigo, tipo.Nombre);

        public static REC_Recurso CrearTagVehiculo(string codigo) => Crear(new TAG_Vehiculos(), codigo, "Tag UHF de vehículo");

        public static REC_Recurso CrearRecursoUCR(string codigo, TipoModeloUCR modelo) =>
            Crear(new Dispositivo_UCR { Modelo = modelo }, codigo, "UCR " + modelo);

        public static REC_Recurso CrearRecursoDECT(string codigo) => Crear(new Telefono_DECT(), codigo, "Teléfono DECT");

        public static REC_Recurso CrearRecursoTarjeta(string codigo) => Crear(new Dispositivo_RFID(), codigo, "Tarjeta RFID");

        public static REC_Recurso CrearRecursoTarjetaMiFare(string codigo) => Crear(new Dispositivo_MiFare(), codigo, "Tarjeta MiFare");

        private static REC_Recurso Crear(ConfiguracionRecursoConCodigo configuracion, string codigo, string descripcion)
        {
            configuracion.CodigoRFID = codigo;
            REC_Recurso recurso = new REC_Recurso { NSerie = codigo, Descripcion = descripcion + " " + codigo };
            recurso.EscribirConfiguracion(configuracion);
            recurso.NuevoEstadoRecurso(ID_ESTADO_INICIAL, DateTime.Now, "Creación del recurso a partir de su código");
            return recurso;
        }
    }
}
