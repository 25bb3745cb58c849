namespace PAComun
{
    /// <summary>
    /// Par texto/valor para las listas desplegables
    /// </summary>
    public class ParCombo
    {
        public ParCombo(string texto, object valor)
        {
            Texto = texto;
            Valor = valor;
        }

        public string Texto { get; set; }

        public object Valor { get; set; }
    }
}
