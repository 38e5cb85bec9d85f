/*
 * Event data that carries a non-null captcha image to handlers, with a settable string, InCaptcha,
 * that handlers can fill in.
 */
using System;
using System.Drawing;

namespace Caldazo.Sngpc.App.Anvisa {
    public class CaptchaEventArgs : EventArgs {
        public Image _captchaImage;
        public CaptchaEventArgs(Image captchaImage) {
            // A null image throws at construction.
            if (captchaImage == null) {
                throw new ArgumentNullException("captchaImage");
            }

            _captchaImage = captchaImage;            
        }

        public Image CaptchaImage{
            get {
                return _captchaImage;
            }            
        }        

        /// <summary>
        /// Starts as null and is never validated here.
        /// </summary>
        public string InCaptcha{
            get;set;            
        }
    }
}
