namespace MisaRia.Games.Library
{
	/// <summary>
	/// Something that can be reset.
	/// </summary>
	public interface IResettable
	{
		/// <summary>
		/// Resets.
		/// </summary>
		void Reset();
	}
}
