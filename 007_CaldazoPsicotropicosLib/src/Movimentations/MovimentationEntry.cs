/*
 * Declares a class with no members, fields or behaviour of its own.
 */
using System.Windows.Forms;

namespace Caldazo.Psicotropicos.Lib.Movimentations
{
    public class MovimentationEntry    
    {
    }
}
