/*
 * Eleven movimentation validation errors numbered implicitly from 0, so
 * default(MovimentationErrorTypes) is InvalidRegisterMs and reordering members changes their
 * values.
 */
namespace Caldazo.Psicotropicos.Lib.Domain.Models.Features.Validation.ErrorTypes
{
	public enum MovimentationErrorTypes
	{
		InvalidRegisterMs,
		InconsistentMedicine,
		InvalidPrescriptionNumber,
		InvalidPrescriptionDate,
		InvalidPrescriptionCustomer,
		InvalidPrescriptionPatient,
		InvalidPrescriptionPrescriptor,
		InvalidTherapeuticUse,
		InvalidTicketSale,
		InvalidTicketSaleCnpj,
		InvalidMovimentation
	}
}
