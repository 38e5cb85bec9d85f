/*
 * Control lists with explicit values 0, 1 and 2, so reordering members keeps their numbers.
 */
namespace Caldazo.Psicotropicos.Lib.Model
{
    public enum Lists
    {
        Narcotics = 0,
        Psychotropics = 1,
        SpecialControls = 2
    }
}
