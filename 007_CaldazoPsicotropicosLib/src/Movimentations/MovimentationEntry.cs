using System.Windows.Forms;
using Caldazo.Psicotropicos.Classes;
using Caldazo.Psicotropicos.Data;
using Caldazo.Psicotropicos.Lib.Data.Commons;
using Caldazo.Psicotropicos.Lib.Util;
using Caldazo.Psicotropicos.Lib.Util.XmlDocZlibCompress;

namespace Caldazo.Psicotropicos.Lib.Movimentations
{
    public class MovimentationEntry    
    {
    }
}
