/*
 * Two tests on the IoC container, both registering this assembly under "caldazo.sngpc.release",
 * the name on Greeter's DependencyForSetup attribute. The first expects GreeterUser's [Inject]
 * field to receive a working Greeter. The second expects NeedsMissing's private [Inject] field,
 * whose INotRegistered no class is marked for, to raise IoCDependencyDoesNotExistsException.
 */
using System.Reflection;
using IoC;
using IoC.Attributes;
using IoC.Exceptions;
using Xunit;

namespace IoC.Tests
{
    public interface IGreeter { string Greet(); }
    public interface INotRegistered { }

    [DependencyForSetup(typeof(IGreeter), "caldazo.sngpc.release")]
    public class Greeter : IGreeter
    {
        public string Greet() { return "olá"; }
    }

    public class GreeterUser
    {
        [Inject]
        public IGreeter Greeter;
    }

    public class NeedsMissing
    {
        [Inject]
        private INotRegistered _missing;
    }

    public class ContainerTests
    {
        [Fact]
        public void SetupDependenciesRegistersTheAssemblysClassesAndSolveInjectsThem()
        {
            I.Cleanup();
            I.SetupDependencies("caldazo.sngpc.release", Assembly.GetExecutingAssembly());

            var user = new GreeterUser();
            I.Solve(user);

            Assert.Equal("olá", user.Greeter.Greet());
            Assert.Same(user.Greeter, new D<IGreeter>().Ref);
        }

        [Fact]
        public void AnUnregisteredDependencyRaisesTheContainersException()
        {
            I.Cleanup();
            I.SetupDependencies("caldazo.sngpc.release", Assembly.GetExecutingAssembly());

            Assert.Throws<IoCDependencyDoesNotExistsException>(() => I.Solve(new NeedsMissing()));
            Assert.Null(new D<INotRegistered>(true).Ref);
        }
    }
}
