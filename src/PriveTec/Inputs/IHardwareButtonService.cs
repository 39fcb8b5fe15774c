/*
 * Registers and removes back-button listeners through paired push and pop calls.
 */
namespace PriveTec.Inputs
{
	public interface IHardwareButtonService
	{
		#region Methods
		void PushListener(IHardwareButtonListener listener);
		void PopListener(IHardwareButtonListener listener);
		#endregion
	}
}
