/*
 * Reports whether given products have associations and returns their ids through an out array,
 * which implementations must assign even when returning false.
 */
namespace Caldazo.Psicotropicos.Lib.Domain.Interfaces.Services
{
	public interface IAssociationsService
	{
		bool HasAssociationByProducts(long[] productIds, out long[] associationIds);
	}
}
