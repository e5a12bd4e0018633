namespace Spine {
	public enum BlendMode {
		/// <summary>
		/// normal is first, so a default BlendMode value is normal.
		/// </summary>
		normal,
		additive,
		multiply,
		screen
	}
}
