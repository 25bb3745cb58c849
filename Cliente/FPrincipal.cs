/*
 * Builds the main window of the resource client from a fixed list of sections. Creating the form
 * collects the set of modules present from the section IDs and loads, by reflection, every section
 * action of the resource module whose required modules are all in that set. Choosing a section
 * rebuilds the toolbar and reloads the list with a fresh search configuration. List rows, toolbar
 * buttons and actions then pass the selected ID to the container, which opens entity forms or runs
 * the action.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Modulo_GestionRecursos;
using PAComun;
using PGNucleo;
using PGNucleo.Clases.Areas.PGBuscador;

namespace Cliente
{
    /// <summary>
    /// Ventana principal: los apartados ("_Apartados"), la lista del apartado elegido ("_Lista") y, en la barra
    /// ("_Barra"), Nuevo y Abrir de las fichas, el buscador de tarjetas y las acciones del apartado por grupos.
    /// </summary>
    public class FPrincipal : Form
    {
        /// <summary>Apartado: su lista, el número de sus acciones y la entidad de sus fichas (si este programa la tiene).</summary>
        private class Apartado
        {
            public string Nombre;
            /// <summary>
            /// Matched against each action's IDApartado to pick the section's actions; rounded down
            /// to thousands, it also names the section's module.
            /// </summary>
            public TiposApartado ID;
            /// <summary>
            /// Called every time the section is shown, so each display starts from a new
            /// configuration.
            /// </summary>
            public Func<PGConfigBuscador> Lista;
            /// <summary>
            /// Class name looked up in the module by ClaseDeEntidad; null means the section gets no
            /// Nuevo/Abrir buttons and opens no form.
            /// </summary>
            public string Entidad;
            public override string ToString() => Nombre;
        }

        private readonly ContenedorCliente _Contenedor;
        private readonly List<PGAccionApartado> _Acciones;
        private readonly ListBox _Apartados = new ListBox { Name = "_Apartados", Dock = DockStyle.Left, Width = 190, IntegralHeight = false };
        private readonly ToolStrip _Barra = new ToolStrip { Name = "_Barra", ImageScalingSize = new Size(24, 24) };
        private readonly PGBuscador _Lista = new PGBuscador { Name = "_Lista", Dock = DockStyle.Fill };

        public FPrincipal(ContenedorCliente contenedor)
        {
            _Contenedor = contenedor;
            Text = "Gestión de recursos";
            Name = "FPrincipal";
            Size = new Size(1100, 700);
            StartPosition = FormStartPosition.CenterScreen;

            // Módulos presentes: los de los apartados que muestra el cliente (IDApartado en millares)
            Apartado[] apartados =
            {
                new Apartado { Nombre = "Recursos", ID = TiposApartado.REC_Recurso_Listado, Entidad = "Entidad_Recurso", Lista = () => Buscadores.DeRecursos() },
                new Apartado { Nombre = "Tipos de recurso", ID = TiposApartado.REC_TipoRecurso_Listado, Entidad = "Entidad_TipoRecurso",
                    Lista = () => ((PGEntidadBD)Activator.CreateInstance(_Contenedor.ClaseDeEntidad("Entidad_TipoRecurso"))).ConfiguracionBuscador },
                new Apartado { Nombre = "Trabajadores", ID = TiposApartado.TRA_TB_TRA_Trabajador_Listado, Lista = Buscadores.DeTrabajadores },
                new Apartado { Nombre = "Clientes", ID = TiposApartado.CLI_TB_CLI_Cliente, Lista = () => Buscadores.DeClientes },
                new Apartado { Nombre = "Contactos", ID = TiposApartado.NOM_TB_NOM_Contacto, Lista = () => Buscadores.DeContactos },
                new Apartado { Nombre = "Contratas", ID = TiposApartado.CONTRATA_Contrata, Lista = () => Buscadores.DeEmpleadosContratas },
                new Apartado { Nombre = "Vehículos", ID = TiposApartado.VEHICULO_Vehiculo_Listado, Lista = () => Buscadores.BuscadorVehiculos },
                new Apartado { Nombre = "Vehículos de contratas", ID = TiposApartado.Vehiculo_Contrata_Listado, Lista = ListaVehiculosContratas },
                new Apartado { Nombre = "Incidencias", ID = TiposApartado.REC_Apartado_Listado_Incidencias, Lista = ListaIncidencias },
            };
            // Integer division drops the last three digits, so an ID of 12034 gives module 12000.
            List<int> modulos = apartados.Select(a => (int)a.ID / 1000 * 1000).ToList();
            // Only concrete action classes with a parameterless constructor can be created; an
            // action is kept when all its required modules are present, which includes an action
            // with no required modules.
            _Acciones = typeof(Entidad_Recurso).Assembly.GetTypes()
                .Where(t => typeof(PGAccionApartado).IsAssignableFrom(t) && !t.IsAbstract && t.GetConstructor(Type.EmptyTypes) != null)
                .Select(t => (PGAccionApartado)Activator.CreateInstance(t))
                .Where(a => a.ModulosRequeridos.All(modulos.Contains))
                .ToList();
            // Actions need the container before they run, because they reach the server and open
            // forms through it.
            _Acciones.ForEach(a => a.ContenedorCliente = _Contenedor);

            _Apartados.Items.AddRange(apartados);
            // The cast turns the selected item back into the Apartado it was added as.
            _Apartados.SelectedIndexChanged += (s, e) => MostrarApartado((Apartado)_Apartados.SelectedItem);
            // Choosing a row opens the selected element's form, the same as the Abrir button.
            _Lista.ElementoElegido += (s, e) => AbrirFicha(true);
            // WinForms docks the last-added control first, so the toolbar takes the top, the
            // section list the left, and the list fills what remains.
            Controls.Add(_Lista);
            Controls.Add(_Apartados);
            Controls.Add(_Barra);
            // SelectedIndex starts at -1, so setting it to 0 fires SelectedIndexChanged and shows
            // the first section when the window opens.
            Load += (s, e) => _Apartados.SelectedIndex = 0;
        }

        /// <summary>Incidencias de todos los recursos; cada fila lleva su recurso, que es lo que abren sus acciones.</summary>
        private static PGConfigBuscador ListaIncidencias()
        {
            PGConfigBuscador lista = BuscadoresRecursos.DarBuscadorIncidencias("Incidencias", "Incidencias de los recursos, en curso y finalizadas", false, null);
            // Selected IDs become resource IDs, so Abrir and the section's actions work on the
            // incident's resource.
            lista.CampoID = "IDRecurso";
            return lista;
        }

        /// <summary>Vehículos de las contratas: los que tienen IDContrata.</summary>
        private static PGConfigBuscador ListaVehiculosContratas()
        {
            // The getter builds a new configuration on each call, so adding the filter here leaves
            // the Vehículos section's query unchanged; its query has no WHERE of its own.
            PGConfigBuscadorSQL lista = (PGConfigBuscadorSQL)Buscadores.BuscadorVehiculos;
            lista.VistaSQL += " WHERE v.IDContrata IS NOT NULL";
            return lista;
        }

        private Apartado ApartadoActual => (Apartado)_Apartados.SelectedItem;

        private void MostrarApartado(Apartado apartado)
        {
            // The toolbar is rebuilt for each section.
            _Barra.Items.Clear();
            if (apartado.Entidad != null)
            {
                _Barra.Items.Add(new ToolStripButton("Nuevo", null, (s, e) => AbrirFicha(false)) { Name = "_BotonNuevo" });
                _Barra.Items.Add(new ToolStripButton("Abrir", null, (s, e) => AbrirFicha(true)) { Name = "_BotonAbrir" });
            }
            _Barra.Items.Add(new ToolStripButton("Buscador de tarjetas", null, (s, e) => AbrirBuscadorTarjetas()) { Name = "_BotonBuscadorTarjetas" });
            _Barra.Items.Add(new ToolStripSeparator());
            // GroupBy keeps the order in which groups first appear, so groups follow the lowest
            // Posicion of their members and items keep Posicion order inside a group.
            foreach (var grupo in _Acciones.Where(a => a.IDApartado == (int)apartado.ID).OrderBy(a => a.Posicion).GroupBy(a => a.Grupo))
            {
                ToolStripItem[] elementos = grupo.Select(CrearElementoAccion).ToArray();
                // Actions with no group go straight on the toolbar; the rest go in a drop-down
                // named after their group.
                if (string.IsNullOrEmpty(grupo.Key))
                    _Barra.Items.AddRange(elementos);
                else
                {
                    ToolStripDropDownButton menu = new ToolStripDropDownButton(grupo.Key) { Name = grupo.Key };
                    menu.DropDownItems.AddRange(elementos);
                    _Barra.Items.Add(menu);
                }
            }
            // Loading the configuration alone shows no rows; Buscar runs the search straight away.
            _Lista.CargarConfiguracion(apartado.Lista());
            _Lista.Buscar();
        }

        private ToolStripItem CrearElementoAccion(PGAccionApartado accion) =>
            new ToolStripMenuItem(accion.Nombre, accion.Imagen, (s, e) => EjecutarAccion(accion)) { Name = accion.GetType().Name, ToolTipText = accion.Descripcion };

        /// <summary>Ejecuta la acción sobre el elemento elegido (o sobre ninguno, si no lo requiere).</summary>
        public void EjecutarAccion(PGAccionApartado accion)
        {
            int? id = null;
            if (accion.RequiereIDEntidad)
            {
                // Only the first selected ID is used; casting to int? makes an empty selection
                // give null rather than 0.
                id = _Lista.IDsSeleccionados.Cast<int?>().FirstOrDefault();
                if (id == null)
                {
                    PGMessageBox.Avisar("Seleccione un elemento de la lista.", accion.Nombre);
                    return;
                }
            }
            accion.EjecutarAccion(id, null);
            // The list is searched again so rows changed by the action are shown.
            if (accion.ModificaDatos)
                _Lista.Buscar();
        }

        private void AbrirFicha(bool elegido)
        {
            // Nuevo passes a null ID, which opens the form for a new element.
            int? id = elegido ? _Lista.IDsSeleccionados.Cast<int?>().FirstOrDefault() : null;
            // Does nothing, without warning, when the section has no entity or Abrir is used with
            // no row selected.
            if (ApartadoActual.Entidad == null || (elegido && id == null))
                return;
            _Contenedor.AbrirVentanaEntidad(_Contenedor.ClaseDeEntidad(ApartadoActual.Entidad), id);
        }

        /// <summary>
        /// Opens a separate, non-modal window on each click.
        /// </summary>
        private void AbrirBuscadorTarjetas() => new FBuscadorTarjetas { ContenedorCliente = _Contenedor }.Show();
    }
}
