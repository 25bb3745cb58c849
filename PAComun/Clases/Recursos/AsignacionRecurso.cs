using System;
using BD;
using PGNucleo;

namespace PAComun.Clases.Recursos
{
    /// <summary>
    /// Asignación de recursos a personas y vehículos. Un recurso pertenece como mucho a una persona o a un vehículo;
    /// cada cambio deja una fila en REC_HistoricoAsignacionRecurso (la asignación dura hasta la siguiente fila del
    /// recurso; una liberación no tiene ni persona ni vehículo). Quien llama guarda los cambios (SubmitChanges).
    /// </summary>
    public static class AsignacionRecurso
    {
        private const string Titulo = "Asignación de recursos";

        /// <summary>
        /// Asigna el recurso a la persona, o lo libera (de la persona o del vehículo que lo tenga) si es null.
        /// </summary>
        /// <param name="comprobarTipo">Comprueba que el tipo del recurso se puede asignar a alguno de los papeles
        /// de la persona (trabajador, cliente, contacto, empleado de contrata); si no, avisa al usuario y no asigna.
        /// Se pasa false cuando quien llama ya lo ha comprobado.</param>
        /// <returns>false si no se ha asignado</returns>
        public static bool AsignarRecursoPersona(REC_Recurso recurso, PAC_Persona persona, bool comprobarTipo = true)
        {
            REC_TipoRecurso tipo = recurso.REC_TipoRecurso;
            if (comprobarTipo && persona != null &&
                !(persona.TRA_Trabajador != null && tipo.AsignableATrabajador || persona.CLI_Cliente != null && tipo.AsignableACliente ||
                  persona.CLI_Contacto != null && tipo.AsignableAContacto || persona.CTT_Empleado != null && tipo.AsignableAContrata))
            {
                PGMessageBox.Avisar($"Los recursos de tipo {tipo.Nombre} no se pueden asignar a {persona.NombreCompleto}.", Titulo);
                return false;
            }
            Asignar(recurso, persona, null);
            return true;
        }

        /// <summary>
        /// Asigna el recurso al vehículo, o lo libera (del vehículo o de la persona que lo tenga) si es null.
        /// </summary>
        /// <param name="comprobarTipo">Comprueba que el tipo del recurso se puede asignar a vehículos; si no, avisa
        /// al usuario y no asigna. Se pasa false cuando quien llama ya lo ha comprobado.</param>
        /// <returns>false si no se ha asignado</returns>
        public static bool AsignarRecursoVehiculo(VIS_Vehiculo vehiculo, REC_Recurso recurso, bool comprobarTipo = true)
        {
            if (comprobarTipo && vehiculo != null && !recurso.REC_TipoRecurso.AsignableAVehiculo)
            {
                PGMessageBox.Avisar($"Los recursos de tipo {recurso.REC_TipoRecurso.Nombre} no se pueden asignar a vehículos.", Titulo);
                return false;
            }
            Asignar(recurso, null, vehiculo);
            return true;
        }

        private static void Asignar(REC_Recurso recurso, PAC_Persona persona, VIS_Vehiculo vehiculo)
        {
            if (recurso.PAC_Persona == persona && recurso.VIS_Vehiculo == vehiculo)
                return;
            recurso.PAC_Persona = persona;
            recurso.VIS_Vehiculo = vehiculo;
            recurso.REC_HistoricoAsignacionRecursos.Add(new REC_HistoricoAsignacionRecurso
            {
                Fecha = DateTime.Now,
                PAC_Persona = persona,
                VIS_Vehiculo = vehiculo,
                Observaciones = persona != null ? "Asignado a " + persona.NombreCompleto
                              : vehiculo != null ? "Asignado al vehículo " + vehiculo.Matricula : "Liberado"
            });
        }
    }
}
