/*
 * Registers a factory under a type name with FactoryManager when constructed.
 */
namespace Bridevan.Biblioteca.DatabaseLib.Factories
{
  public class FactoryInstaller
  {

    public FactoryInstaller(string type, Factory factory)
    {
      FactoryManager.Instance.RegisterFactory(type, factory);
    }
  }

}
