/*
 * Lets a registered object be told to terminate, as the action manager does.
 */
using System.Windows.Forms;
using TalnoZa.Patterns;

namespace TalnoZa.Dispose
{
    public interface IntelliDisposable
    {
        void Terminate();
    }
}
