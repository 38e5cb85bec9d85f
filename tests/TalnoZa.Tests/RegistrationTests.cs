using System;
using TalnoZa.MeldelixText.Data.TextBox;
using TalnoZa.Security;
using Xunit;

namespace TalnoZaTests
{
    public class RegistrationTests
    {
        /// <summary>
        /// The controls behind the gate refuse to be built unless the registered key matches the
        /// one BlebsGen makes for the current minute.
        /// </summary>
        [Fact]
        public void GateAcceptsTheKeyOfThisMinuteAndRefusesAnother()
        {
            byte[] key;
            int minute;
            do
            {
                minute = DateTime.Now.Minute;
                key = BlebsGen.Generate();
                Registration.Instance.SetRegistration(key);
            }
            while (minute != DateTime.Now.Minute);

            new DataMeldelixTextBox().Dispose();

            byte[] other = (byte[]) key.Clone();
            other[0] ^= 0xFF;
            Registration.Instance.SetRegistration(other);
            Assert.Throws<InvalidProgramException>(() => new DataMeldelixTextBox());

            Registration.Instance.SetRegistration(new byte[key.Length + 2]);
            Assert.Throws<InvalidProgramException>(() => new DataMeldelixTextBox());
        }
    }
}
