namespace Caldazo.Sngpc.App.Anvisa
{
    /// <summary>
    /// Empresa oferecida na escolha do login do SNGPC: o valor da opção (Id) e o texto mostrado.
    /// </summary>
    public class EnterpriseInfo
    {
        public string Id { get; set; }

        public string Name { get; set; }
    }
}
