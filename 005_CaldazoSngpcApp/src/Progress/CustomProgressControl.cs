/*
 * Stores a current and a maximum progress value for IProgressControl as plain integers, with no
 * range check or link between the two.
 */
using System;

namespace Caldazo.Sngpc.App.Progress{
        public class CustomProgressControl : IProgressControl
        {
            public int Progress
            {
                get { return mintProgress; }
                set { mintProgress = value; }
            }
            private int mintMaxProgress;
            private int mintProgress;



            public int MaxProgress 
            {
                get { return mintMaxProgress; }
                set { mintMaxProgress = value; }
            }
        }
      
}
