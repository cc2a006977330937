// Stand-in for the iTween plug-in: only the NamedValueColor enum that iTween_NamedValueColorWrap binds.
public class iTween
{
	public enum NamedValueColor
	{
		_Color,
		_SpecColor,
		_Emission,
		_ReflectColor
	}
}
