using System.Collections.Generic;
using System.Linq;
using BD;
using Xunit;

namespace Pruebas
{
    public class PruebaHumo
    {
        [Fact]
        public void AsignarATrabajador()
        {
            int idRecurso = Usuario.NuevoRecurso(-2);
            int idPersona = Usuario.NuevaPersona("TRA_Trabajador");
            var textos = new List<string>();
            using (var u = new Usuario())
            {
                u.Elegir("Recursos", idRecurso);
                u.Accion("Accion_AsignarRecursoATrabajador", Usuario.ElegirEnBuscador(idPersona), Usuario.Responder("_BotonAceptar", textos));
            }
            using (var dc = new BDDataContext())
                Assert.Equal(idPersona, dc.REC_Recursos.Single(r => r.ID == idRecurso).IDPersona);
            Assert.Single(textos);
        }
    }
}
