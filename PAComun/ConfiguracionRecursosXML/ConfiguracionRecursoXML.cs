using System;
using System.ComponentModel;

namespace PAComun.ConfiguracionRecursosXML
{
    /// <summary>
    /// Configuración propia de un tipo de recurso. Se guarda como XML (XmlSerializer, raíz = nombre de la clase) en
    /// REC_Recurso.Configuracion; la clase la nombra REC_TipoRecurso.ClaseXML. Solo propiedades públicas: GestorClase
    /// construye los campos de la ventana a partir de ellas.
    /// </summary>
    public abstract class ConfiguracionRecursoXML
    {
        /// <summary>
        /// Comprueba que la configuración es válida; lanza una excepción con el motivo si no lo es
        /// </summary>
        public virtual void ValidarConfiguracion()
        {
        }
    }

    /// <summary>
    /// Configuración de los recursos que se identifican por un código (tarjetas, tags, teléfonos...).
    /// El elemento CodigoRFID es el que extrae la vista VREC_CodigoRecurso.
    /// </summary>
    public abstract class ConfiguracionRecursoConCodigo : ConfiguracionRecursoXML
    {
        [DisplayName("Código"), Description("Código que el lector lee del recurso")]
        public string CodigoRFID { get; set; }

        [DisplayName("Código impreso"), Description("Número impreso en el recurso, si lo tiene y es distinto del código")]
        public string CodigoImpreso { get; set; }

        public override void ValidarConfiguracion()
        {
            if (string.IsNullOrWhiteSpace(CodigoRFID))
                throw new Exception("Debe indicar el código del recurso.");
        }
    }

    /// <summary>Tarjeta o llavero RFID</summary>
    public class Dispositivo_RFID : ConfiguracionRecursoConCodigo
    {
    }

    /// <summary>Tag UHF de vehículo (se lee con un lector UHF)</summary>
    public class TAG_Vehiculos : Dispositivo_RFID
    {
    }

    /// <summary>Tarjeta MiFare</summary>
    public class Dispositivo_MiFare : ConfiguracionRecursoConCodigo
    {
    }

    /// <summary>Tag de localización (personas, activos...)</summary>
    public class TAG_Localizacion : ConfiguracionRecursoConCodigo
    {
    }

    /// <summary>Teléfono DECT, identificado por su código</summary>
    public class Telefono_DECT : ConfiguracionRecursoConCodigo
    {
    }

    /// <summary>Lector ZKTeco: de control de accesos o de presencia</summary>
    public class LectorZKTeco : ConfiguracionRecursoXML
    {
        public enum TipoLectorZKTeco
        {
            Accesos,
            Presencia
        }

        [DisplayName("Tipo de lector"), Description("Accesos: controla el paso por una puerta; presencia: registra entradas y salidas")]
        public TipoLectorZKTeco TipoLector { get; set; }
    }
}

namespace PAComun.ConfiguracionRecursosXML.UCR
{
    public enum TipoModeloUCR
    {
        UCR2003
    }

    /// <summary>Unidad UCR, identificada por su código</summary>
    public class Dispositivo_UCR : ConfiguracionRecursoConCodigo
    {
        [DisplayName("Modelo"), Description("Modelo de la unidad UCR")]
        public TipoModeloUCR Modelo { get; set; }
    }
}
