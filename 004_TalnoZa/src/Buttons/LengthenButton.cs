/*
 * Holds the caption and image for one button entry in plain read-write fields, and has an internal
 * RefreshRequired handler that the private Refresh method raises with this object as sender and
 * empty event arguments.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace TalnoZa.Buttons
{
    public class LengthenButton
    {

        private string mstrText = string.Empty;
        private Image mobjPicture;

        public LengthenButton()
        {
        }
        public LengthenButton(string text, Image picture)
        {
            mstrText = text;
            mobjPicture = picture;
        }
        public string Text
        {
            get
            {
                return mstrText;
            }
            set
            {
                mstrText = value; 
            }
        }
        public Image Picture
        {
            get
            {
                return mobjPicture ;
            }
            set
            {
                mobjPicture = value;
            }
        }

        /// <summary>
        /// Assigned from inside the assembly, not through an event accessor; Refresh checks it for
        /// null, so a missing handler is skipped.
        /// </summary>
        internal EventHandler RefreshRequired;
        private void Refresh()
        {
            if (RefreshRequired != null)
                RefreshRequired(this, EventArgs.Empty);
        }
    }
}
