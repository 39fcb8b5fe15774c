namespace PriveTec.AgeGate
{
    public struct GateProperties
	{
		//Text title, instruction, and fine print can be replaced.
		public string TitleText;
		public string InstructionText;
		public string FinePrintText;

		public string SupportedFontMedium;
		public string SupportedFontBold;

		//Changing colors is not officially supported but the colors can be changed here.
		public UnityEngine.Color TextColor;
		public UnityEngine.Color FinePrintColor;
		public UnityEngine.Color DashColor;
		public UnityEngine.Color GradientTopColor;
		public UnityEngine.Color GradientBottomColor;
		public UnityEngine.Color BorderColor;

		//Setting to true will remove the second border to produce a smaller border overall.
		public bool RemoveInnerBorder;
	}

	public interface IAgeGateService
	{
		/// <summary>
		/// A struct, so reading this property returns a copy; change the copy, then assign it back.
		/// </summary>
		GateProperties Properties { get; set; }
		/// <summary>
		/// The callback is handed over when the gate opens, and the bool result reports the outcome
		/// of the request.
		/// </summary>
		bool ShowAgeGate(OnAgeGateClosed onGateClosed);
		/// <summary>
		/// Forwards the hardware back press while the gate may be showing.
		/// </summary>
		void BackButton();
	}

	public delegate void OnAgeGateClosed(string msg);
}
