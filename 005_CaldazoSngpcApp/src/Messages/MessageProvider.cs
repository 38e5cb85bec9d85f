/*
 * Stores a message as a SystemMessage record, optionally with a byte payload. The exception
 * overload turns the exception's full text into a UTF-8 stream and passes it to the main overload
 * tagged Exception, which builds and inserts the record.
 */
using System;
using System.IO;
using System.Text;
using Caldazo.Psicotropicos.Lib.DataObjects;

namespace Caldazo.Sngpc.App.Messages {
    public class MessageProvider {
        public static MessageProvider Instance {
            get {
                return instance;
            }
        }

        private static readonly MessageProvider instance = new MessageProvider();

        public enum MessageStreamTypes {
            RegistryInput = 0,
            Exception = 1
        }
        
        public MessageProvider() {
            IoC.I.Solve(this);
        }

        public void ShowMessage(MessageIcon messageIcon, Exception exception, string message = null) {
            // A null message falls back to the exception's own Message, so the exception itself
            // must not be null.
            var msg = message ?? exception.Message;
            var ex = exception.ToString();
            var stream = (Stream) new MemoryStream(Encoding.UTF8.GetBytes(ex));
            ShowMessage(messageIcon, msg, stream, MessageStreamTypes.Exception);
        }

        public void ShowMessage(MessageIcon messageIcon, string message, Stream stream = null, MessageStreamTypes streamType = MessageStreamTypes.RegistryInput) {
            // The lock keeps DeleteOldMessages and Insert together as one step across threads.
            lock (SystemMessage.SyncRoot) {
                SystemMessage.DeleteOldMessages();
                // The messageIcon is cast to MessageTypes by numeric value, so the two enums must
                // keep matching values.
                var sm = new SystemMessage {
                    MessageDate = DateTime.Now,
                    MessageType = (SystemMessage.MessageTypes)messageIcon,
                    Text = message
                };
                if(stream != null) {
                    // Rewinding makes the whole stream get stored whatever the caller's position
                    // was, so the stream must be seekable.
                    stream.Position = 0;
                    sm.Buffer = stream.GetBytes();
                    sm.BufferType = (short) streamType;
                }
                sm.Insert();
            }
        }
    }
}
