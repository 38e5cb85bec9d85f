/*
 * Supplies one shared client-specific Validacao. Its TestarValidade passes fixed numbers, names, a
 * label, the value 30, two web addresses and three new Especializacao objects to the inherited
 * Inicializar.
 */
namespace Caldazo.Sngpc.App.Registro.Especializacao
{
    //Contém Elementos Específico do cliente.
    internal class ValidacaoDigita : Registro.Base.Validacao
    {
        //Variável de Classe. Contém registro da classe para ser executada apenas uma vez.
        protected static ValidacaoDigita mobjSingleton;
        /// <summary>
        /// The static constructor builds the single instance before the type is first used, so
        /// Instance never returns null.
        /// </summary>
        static ValidacaoDigita()
        {
            mobjSingleton = new ValidacaoDigita();
        }
        public static Base.Validacao Instance
        {
            get { return mobjSingleton; }
        }

        public override void TestarValidade()
        {
           //Este número está associado ao product_id dos fonte.
           //ESTES NÚMEROS DEVEM TER A MESMA QUANTIDADE DE DÍGITOS, PARA AS SENHA SE MANTEREM EM UM DETERMINADO TAMANHO.
            Inicializar(33547689, 69348900, 34764578, "ca_kex", "xatgloo.dll", "info.dll", "Psicotrópicos", 30, "http://www.validacao.example/controle/validacao/retirar_senha_novo.asp", "http://www.produto.example/sngpc", new Especializacao.fProtecaoPsicotropicos(), new Especializacao.fRegistrePsicotropicos(), new Especializacao.fVencimentoPsicotropicos());
        }
    }
}
