/*
 * Three Unity PropertyAttribute markers for Spine fields. SpineSkin and SpineAnimation each store
 * a startsWith prefix and a dataField name, both empty unless passed in; SpineAtlasRegion carries
 * no data.
 */
using UnityEngine;

public class SpineSkin : PropertyAttribute
{
	public string startsWith = string.Empty;
	public string dataField = string.Empty;

	public SpineSkin (string startsWith = "", string dataField = "")
	{
		this.startsWith = startsWith;
		this.dataField = dataField;
	}
}

public class SpineAnimation : PropertyAttribute
{
	public string startsWith = string.Empty;
	public string dataField = string.Empty;

	public SpineAnimation (string startsWith = "", string dataField = "")
	{
		this.startsWith = startsWith;
		this.dataField = dataField;
	}
}

public class SpineAtlasRegion : PropertyAttribute
{
	public SpineAtlasRegion ()
	{
	}
}
