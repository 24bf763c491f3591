/// <summary>
/// Five collectible kinds numbered 0 to 4, with Presscard as the default value.
/// </summary>
public enum Coleccionable
{
	Presscard,
	Newspaper,
	Bag,
	Totem,
	LavamanPic
}
