namespace Caldazo.Psicotropicos.Lib.Sngpc2.Common
{
	/// <summary>
	/// Council codes numbered implicitly, so None is 6 and default(Concil) is CRM, not None.
	/// </summary>
	public enum Concil
	{
		CRM, 
		CRMV, 
		CRO, 
		COREN, 
		CRF, 
		RMS,
		None,
		CRBIO,
		CREA
	};
}
