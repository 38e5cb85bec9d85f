/*
 * Holds process-wide registration state. SetRegistration stores a caller-supplied key and
 * regenerates the internal key from BlebsGen, and IsValid compares the two. Because the internal
 * key depends on the minute of the call, the stored key is checked against the value for the
 * minute in which SetRegistration ran. MultipleToolTips reads Instance.IsValid before it starts.
 */
namespace TalnoZa.Security
{
    public class Registration
    {
        private static Registration mobjInstance = new Registration();

        private byte[] mbytExternalKey = null;
        private byte[] mbytInternalKey = null;

        public static Registration Instance
        {
            get { return mobjInstance; }
        }

        public Registration() {}

        /// <summary>
        /// Returns false until SetRegistration has supplied both keys, and false when their lengths
        /// differ.
        /// </summary>
        internal bool IsValid
        {
            get
            {
                if (mbytInternalKey == null)
                    return false;
                if (mbytExternalKey == null)
                    return false;
                if (mbytInternalKey.Length != mbytExternalKey.Length)
                    return false;

                for (int i = 0; i < mbytInternalKey.Length; i += 2)
                {
                    if (mbytInternalKey[i] != mbytExternalKey[i])
                        return false;
                }

                return true;
            }
        }

        public void SetRegistration(byte[] regKey)
        {
            mbytExternalKey = regKey;
            mbytInternalKey = BlebsGen.Generate();

            bool result = this.IsValid;
        }
    }
}
