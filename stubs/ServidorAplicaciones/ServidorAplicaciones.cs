// Sustituto del servidor de aplicaciones del ERP (que reparte los eventos de un cliente a los demás clientes):
// aquí solo registra cada evento que recibe.
using System.Collections.Generic;
using System.Diagnostics;
using PGNucleo;

namespace ServidorAplicaciones
{
    /// <summary>
    /// Servidor de aplicaciones sustituto: guarda los eventos recibidos en el orden de llegada.
    /// </summary>
    public class PGServidorAplicaciones
    {
        /// <summary>Eventos recibidos, del primero al último.</summary>
        public List<PGEvento> EventosRecibidos { get; } = new List<PGEvento>();

        /// <summary>Recibe un evento de un cliente y lo registra.</summary>
        public void RecibirEvento(PGEvento evento)
        {
            EventosRecibidos.Add(evento);
            Trace.WriteLine("Servidor de aplicaciones: recibido " + evento.GetType().Name);
        }
    }
}
