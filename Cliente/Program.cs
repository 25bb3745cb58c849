using System;
using System.Windows.Forms;
using ServidorAplicaciones;

namespace Cliente
{
    static class Program
    {
        /// <summary>
        /// Arranque del cliente: la ventana principal con los apartados del módulo de recursos.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            ContenedorCliente contenedor = new ContenedorCliente(typeof(Modulo_GestionRecursos.Entidad_Recurso).Assembly, new PGServidorAplicaciones());
            Application.Run(new FPrincipal(contenedor));
        }
    }
}
