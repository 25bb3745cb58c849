using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace PGNucleo.Clases.Areas.PGBuscador
{
    /// <summary>
    /// Campo de búsqueda (filtro) de un buscador sobre la columna Campo. La pantalla pone su valor;
    /// sin valor no filtra.
    /// </summary>
    public abstract class PGCampoBusqueda
    {
        public enum TipoOperadorCampoBusqueda { Contiene, IguakQue }

        /// <summary>Comparación de una condición con la columna.</summary>
        public enum Comparacion { Contiene, Igual, MayorOIgual, Menor, ConValor, SinValor }

        public string Campo { get; set; }
        public string Etiqueta { get; set; }
        public string Descripcion { get; set; }
        public TipoOperadorCampoBusqueda Operador { get; set; }

        protected PGCampoBusqueda(string campo, string etiqueta, TipoOperadorCampoBusqueda operador)
        {
            Campo = campo;
            Etiqueta = etiqueta;
            Operador = operador;
        }

        public PGCampoBusqueda InsertarDescripcion(string descripcion)
        {
            Descripcion = descripcion;
            return this;
        }

        public static PGCampoBusqueda InsertarDescripcion(PGCampoBusqueda campo, string descripcion) => campo.InsertarDescripcion(descripcion);

        /// <summary>Condiciones que impone el valor actual del campo (ninguna si no tiene valor).</summary>
        public abstract IEnumerable<(Comparacion Tipo, object Valor)> Condiciones();

        /// <summary>Si el valor de una celda cumple la condición (para tablas en memoria).
        /// "Sin valor" es nulo, vacío, 0 o false.</summary>
        public static bool Cumple(object celda, Comparacion tipo, object valor)
        {
            bool nula = celda == null || celda is DBNull;
            bool conValor = !nula && !(celda is string s && s.Length == 0) && Convert.ToString(celda, CultureInfo.InvariantCulture) != "0" && !(celda is bool b && !b);
            switch (tipo)
            {
                case Comparacion.ConValor: return conValor;
                case Comparacion.SinValor: return !conValor;
            }
            if (nula)
                return false;
            switch (tipo)
            {
                case Comparacion.Contiene:
                    return Convert.ToString(celda).IndexOf(Convert.ToString(valor), StringComparison.CurrentCultureIgnoreCase) >= 0;
                case Comparacion.MayorOIgual:
                    return Convert.ToDateTime(celda) >= (DateTime)valor;
                case Comparacion.Menor:
                    return Convert.ToDateTime(celda) < (DateTime)valor;
                default:
                    if (valor is bool si)
                        return Convert.ToBoolean(celda) == si;
                    if (celda is string texto)
                        return string.Equals(texto, Convert.ToString(valor), StringComparison.CurrentCultureIgnoreCase);
                    return celda.Equals(Convert.ChangeType(valor, celda.GetType()));
            }
        }
    }

    /// <summary>Texto: la columna contiene el valor (o es igual, con IguakQue).</summary>
    public class PGCampoBusqueda_Cadena : PGCampoBusqueda
    {
        public string Valor { get; set; }

        public PGCampoBusqueda_Cadena(string campo, string etiqueta, string valorDefecto = "",
            TipoOperadorCampoBusqueda operador = TipoOperadorCampoBusqueda.Contiene) : base(campo, etiqueta, operador)
        {
            Valor = valorDefecto;
        }

        public override IEnumerable<(Comparacion Tipo, object Valor)> Condiciones()
        {
            if (!string.IsNullOrEmpty(Valor))
                yield return (Operador == TipoOperadorCampoBusqueda.IguakQue ? Comparacion.Igual : Comparacion.Contiene, Valor);
        }
    }

    /// <summary>
    /// Sí/No (null: indiferente). Normal: columna = 1 / = 0. Con comprobarNulo pregunta si la columna tiene valor:
    /// sí → no es nula (ni vacía ni 0), no → lo es (p.ej. "está instalado" sobre el nombre de la zona).
    /// </summary>
    public class PGCampoBusqueda_SiNo : PGCampoBusqueda
    {
        public bool? Valor { get; set; }
        public bool ComprobarNulo { get; set; }

        public PGCampoBusqueda_SiNo(string campo, string etiqueta, bool? valorDefecto = null,
            TipoOperadorCampoBusqueda operador = TipoOperadorCampoBusqueda.IguakQue, bool comprobarNulo = false) : base(campo, etiqueta, operador)
        {
            Valor = valorDefecto;
            ComprobarNulo = comprobarNulo;
        }

        public override IEnumerable<(Comparacion Tipo, object Valor)> Condiciones()
        {
            if (Valor == null)
                yield break;
            if (ComprobarNulo)
                yield return (Valor.Value ? Comparacion.ConValor : Comparacion.SinValor, null);
            else
                yield return (Comparacion.Igual, Valor.Value);
        }
    }

    /// <summary>Lista de valores leída de una tabla de BD (tipo LINQ); filtra columna = valor elegido.</summary>
    public class PGCampoBusqueda_ComboBox : PGCampoBusqueda
    {
        public Type TablaBD { get; set; }
        public string CampoValor { get; set; }
        public string CampoTexto { get; set; }
        /// <summary>Valor elegido (de CampoValor); null: todos.</summary>
        public object Valor { get; set; }

        public PGCampoBusqueda_ComboBox(string campo, string etiqueta, Type tablaBD, string campoValor, string campoTexto)
            : base(campo, etiqueta, TipoOperadorCampoBusqueda.IguakQue)
        {
            TablaBD = tablaBD;
            CampoValor = campoValor;
            CampoTexto = campoTexto;
        }

        /// <summary>Pares valor/texto de la tabla, ordenados por texto.</summary>
        public List<KeyValuePair<object, string>> LeerOpciones()
        {
            var pValor = TablaBD.GetProperty(CampoValor);
            var pTexto = TablaBD.GetProperty(CampoTexto);
            using (var dc = new BD.BDDataContext())
                return ((IEnumerable)dc.GetTable(TablaBD)).Cast<object>()
                    .Select(o => new KeyValuePair<object, string>(pValor.GetValue(o), Convert.ToString(pTexto.GetValue(o))))
                    .OrderBy(x => x.Value).ToList();
        }

        public override IEnumerable<(Comparacion Tipo, object Valor)> Condiciones()
        {
            if (Valor != null)
                yield return (Comparacion.Igual, Valor);
        }
    }

    /// <summary>Rango de fechas: Desde (incluido) hasta Hasta (el día entero incluido).</summary>
    public class PGCampoBusqueda_RangoFecha : PGCampoBusqueda
    {
        public DateTime? Desde { get; set; }
        public DateTime? Hasta { get; set; }

        public PGCampoBusqueda_RangoFecha(string campo, string etiqueta) : base(campo, etiqueta, TipoOperadorCampoBusqueda.IguakQue) { }

        public override IEnumerable<(Comparacion Tipo, object Valor)> Condiciones()
        {
            if (Desde != null)
                yield return (Comparacion.MayorOIgual, Desde.Value.Date);
            if (Hasta != null)
                yield return (Comparacion.Menor, Hasta.Value.Date.AddDays(1));
        }
    }
}
