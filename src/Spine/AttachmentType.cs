namespace Spine {
	public enum AttachmentType {
		/// <summary>
		/// region is first, so a default AttachmentType value is region.
		/// </summary>
		region,
		boundingbox,
		mesh,
		skinnedmesh
	}
}
