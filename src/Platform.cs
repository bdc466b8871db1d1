/// <summary>
/// The store a build is published in.
/// </summary>
public enum Platform {
	Google_Play,
	Samsung_Apps,
	Amazon
}
