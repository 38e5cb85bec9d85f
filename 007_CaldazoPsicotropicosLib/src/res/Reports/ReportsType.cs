/*
 * Declares a class with no members, fields or behaviour.
 */
using IoC;
using IoC.Attributes;
using Caldazo.Psicotropicos.Lib.Domain.Interfaces.Services;

namespace Caldazo.Psicotropicos.Lib.res.Reports
{
    public class ReportsType
    {
    }
}
