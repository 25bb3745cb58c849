using System;

namespace PGNucleo
{
    /// <summary>
    /// Botones de la barra de herramientas que una ventana del cliente declara y atiende.
    /// </summary>
    public interface PGIFormulario
    {
        bool PermitirMultiplesInstancias { get; }
        bool BotonNuevoActivo { get; }
        bool BotonBuscarActivo { get; }
        bool BotonGuardarActivo { get; }
        bool BotonEliminarActivo { get; }
        bool BotonActualizarActivo { get; }
        bool BotonImprimirActivo { get; }
        bool BotonDeshacerActivo { get; }
        void OnBotonNuevo();
        void OnBotonBuscar();
        void OnBotonGuardar();
        void OnBotonEliminar();
        void OnBotonActualizar();
        void OnBotonImprimir();
        void OnBotonDeshacer();
    }

    /// <summary>
    /// Ventana de ficha de una entidad (PGEntidadBD): pasa los datos entre la entidad y los controles.
    /// </summary>
    public interface PGIFormularioEntidad
    {
        /// <summary>Clase (derivada de PGEntidadBD) que la ventana edita.</summary>
        Type ClaseEntidad { get; }
        void EscribirDatosEnControles();
        void LeerDatosDeControles();
        bool ValidarControles();
    }
}
