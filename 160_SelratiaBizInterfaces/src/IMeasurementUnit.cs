namespace Selratia.Biz.Interfaces
{
	/// <summary>
	/// Summary description for IMeasurementUnit.
	/// </summary>
	public interface IMeasurementUnit
	{
		string Symbol { get; }
		/// <summary>
		/// The factor that converts this unit to SI. For example, a gram unit would have 0.001
		/// against kilograms.
		/// </summary>
		decimal FactorSi { get; }
	}
}
