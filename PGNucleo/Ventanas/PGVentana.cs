using System.Windows.Forms;

namespace PGNucleo
{
    public class PGVentana : Form
    {
    }

    public class PGVentanaCliente : PGVentana
    {
    }

    public class PGVentanaEntidad : PGVentanaCliente
    {
    }
}
