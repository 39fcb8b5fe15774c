/*
 * Contract for an object that reacts to a back-button press.
 */
namespace PriveTec.Inputs
{
	public interface IHardwareButtonListener
	{
		#region Methods
		void BackButton();
		#endregion
	}
}
