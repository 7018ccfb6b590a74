/// <summary>
/// The name of a texture to load, as the logo helpers hand it to a UITextureSwitcher. It converts
/// both ways with the plain name.
/// </summary>
public class TextureSet
{
	public string name;

	public TextureSet(string name)
	{
		this.name = name;
	}

	public static implicit operator TextureSet(string name)
	{
		return new TextureSet(name);
	}

	public static implicit operator string(TextureSet textureSet)
	{
		return textureSet.name;
	}
}
