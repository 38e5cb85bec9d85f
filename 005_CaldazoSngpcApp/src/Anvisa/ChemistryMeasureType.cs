/*
 * Enumerates three measure types with explicit values one, two and three.
 */
namespace Caldazo.Sngpc.App.Anvisa
{
    public enum ChemistryMeasureType
    {
        Grama = 1,
        Mililitro = 2,
        Unidade = 3,
    }
}
