public static class ExtensionMethods {

	/// <summary>
	/// Maps value linearly from [fromMin, fromMax] onto [toMin, toMax].
	/// </summary>
	public static float convertToRange (this float value, float fromMin, float fromMax, float toMin, float toMax) {
		return toMin + (value - fromMin) / (fromMax - fromMin) * (toMax - toMin);
	}
}
