/*
 * Nine term types, with Text first as value 0, then kinds like Font.
 */
namespace I2.Loc
{
    public enum eTermType
    {
	Text,
	Font,
	Texture,
	AudioClip,
	GameObject,
	Sprite,
	Material,
	TextMeshPFont,
	Object,
    }
}
