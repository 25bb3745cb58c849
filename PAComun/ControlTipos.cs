/*
 * Manages the editable name lists for a module's type tables, one tab with one grid per table, all
 * bound to a single BDDataContext that the control owns. Callers first call LeerDatosDeBD and then
 * EscribirDatosEnControles, because each row keeps the entity from that context in its Tag.
 * LeerDatosDeControles copies typed names into those entities or queues new ones for insert, and
 * row deletion queues deletes. GuardarDatosEnBD validates the names and submits everything. Rows
 * whose ID is negative are read-only and cannot be deleted.
 */
using System;
using System.Collections.Generic;
using System.Data.Linq;
using System.Linq;
using System.Windows.Forms;
using BD;
using ComponentFactory.Krypton.Toolkit;
using PGNucleo;

namespace PAComun
{
    /// <summary>
    /// Gestión de las tablas de tipos de un módulo (p.ej. estados de recurso y tipos de incidencia del módulo de
    /// recursos): una pestaña por tabla con sus nombres. Los tipos del sistema (id negativo) no se modifican.
    /// Uso: LeerDatosDeBD, EscribirDatosEnControles, LeerDatosDeControles, HayDatosModificados, GuardarDatosEnBD.
    /// </summary>
    public class ControlTipos : UserControl
    {
        /// <summary>Tablas de tipos (título y clase LINQ, con ID y Nombre) de cada módulo</summary>
        private static readonly Dictionary<int, (string Titulo, Type Tabla)[]> TablasModulo = new Dictionary<int, (string, Type)[]>
        {
            // Only module 5000 has tables here, so any other IDModulo, or none, gives no tabs.
            [5000] = new[] { ("Estados de recurso", typeof(REC_TipoEstadoRecurso)), ("Tipos de incidencia", typeof(REC_TipoIncidencia)) }
        };

        private readonly TabControl _Pestañas = new TabControl { Dock = DockStyle.Fill };
        private BDDataContext _DC;

        public ControlTipos()
        {
            Controls.Add(_Pestañas);
        }

        /// <summary>Módulo cuyos tipos se gestionan</summary>
        public int? IDModulo { get; set; }

        /// <summary>Si se pueden eliminar tipos (los que no son del sistema)</summary>
        public bool PermiteEliminar { get; set; }

        /// <summary>
        /// Each listed type must have a string Nombre and an int ID, because Nombre and
        /// EsDelSistema read them by reflection.
        /// </summary>
        private IEnumerable<(string Titulo, Type Tabla)> Tablas =>
            IDModulo != null && TablasModulo.TryGetValue(IDModulo.Value, out var tablas) ? tablas : Enumerable.Empty<(string, Type)>();

        /// <summary>Lee los tipos del módulo (descarta los cambios sin guardar)</summary>
        public void LeerDatosDeBD()
        {
            // Disposing the old context drops every queued insert, update and delete, so grids
            // built from it must be rebuilt afterwards.
            _DC?.Dispose();
            _DC = new BDDataContext();
        }

        public void EscribirDatosEnControles()
        {
            // The grids are rebuilt from scratch, so any text typed into the old ones is lost
            // unless LeerDatosDeControles ran first.
            foreach (TabPage pagina in _Pestañas.TabPages.Cast<TabPage>().ToList())
                pagina.Dispose();
            _Pestañas.TabPages.Clear();
            if (_DC == null)
                return;
            foreach (var (titulo, tabla) in Tablas)
            {
                KryptonDataGridView rejilla = new KryptonDataGridView
                {
                    Dock = DockStyle.Fill,
                    AllowUserToDeleteRows = PermiteEliminar,
                    AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill,
                    RowHeadersVisible = PermiteEliminar,
                    Tag = tabla
                };
                rejilla.Columns.Add("Nombre", "Nombre");
                foreach (object tipo in _DC.GetTable(tabla).Cast<object>().OrderBy(Nombre))
                {
                    DataGridViewRow fila = rejilla.Rows[rejilla.Rows.Add(Nombre(tipo))];
                    fila.Tag = tipo;
                    fila.ReadOnly = EsDelSistema(tipo);
                }
                rejilla.UserDeletingRow += Rejilla_UserDeletingRow;
                TabPage pagina = new TabPage(titulo);
                pagina.Controls.Add(rejilla);
                _Pestañas.TabPages.Add(pagina);
            }
        }

        /// <summary>Pasa los nombres escritos a los tipos (los nuevos quedan pendientes de insertar)</summary>
        public void LeerDatosDeControles()
        {
            foreach (KryptonDataGridView rejilla in Rejillas)
            {
                Type tabla = (Type)rejilla.Tag;
                foreach (DataGridViewRow fila in rejilla.Rows)
                {
                    // System rows are never written to, so their names stay as loaded.
                    if (fila.IsNewRow || fila.ReadOnly)
                        continue;
                    string nombre = Convert.ToString(fila.Cells[0].Value)?.Trim() ?? "";
                    if (fila.Tag == null)
                    {
                        // A new row left blank is ignored instead of inserted. An existing row
                        // cleared to blank is still written as "", so GuardarDatosEnBD can reject
                        // it.
                        if (nombre.Length == 0)
                            continue;
                        // Storing the new entity in the row's Tag makes a later call update it
                        // instead of inserting it again.
                        fila.Tag = Activator.CreateInstance(tabla);
                        _DC.GetTable(tabla).InsertOnSubmit(fila.Tag);
                    }
                    // The name is assigned only when it differs, so an untouched row does not show
                    // up as an update in the change set.
                    if (Nombre(fila.Tag) != nombre)
                        tabla.GetProperty("Nombre").SetValue(fila.Tag, nombre);
                }
            }
        }

        public bool HayDatosModificados()
        {
            if (_DC == null)
                return false;
            // This call is not read-only: it pushes the grid contents into the context and can
            // queue inserts.
            LeerDatosDeControles();
            ChangeSet cambios = _DC.GetChangeSet();
            return cambios.Inserts.Count + cambios.Updates.Count + cambios.Deletes.Count > 0;
        }

        /// <summary>Guarda los cambios; si algún nombre falta o se repite, o la BD los rechaza, avisa y devuelve false</summary>
        public bool GuardarDatosEnBD()
        {
            if (!HayDatosModificados())
                return true;
            foreach (KryptonDataGridView rejilla in Rejillas)
            {
                // Deleted rows have already left the grid, so only the remaining names are
                // checked, system rows included.
                List<string> nombres = rejilla.Rows.Cast<DataGridViewRow>().Where(f => f.Tag != null).Select(f => Nombre(f.Tag)).ToList();
                string titulo = ((TabPage)rejilla.Parent).Text;
                if (nombres.Any(string.IsNullOrEmpty))
                {
                    PGMessageBox.Avisar($"{titulo}: todos los tipos deben tener nombre.");
                    return false;
                }
                // The comparison ignores case, so "Roto" and "ROTO" count as a repeat, and the
                // message shows the first of them.
                string repetido = nombres.GroupBy(x => x.ToUpper()).FirstOrDefault(g => g.Count() > 1)?.First();
                if (repetido != null)
                {
                    PGMessageBox.Avisar($"{titulo}: el nombre {repetido} está repetido.");
                    return false;
                }
            }
            try
            {
                _DC.SubmitChanges();
                return true;
            }
            catch (Exception ex)
            {
                // After a failure the changes stay queued in the context until LeerDatosDeBD
                // replaces it.
                PGMessageBox.Error("No se han podido guardar los tipos: " + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// This assumes the grid is the first control on each page, which is how
        /// EscribirDatosEnControles builds them.
        /// </summary>
        private IEnumerable<KryptonDataGridView> Rejillas => _Pestañas.TabPages.Cast<TabPage>().Select(p => (KryptonDataGridView)p.Controls[0]);

        private void Rejilla_UserDeletingRow(object sender, DataGridViewRowCancelEventArgs e)
        {
            if (e.Row.ReadOnly)
            {
                e.Cancel = true;
                return;
            }
            // A row that never got an entity is only removed from the grid, because there is
            // nothing in the context to delete.
            if (e.Row.Tag != null)
                _DC.GetTable((Type)((DataGridView)sender).Tag).DeleteOnSubmit(e.Row.Tag);
        }

        private static string Nombre(object tipo) => (string)tipo.GetType().GetProperty("Nombre").GetValue(tipo);

        private static bool EsDelSistema(object tipo) => (int)tipo.GetType().GetProperty("ID").GetValue(tipo) < 0;
    }
}
