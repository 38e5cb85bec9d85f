namespace Caldazo.Sngpc.App.Registro.Especializacao
{
    //Tela de registro do Psicotrópicos: a mesma da base.
    internal class fVencimentoPsicotropicos : fVencimento
    {
    }
}
